/*
 * Password prompt popup. SetTitle fills the title. The done button passes the trimmed label text
 * to mPasswordInputDone, if it is set, before closing. The close button skips the callback.
 */
using UnityEngine;

public class PanelPassword : PopupBase {
	
	public PasswordInputDoneDelegate mPasswordInputDone;
	
	public delegate void PasswordInputDoneDelegate(string pwd);
	
	public void SetTitle(string title)
	{
		UILabel lbTitle = transform.Find("Box/LabelDlgTitle").GetComponent<UILabel>();
		lbTitle.text = title;
	}
	
	public void ButtonCloseClick()
	{
		ClosePopup();
	}
	
	public void ButtonDoneClick()
	{
		if (mPasswordInputDone != null)
		{
			UILabel lbInput = transform.Find("Box/TextPwd/Label").GetComponent<UILabel>();
			string pwd = lbInput.text.Trim();
            mPasswordInputDone(pwd);
		}
		ClosePopup();
	}
}
