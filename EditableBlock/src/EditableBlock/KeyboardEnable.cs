/*
 * Collects a level name for the save popup. A click, or a call from SavePopupBtn, runs
 * ActivateKeyboard. In developer mode a coroutine reads typed keys into a buffer until Return is
 * pressed. Otherwise a touch-screen keyboard is opened, and a coroutine waits for it to appear and
 * finish. Both paths write the text to the popup only when it is non-empty.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;

namespace EditableBlock
{
    public class KeyboardEnable : MonoBehaviour, IPointerClickHandler
    {
        public EditorSceneStateMng editorSceneStateMng;

        private TouchScreenKeyboard keyboard;

        public TouchScreenKeyboard Keyboard
        {
            get
            {
                return this.keyboard;
            }
        }

        void Awake()
        {
            // Creating the keyboard in Awake means the active check in ActivateKeyboard has an
            // object to read before the first Open.
            this.keyboard = new TouchScreenKeyboard(string.Empty, TouchScreenKeyboardType.Default, true, false, false, false, string.Empty);
        }

        public void OnPointerClick(PointerEventData e)
        {
            this.ActivateKeyboard();
        }

        public void ActivateKeyboard()
        {
            if (Mng.IsDeveloperMode)
            {
                StartCoroutine(this.invokePCKeyboard());
            }
            else
            {
                // A new keyboard is opened only if none is showing, but the wait coroutine is
                // started in both cases.
                if (!this.keyboard.active)
                this.keyboard = TouchScreenKeyboard.Open(string.Empty);
                StartCoroutine(this.invokeTouchScreenKeyboard());
            }
        }

        private IEnumerator invokePCKeyboard()
        {
            StringBuilder sb = new StringBuilder();
            while (!Input.GetKeyDown(KeyCode.Return))
            {
                if (Input.anyKeyDown)
                {
                    // Backspace removes the last character and does nothing when the buffer is
                    // empty.
                    if (Input.GetKeyDown(KeyCode.Backspace))
                    {
                        if (sb.Length > 0)
                            sb.Remove(sb.Length - 1, 1);
                    }
                    else
                    {
                        // Input.inputString holds the characters typed this frame, so pressing a
                        // and then b on two frames builds "ab".
                        sb.Append(Input.inputString);
                    }

                    string text = sb.ToString();
                    if (text != string.Empty)
                        this.editorSceneStateMng.SavePopup.PopupText.text = text;
                }

                yield return null;
            }
        }

        private IEnumerator invokeTouchScreenKeyboard()
        {
            // The coroutine waits for the keyboard to become active before checking done.
            yield return new WaitUntil(() => this.keyboard.active);
            yield return new WaitUntil(() => this.keyboard.done);

            if (this.keyboard.text != string.Empty)
                this.editorSceneStateMng.SavePopup.PopupText.text = this.keyboard.text;
        }
    }
}
