namespace MainGame
{
    public class NormalBlock : BlockBase
    {
        /// <summary>
        /// Every block subclass reports one fixed type; this one is always normal.
        /// </summary>
        public override BlockType BlockType
        {
            get
            {
                return BlockType.normal;
            }
        }
    }
}
