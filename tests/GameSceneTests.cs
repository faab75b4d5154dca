using MainGame;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GameSceneTests
    {
        [Fact]
        public void PlayNoviceOneBuildsTheShippedLevel()
        {
            TestWorld.Start();
            TestWorld.Run("play NOVICE 1", "wait 3");

            GameStateMng mng = GameStateMng.Instance;
            Assert.Equal(GameStateMng.GameState.idle, mng.GetCurrentState);
            Assert.Equal(26, GameObject.Find("Canvas/Stage").transform.childCount);
            Assert.Equal(25, mng.BlockArr.Length);
            Assert.Same(mng.BlockArr[0, 0], mng.StartBlock);
            Assert.NotNull(GameObject.Find("Canvas/Stage/Character"));
        }
    }
}
