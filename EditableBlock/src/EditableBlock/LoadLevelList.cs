/*
 * Fills its own transform with one LevelBtn per saved level each time the object is enabled, after
 * destroying the buttons of the last fill. Names come from the developer folder or the device
 * folder of the current size. Each button gets the name without ".xml" and links back to this list
 * and the scene manager. After a delete, RepositioningAfterDeleteLevel drops the button left in
 * deletedLevel and closes the gap.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EditableBlock
{
    /// <summary>
    /// The saved levels of the current board size, one LevelBtn each, one under another.
    /// </summary>
    public class LoadLevelList : MonoBehaviour
    {
        /// <summary>
        /// Set by DeleteLevelBtn to the button whose level it deleted.
        /// </summary>
        public static LevelBtn deletedLevel;

        public EditorSceneStateMng editorSceneStateMng;

        private const float BtnInterval = 100f;

        private readonly List<LevelBtn> levelBtnList = new List<LevelBtn>();

        void OnEnable()
        {
            this.DeleteLoadedLevelArr();

            foreach (string fileName in this.GetLevelFileNames())
            {
                // Replace removes every ".xml", so "a.xml.xml" becomes "a".
                string levelName = fileName.Replace(".xml", string.Empty);
                LevelBtn levelBtn = Mng.Instance.CreatePrefab(this.transform, "LevelBtn", E_RESOURCES.E_2_EDITORSCENE, Vector3.zero, Quaternion.identity, levelName).GetComponent<LevelBtn>();
                levelBtn.LevelNameText.text = levelName;
                levelBtn.levelList = this;
                levelBtn.editorSceneStateMng = this.editorSceneStateMng;
                this.levelBtnList.Add(levelBtn);
            }

            this.Reposition();
        }

        private string[] GetLevelFileNames()
        {
            if (Mng.IsDeveloperMode)
                return AndroidFileMng.GetXmlFileNames(this.editorSceneStateMng.GetDeveloperLevelFolder());

            return AndroidFileMng.Instance.GetLevelFileNames(this.editorSceneStateMng.Difficulty.ToString());
        }

        private void Reposition()
        {
            for (int i = 0; i < this.levelBtnList.Count; i++)
            {
                // Buttons stack downward from the list's origin; index 2 sits at y = -200.
                this.levelBtnList[i].transform.localPosition = new Vector3(0f, -i * BtnInterval);
            }
        }

        public void DeleteLoadedLevelArr()
        {
            this.levelBtnList.ForEach(levelBtn => Destroy(levelBtn.gameObject));
            this.levelBtnList.Clear();
        }

        public void RepositioningAfterDeleteLevel()
        {
            // Destroys the button only when this list owns it, and clears deletedLevel either way.
            if (this.levelBtnList.Remove(deletedLevel))
                Destroy(deletedLevel.gameObject);

            deletedLevel = null;
            this.Reposition();
        }
    }
}
