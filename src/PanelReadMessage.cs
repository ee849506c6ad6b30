/*
 * Popup for reading one received message. SetInfo fills the header with the sender and fills the
 * title and content labels. It also keeps the sender name and a delete callback. Reply opens a
 * PanelSendMessage under UI Root, addressed to that sender. Delete runs the callback and closes.
 */
using UnityEngine;

public class PanelReadMessage : PopupBase {
	
	string mToUser = string.Empty;
	EventDelegate mDelgMsgCb;

	public void SetInfo(string title, string content ,string username, EventDelegate delMsgCallback)
	{
		UILabel lbDlgTitle = transform.Find("Box/LabelDlgTitle").GetComponent<UILabel>();
		// Keeps only the part before the first '@'; e.g. "abc@x" shows "abc", and a name without
		// '@' is shown whole.
		lbDlgTitle.text = username.Contains("@")?username.Substring(0, username.IndexOf("@")):username;
		
		UILabel lbTitle = transform.Find("Box/SpriteTitle/LabelTitle").GetComponent<UILabel>();
		lbTitle.text = title;

        UILabel lbContent = transform.Find("Box/SpriteContent/LabelContent").GetComponent<UILabel>();
		lbContent.text = content;

        mToUser = username.Contains("@")?username.Substring(0, username.IndexOf("@")):username;
		mDelgMsgCb = delMsgCallback;
	}
	
	public void ButtonCloseClick()
	{
		ClosePopup();
	}
	
	public void ButtonReplyClick()
	{
		GameObject uiRoot = GameObject.Find("UI Root");
        if (uiRoot == null)
        {
            return;
        }

        Object obj = Resources.Load("PanelSendMessage", typeof(Object));
        GameObject go = NGUITools.AddChild(uiRoot, (GameObject)obj);
        PanelSendMessage panel = go.GetComponent<PanelSendMessage>();
        panel.SetInfo("Trả lời:" + mToUser, mToUser);
	}
	
	public void ButtonDeleteMsgClick()
	{
		if (mDelgMsgCb != null)
			mDelgMsgCb.Execute();
		ClosePopup();
	}
}
