/*
 * Plays levels through TestWorld and checks the built game scene against the level's XML, then
 * checks dark mode, the exit popup and the ad shown on leaving. Shipped is the resource path of
 * the first NOVICE level. The first test parses that file with XmlDocument and walks each element
 * under StageInfo, comparing the block at its x and y with the element's attributes, and totals
 * the non-None blocks against the stage count.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using MainGame;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GameSceneTests
    {
        const string Shipped = "1_MenuScene/Prefabs/level/NOVICE/1_FirstRoad.xml";

        [Fact]
        public void PlayNoviceOneBuildsTheShippedLevelAsItsFileSays()
        {
            TestWorld.Start();
            TestWorld.Run("play NOVICE 1", "wait 3");
            GameStateMng mng = GameStateMng.Instance;
            Assert.Equal(GameStateMng.GameState.idle, mng.GetCurrentState);
            Assert.False(mng.CoverImage.gameObject.activeSelf);
            Assert.Equal("NOVICE", mng.StageInfo.StageTitle.text);
            Assert.Equal("1_FirstRoad", mng.StageInfo.StageName.text);
            Assert.True(mng.SceneDirection.MainBackgroundImage.gameObject.activeSelf);
            Assert.False(mng.SceneDirection.DarkBackgroundImage.gameObject.activeSelf);
            // Without dark mode the main background shows and the sun sits at y -181.
            Assert.Equal(-181f, mng.SceneDirection.SunObj.localPosition.y);

            XmlDocument xml = new XmlDocument();
            xml.Load(Path.Combine(TestWorld.DataPath, "Resources", Shipped));
            int count = 0;
            foreach (XmlElement e in xml["StageInfo"].ChildNodes)
            {
                int x = int.Parse(e.GetAttribute("x")), y = int.Parse(e.GetAttribute("y"));
                BlockBase block = mng.BlockArr[x, y];
                Assert.Same(block, GameObject.Find("Canvas/Stage/Block[" + x + "][" + y + "]").GetComponent<BlockBase>());
                string type = e.GetAttribute("type");
                // Type None builds an Obstacle and Character builds a NormalBlock; any other type
                // name is also the block's class name.
                Assert.Equal(type == "None" ? "Obstacle" : type == "Character" ? "NormalBlock" : type, block.GetType().Name);
                count += type == "None" ? 0 : 1;
                // The element with sequence 1 marks the start block, which is also where the
                // character ends up.
                if (e.GetAttribute("sequence") == "1")
                    Assert.Same(block, mng.StartBlock);
                if (type == "AfterBlock")
                    Assert.Equal(e.GetAttribute("direction"), ((AfterBlock)block).AfterDirection.ToString());
                if (type == "WarpBlock")
                {
                    // Warp blocks point at each other both ways and share a WarpIndex.
                    WarpBlock other = ((WarpBlock)block).matchedWarpBlock;
                    Assert.NotSame(block, other);
                    Assert.Same(block, other.matchedWarpBlock);
                    Assert.Equal(((WarpBlock)block).WarpIndex, other.WarpIndex);
                }
                // A LiveBlock's list must equal, in the row-major order of BlockArr, every locked
                // block whose LiveIndex matches its motherliveIndex attribute.
                if (type == "LiveBlock")
                    Assert.Equal(mng.BlockArr.Cast<BlockBase>().Where(b => b.IsLiveBlock && b.LiveIndex == int.Parse(e.GetAttribute("motherliveIndex"))), ((LiveBlock)block).LiveBlockList);
                // An element with a liveIndex attribute is locked: faded to alpha 0.3 with its
                // lock image shown, while any other block stays at alpha 1.
                bool locked = e.HasAttribute("liveIndex");
                Assert.Equal(locked, block.IsLiveBlock);
                Assert.Equal(locked ? 0.3f : 1f, block.ImageGroup.alpha);
                Assert.Equal(locked, block.GetLockImage.gameObject.activeSelf);
            }
            Assert.Equal(count, mng.StageInfo.BlockCount);
            Assert.Same(mng.StartBlock, mng.charBlockStateMng.currentBlock);
            Assert.Equal("Character", mng.charBlockStateMng.transform.parent.name);
        }

        [Fact]
        public void DarkModeShowsTheDarkBackgroundAndMovesTheSun()
        {
            TestWorld.Start();
            // Dark mode is set before the level is played, which swaps the backgrounds and puts
            // the sun at -1280.
            Mng.Instance.SetDarkestEnable(true);
            TestWorld.Run("play NOVICE 1", "wait 1");
            GameStateMng mng = GameStateMng.Instance;
            Assert.True(mng.SceneDirection.DarkBackgroundImage.gameObject.activeSelf);
            Assert.False(mng.SceneDirection.MainBackgroundImage.gameObject.activeSelf);
            Assert.Equal(-1280f, mng.SceneDirection.SunObj.localPosition.y);
        }

        [Fact]
        public void EscapeOpensAndClosesTheExitPopup()
        {
            TestWorld.Start();
            // The popup is partly faded in 0.1 seconds after Escape and fully opaque 0.2 seconds
            // later; a second Escape fades it out the same way and leaves the game idle, and a
            // third opens it again.
            TestWorld.Run("play NOVICE 1", "wait 3", "key Escape", "wait 0.1");
            GameStateMng mng = GameStateMng.Instance;
            Assert.True(mng.ExitPopup.gameObject.activeSelf);
            Assert.InRange(mng.ExitPopup.alpha, 0.1f, 0.9f);
            TestWorld.Run("wait 0.2");
            Assert.True(mng.ExitPopup.alpha >= 1f);

            TestWorld.Run("key Escape", "wait 0.1");
            Assert.InRange(mng.ExitPopup.alpha, 0.1f, 0.9f);
            TestWorld.Run("wait 0.2");
            Assert.False(mng.ExitPopup.gameObject.activeSelf);
            Assert.Equal(GameStateMng.GameState.idle, mng.GetCurrentState);

            TestWorld.Run("key Escape", "wait 0.3");
            Assert.True(mng.ExitPopup.gameObject.activeSelf);
        }

        /// <summary>
        /// Stage 1 leaves with no interstitial and stage 5 with one; stage 5 exists because the
        /// first level is copied as 5_Mine.xml into a copied data folder.
        /// </summary>
        [Theory]
        [InlineData(1, 0)]
        [InlineData(5, 1)]
        public void LeavingShowsAnInterstitialPastTheFirstFourNoviceStages(int stage, int interstitials)
        {
            string data = TestWorld.CopyData();
            File.Copy(Path.Combine(data, "Resources", Shipped), Path.Combine(data, "Resources", "1_MenuScene/Prefabs/level/NOVICE/5_Mine.xml"));
            TestWorld.Start(data);
            int before = AdMobManager.Instance.InterstitialCount;
            TestWorld.Run("play NOVICE " + stage, "wait 3", "key Escape", "wait 0.3", "click ToMenuSceneBtn", "wait 0.5");
            Assert.True(GameStateMng.Instance.CoverImage.gameObject.activeSelf);
            TestWorld.Run("wait 2");
            // Counting from the value read before play keeps interstitials from earlier in the
            // world out of the difference.
            Assert.Equal(interstitials, AdMobManager.Instance.InterstitialCount - before);
            Assert.False(AdMobManager.Instance.IsBannerShown);
            Assert.Equal(1, Host.LoadedScene);
            Assert.Null(GameStateMng.Instance);
        }
    }
}
