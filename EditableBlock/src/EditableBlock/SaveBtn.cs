/*
 * Writes the current editor board to a level XML file. Outside developer mode, a name longer than
 * 15 characters plays a warning animation and vibrates instead of saving. save builds a StageInfo
 * root holding the difficulty, the character block's index and its initialized flag. It then adds
 * one block element per cell with its sequence, type, index and any type-specific data. The file
 * is named after the popup text plus .xml and goes to the Resources level folder for the
 * difficulty in developer mode, or through AndroidFileMng otherwise.
 */
using System.IO;
using System.Text;
using System.Xml;
using UnityEngine;
using UnityEngine.EventSystems;
using PuzzleGame2DLibrary.Misc;

namespace EditableBlock
{
    public sealed class SaveBtn : BtnMng, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
    {
        public EditorSceneStateMng editorSceneStateMng;
        public Animation warningTextAnim;

        public void OnPointerClick(PointerEventData e)
        {
            // A name of 15 characters passes and 16 is rejected; developer mode has no limit.
            if (!Mng.IsDeveloperMode && this.editorSceneStateMng.SavePopup.PopupText.text.Length > 15)
            {
                this.warningTextAnim.Play();
                AndroidFullRoadPlugin.Instance.Vibrate(100L);
                return;
            }

            this.save();
            // After saving, escape leads back to the idle scene instead of closing the popup.
            this.editorSceneStateMng.EscapeBtn = this.editorSceneStateMng.ToIdleScene;
        }

        private void save()
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement stageInfo = doc.CreateElement("StageInfo");
            doc.AppendChild(stageInfo);
            stageInfo.SetAttribute("level", this.editorSceneStateMng.Difficulty.ToString());
            try
            {
                // If reading the character block index throws NullReferenceException, the catch
                // writes 0 for both coordinates.
                stageInfo.SetAttribute("curr_x", CharBlockStateMng.Instance.BlockIndex.x.ToString());
                stageInfo.SetAttribute("curr_y", CharBlockStateMng.Instance.BlockIndex.y.ToString());
            }
            catch (System.NullReferenceException)
            {
                stageInfo.SetAttribute("curr_x", "0");
                stageInfo.SetAttribute("curr_y", "0");
            }
            stageInfo.SetAttribute("isCharInitialized", CharBlockStateMng.Instance.isInitialized.ToString());

            int stage = (int)this.editorSceneStateMng.Difficulty;
            // Rows are the outer loop and columns the inner one. With a side of 5 the order is
            // [0,0], [1,0] … [4,0], [0,1], giving 25 block elements.
            for (int h = 0; h < stage; h++)
            {
                for (int w = 0; w < stage; w++)
                {
                    BlockIdentifier pbi = this.editorSceneStateMng.BlockIdArr[w, h];
                    XmlElement blockEl = doc.CreateElement("block");
                    // The sequence is copied as the text of the block's number label.
                    blockEl.SetAttribute("sequence", pbi.NumText.text);
                    blockEl.SetAttribute("type", pbi.BlockType.ToString());
                    blockEl.SetAttribute("x", pbi.BlockIndex.x.ToString());
                    blockEl.SetAttribute("y", pbi.BlockIndex.y.ToString());

                    // Only after, warp and live types get an extra attribute; other types carry
                    // just sequence, type, x and y.
                    switch (pbi.BlockType)
                    {
                        case EditableBlockType.AfterBlock:
                            blockEl.SetAttribute("direction", pbi.AfterBlock.AfterDirection.ToString());
                            break;
                        case EditableBlockType.WarpBlock:
                            blockEl.SetAttribute("warpIndex", pbi.WarpBlock.WarpIndex.ToString());
                            break;
                        case EditableBlockType.LiveBlock:
                            blockEl.SetAttribute("motherliveIndex", pbi.LiveBlock.MotherLiveIndex.ToString());
                            break;
                    }

                    // This check is separate from the type switch, so a LiveBlock-type cell with
                    // IsLiveBlock set carries both motherliveIndex and liveIndex.
                    if (pbi.IsLiveBlock)
                    {
                        blockEl.SetAttribute("liveIndex", pbi.LiveIndex.ToString());
                    }

                    stageInfo.AppendChild(blockEl);
                }
            }

            StringBuilder saveName = new StringBuilder(this.editorSceneStateMng.SavePopup.PopupText.text);
            // The label shows the name without .xml because it is set before the extension is
            // appended.
            this.editorSceneStateMng.LevelNameText.text = saveName.ToString();
            saveName.Append(".xml");

            if (Mng.IsDeveloperMode)
            {
                StringBuilder path = new StringBuilder(Application.dataPath);
                path.Append("/Resources/").Append("1_MenuScene/Prefabs/level/").Append(this.editorSceneStateMng.Difficulty.ToString()).Append("/").Append(saveName.ToString());
                // File.WriteAllText replaces any existing file with the same name.
                File.WriteAllText(path.ToString(), doc.OuterXml, System.Text.Encoding.UTF8);
            }
            else
            {
                AndroidFileMng.Instance.CreateLevelToFile(doc, this.editorSceneStateMng.Difficulty.ToString(), saveName.ToString());
            }
            this.editorSceneStateMng.SavePopup.PopupTransform.gameObject.SetActive(false);
        }

        public void OnPointerDown(PointerEventData e)
        {
            this.Pressed();
        }

        public void OnPointerUp(PointerEventData e)
        {
            this.Release();
        }
    }
}
