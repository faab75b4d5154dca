/*
 * Opening state of the editor scene. Enter starts a coroutine and shows the banner ad. The
 * coroutine hides the editor board and fades the black cover image from opaque to clear. When the
 * fade ends it plays the level-text and back-button animations and moves the state machine to
 * idle.
 */
using System;
using System.Collections;
using UnityEngine;
using GameStateLibrary.StateMng;
using GameStateLibrary.State;

namespace EditableBlock
{
    public class EditorSceneEnterState : State<EditorSceneStateMng>
    {
        public override Enum GetState
        {
            get
            {
                return EditorSceneStateMng.EditorSceneState.enter;
            }
        }

        public override void Enter(params object[] o_Params)
        {
            this.StartCoroutine(fadeOut());
            AdMobManager.Instance.ShowBannerAd();
        }

        private IEnumerator fadeOut()
        {
            // Waits one fixed step before hiding the board and starting the fade.
            yield return new WaitForFixedUpdate();
            this.instance.EditorScene.gameObject.SetActive(false);

            Color color = new Color(0f, 0f, 0f, 1f);
            float t = 0f;
            while (t <= 0.997f)
            {
                // Lerp(1, 0, t) equals 1 − t, so each frame t grows by 6·(1 − t)·deltaTime; at 60
                // fps the first step adds 0.1 and later steps shrink as t nears 1, which is why
                // the loop stops at 0.997 instead of 1.
                t += Mathf.Lerp(1, 0, t) * 6f * Time.deltaTime;
                color.a = Mathf.Lerp(1f, 0f, t);
                this.instance.CoverImage.color = color;
                yield return null;
            }
            this.instance.CoverImage.gameObject.SetActive(false);
            this.instance.EditorSceneAnimation.LevelTextAnim.Play();
            this.instance.EditorSceneAnimation.BackBtnAnim.Play();

            // Idle is entered only after the fade has finished.
            this.instance.ChangeState(EditorSceneStateMng.EditorSceneState.idle);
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
