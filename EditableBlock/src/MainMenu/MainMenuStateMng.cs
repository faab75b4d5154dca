namespace MainMenu
{
    /// <summary>
    /// The menu scene is not here; only its difficulties, whose names are the save file's
    /// attribute names.
    /// </summary>
    public class MainMenuStateMng
    {
        public enum MenuLevel
        {
            NOVICE,
            NORMAL,
            EXPERT,
            MASTER
        }
    }
}
