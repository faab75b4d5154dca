/*
 * Exit path of the editor scene. Enter starts the fade coroutine, which covers the screen and then
 * requests the menu scene. Execute and Exit do nothing.
 */
using System;
using System.Collections;
using UnityEngine;
using GameStateLibrary.StateMng;
using GameStateLibrary.State;

namespace EditableBlock
{
    /// <summary>
    /// Closing state: fades the cover to black, hides the banner, then loads the menu scene.
    /// </summary>
    public class EditorSceneExitState : State<EditorSceneStateMng>
    {
        public override Enum GetState
        {
            get
            {
                return EditorSceneStateMng.EditorSceneState.exit;
            }
        }

        public override void Enter(params object[] o_Params)
        {
            this.StartCoroutine(FadeIn());
        }

        private IEnumerator FadeIn()
        {
            // The cover has to be reactivated because the enter state deactivated it at the end of
            // its own fade.
            this.instance.CoverImage.gameObject.SetActive(true);
            Color color = new Color(0f, 0f, 0f, 0f);
            float t = 0f;
            while (t <= 0.997f)
            {
                // This uses the same easing as the enter fade, with a rate of 4.5 instead of 6. At
                // 60 fps the first step adds 0.075, so the fade takes a little longer, and t still
                // only approaches 1.
                t += Mathf.Lerp(1, 0, t) * 4.5f * Time.deltaTime;
                color.a = Mathf.Lerp(0f, 1f, t);
                this.instance.CoverImage.color = color;
                yield return null;
            }
            AdMobManager.Instance.HideBanner();
            Mng.Instance.LoadLevel((int)E_RESOURCES.E_1_MENUSCENE);
        }

        public override void Execute()
        {
        }

        public override void Exit()
        {
        }

        void OnDestroy()
        { }
    }
}
