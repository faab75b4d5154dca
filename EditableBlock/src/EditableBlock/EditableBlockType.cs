/*
 * Kinds of editor blocks; None, value 0, is the default.
 */
namespace EditableBlock
{
    public enum EditableBlockType
    {
        None,
        Character,
        NormalBlock,
        AfterBlock,
        WarpBlock,
        LiveBlock,
    }
}
