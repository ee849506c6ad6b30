/*
 * Password recovery by SMS. The entered username must be non-empty. It is appended to the
 * serviceCode from mSyntaxRecoverPwd, e.g. "CODE name", and sent through TakePicture.SendSms to
 * that syntax's serviceNumber. The form then closes.
 */
using UnityEngine;
using bem.proto;
using TakePictureWp8;

public class PanelRecoverPwd : MonoBehaviour {

    public void ButtonCloseClick()
    {
        Destroy(gameObject);
    }

    public void ButtonGoToClick()
    {
        UILabel lbInput = transform.Find("TextUsername/Label").GetComponent<UILabel>();
        string username = lbInput.text.Trim();
        if (username == string.Empty)
        {
            BemContext.GetInstance().mCurrentScence.ShowToastMessage("Hãy nhập tên đăng nhập");
            return;
        }

        SmsSyntax ss = BemContext.GetInstance().mSyntaxRecoverPwd;
		string syntax = string.Format("{0} {1}", ss.serviceCode, username);
        TakePicture.SendSms(ss.serviceNumber.ToString(), syntax);

        Destroy(gameObject);
    }
}
