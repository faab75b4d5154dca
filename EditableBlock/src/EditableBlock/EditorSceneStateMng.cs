/*
 * Runs the level editor scene as a state machine: Start hands every State component on the object
 * this manager and enters the enter state, and Update calls whatever EscapeBtn the current state
 * set before ticking the states. CreateBlock builds two kinds of board: throwaway preview cells on
 * the select screen, tracked in previewBlocks, and the editing board in BlockIdArr. GenerateStage
 * fills a fresh editing board from a saved level's XML and puts the character on its saved cell.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using GameStateLibrary.State;
using GameStateLibrary.StateMng;
using PuzzleGame2DLibrary.Misc;

namespace EditableBlock
{
    /// <summary>
    /// The editor scene: the board-size select screen, the saved-level list and the editing board.
    /// </summary>
    public class EditorSceneStateMng : SingletonStateMng<EditorSceneStateMng>
    {
        public enum EditorSceneState
        {
            enter,
            idle,
            load,
            generate,
            exit,
            tutorial
        }

        /// <summary>
        /// The value is the board side.
        /// </summary>
        public enum EditorStage
        {
            x5 = 5,
            /// <summary>
            /// Only x5 is given a value; x6 to x8 follow as 6, 7 and 8.
            /// </summary>
            x6,
            x7,
            x8
        }

        public struct _EditorSceneAnimation_
        {
            public Animation LevelTextAnim;
            public Animation BackBtnAnim;
            public Animation NormalBlockAnim;
            public Animation AfterBlockAnim;
            public Animation WarpBlockAnim;
            public Animation LiveBlockAnim;
        }

        public struct _SelectLvScene_
        {
            public Transform SelectScene;
        }

        public struct _LoadLvScene_
        {
            public Transform LoadScene;
        }

        public struct _Popup_
        {
            public Transform PopupTransform;
            public Text PopupText;
        }

        /// <summary>
        /// Width of the board in the canvas; cells are spread over it whatever the side.
        /// </summary>
        private const float BoardSize = 640f;

        public Transform EditorScene;
        public Image CoverImage;
        public Text MessageText;
        public Text LevelNameText;
        public Text LevelText;
        public Text UsageText;
        public Transform TutorialPanel;
        public LoadLevelList loadLevelList;

        public _EditorSceneAnimation_ EditorSceneAnimation;
        public _SelectLvScene_ SelectLvScene;
        public _LoadLvScene_ LoadLvScene;
        public _Popup_ SavePopup;
        public _Popup_ Popup;

        /// <summary>
        /// Its enum name, such as "x5", is also the level folder name in both developer and device
        /// storage.
        /// </summary>
        public EditorStage Difficulty = EditorStage.x5;
        /// <summary>
        /// States set this to what Escape should do; while it is null, Escape does nothing.
        /// </summary>
        public Action EscapeBtn;

        public bool isSceneIdle;
        public bool isStageInitialized;
        public bool isTutorial;

        public bool IsAbleToEdit { get; private set; } = true;
        public event EventHandler EnableEditingEvent;
        public event EventHandler DisableEditingEvent;

        /// <summary>
        /// InitUsage shows it as the limit, so it must be set before that call.
        /// </summary>
        public int StageMaxBlocks;
        /// <summary>
        /// GenerateStage only raises it, to the highest sequence in the file, starting from
        /// whatever value it already held.
        /// </summary>
        public int Sequence;

        /// <summary>
        /// The editing board's cells, indexed [x, y].
        /// </summary>
        public BlockIdentifier[,] BlockIdArr { get; private set; }

        /// <summary>
        /// Holds only the select-screen preview cells; DestroyBlocks leaves the editing board's
        /// cells alone.
        /// </summary>
        private readonly List<GameObject> previewBlocks = new List<GameObject>();

        void Start()
        {
            // States get their instance before InitializeState and the first StateEnter, because
            // their Enter reads this.instance.
            foreach (State<EditorSceneStateMng> state in this.GetComponents<State<EditorSceneStateMng>>())
                state.SetInstance = this;

            this.InitializeState();
            this.StateEnter(EditorSceneState.enter);
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (this.EscapeBtn != null)
                    this.EscapeBtn();
            }

            this.Execute();
        }

        void OnDestroy()
        {
            this.DestroyInstance();
        }

        public void EnableEditing()
        {
            this.IsAbleToEdit = true;
            if (this.EnableEditingEvent != null)
                this.EnableEditingEvent(this, EventArgs.Empty);
        }

        public void DisableEditing()
        {
            this.IsAbleToEdit = false;
            if (this.DisableEditingEvent != null)
                this.DisableEditingEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Shows an empty board of the current size on the select screen, in place of the old one.
        /// </summary>
        public void GenerateStageToSelect()
        {
            this.DestroyBlocks();

            int side = (int)this.Difficulty;
            for (int y = 0; y < side; y++)
            {
                for (int x = 0; x < side; x++)
                {
                    // Row by row: side 5 adds 25 cells, named Block[0][0] to Block[4][4].
                    this.previewBlocks.Add(this.CreateBlock(this.SelectLvScene.SelectScene, x, y).gameObject);
                }
            }
        }

        public void DestroyBlocks()
        {
            // Unity destroys these at the end of the frame, so the objects still exist this frame
            // though the list is already empty.
            this.previewBlocks.ForEach(block => Destroy(block));
            this.previewBlocks.Clear();
        }

        public void InitUsage()
        {
            // With StageMaxBlocks 12, for example, the text reads "0 / 12".
            this.UsageText.text = new StringBuilder("0 / ").Append(this.StageMaxBlocks).ToString();
        }

        /// <summary>
        /// Builds an empty editing board of the current size.
        /// </summary>
        public void SetStage()
        {
            int side = (int)this.Difficulty;
            // Replaces the array, sized from Difficulty at the time of the call.
            this.BlockIdArr = new BlockIdentifier[side, side];

            for (int y = 0; y < side; y++)
            {
                for (int x = 0; x < side; x++)
                {
                    this.BlockIdArr[x, y] = this.CreateBlock(this.EditorScene, x, y);
                }
            }

            this.isStageInitialized = true;
        }

        /// <summary>
        /// Builds the board of a saved level (the file name with ".xml") as SaveBtn wrote it.
        /// </summary>
        public void GenerateStage(string levelName)
        {
            string levelXml;
            // Developer mode reads from the project's Resources folder; otherwise it reads from
            // the device save folder named after the difficulty.
            if (Mng.IsDeveloperMode)
            {
                levelXml = File.ReadAllText(new StringBuilder(this.GetDeveloperLevelFolder()).Append("/").Append(levelName).ToString());
            }
            else
            {
                levelXml = AndroidFileMng.Instance.ReadLevelFromFile(this.Difficulty.ToString(), levelName);
            }

            XmlDocument xml = new XmlDocument();
            xml.LoadXml(levelXml);
            // The root element must be StageInfo; otherwise rootElem is null and the loop throws.
            XmlElement rootElem = xml["StageInfo"];

            // Every cell the file does not list stays None with empty text.
            this.SetStage();

            // Each child is one cell. The explicit XmlElement type casts every child node, so a
            // comment or text node throws InvalidCastException, and an x or y outside the board
            // throws IndexOutOfRangeException.
            foreach (XmlElement blockElem in rootElem.ChildNodes)
            {
                BlockIdentifier block = this.BlockIdArr[Int32.Parse(blockElem.GetAttribute("x")), Int32.Parse(blockElem.GetAttribute("y"))];
                // The type attribute is an EditableBlockType name such as "WarpBlock"; Enum.Parse
                // here is case-sensitive and throws on an unknown name.
                block.BlockType = (EditableBlockType)Enum.Parse(typeof(EditableBlockType), blockElem.GetAttribute("type"));

                string seq = blockElem.GetAttribute("sequence");
                block.NumText.text = seq;
                // An empty sequence means the cell is not on the path; sequences "3" and "7" leave
                // Sequence at 7 if it was lower.
                if (seq != string.Empty)
                    this.Sequence = Math.Max(this.Sequence, Int32.Parse(seq));

                // Only these three types read an extra attribute; every other type reads none.
                switch (block.BlockType)
                {
                    case EditableBlockType.AfterBlock:
                        block.AfterBlock.AfterDirection = (Direction)Enum.Parse(typeof(Direction), blockElem.GetAttribute("direction"));
                        break;
                    case EditableBlockType.WarpBlock:
                        block.WarpBlock.WarpIndex = Int32.Parse(blockElem.GetAttribute("warpIndex"));
                        break;
                    case EditableBlockType.LiveBlock:
                        block.LiveBlock.MotherLiveIndex = Int32.Parse(blockElem.GetAttribute("motherliveIndex"));
                        break;
                }

                // This is independent of the type: any cell with a liveIndex attribute becomes a
                // locked member of that live group.
                if (blockElem.HasAttribute("liveIndex"))
                {
                    block.IsLiveBlock = true;
                    block.LiveIndex = Int32.Parse(blockElem.GetAttribute("liveIndex"));
                }
            }

            // A missing attribute reads as an empty string, which bool.Parse rejects, so every
            // save must carry "True" or "False" here.
            if (bool.Parse(rootElem.GetAttribute("isCharInitialized")))
            {
                int x = Int32.Parse(rootElem.GetAttribute("curr_x"));
                int y = Int32.Parse(rootElem.GetAttribute("curr_y"));
                CharBlockStateMng.Instance.EnterStage(this.BlockIdArr[x, y]);
            }
        }

        /// <summary>
        /// Where developer mode keeps the current size's levels: the folder SaveBtn writes into.
        /// </summary>
        public string GetDeveloperLevelFolder()
        {
            // Under Application.dataPath, such as …/Resources/1_MenuScene/Prefabs/level/x5 for the
            // 5 by 5 board.
            return new StringBuilder(Application.dataPath).Append("/Resources/").Append("1_MenuScene/Prefabs/level/").Append(this.Difficulty.ToString()).ToString();
        }

        /// <summary>
        /// Escape on an open board asks first: the popup's ToIdleSceneBtn leaves.
        /// </summary>
        public void ToIdleScene()
        {
            this.Popup.PopupTransform.gameObject.SetActive(true);
        }

        /// <summary>
        /// An empty cell named Block[x][y] under parent, placed in a board of the current size.
        /// </summary>
        private BlockIdentifier CreateBlock(Transform parent, int x, int y)
        {
            int side = (int)this.Difficulty;
            // Cells shrink as the side grows: side 5 gives 128 canvas units per cell and scale 1,
            // while side 8 gives 80 units and scale 0.625.
            float cellSize = BoardSize / side;
            float scale = (float)EditorStage.x5 / side;

            GameObject block = Mng.Instance.CreatePrefab(parent, "Block", E_RESOURCES.E_2_EDITORSCENE, Vector3.zero, Quaternion.identity, "Block[" + x + "][" + y + "]");
            // Centres the board on the parent. For side 5, x 0 sits at -2 × 128 = -256 and x 4 at
            // 256; y runs downward, so row 0 is at the top, at 256.
            block.transform.localPosition = new Vector3((x - (side - 1) / 2f) * cellSize, ((side - 1) / 2f - y) * cellSize);
            block.transform.localScale = new Vector3(scale, scale, 1f);

            BlockIdentifier blockId = block.GetComponent<BlockIdentifier>();
            blockId.BlockIndex = new Index2(x, y);
            // Every new cell starts as None with no sequence text, which GenerateStage then
            // overwrites for each saved cell.
            blockId.BlockType = EditableBlockType.None;
            blockId.NumText.text = string.Empty;
            return blockId;
        }
    }
}
