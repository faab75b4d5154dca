using System;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using EditableBlock;
using System.Linq;

namespace MainGame
{
    public class GameEnterState : GameStateLibrary.State.State<GameStateMng>
    {

        private Dictionary<EditableBlockType, string> blockNameTable;
        private Dictionary<Direction, BlockMisc.Direction> blockDirection;

        public GameEnterState()
        {
            this.blockNameTable = new Dictionary<EditableBlockType, string>();
            this.blockNameTable.Add(EditableBlockType.NormalBlock, "NormalBlock");
            this.blockNameTable.Add(EditableBlockType.Character, "NormalBlock");

            this.blockNameTable.Add(EditableBlockType.AfterBlock, "AfterBlock");
            this.blockNameTable.Add(EditableBlockType.WarpBlock, "WarpBlock");
            this.blockNameTable.Add(EditableBlockType.LiveBlock, "LiveBlock");
            this.blockNameTable.Add(EditableBlockType.None, "Obstacle");

            this.blockDirection = new Dictionary<Direction, BlockMisc.Direction>();
            this.blockDirection.Add(Direction.left, BlockMisc.Direction.left);
            this.blockDirection.Add(Direction.right, BlockMisc.Direction.right);
            this.blockDirection.Add(Direction.up, BlockMisc.Direction.up);
            this.blockDirection.Add(Direction.down, BlockMisc.Direction.down);

        }

        public override Enum GetState
        {
            get { return GameStateMng.GameState.enter; }
        }

        public override void Enter(params object[] o_Params)
        {

            AdMobManager.Instance.ShowBannerAd();

            instance.SceneDirection.DarkBackgroundImage.gameObject.SetActive(Mng.Instance.IsGameDarkest);
            instance.SceneDirection.MainBackgroundImage.gameObject.SetActive(!Mng.Instance.IsGameDarkest);

            instance.SceneDirection.SunObj.localPosition = new Vector3(0, Mng.Instance.IsGameDarkest ? -1280 : -181);

            // 게임, 게임 난이도, 단계. 

            this.InstantiateStage();




            this.StartCoroutine(this.FadeOut());

        }


        private void InstantiateStage()
        {

            XmlDocument xml = new XmlDocument();

            StringBuilder path = new StringBuilder("1_MenuScene/Prefabs/level/");
            path.Append(Mng.Instance.StageInfo.CurrentMenuLevel);


            // 저장한 파일 리소스 폴더에 불러옴.
            TextAsset textAsset = Resources.LoadAll(path.ToString()).First(file =>
            {
                // 파일에 이상한 문자열이 더 붙어서 나옴.
                int num = Int32.Parse(file.name.Split(new char[] { '_' })[0]);
                return (num == Mng.Instance.StageInfo.CurrentStageLevelNum);

            }) as TextAsset;


            string fileName = textAsset.name;

            instance.StageInfo.StageTitle.text = Mng.Instance.StageInfo.CurrentMenuLevel.ToString();
            instance.StageInfo.StageName.text = fileName;

            // 레벨을 xml파일에서 읽어온뒤 블록 배치
            xml.LoadXml(textAsset.text);

            XmlElement rootElem = xml["StageInfo"];

            List<BlockBase> instantiatedBlocks = new List<BlockBase>();

            int charX = 0, charY = 0;
            bool findCurrentBlock = false;

            EditorSceneStateMng.EditorStage level = (EditorSceneStateMng.EditorStage)Enum.Parse(typeof(EditorSceneStateMng.EditorStage), rootElem.GetAttribute("level"));
            instance.InitBlockArr(level);

            foreach (XmlElement blockElem in rootElem.ChildNodes)
            {

                int x, y;
                x = Int32.Parse(blockElem.GetAttribute("x"));
                y = Int32.Parse(blockElem.GetAttribute("y"));

                string seq = blockElem.GetAttribute("sequence");

                // 캐릭터 블록의 좌표를 구함.
                if (!findCurrentBlock && seq != string.Empty)
                {

                    int seqNum = Int32.Parse(seq);

                    if (seqNum == 1)
                    {
                        charX = x;
                        charY = y;
                        findCurrentBlock = true;

                    }
                }



                EditableBlockType blockType = (EditableBlockType)
                    Enum.Parse(typeof(EditableBlockType), blockElem.GetAttribute("type"));


                 BlockBase theBlock = Mng.Instance.CreatePrefab(
                    "Canvas/Stage",                        // 부모 경로,
                    this.blockNameTable[blockType],        // 어떤 이름의 오브젝트를 생성할건지,
                    E_RESOURCES.E_3_GAMESCENE,             // 오브젝트 파일이 들어있는 곳,
                   Vector3.zero,                          // 오브젝트 생성 위치벡터,
                   Quaternion.identity,                    // 오브젝트 생성 회전벡터 
                   "Block[" + x + "][" + y + "]"                           // 블록의 이름이 저장됨 Find("Block[" + x + "][" + y + "]")로 찾을 수 있음.


                   ).GetComponent<BlockBase>();


                instance.BlockArr[x, y] = theBlock;

                theBlock.BlockIndex = new PuzzleGame2DLibrary.Misc.Index2(x, y);
                theBlock.gameStateMng = instance;

                // 라이브 블록 인지 확인.
                try
                {
                    string strLiveIndex = blockElem.GetAttribute("liveIndex");


                    theBlock.LiveIndex = Int32.Parse(strLiveIndex);
                    theBlock.IsLiveBlock = true;
                    theBlock.ImageGroup.alpha = .3f;
                    theBlock.GetLockImage.gameObject.SetActive(true);


                }
                catch (FormatException)
                {
                    // 라이브 블록 인덱스가 속성에 존재하지 않음. 
                    // 라이브 블록이 아니라는 뜻. 아무 처리 안함.


                }

                // 블록 총 갯수 추가함.
                if (theBlock.BlockType != BlockType.obstacle)
                {
                    instance.StageInfo.BlockCount++;

                }


                switch (theBlock.BlockType)
                {

                    case BlockType.after:

                        Direction direction = (Direction)Enum.Parse(typeof(Direction), blockElem.GetAttribute("direction"));

                        AfterBlock afterBlock = (AfterBlock)theBlock;

                        afterBlock.AfterDirection = this.blockDirection[direction];


                        break;

                    case BlockType.warp:

                        int warpIndex = Int32.Parse(blockElem.GetAttribute("warpIndex"));
                        WarpBlock warpBlock = (WarpBlock)theBlock;
                        warpBlock.WarpIndex = warpIndex;



                        break;
                        // 라이브 블록은 생성만 함. 매치되는 블록은 나중에 할당.
                    case BlockType.live:

                        int motherLiveIndex = Int32.Parse(blockElem.GetAttribute("motherliveIndex"));
                        LiveBlock liveBlock = (LiveBlock)theBlock;

                        liveBlock.MotherLiveIndex = motherLiveIndex;
                        break;
                }



                instantiatedBlocks.Add(theBlock);

            }

            // 워프 블록과, 라이브 블록을 맞춤.
            foreach (BlockBase currentBlock in instantiatedBlocks)
            {
                switch (currentBlock.BlockType)
                {

                    case BlockType.warp:

                        WarpBlock currentWarpBlock = (WarpBlock)currentBlock;

                        // 이미 매치된 블록이 있으면 실행 안함.
                        if (!currentWarpBlock.matchedWarpBlock)
                        {
                            currentWarpBlock.matchedWarpBlock = instantiatedBlocks.First(matchedBlock =>
                            {
                                try
                                {
                                    WarpBlock _matchedBlock = (WarpBlock)matchedBlock;
                                    return currentWarpBlock.WarpIndex == _matchedBlock.WarpIndex;
                                }
                                catch (InvalidCastException)
                                {
                                    return false;
                                }

                            }) as WarpBlock;


                            currentWarpBlock.matchedWarpBlock.matchedWarpBlock = currentWarpBlock;
                        }




                        break;

                    case BlockType.live:


                        LiveBlock currentLiveBlock = (LiveBlock)currentBlock;

                        instantiatedBlocks.ForEach(_block =>
                        {
                            if (_block.IsLiveBlock && currentLiveBlock.MotherLiveIndex == _block.LiveIndex)
                            {
                                currentLiveBlock.LiveBlockList.Add(_block);
                            }
                        });


                        break;
                }


            }





            // 캐릭터 블록을 인스턴스화 시킴.
            CharBlockStateMng instantiatedCharBlock = Mng.Instance.CreatePrefab(
                    "Canvas/Stage",                 // 부모 경로,
                    "CharacterBlock",      // 어떤 이름의 오브젝트를 생성할건지,
                    E_RESOURCES.E_3_GAMESCENE,                                 // 오브젝트 파일이 들어있는 곳,
                   Vector3.zero,                          // 오브젝트 생성 위치벡터,
                   Quaternion.identity,                    // 오브젝트 생성 회전벡터 
                   "Character"                             // 블록의 이름이 저장됨


                   ).GetComponentInChildren<CharBlockStateMng>();


            instantiatedCharBlock.gameStateMng = instance;
            instantiatedCharBlock.currentBlock = instance.BlockArr[charX, charY];


            instance.StartBlock = instance.BlockArr[charX, charY];
            instance.charBlockStateMng = instantiatedCharBlock;


        }


        private IEnumerator FadeOut()
        {

            GC.Collect();
            yield return new WaitForSeconds(.5f);

            Color color = new Color(0, 0, 0, 1);

            float t = 0;
            while (t <= .997f)
            {
                t += ((Mathf.Lerp(1f, 0f, t)) * 6f * Time.deltaTime);
                color.a = Mathf.Lerp(1f, 0f, t);

                instance.CoverImage.color = color;

                yield return null;

            }

            yield return new WaitForFixedUpdate();

            instance.CoverImage.gameObject.SetActive(false);
            instance.ChangeState(GameStateMng.GameState.idle);
        }


        public override void Execute()
        {
        }

        public override void Exit()
        {
        }
    }
}
