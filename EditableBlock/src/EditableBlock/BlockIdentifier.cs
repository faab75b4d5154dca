/*
 * Holds one editor board cell's type, its place in the path and the data of its special block
 * type. GenerateStage fills only the struct matching BlockType, and IsLiveBlock with LiveIndex
 * marks a cell locked by a live block.
 */
using UnityEngine;
using UnityEngine.UI;
using PuzzleGame2DLibrary.Misc;

namespace EditableBlock
{
    /// <summary>
    /// An editor board cell: its type, its place in the path (NumText) and its special block data.
    /// </summary>
    public class BlockIdentifier : MonoBehaviour, IEditableBlock
    {
        public struct _AfterBlock_
        {
            public Direction AfterDirection;
        }

        public struct _WarpBlock_
        {
            /// <summary>
            /// This is static, so all cells share one value rather than each storing its own.
            /// </summary>
            public static int CountWarpIndex;
            public int WarpIndex;
        }

        public struct _LiveBlock_
        {
            public static int CountLiveIndex;
            public int MotherLiveIndex;
        }

        public EditableBlockType BlockType;
        public Text NumText;
        public bool IsLiveBlock;
        public int LiveIndex;

        public _AfterBlock_ AfterBlock;
        public _WarpBlock_ WarpBlock;
        public _LiveBlock_ LiveBlock;

        public Index2 BlockIndex { get; set; }

        public EditableBlockType GetBlockType
        {
            get
            {
                return this.BlockType;
            }
        }
    }
}
