/*
 * Shows a count badge: zero hides the object, and any other value, negatives included, writes the
 * number and shows it.
 */
using UnityEngine;
using UnityEngine.UI;
public class Notification : MonoBehaviour
{
    public Text countNotification;
    public void SetNotification(int count)
    {
        if (count == 0)
        {
            gameObject.SetActive(false);
        } else
        {
            countNotification.text = count.ToString();
            gameObject.SetActive(true);
        }
    }
}
