/*
 * Clickable tip entry. Pressing it calls setCurrent with this slot's id on the Tips object passed
 * to init.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TipsSlot : MonoBehaviour, IPointerDownHandler {
    public int id;
    private Tips tips;

    public void init(Tips _tips) {
        tips = _tips;
    }

    public void OnPointerDown(PointerEventData eventData) {
        tips.setCurrent(id);
    }
}
