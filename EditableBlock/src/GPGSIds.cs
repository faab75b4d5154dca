// This file is auto-generated. DO NOT MODIFY!

public static class GPGSIds
{
    /// <summary>
    /// Each constant is an achievement ID that GoogleMng passes to Social.ReportProgress; most also
    /// go through Mng.SaveCurrentAchievement and appear in InsigniaIdList.
    /// </summary>
    public const string achievement_the_hardcore_roader = "CgkI8a6Sn6wCEAIQDw";
    /// <summary>
    /// Not in InsigniaIdList and never saved locally; only reported online, by GoogleMng.IDIOT.
    /// </summary>
    public const string achievement_idiot = "CgkI8a6Sn6wCEAIQFg";
    public const string achievement_the_darkest_roader = "CgkI8a6Sn6wCEAIQDg";
    public const string achievement_the_deep_dark_roader = "CgkI8a6Sn6wCEAIQEQ";
    public const string achievement_block_identifier = "CgkI8a6Sn6wCEAIQBA";
    public const string achievement_block_expert = "CgkI8a6Sn6wCEAIQCQ";
    /// <summary>
    /// Not in InsigniaIdList; only reported online, by You_are_quite_good_at_it.
    /// </summary>
    public const string achievement_youre_quite_good_at_it = "CgkI8a6Sn6wCEAIQAg";
    public const string achievement_the_road_afflicter = "CgkI8a6Sn6wCEAIQEA";
    /// <summary>
    /// Not in InsigniaIdList; only reported when NOVICE, NORMAL and EXPERT progress are all 7.
    /// </summary>
    public const string achievement_on_the_old_road_we_will_find_our_redemption = "CgkI8a6Sn6wCEAIQEw";
    public const string achievement_block_thrower = "CgkI8a6Sn6wCEAIQAw";
    public const string achievement_road_ranger = "CgkI8a6Sn6wCEAIQBw";
    public const string achievement_block_penetrater = "CgkI8a6Sn6wCEAIQCw";
    public const string achievement_full_roader = "CgkI8a6Sn6wCEAIQBg";
    /// <summary>
    /// Not in InsigniaIdList; only reported online, at NOVICE stage 4.
    /// </summary>
    public const string achievement_welcome_road = "CgkI8a6Sn6wCEAIQAQ";
    /// <summary>
    /// Not in InsigniaIdList; only reported online, by Death_Roader.
    /// </summary>
    public const string achievement_death_roader = "CgkI8a6Sn6wCEAIQFQ";
    public const string achievement_block_conqueror = "CgkI8a6Sn6wCEAIQCg";
    public const string achievement_road_finder = "CgkI8a6Sn6wCEAIQCA";
    public const string achievement_road_master = "CgkI8a6Sn6wCEAIQDQ";
    public const string achievement_block_master = "CgkI8a6Sn6wCEAIQDA";
    public const string achievement_the_roader = "CgkI8a6Sn6wCEAIQBQ";
    public const string achievement_the_road_creator = "CgkI8a6Sn6wCEAIQEg";
}
