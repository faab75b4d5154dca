using UnityEngine.EventSystems;

namespace MainGame
{
    /// <summary>
    /// The exit popup's confirm button: leaves the game for the menu scene.
    /// </summary>
    public class ToMenuSceneBtn : BtnMng, IPointerClickHandler, IPointerUpHandler, IPointerDownHandler
    {
        public GameStateMng gameStateMng;

        public void OnPointerClick(PointerEventData e)
        {
            this.gameStateMng.ChangeState(GameStateMng.GameState.exit, (int)E_RESOURCES.E_1_MENUSCENE);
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
