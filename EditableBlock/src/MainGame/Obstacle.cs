namespace MainGame
{
    public class Obstacle : BlockBase
    {
        /// <summary>
        /// Every block subclass reports one fixed type; this one is always obstacle.
        /// </summary>
        public override BlockType BlockType
        {
            get
            {
                return BlockType.obstacle;
            }
        }
    }
}
