/*
 * Simple message window. The first init argument, when not null, becomes the message text. The OK
 * button closes the window once.
 */
using UnityEngine.UI;
using Adic;

public class MessageBox : BaseWindow
{

    public TMPro.TMP_Text messageText;
    public TMPro.TMP_Text buttonOKText;

    public override void init(object[] prms)
    {
        // init reads prms[0], so callers must pass at least one argument; an empty array throws
        // IndexOutOfRangeException.
        if(prms[0] != null)
        {
            messageText.text  = prms[0].ToString();
        }

        buttonOKText.text = Singleton<GameManager>.Instance.localization.getText("OK");
    }

    public void OKButton()
    {
        if(!isPressButton)
        {
            isPressButton = true;
            OnDeactivated(false);
        }
    }
}
