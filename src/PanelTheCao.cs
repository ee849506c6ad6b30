/*
 * Card top-up form for one issuer. SetIssuer stores the issuer code and titles the form with the
 * issuer's display name. ButtonTopUpClick sends the issuer, card code and serial through
 * session.NapTheCao, then destroys the form.
 */
using UnityEngine;

public class PanelTheCao : MonoBehaviour {
	
	string mIssuer = string.Empty;

	public void SetIssuer(string issuer, string issuerName)
	{
		mIssuer = issuer;
		UILabel lbTitle = transform.Find("LabelDlgTitle").GetComponent<UILabel>();
		lbTitle.text = "Nạp thẻ " + issuerName;
	}
	
	public void ButtonCloseClick()
	{
		Destroy(gameObject);
	}
	
	public void ButtonTopUpClick()
	{
		// With no issuer set the click does nothing. An empty code or serial shows a toast and
		// keeps the form open.
		if (mIssuer == string.Empty)
			return;
		UILabel lbCode = transform.Find("TextCode/Label").GetComponent<UILabel>();
		string code = lbCode.text.Trim();
		
		UILabel lbSerial = transform.Find("TextSerial/Label").GetComponent<UILabel>();
		string serial = lbSerial.text.Trim();
		
		if (code == string.Empty || serial == string.Empty)
		{
			ShowToastMsg("Hãy nhập mã thẻ và số serial");
			return;
		}
		BemContext.GetInstance().session.NapTheCao(mIssuer, code, serial);
		Destroy(gameObject);
	}
	
	void ShowToastMsg(string msg)
	{
    	if (BemContext.GetInstance().mCurrentScence != null)
    	{
			BemContext.GetInstance().mCurrentScence.ShowToastMessage(msg);	
    	}
	}
}
