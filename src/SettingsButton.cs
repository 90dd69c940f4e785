/*
 * Opens the in-game menu from a settings button. When the board's DetrmineBoardState returns
 * false, it dispatches BOARD_PAUSE and shows the menu under "CanvasWindow". Otherwise the click
 * does nothing.
 */
using Adic;
using UnityEngine;

public class SettingsButton : MonoBehaviour {
    [Inject]
    private PopUpManager popUpManager;

    private void Awake() {
        MonoInjectionExtension.Inject(this);
    }

    public void settingsButtonClick() {
        Board board = Singleton<GameManager>.Instance.board;

        if (board.DetrmineBoardState() == false) {
            board.eventDispatcher.dispatchEventWith(BoardEvent.BOARD_PAUSE);

            popUpManager.show("InGameMenu", false, GameObject.Find("CanvasWindow").transform);
        }
    }
}
