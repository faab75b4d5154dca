/*
 * Connects the game to Google Play Games and awards achievements. Start builds a configuration
 * with saved games enabled, activates Play Games as the backend of Unity's Social API, and then
 * tries to sign in; sign-in results and SignOut set IsLogin and raise LoginEvent. CheckAchievement
 * maps a cleared level and stage number to the award methods. Most of those pass the ID to
 * Mng.SaveCurrentAchievement and report 100% progress only while IsLogin is true. The darkest-mode
 * awards also depend on Mng's darkest flags, and the first of them switches music through
 * SoundMng.
 */
using System;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using PuzzleGame2DLibrary.Misc;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using MainMenu;

public sealed class GoogleMng : MonoBehaviour
{
    /// <summary>
    /// Holds the same IDs, in the same order, as the values of InsigniaIdTable.
    /// </summary>
    public readonly List<string> InsigniaIdList = new List<string>()
    {
        GPGSIds.achievement_block_thrower,
        GPGSIds.achievement_block_identifier,
        GPGSIds.achievement_the_roader,
        GPGSIds.achievement_full_roader,
        GPGSIds.achievement_road_ranger,
        GPGSIds.achievement_road_finder,
        GPGSIds.achievement_block_expert,
        GPGSIds.achievement_block_conqueror,
        GPGSIds.achievement_block_penetrater,
        GPGSIds.achievement_block_master,
        GPGSIds.achievement_road_master,
        GPGSIds.achievement_the_darkest_roader,
        GPGSIds.achievement_the_hardcore_roader,
        GPGSIds.achievement_the_road_afflicter,
        GPGSIds.achievement_the_deep_dark_roader,
        GPGSIds.achievement_the_road_creator
    };

    /// <summary>
    /// Display name to achievement ID.
    /// </summary>
    public readonly Dictionary<string, string> InsigniaIdTable = new Dictionary<string, string>()
    {
        {"Block Thrower", GPGSIds.achievement_block_thrower},
        {"Block Identifier", GPGSIds.achievement_block_identifier},
        {"The Roader", GPGSIds.achievement_the_roader},
        {"Full Roader", GPGSIds.achievement_full_roader},
        {"Road Ranger", GPGSIds.achievement_road_ranger},
        {"Road Finder", GPGSIds.achievement_road_finder},
        {"Block Expert", GPGSIds.achievement_block_expert},
        {"Block Conqueror", GPGSIds.achievement_block_conqueror},
        {"Block Penetrater", GPGSIds.achievement_block_penetrater},
        {"Block Master", GPGSIds.achievement_block_master},
        {"Road Master", GPGSIds.achievement_road_master},
        {"The Darkest Roader", GPGSIds.achievement_the_darkest_roader},
        {"The Hardcore Roader", GPGSIds.achievement_the_hardcore_roader},
        {"The Road Afflicter", GPGSIds.achievement_the_road_afflicter},
        {"The Deep Dark Roader", GPGSIds.achievement_the_deep_dark_roader},
        {"The Road Creator", GPGSIds.achievement_the_road_creator}
    };

    static GoogleMng instance;
    /// <summary>
    /// Searches the scene with FindObjectOfType while the cached value is null and caches the first
    /// hit; returns null if no GoogleMng exists, so one must be in the scene before use.
    /// </summary>
    public static GoogleMng Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(GoogleMng)) as GoogleMng;
            }
            return instance;
        }
    }

    /// <summary>
    /// Raised after each Authenticate callback and after every SignOut; listeners read IsLogin to
    /// learn the outcome.
    /// </summary>
    public event EventHandler LoginEvent;

    /// <summary>
    /// Set only by the Authenticate callback and by SignOut; it gates every Social.ReportProgress
    /// call below, so while signed out an award survives only if its method saves it through Mng.
    /// </summary>
    public bool IsLogin { get; private set; }

    private GoogleMng()
    {
    }

	void Start()
	{
	    // InitializeInstance must run before Activate so the platform that Social calls are routed
	    // to uses this configuration.
	    var config = new PlayGamesClientConfiguration.Builder()
            .EnableSavedGames()
            .Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = false;
        PlayGamesPlatform.Activate();

	    // Runs after activation, so Social.localUser is the Play Games user.
	    SignIn();
	}

    /// <summary>
    /// 리스너 제거
    /// </summary>
    public void DestroyLoginEvent()
    {
        // Removes every subscriber at once, not only the caller's handler.
        LoginEvent = null;
    }

    /// <summary>
    /// Invoke
    /// </summary>
    public void InvokeLoginEvent()
    {
        // The null check avoids invoking an event with no subscribers; handlers get this manager
        // as sender and null event args.
        if (LoginEvent != null)
        {
            LoginEvent.Invoke(this, null);
        }
    }

    public void SignIn()
    {
        // When the user is already authenticated, nothing happens: IsLogin keeps its value and
        // LoginEvent is not raised.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate(success =>
            {
                IsLogin = success;
                InvokeLoginEvent();
            });
        }
    }
    
    public void SignOut()
    {
        // IsLogin is cleared first so handlers of the event raised below already see the
        // signed-out state; the event fires even if no user was signed in.
        IsLogin = false;

        if (Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.SignOut();
        }

        InvokeLoginEvent();
    }

    // 업적
    public void ShowAchievement()
    {
        Social.ShowAchievementsUI();
    }

    // 리더보드
    public void ShowLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }

    #region Achievement

    /// <summary>
    /// Mng.CheckDarkestRelease runs first, and invokeDarkest is then called on every call, before
    /// any award is checked, so it must not be null. Only exact stage numbers award anything:
    /// NOVICE 25 calls Block_Thrower while NOVICE 26 calls nothing, and any other level value falls
    /// through the switch.
    /// </summary>
    public void CheckAchievement(MainMenuStateMng.MenuLevel level, int stageNum, Action invokeDarkest)
    {
        Mng.Instance.CheckDarkestRelease(level, stageNum);
        invokeDarkest();

        switch (level)
        {
            case MainMenuStateMng.MenuLevel.NOVICE:
                if (stageNum == 4)
                {
                    Welcome_Road();
                }
                else if (stageNum == 25)
                {
                    Block_Thrower();
                }
                else if (stageNum == 50)
                {
                    Block_Identifier();
                }
                else if (stageNum == 75)
                {
                    The_Roader();
                }
                break;
            case MainMenuStateMng.MenuLevel.NORMAL:
                if (stageNum == 50)
                {
                    Full_Roader();
                }
                else if (stageNum == 100)
                {
                    Road_Ranger();
                }
                else if (stageNum == 150)
                {
                    Road_Finder();
                }
                break;
            case MainMenuStateMng.MenuLevel.EXPERT:
                if (stageNum == 50)
                {
                    Block_Expert();
                }
                else if (stageNum == 100)
                {
                    Block_Conqueror();
                }
                else if (stageNum == 150)
                {
                    Block_Penetrater();
                }
                break;
            case MainMenuStateMng.MenuLevel.MASTER:
                // Stage 1 only unlocks darkest mode if The_Darkest_Roader's progress conditions
                // hold; stages 25, 50 and 75 award only while Mng.IsGameDarkest is true, while
                // stage 40 always does.
                if (stageNum == 1)
                {
                    The_Darkest_Roader();
                }
                else if (stageNum == 25)
                {
                    The_Hardcore_Roader();
                }
                else if (stageNum == 40)
                {
                    Block_Master();
                }
                else if (stageNum == 50)
                {
                    The_Road_Afflicter();
                }
                else if (stageNum == 75)
                {
                    The_Deep_Dark_Roader();
                }
                else if (stageNum == 87)
                {
                    // All three run in order and each checks its own conditions, so Road_Master is
                    // saved, and reported when signed in, even when the other two do nothing.
                    OnTheOldRoadWeWillFindOurRedemption();
                    The_Road_Creator();
                    Road_Master();
                }
                break;
        }
    }

    /// <summary>
    /// Not passed to SaveCurrentAchievement, so nothing records this award while IsLogin is false.
    /// </summary>
    public void Welcome_Road()
    {
        if (IsLogin)
        {
            // Progress 100 unlocks the achievement fully; the null callback ignores whether the
            // report succeeded.
            Social.ReportProgress(GPGSIds.achievement_welcome_road, 100, null);
        }
    }

    public void Block_Thrower()
    {
        // Saving happens before the login check, so the ID reaches Mng even while signed out; the
        // methods down to Road_Master follow the same pattern.
        Mng.Instance.SaveCurrentAchievement(GPGSIds.achievement_block_thrower);
        if (IsLogin)
        {
            Social.ReportProgress(GPGSIds.achievement_block_thrower, 100, null);
        }
    }

    public void Block_Identifier()
    {
        Mng.Instance.SaveCurrentAchievement(GPGSIds.achievement_block_identifier);
        if (IsLogin)
        {
            Social.ReportProgress(GPGSIds.achievement_block_identifier, 100, null);
        }
    }

    public void The_Roader()
    {
        Mng.Instance.SaveCurrentAchievement(GPGSIds.achievement_the_roader);
        if (IsLogin)
        {
            Social.ReportProgress(GPGSIds.achievement_the_roader, 100, null);
        }
    }

    public void Full_Roader()
    {
        Mng.Instance.SaveCurrentAchievement(GPGSIds.achievement_full_roader);
        if (IsLogin)
        {
            Social.ReportProgress(GPGSIds.achievement_full_roader, 100, null);
        }
    }

    public void Road_Ranger()
    {
        Mng.Instance.SaveCurrentAchievement(GPGSIds.achievement_road_ranger);
        if (IsLogin)
        {
            Social.ReportProgress(GPGSIds.achievement_road_ranger, 100, null);
        }
    }

    public void Road_Finder()
    {
        Mng.Instance.SaveCurrentAchievement(GPGSIds.achievement_road_finder);
        if (IsLogin)
        {
            Social.ReportProgress(GPGSIds.achievement_road_finder, 100, null);
        }
    }

    public void Block_Expert()
    {
        Mng.Instance.SaveCurrentAchievement(GPGSIds.achievement_block_expert);
        if (IsLogin)
        {
            Social.ReportProgress(GPGSIds.achievement_block_expert, 100, null);
        }
    }

    public void Block_Conqueror()
    {
        Mng.Instance.SaveCurrentAchievement(GPGSIds.achievement_block_conqueror);
        if (IsLogin)
        {
            Social.ReportProgress(GPGSIds.achievement_block_conqueror, 100, null);
        }
    }

    public void Block_Penetrater()
    {
        Mng.Instance.SaveCurrentAchievement(GPGSIds.achievement_block_penetrater);
        if (IsLogin)
        {
            Social.ReportProgress(GPGSIds.achievement_block_penetrater, 100, null);
        }
    }
    
    public void Block_Master()
    {
        Mng.Instance.SaveCurrentAchievement(GPGSIds.achievement_block_master);
        if (IsLogin)
        {
            Social.ReportProgress(GPGSIds.achievement_block_master, 100, null);
        }
    }

    public void Road_Master()
    {
        Mng.Instance.SaveCurrentAchievement(GPGSIds.achievement_road_master);
        if (IsLogin)
        {
            Social.ReportProgress(GPGSIds.achievement_road_master, 100, null);
        }
    }

    /// <summary>
    /// Neither this nor the two methods after it is reached from CheckAchievement, and none saves
    /// through Mng, so a call while IsLogin is false leaves no record.
    /// </summary>
    public void Death_Roader()
    {
        if (IsLogin)
        {
            Social.ReportProgress(GPGSIds.achievement_death_roader, 100, null);
        }
    }

    public void IDIOT()
    {
        if (IsLogin)
        {
            Social.ReportProgress(GPGSIds.achievement_idiot, 100, null);
        }
    }

    public void You_are_quite_good_at_it()
    {
        if (IsLogin)
        {
            Social.ReportProgress(GPGSIds.achievement_youre_quite_good_at_it, 100, null);
        }
    }

    public void The_Darkest_Roader()
    {
        // Requires NOVICE progress of at most 4 with NORMAL and EXPERT both 0, and darkest mode
        // not already on. For example NOVICE 3, NORMAL 0, EXPERT 0 passes, while NOVICE 5 fails
        // and the call does nothing.
        if (Mng.Instance.EachLevelProcess.NOVICE <= 4 && Mng.Instance.EachLevelProcess.NORMAL == 0 && Mng.Instance.EachLevelProcess.EXPERT == 0 && Mng.Instance.IsAbleToDarkestOn && !Mng.Instance.IsGameDarkest)//달성가능에 대한 플래그 인것임.
        {
            // SoundMng stops all of its running coroutines and fades into the darkest track.
            SoundMng.Instance.InvokeDarkestBGM();
            Mng.Instance.SetDarkestEnable(true);
            Mng.Instance.SaveCurrentAchievement(GPGSIds.achievement_the_darkest_roader);
            if (IsLogin)
            {
                Social.ReportProgress(GPGSIds.achievement_the_darkest_roader, 100, null);
            }
        }
    }

    public void The_Hardcore_Roader()
    {
        // Both the save and the report require darkest mode, so outside it the call does nothing;
        // the next three awards follow the same rule.
        if (Mng.Instance.IsGameDarkest)
        {
            Mng.Instance.SaveCurrentAchievement(GPGSIds.achievement_the_hardcore_roader);
        }
        if (Mng.Instance.IsGameDarkest && IsLogin)
        {
            Social.ReportProgress(GPGSIds.achievement_the_hardcore_roader, 100, null);
        }
    }

    public void The_Road_Afflicter()
    {
        if (Mng.Instance.IsGameDarkest)
        {
            Mng.Instance.SaveCurrentAchievement(GPGSIds.achievement_the_road_afflicter);
        }
        if (Mng.Instance.IsGameDarkest && IsLogin)
        {
            Social.ReportProgress(GPGSIds.achievement_the_road_afflicter, 100, null);
        }
    }

    public void The_Deep_Dark_Roader()
    {
        if (Mng.Instance.IsGameDarkest)
        {
            Mng.Instance.SaveCurrentAchievement(GPGSIds.achievement_the_deep_dark_roader);
        }

        if (Mng.Instance.IsGameDarkest && IsLogin)
        {
            Social.ReportProgress(GPGSIds.achievement_the_deep_dark_roader, 100, null);
        }
    }

    public void The_Road_Creator()
    {
        if (Mng.Instance.IsGameDarkest)
        {
            Mng.Instance.SaveCurrentAchievement(GPGSIds.achievement_the_road_creator);
        }

        if (Mng.Instance.IsGameDarkest && IsLogin)
        {
            Social.ReportProgress(GPGSIds.achievement_the_road_creator, 100, null);
        }
    }

    /// <summary>
    /// Nothing is saved locally; a value other than exactly 7 in any of the three levels, or being
    /// signed out, skips the report.
    /// </summary>
    public void OnTheOldRoadWeWillFindOurRedemption()
    {
        //everyLevels check.
        if (Mng.Instance.EachLevelProcess.NOVICE == 7 && Mng.Instance.EachLevelProcess.NORMAL == 7 && Mng.Instance.EachLevelProcess.EXPERT == 7 && IsLogin)
            Social.ReportProgress(GPGSIds.achievement_on_the_old_road_we_will_find_our_redemption, 100, null);
    }


    #endregion
}
