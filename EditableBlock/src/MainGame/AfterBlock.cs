namespace MainGame
{
    /// <summary>
    /// Sends the character on in AfterDirection.
    /// </summary>
    public class AfterBlock : BlockBase
    {
        public BlockMisc.Direction AfterDirection;

        public override BlockType BlockType
        {
            get
            {
                return BlockType.after;
            }
        }
    }
}
