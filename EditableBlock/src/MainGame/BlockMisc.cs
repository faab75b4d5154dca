/*
 * The four directions an after block can send the character on.
 */
namespace MainGame
{
    public static class BlockMisc
    {
        public enum Direction
        {
            left,
            right,
            up,
            down
        }
    }
}
