namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Represents a gravity position on screen.
    /// </summary>
    public enum Gravity
    {
        /// <summary>
        /// Place popups along the top of the screen.
        /// </summary>
        TOP = 0x30,

        /// <summary>
        /// Place popups along the bottom of the screen.
        /// </summary>
        BOTTOM = 0x50,

        /// <summary>
        /// Place popups along the left side of the screen.
        /// </summary>
        LEFT = 0x03,

        /// <summary>
        /// Place popups along the right side of the screen.
        /// </summary>
        RIGHT = 0x05,

        /// <summary>
        /// Place popups in the horizontal center of the screen.
        /// </summary>
        CENTER_HORIZONTAL = 0x01
    }
}
