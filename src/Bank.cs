/*
 * Fills the bank window with five coin-pack slots built from one prefab. Each slot gets a fixed
 * price record and is parented under rootBackSlots in creation order, from the largest pack down
 * to the smallest. Only the 200-coin pack is created with the select flag set.
 */
using Adic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Bank : BaseWindow
{
    public Text userBalance;
    public Text header;
    public Image BestDeal;
    public Image MostPopular;
    public Transform rootBackSlots;
    public GameObject BankSlotPrefab;

    public override void init(object[] prms)
    {
        base.init(prms);
        header.text = Singleton<GameManager>.Instance.localization.getText("BankHeader");
        userBalance.text = Singleton<GameManager>.Instance.User.UserBalance.ToString();
        // Slots are added to the same parent in this order, so the list shows the biggest pack
        // first unless the parent reorders its children.
        FBPriceData productCoinsPack5 = new FBPriceData(1000, 49.99f, "coinspack5",180, "");
        var slot5 = GameObject.Instantiate(BankSlotPrefab);
        // With worldPositionStays false the prefab keeps its local layout values instead of
        // holding its world position, which suits a UI parent.
        slot5.transform.SetParent(rootBackSlots.transform, false);
        slot5.GetComponent<BankSlot>().init(productCoinsPack5, false);

        FBPriceData productCoinsPack4 = new FBPriceData(400, 19.99f, "coinspack4", 70, "");
        var slot4 = GameObject.Instantiate(BankSlotPrefab);
        slot4.transform.SetParent(rootBackSlots.transform, false);
        slot4.GetComponent<BankSlot>().init(productCoinsPack4, false);

        FBPriceData productCoinsPack3 = new FBPriceData(200, 9.99f, "coinspack3", 30, "");
        var slot3 = GameObject.Instantiate(BankSlotPrefab);
        slot3.transform.SetParent(rootBackSlots.transform, false);
        // Passing true selects this slot, so BankSlot swaps its button to the gold sprite.
        slot3.GetComponent<BankSlot>().init(productCoinsPack3, true);

        FBPriceData productCoinsPack2 = new FBPriceData(100, 4.99f, "coinspack2",0, "");
        var slot2 = GameObject.Instantiate(BankSlotPrefab);
        slot2.transform.SetParent(rootBackSlots.transform, false);
        slot2.GetComponent<BankSlot>().init(productCoinsPack2, false);

        FBPriceData productCoinsPack1 = new FBPriceData(56, 2.99f, "coinspack1",0, "");
        var slot1 = GameObject.Instantiate(BankSlotPrefab);
        slot1.transform.SetParent(rootBackSlots.transform, false);
        slot1.GetComponent<BankSlot>().init(productCoinsPack1, false);
    }
}
