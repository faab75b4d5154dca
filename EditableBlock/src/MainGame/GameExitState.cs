using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using EditableBlock;

namespace MainGame
{
    public class GameExitState : GameStateLibrary.State.State<GameStateMng>
    {



        private int sceneIndex;

        public GameExitState()
        {
        }

        public override Enum GetState
        {
            get { return GameStateMng.GameState.exit; }
        }

        public override void Enter(params object[] o_Params)
        {
            this.sceneIndex = (int)o_Params.GetValue(0);

            instance.CoverImage.gameObject.SetActive(true);

            this.StartCoroutine(this.FadeIn());

        }



        private IEnumerator FadeIn()
        {
            instance.CoverImage.gameObject.SetActive(true);

            Color color = new Color(0, 0, 0, 0);

            float t = 0;
            while (t <= .997f)
            {
                t += ((Mathf.Lerp(1f, 0f, t)) * 4.5f * Time.deltaTime);
                color.a = Mathf.Lerp(0f, 1f, t);

                instance.CoverImage.color = color;

                yield return null;
            }




            // 첫 난이도의 4단계 이하가 아니면 광고 출력.
            if ((Mng.Instance.StageInfo.CurrentMenuLevel == MainMenu.MainMenuStateMng.MenuLevel.NOVICE) &&
               (Mng.Instance.StageInfo.CurrentStageLevelNum <= 4))
            {

            }
            else
            {



                AdMobManager.Instance.ShowInterstitialAd();
            }
            AdMobManager.Instance.HideBanner();


            yield return new WaitForFixedUpdate();

            GC.Collect();
            Mng.Instance.LoadLevel(sceneIndex);

        }








        public override void Execute()
        {
        }

        public override void Exit()
        {
        }
    }
}
