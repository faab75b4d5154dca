using System.Collections.Generic;

namespace MainGame
{
    /// <summary>
    /// Unlocks LiveBlockList: the blocks whose LiveIndex is its MotherLiveIndex.
    /// </summary>
    public class LiveBlock : BlockBase
    {
        public int MotherLiveIndex;
        public List<BlockBase> LiveBlockList = new List<BlockBase>();

        public override BlockType BlockType
        {
            get
            {
                return BlockType.live;
            }
        }
    }
}
