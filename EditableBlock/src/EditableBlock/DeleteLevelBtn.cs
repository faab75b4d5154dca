/*
 * Deletes a saved level when its delete button is clicked. It records the owning LevelBtn in
 * LoadLevelList.deletedLevel and removes the level's XML file. In developer mode the file is
 * deleted directly from the project's Resources level folder; otherwise AndroidFileMng removes it.
 * Either way, the level list is then asked to reposition its buttons.
 */
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;

namespace EditableBlock
{
    public class DeleteLevelBtn : MonoBehaviour, IPointerClickHandler
    {
        public LevelBtn levelBtn;

        public void OnPointerClick(PointerEventData e)
        {
            LoadLevelList.deletedLevel = this.levelBtn;

            if (Mng.IsDeveloperMode)
            {
                // The path is the difficulty folder followed by the button's file name, for
                // example .../level/x5/name.xml when Difficulty is x5.
                StringBuilder filePath = new StringBuilder(Application.dataPath).Append("/Resources/").Append("1_MenuScene/Prefabs/level/").Append(EditorSceneStateMng.Instance.Difficulty.ToString()).Append("/").Append(this.levelBtn.LevelXml);
                FileInfo file = new FileInfo(filePath.ToString());
                try
                {
                    file.Delete();
                }
                catch (IOException deleteFail)
                {
                    // An IOException is only logged, and the list is still repositioned
                    // afterwards.
                    Debug.Log(deleteFail.Message);
                }
            }
            else
            {
                AndroidFileMng.Instance.DeleteLevelInFile(EditorSceneStateMng.Instance.Difficulty.ToString(), this.levelBtn.LevelXml);
            }

            this.levelBtn.levelList.RepositioningAfterDeleteLevel();
        }
    }
}
