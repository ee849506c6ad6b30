/*
 * Compose popup. SetInfo sets the title and the recipient. The send button checks the two UIInput
 * values, then calls session.SendMessage and closes.
 */
using UnityEngine;

public class PanelSendMessage : PopupBase {
	
	string mToUser = string.Empty;

	public void SetInfo(string title ,string username)
	{
		UILabel lbTitle = transform.Find("Box/LabelDlgTitle").GetComponent<UILabel>();
		lbTitle.text = title;
		mToUser = username;
	}
	
	public void ButtonCloseClick()
	{
		ClosePopup();
	}
	
	public void ButtonSendClick()
	{
        UIInput objInputTitle = transform.Find("Box/TextTitle").GetComponent<UIInput>();
        string title = objInputTitle.value;

        UIInput objInputContent = transform.Find("Box/TextContent").GetComponent<UIInput>();
        string content = objInputContent.value;

        // Both title and content need at least 5 characters. A 4-character title gets a toast, if
        // a scene exists, and the popup stays open.
        if (title.Length < 5 || content.Length < 5)
        {
            BaseScene scene = BemContext.GetInstance().mCurrentScence;
            if (scene != null)
            {
                scene.ShowToastMessage("Tiêu đề và nội dung phải dài hơn 5 kí tự");
            }
            return;
        }
		BemContext.GetInstance().session.SendMessage(mToUser, title, content);
		ClosePopup();
	}
}
