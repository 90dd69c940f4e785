/*
 * Yes/no dialog. init shows the first argument as its message. The opener supplies onOKAction,
 * which OK runs before the window closes; Cancel only closes. Both buttons act once, through
 * isPressButton.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PanelConfirmation : BaseWindow {

    public TMPro.TMP_Text message;
    public Action onOKAction;
    public TMPro.TMP_Text buttonOkText;
    public TMPro.TMP_Text buttonCancelText;

    public override void init(object[] prms)
    {
      	base.init(prms);
        if (prms[0] != null)
        {
            message.text = prms[0].ToString();
        }
        LocalizationManager localize = Singleton<GameManager>.Instance.localization;
        buttonOkText.text = localize.getText("OK");
        buttonCancelText.text =  localize.getText("Cancel");
       
    }

    public void onOk()
    {
        if(!isPressButton)
        {
            isPressButton = true;
            // onOKAction is invoked without a null check, so every opener must set it before the
            // user can press OK.
            onOKAction();
            OnDeactivated(false);
        }
    }

    public void onCancel()
    {
        if(!isPressButton)
        {
            isPressButton = true;
            OnDeactivated(false);
        }
    }
}
