/*
 * Drives the level editor scene through TestWorld script commands and checks its state machine,
 * grid previews, popups, saved level files and ad banner. Each test starts a fresh world with Open
 * and gets back the loaded scene's singleton manager. Open can point at a copied data folder and
 * can switch developer mode on first. Cells counts grid cells by their BlockIdentifier component,
 * so other children of a grid parent are ignored. LevelFolder builds the x5 level folder under a
 * data path's Resources tree, which is where developer-mode saves are read and written.
 */
using System.IO;
using System.Linq;
using EditableBlock;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class EditorSceneTests
    {
        /// <summary>
        /// The order is fixed: start the world, optionally toggle developer mode, then load scene 2
        /// and wait three seconds, so the returned Instance belongs to the editor scene just
        /// loaded.
        /// </summary>
        static EditorSceneStateMng Open(string dataPath = null, bool developerMode = false)
        {
            TestWorld.Start(dataPath);
            if (developerMode)
                TestWorld.Run("devmode on");
            TestWorld.Run("call Mng.LoadLevel 2", "wait 3");
            return EditorSceneStateMng.Instance;
        }

        /// <summary>
        /// Only children carrying a BlockIdentifier count, so a 5 by 5 grid gives 25 whatever other
        /// objects share the parent.
        /// </summary>
        static int Cells(Transform parent)
        {
            return Enumerable.Range(0, parent.childCount).Count(i => parent.GetChild(i).GetComponent<BlockIdentifier>() != null);
        }

        static string LevelFolder(string dataPath)
        {
            return Path.Combine(dataPath, "Resources", "1_MenuScene", "Prefabs", "level", "x5");
        }

        [Fact]
        public void EditorSceneOpensToItsSelectScreen()
        {
            EditorSceneStateMng mng = Open();
            // A fresh editor opens idle on size x5, whose preview holds 5 × 5 = 25 cells, with the
            // cover hidden, both intro animations playing and the banner shown.
            Assert.Equal(EditorSceneStateMng.EditorSceneState.idle, mng.GetCurrentState);
            Assert.True(mng.SelectLvScene.SelectScene.gameObject.activeInHierarchy);
            Assert.Equal("x5", mng.LevelText.text);
            Assert.Equal(25, Cells(mng.SelectLvScene.SelectScene));
            Assert.False(mng.CoverImage.gameObject.activeSelf);
            Assert.True(mng.EditorSceneAnimation.LevelTextAnim.isPlaying && mng.EditorSceneAnimation.BackBtnAnim.isPlaying);
            Assert.True(AdMobManager.Instance.IsBannerShown);
        }

        [Fact]
        public void DragsStepTheSizeWithinX5ToX8AndEscapeLeaves()
        {
            EditorSceneStateMng mng = Open();
            // One drag of -40 steps x5 to x6 and rebuilds the preview to 6 × 6 = 36 cells.
            TestWorld.Run("drag -40");
            Assert.Equal(EditorSceneStateMng.EditorStage.x6, mng.Difficulty);
            Assert.Equal(36, Cells(mng.SelectLvScene.SelectScene));
            // Two drags of +40 from x6 end at x5; one more +40 at x5 keeps the very same preview
            // object, so the lower bound rebuilds nothing.
            TestWorld.Run("drag 40", "drag 40");
            Assert.Equal("x5", mng.LevelText.text);
            GameObject preview = GameObject.Find("Canvas/SelectScene/Block[0][0]");
            TestWorld.Run("drag 40");
            Assert.Same(preview, GameObject.Find("Canvas/SelectScene/Block[0][0]"));
            // Four -40 drags from x5 would pass x8, yet the size stops at x8 with 8 × 8 = 64
            // cells, and the drag of 10 leaves it there.
            TestWorld.Run("drag -40", "drag -40", "drag -40", "drag -40", "drag 10");
            Assert.Equal(EditorSceneStateMng.EditorStage.x8, mng.Difficulty);
            Assert.Equal(64, Cells(mng.SelectLvScene.SelectScene));

            // Escape fades the cover in; the loop allows up to 120 frames for the banner to hide
            // before asserting, then the cover is fully opaque and half a second later the menu
            // scene has replaced this manager.
            TestWorld.Run("key Escape", "wait 0.5");
            Assert.True(mng.CoverImage.gameObject.activeSelf);
            for (int i = 0; i < 120 && AdMobManager.Instance.IsBannerShown; i++)
                Host.Frame();
            Assert.False(AdMobManager.Instance.IsBannerShown);
            Assert.Equal(1f, mng.CoverImage.color.a, 2);
            TestWorld.Run("wait 0.5");
            Assert.NotSame(mng, EditorSceneStateMng.Instance);
            Assert.Equal((int)E_RESOURCES.E_1_MENUSCENE, Host.LoadedScene);
        }

        [Fact]
        public void NewBoardOpensEmptyAndTheLeavePopupGoesBack()
        {
            EditorSceneStateMng mng = Open();
            // A new board opens in generate state with a budget of 24 blocks for x5, 25 empty
            // cells named by their indices, and the live-block animation only starting after 0.2
            // seconds.
            TestWorld.Run("click NewStageBtn");
            Assert.Equal(EditorSceneStateMng.EditorSceneState.generate, mng.GetCurrentState);
            Assert.Equal("Designate starting point", mng.MessageText.text);
            Assert.Equal(24, mng.StageMaxBlocks);
            Assert.Equal("0 / 24", mng.UsageText.text);
            Assert.Equal(25, Cells(mng.EditorScene));
            Assert.Equal(EditableBlockType.None, mng.BlockIdArr[4, 2].GetBlockType);
            Assert.Equal("Block[4][2]", mng.BlockIdArr[4, 2].name);
            Assert.False(mng.EditorSceneAnimation.NormalBlockAnim.isPlaying);
            TestWorld.Run("wait 0.2");
            Assert.True(mng.EditorSceneAnimation.LiveBlockAnim.isPlaying);

            CharBlockStateMng character = CharBlockStateMng.Instance;
            // The character is placed on cell [1,1] so the test can see what the return to idle
            // tears down.
            character.EnterStage(mng.BlockIdArr[1, 1]);
            BlockIdentifier cell = mng.BlockIdArr[1, 1];
            TestWorld.Run("key Escape");
            Assert.True(mng.Popup.PopupTransform.gameObject.activeSelf);
            TestWorld.Run("click ToIdleSceneBtn");
            Assert.Equal(EditorSceneStateMng.EditorSceneState.idle, mng.GetCurrentState);
            // A destroyed Unity object compares false, so the board cells are gone while the
            // character singleton survives, reset with no block index.
            Assert.False(cell);
            Assert.True(character);
            Assert.False(character.isInitialized);
            Assert.Null(character.BlockIndex);
            Assert.Same(CharBlockStateMng.Instance, character);
        }

        [Fact]
        public void DeveloperModeSavesTypedNamesIntoResourcesAndTheListOpensAndDeletesThem()
        {
            // The data folder is copied so files can be written, and the first NOVICE level is
            // copied into the x5 folder as road.xml to give the load list an existing entry.
            string data = TestWorld.CopyData();
            File.Copy(Path.Combine(data, "Resources", "1_MenuScene", "Prefabs", "level", "NOVICE", "1_FirstRoad.xml"), Path.Combine(LevelFolder(data), "road.xml"));
            EditorSceneStateMng mng = Open(data, true);

            // The typed name firsx loses its last letter to Backspace and gains t, so the board
            // saves as first.xml; the new board has no character, hence isCharInitialized False in
            // the file.
            TestWorld.Run("click NewStageBtn", "click SavePopupBtn", "type firsx", "key Backspace", "type t", "key Return", "click SaveBtn");
            Assert.False(mng.SavePopup.PopupTransform.gameObject.activeSelf);
            Assert.Equal("first", mng.LevelNameText.text);
            Assert.Contains("isCharInitialized=\"False\"", File.ReadAllText(Path.Combine(LevelFolder(data), "first.xml")));

            TestWorld.Run("key Escape", "click ToIdleSceneBtn", "click LoadStageBtn");
            // The load list shows first before road.
            Assert.Equal(new[] { "first", "road" }, Enumerable.Range(0, mng.loadLevelList.transform.childCount).Select(i => mng.loadLevelList.transform.GetChild(i).name));
            // The first click on an entry reveals its delete button; a second click opens that
            // level in generate state with its name filled in.
            TestWorld.Run("click road");
            Assert.True(GameObject.Find("road/DeleteBtn").activeSelf);
            TestWorld.Run("click road");
            Assert.Equal(EditorSceneStateMng.EditorSceneState.generate, mng.GetCurrentState);
            Assert.Equal("road", mng.SavePopup.PopupText.text);
            Assert.Equal("road", mng.LevelNameText.text);
            Assert.Equal(12, mng.Sequence);
            Assert.True(CharBlockStateMng.Instance.isInitialized);

            string before = File.ReadAllText(Path.Combine(LevelFolder(data), "road.xml"));
            // Saving again under the prefilled name leaves road.xml text-for-text unchanged.
            TestWorld.Run("click SavePopupBtn", "key Return", "click SaveBtn");
            Assert.Equal(before, File.ReadAllText(Path.Combine(LevelFolder(data), "road.xml")));

            // Deleting first removes its file and its list entry, and road moves up to y 0.
            TestWorld.Run("key Escape", "click ToIdleSceneBtn", "click LoadStageBtn", "click first", "click first/DeleteBtn");
            Assert.False(File.Exists(Path.Combine(LevelFolder(data), "first.xml")));
            Assert.Equal(1, mng.loadLevelList.transform.childCount);
            Assert.Equal(0f, GameObject.Find("road").transform.localPosition.y);
            TestWorld.Run("key Escape");
            Assert.Equal(EditorSceneStateMng.EditorSceneState.idle, mng.GetCurrentState);
        }

        [Fact]
        public void OnTheDeviceLongNamesAreRefusedAndLevelsGoToTheSaveFolder()
        {
            EditorSceneStateMng mng = Open();
            // Without developer mode, saves go under the persistent data path in level/x5.
            string folder = Path.Combine(Application.persistentDataPath, "level", "x5");
            int vibrations = AndroidFullRoadPlugin.Instance.Vibrations.Count;

            // A sixteen-letter name is refused: the popup stays open, the warning animates, one
            // vibration of 100 is recorded, and no file is written.
            TestWorld.Run("click NewStageBtn", "click SavePopupBtn", "type abcdefghijklmnop", "click SaveBtn");
            Assert.True(mng.SavePopup.PopupTransform.gameObject.activeSelf);
            Assert.True(GameObject.Find("SaveBtn").GetComponent<SaveBtn>().warningTextAnim.isPlaying);
            // Skip passes over vibrations recorded before this save, so only the refusal's
            // vibration is checked.
            Assert.Equal(100L, AndroidFullRoadPlugin.Instance.Vibrations.Skip(vibrations).Single());
            Assert.False(Directory.Exists(folder) && Directory.GetFiles(folder).Any());

            TestWorld.Run("click SaveCancelBtn");
            Assert.False(mng.SavePopup.PopupTransform.gameObject.activeSelf);
            // Escape closes the save popup without writing, just as the cancel button does.
            TestWorld.Run("click SavePopupBtn", "type short", "key Escape");
            Assert.False(mng.SavePopup.PopupTransform.gameObject.activeSelf);
            Assert.False(File.Exists(Path.Combine(folder, "short.xml")));

            TestWorld.Run("click SavePopupBtn", "type short", "click SaveBtn");
            Assert.True(File.Exists(Path.Combine(folder, "short.xml")));
            TestWorld.Run("key Escape", "click ToIdleSceneBtn", "click LoadStageBtn", "click short", "click short/DeleteBtn");
            Assert.False(File.Exists(Path.Combine(folder, "short.xml")));
        }

        [Fact]
        public void TutorialStopsTheDragAndTheEditorButtonsUntilEscape()
        {
            EditorSceneStateMng mng = Open();
            // While the tutorial is open, drags and the new-stage button have no effect; after
            // Escape closes it, both work again.
            TestWorld.Run("click TutorialBtn");
            Assert.True(mng.isTutorial && mng.TutorialPanel.gameObject.activeSelf);
            TestWorld.Run("drag -40", "click NewStageBtn");
            Assert.Equal(EditorSceneStateMng.EditorStage.x5, mng.Difficulty);
            Assert.Equal(EditorSceneStateMng.EditorSceneState.idle, mng.GetCurrentState);

            TestWorld.Run("key Escape");
            Assert.False(mng.isTutorial || mng.TutorialPanel.gameObject.activeSelf);
            TestWorld.Run("drag -40", "click NewStageBtn");
            Assert.Equal(EditorSceneStateMng.EditorStage.x6, mng.Difficulty);
            Assert.Equal(EditorSceneStateMng.EditorSceneState.generate, mng.GetCurrentState);
        }
    }
}
