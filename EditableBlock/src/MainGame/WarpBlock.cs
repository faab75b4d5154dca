namespace MainGame
{
    /// <summary>
    /// Leads to the other warp block of the same WarpIndex.
    /// </summary>
    public class WarpBlock : BlockBase
    {
        public int WarpIndex;
        public WarpBlock matchedWarpBlock;

        public override BlockType BlockType
        {
            get
            {
                return BlockType.warp;
            }
        }
    }
}
