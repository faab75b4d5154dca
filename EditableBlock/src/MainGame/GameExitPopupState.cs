using System;
using System.Collections.Generic;
using EditableBlock;
using UnityEngine;
using System.Collections;

namespace MainGame
{
    public class GameExitPopupState : GameStateLibrary.State.State<GameStateMng>
    {


        public GameExitPopupState()
        {
        }

        public override Enum GetState
        {
            get { return GameStateMng.GameState.exitPopup; }
        }

        public override void Enter(params object[] o_Params)
        {
            instance.ExitPopup.gameObject.SetActive(true);

            this.StartCoroutine(this.FadeIn());


        }


        private IEnumerator FadeIn()
        {
            float t = instance.ExitPopup.alpha;


            while (t <= 1f)
            {
                t += 5f * Time.deltaTime;
                instance.ExitPopup.alpha = t;
                yield return null;
            }


            // 다 나오면 Escape키 재설정. 원래 상태로 보냄.
            instance.Escape = () =>
            {
                instance.RemoveState(GameStateMng.GameState.exitPopup);

                return;

            };


        }



        public override void Execute()
        {
        }

        public override void Exit()
        {
            this.StartCoroutine(this.FadeOut());
        }

        private IEnumerator FadeOut()
        {
            float t = instance.ExitPopup.alpha;

            while (t >= 0f)
            {
                t -= 5f * Time.deltaTime;
                instance.ExitPopup.alpha = t;
                yield return null;
            }


            instance.ExitPopup.gameObject.SetActive(false);

            // Escape키 재설정. 서브스테이트를 다시 살림.
            instance.Escape = () =>
            {
                instance.SubState(GameStateMng.GameState.exitPopup);

                return;

            };
        }
    }
}
