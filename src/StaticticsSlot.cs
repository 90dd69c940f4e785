/*
 * One statistics row. The label comes from the localization key "Statistics" plus the type. The
 * value comes from the user's statistics, or is "0" when there is no user.
 */
using TMPro;
using UnityEngine;

public class StaticticsSlot : MonoBehaviour {
    public TMP_Text text;
    public TMP_Text count;

    public string type;

    public void init(string _type) {
        type = _type;

        text.text = Singleton<GameManager>.Instance.localization.getText("Statistics" + type);
        if (Singleton<GameManager>.Instance.User != null) {
            count.text = Singleton<GameManager>.Instance.User.statistics.getStatictics(type);
        }
        else {
            count.text = "0";
        }
    }
}
