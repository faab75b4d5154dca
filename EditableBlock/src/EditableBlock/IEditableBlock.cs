/*
 * Editable blocks expose their kind and grid position; Direction names four moves.
 */
using PuzzleGame2DLibrary.Misc;

namespace EditableBlock
{
    public interface IEditableBlock
    {
        EditableBlockType GetBlockType
        {
            get;
        }
        Index2 BlockIndex
        {
            get;
        }
    }

    public enum Direction
    {
        left,right,up,down
    }
}
