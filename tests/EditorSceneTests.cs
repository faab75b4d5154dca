using EditableBlock;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class EditorSceneTests
    {
        [Fact]
        public void EditorSceneOpensToItsSelectScreen()
        {
            TestWorld.Start();
            TestWorld.Run("call Mng.LoadLevel 2", "wait 3");

            EditorSceneStateMng mng = EditorSceneStateMng.Instance;
            Assert.Equal(EditorSceneStateMng.EditorSceneState.idle, mng.GetCurrentState);
            Assert.Equal(2, Host.LoadedScene);
            Assert.True(mng.SelectLvScene.SelectScene.gameObject.activeInHierarchy);
            Assert.Equal("x5", mng.LevelText.text);
            Assert.NotNull(GameObject.Find("Canvas/SelectScene/Block[4][4]"));
            Assert.False(mng.CoverImage.gameObject.activeSelf);
            Assert.True(AdMobManager.Instance.IsBannerShown);
        }
    }
}
