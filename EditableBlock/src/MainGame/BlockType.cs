/*
 * The game block kinds; each BlockBase subclass reports exactly one.
 */
namespace MainGame
{
    public enum BlockType
    {
        normal,
        obstacle,
        after,
        warp,
        live
    }
}
