/*
 * Shows the user's balance on the map and animates it whenever a balance-change event arrives.
 * Start subscribes and runs one update at once; OnDestroy unsubscribes.
 */
using Adic;
using TMPro;
using UnityEngine;
using DG.Tweening;

public class MapTopPanel : MonoBehaviour
{

    [Inject]
    private PopUpManager popUpManager;
    public TMP_Text textUserBalance;

    private void Awake()
    {
        this.Inject();
    }

    private void Start()
    {
        Singleton<GameManager>.Instance._GlobalEventDispatcher.addEventListener(GameEvents.CHANGE_USER_BALANCE, onChangeUserBalance);
        onChangeUserBalance(null);
    }

    private void onChangeUserBalance(GameEvent Event)
    {
        // Counting starts from gameCache.coinsGameRoom, the last shown value, and runs to
        // UserBalance over one second, stepping through integers, for example 100 to 150. On
        // completion the cache stores the end value as the next starting point.
        int balance = Singleton<GameManager>.Instance.gameCache.coinsGameRoom;

        DOTween.To(() => balance,
            x => balance = x,
            Singleton<GameManager>.Instance.User.UserBalance, 1f)
            .OnUpdate(delegate () { textUserBalance.text = balance.ToString(); })
            .OnComplete(delegate () { textUserBalance.text = balance.ToString(); Singleton<GameManager>.Instance.gameCache.coinsGameRoom = balance; });
    }

    public void CheatButton()
    {
        // The panel is parented under the object named "Canvas", which is looked up by name on
        // each click.
        popUpManager.show("CheatPanel", false, GameObject.Find("Canvas").transform);
    }

    private void OnDestroy()
    {
        Singleton<GameManager>.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.CHANGE_USER_BALANCE, onChangeUserBalance);
    }
}
