namespace PuzzleGame2DLibrary.Misc
{
    /// <summary>
    /// A board cell's index, x then y.
    /// </summary>
    public class Index2
    {
        public int x, y;

        public Index2(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
