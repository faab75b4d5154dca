/*
 * Button for one saved level in the load list, used as a two-tap selector. The static
 * btnClickedEvent links all live buttons. A click raises it so every other selected button returns
 * to its dimmed, centred look and hides its delete button. The clicked button then toggles
 * isReadyToLoad. A second tap on an already-selected button moves the editor to the generate state
 * with LevelXml, which is the name text plus .xml.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameStateLibrary.StateMng;

using PuzzleGame2DLibrary.Misc;

namespace EditableBlock
{
    public class LevelBtn : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// The event is static, so each button unsubscribes in OnDestroy to drop its handler.
        /// </summary>
        public static EventHandler btnClickedEvent = null;
        public string LevelXml { get; private set; }

        public Text LevelNameText;
        public LoadLevelList levelList;
        public EditorSceneStateMng editorSceneStateMng;

        public Image BtnImage;
        public Text BtnText;
        public Transform DeleteBtn;

        private bool isReadyToLoad;

        void Start()
        {
            StringBuilder levelName = new StringBuilder(LevelNameText.text);
            levelName.Append(".xml");
            this.LevelXml = levelName.ToString();

            this.isReadyToLoad = false;
            btnClickedEvent += this.Deselect;
        }

        private void Deselect(object sender, EventArgs e)
        {
            // The clicked button ignores its own event, so its selection changes only in
            // OnPointerClick.
            if (sender.Equals(this))
                return;

            if (this.isReadyToLoad)
            {
                this.isReadyToLoad = false;
                Vector3 pos = this.BtnText.transform.localPosition;
                pos.x = 0f;
                this.BtnText.transform.localPosition = pos;
                this.BtnImage.color = new Color(1, 1, 1, 0.5f);
                this.DeleteBtn.gameObject.SetActive(false);
            }
        }
        
        public void OnPointerClick(PointerEventData e)
        {
            if (btnClickedEvent != null)
                btnClickedEvent(this, new EventArgs());

            if (this.isReadyToLoad)
            {
                this.editorSceneStateMng.ChangeState(EditorSceneStateMng.EditorSceneState.generate, this.LevelXml);
            }

            this.isReadyToLoad = !this.isReadyToLoad;

            Vector3 pos = this.BtnText.transform.localPosition;
            // The text moves to x = -46 while the delete button is shown; Deselect returns it to 0
            // and sets alpha back to 0.5.
            pos.x = -46f;
            this.BtnText.transform.localPosition = pos;
            this.BtnImage.color = new Color(1, 1, 1, 0.9f);
            this.DeleteBtn.gameObject.SetActive(true);
        }

        void OnDestroy()
        {
            btnClickedEvent -= this.Deselect;
        }
    }
}
