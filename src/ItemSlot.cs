/*
 * Holds one goods item in a slot. Init reparents the given object under the slot and keeps its
 * local position, rotation and scale rather than its world placement.
 */
using UnityEngine;

public class ItemSlot : MonoBehaviour {
    public GameObject imageGood;
    public FactoryPanel factory;

    public void Init(GameObject objectGame) {
        imageGood = objectGame;
        imageGood.transform.SetParent(gameObject.transform, false);
    }

    public void onClickBuyButton() {
    }
}
