// The scenes and prefabs as the Unity project would hold them: objects, references, inactive
// panels and blank art. The player and the tests build them with these builders.
using System.Collections.Generic;
using EditableBlock;
using MainGame;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Scenes
    {
        /// <summary>
        /// Sets the paths, registers the editor (2) and game (3) scenes with their prefabs and
        /// builds the loading scene's persistent managers.
        /// </summary>
        public static void Start(string dataPath, string savePath, float trackSeconds = 90f)
        {
            Host.SetPaths(dataPath, savePath);
            Host.Build(RegisterPrefabs);
            Host.RegisterScene(2, Editor);
            Host.RegisterScene(3, Game);
            // The loading scene is built last, after the prefabs and the scenes it may load are
            // registered.
            Host.Build(() => Loading(trackSeconds));
        }

        /// <summary>One object, kept over loads, with GoogleMng, SoundMng and Mng.</summary>
        static void Loading(float trackSeconds)
        {
            GameObject go = new GameObject("GlobalMng");
            go.AddComponent<GoogleMng>();
            SoundMng sound = go.AddComponent<SoundMng>();
            List<AudioSource> tracks = new List<AudioSource>();
            // Three main tracks, so ChangeBGM picks index 0, 1 or 2.
            for (int i = 0; i < 3; i++)
                tracks.Add(Track("MainBGM" + i, go.transform, trackSeconds));
            // BGM_List and DarkestBGM are private serialized fields, so they are set by name.
            // SoundMng reads them only from ChangeBGM, which Start begins.
            Host.SetField(sound, "BGM_List", tracks);
            Host.SetField(sound, "DarkestBGM", Track("DarkestBGM", go.transform, trackSeconds));
            // Mng is added last on the same object.
            go.AddComponent<Mng>();
        }

        static AudioSource Track(string name, Transform parent, float seconds)
        {
            AudioSource track = Add<AudioSource>(name, parent);
            track.clip = Host.BlankClip(name, seconds);
            return track;
        }

        static void Editor()
        {
            GameObject mngObj = new GameObject("EditorSceneStateMng");
            EditorSceneStateMng mng = mngObj.AddComponent<EditorSceneStateMng>();
            // States sit on the manager's own object because InitializeState collects State
            // components only from there.
            mngObj.AddComponent<EditorSceneEnterState>();
            mngObj.AddComponent<EditorSceneIdleState>();
            mngObj.AddComponent<EditorSceneLoadState>();
            mngObj.AddComponent<EditorSceneStageGenerationState>();
            mngObj.AddComponent<EditorSceneExitState>();
            mngObj.AddComponent<EditorSceneTutorialState>();

            Transform canvas = new GameObject("Canvas").transform;
            mng.LevelText = Add<Text>("LevelText", canvas);
            // The level text animation lives on the LevelText object itself, not on a child.
            mng.EditorSceneAnimation.LevelTextAnim = mng.LevelText.gameObject.AddComponent<Animation>();
            mng.EditorSceneAnimation.BackBtnAnim = Add<Animation>("BackBtn", canvas);
            mng.MessageText = Add<Text>("MessageText", canvas);
            mng.LevelNameText = Add<Text>("LevelNameText", canvas);

            mng.EditorScene = new GameObject("EditorScene").transform;
            mng.EditorScene.SetParent(canvas);
            mng.UsageText = Add<Text>("UsageText", mng.EditorScene);
            mng.EditorSceneAnimation.NormalBlockAnim = Add<Animation>("NormalBlockAnim", mng.EditorScene);
            mng.EditorSceneAnimation.AfterBlockAnim = Add<Animation>("AfterBlockAnim", mng.EditorScene);
            mng.EditorSceneAnimation.WarpBlockAnim = Add<Animation>("WarpBlockAnim", mng.EditorScene);
            mng.EditorSceneAnimation.LiveBlockAnim = Add<Animation>("LiveBlockAnim", mng.EditorScene);
            SavePopupBtn savePopupBtn = Button<SavePopupBtn>("SavePopupBtn", mng.EditorScene);
            savePopupBtn.editorSceneStateMng = mng;
            // The character's state manager and enter state share one child object under the
            // canvas.
            Add<CharBlockStateMng>("CharacterBlock", canvas).gameObject.AddComponent<CharBlockEnterState>();

            // Sub-scenes and popups start inactive, so show lists none of their children until
            // they are turned on.
            mng.SelectLvScene.SelectScene = Panel("SelectScene", canvas, false);
            Button<NewStageBtn>("NewStageBtn", mng.SelectLvScene.SelectScene).editorSceneStateMng = mng;
            Button<LoadStageBtn>("LoadStageBtn", mng.SelectLvScene.SelectScene).editorSceneStateMng = mng;
            StageScroll scroll = Add<StageScroll>("StageScroll", canvas);
            scroll.editorSceneStateMng = mng;
            // The scroll's content is the select panel itself, so its buttons scroll together.
            scroll.Content = mng.SelectLvScene.SelectScene;

            mng.LoadLvScene.LoadScene = Panel("LoadScene", canvas, false);
            mng.loadLevelList = Add<LoadLevelList>("LevelList", mng.LoadLvScene.LoadScene);
            mng.loadLevelList.editorSceneStateMng = mng;

            mng.SavePopup.PopupTransform = Panel("SavePopup", canvas, false);
            mng.SavePopup.PopupText = Add<Text>("PopupText", mng.SavePopup.PopupTransform);
            // The name field sits in the save popup but is wired to the popup's open button.
            savePopupBtn.keyboardEnable = Add<KeyboardEnable>("NameField", mng.SavePopup.PopupTransform);
            savePopupBtn.keyboardEnable.editorSceneStateMng = mng;
            SaveBtn saveBtn = Button<SaveBtn>("SaveBtn", mng.SavePopup.PopupTransform);
            saveBtn.editorSceneStateMng = mng;
            saveBtn.warningTextAnim = Add<Animation>("WarningText", mng.SavePopup.PopupTransform);
            Button<SaveCancelBtn>("SaveCancelBtn", mng.SavePopup.PopupTransform).editorSceneStateMng = mng;

            mng.Popup.PopupTransform = Panel("Popup", canvas, false);
            mng.Popup.PopupText = Add<Text>("PopupText", mng.Popup.PopupTransform);
            Button<ToIdleSceneBtn>("ToIdleSceneBtn", mng.Popup.PopupTransform).editorSceneStateMng = mng;

            Button<TutorialBtn>("TutorialBtn", canvas).editorSceneStateMng = mng;
            mng.TutorialPanel = Panel("TutorialPanel", canvas, false);
            mng.CoverImage = Add<Image>("CoverImage", canvas);
            // Alpha 1, so each scene starts fully covered.
            mng.CoverImage.color = new Color(0f, 0f, 0f, 1f);
        }

        static void Game()
        {
            GameObject mngObj = new GameObject("GameStateMng");
            GameStateMng mng = mngObj.AddComponent<GameStateMng>();
            mngObj.AddComponent<GameEnterState>();
            mngObj.AddComponent<GameIdleState>();
            mngObj.AddComponent<GameExitPopupState>();
            mngObj.AddComponent<GameExitState>();

            Transform canvas = new GameObject("Canvas").transform;
            mng.SceneDirection.DarkBackgroundImage = Add<Image>("DarkBackground", canvas);
            mng.SceneDirection.MainBackgroundImage = Add<Image>("MainBackground", canvas);
            mng.SceneDirection.SunObj = Panel("Sun", canvas, true);
            mng.StageInfo.StageTitle = Add<Text>("StageTitle", canvas);
            mng.StageInfo.StageName = Add<Text>("StageName", canvas);
            Panel("Stage", canvas, true);
            mng.ExitPopup = Add<CanvasGroup>("ExitPopup", canvas);
            // Hidden twice: alpha 0 and inactive.
            mng.ExitPopup.alpha = 0f;
            mng.ExitPopup.gameObject.SetActive(false);
            Button<ToMenuSceneBtn>("ToMenuSceneBtn", mng.ExitPopup.transform).gameStateMng = mng;
            mng.CoverImage = Add<Image>("CoverImage", canvas);
            mng.CoverImage.color = new Color(0f, 0f, 0f, 1f);
        }

        static void RegisterPrefabs()
        {
            // A parent of null leaves prefab sources as root objects, outside any canvas.
            BlockIdentifier cell = Add<BlockIdentifier>("Block", null);
            cell.NumText = Add<Text>("NumText", cell.transform);
            Host.RegisterPrefab("2_EditorScene/Prefabs/Block", cell.gameObject);

            LevelBtn levelBtn = Add<LevelBtn>("LevelBtn", null);
            levelBtn.BtnImage = levelBtn.gameObject.AddComponent<Image>();
            // Half-transparent button background.
            levelBtn.BtnImage.color = new Color(1f, 1f, 1f, 0.5f);
            // One Text serves as both LevelNameText and BtnText, so setting either changes the
            // same label.
            levelBtn.LevelNameText = levelBtn.BtnText = Add<Text>("Text", levelBtn.transform);
            DeleteLevelBtn deleteBtn = Add<DeleteLevelBtn>("DeleteBtn", levelBtn.transform);
            deleteBtn.levelBtn = levelBtn;
            levelBtn.DeleteBtn = deleteBtn.transform;
            // The delete button starts inactive in every LevelBtn copy.
            deleteBtn.gameObject.SetActive(false);
            Host.RegisterPrefab("2_EditorScene/Prefabs/LevelBtn", levelBtn.gameObject);

            Block<NormalBlock>("NormalBlock");
            Block<Obstacle>("Obstacle");
            Block<AfterBlock>("AfterBlock");
            Block<WarpBlock>("WarpBlock");
            Block<LiveBlock>("LiveBlock");

            GameObject character = new GameObject("CharacterBlock");
            // The prefab root is a bare object; the state manager and its enter state sit on the
            // child CharBlock.
            Add<CharBlockStateMng>("CharBlock", character.transform).gameObject.AddComponent<CharBlockEnterState>();
            Host.RegisterPrefab("3_GameScene/Prefabs/CharacterBlock", character);
        }

        static void Block<T>(string name) where T : BlockBase
        {
            T block = Add<T>(name, null);
            block.ImageGroup = block.gameObject.AddComponent<CanvasGroup>();
            block.LockImage = Add<Image>("Lock", block.transform);
            // Every block prefab starts with its lock image hidden.
            block.LockImage.gameObject.SetActive(false);
            Host.RegisterPrefab("3_GameScene/Prefabs/" + name, block.gameObject);
        }

        static Transform Panel(string name, Transform parent, bool active)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent);
            go.SetActive(active);
            return go.transform;
        }

        static T Add<T>(string name, Transform parent) where T : Component
        {
            // Every Add makes a new, active GameObject; visibility then depends only on its
            // parents.
            return Panel(name, parent, true).gameObject.AddComponent<T>();
        }

        /// <summary>A button with its click sound.</summary>
        static T Button<T>(string name, Transform parent) where T : Component
        {
            T button = Add<T>(name, parent);
            // Each button gets its own 0.3-second blank click clip.
            button.gameObject.AddComponent<AudioSource>().clip = Host.BlankClip("Click", 0.3f);
            return button;
        }
    }
}
