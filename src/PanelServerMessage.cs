/*
 * Server notices popup with a list and a detail view. SetListServerMessage adds one
 * CellServerMessage per notice, focuses the first and shows its content. ItemClick shows the
 * clicked notice's content and moves the focus to it. lstGo keeps every cell created so that focus
 * can be cleared across all of them.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelServerMessage : PopupBase 
{

    public const float CELL_HEIGHT = 100;

    List<GameObject> lstGo = new List<GameObject>();

    public void ButtonCloseClick()
    {
        ClosePopup();
    }

    public void SetListServerMessage(string title, List<ServerMessage> lstServerMessage)
    {
		Debug.Log("SetListServerMessage = " + title + "-" + lstServerMessage);
		
        UILabel goTitle = transform.Find("Box/LabelDlgTitle").GetComponent<UILabel>();
        goTitle.text = title;

        float height = 390;
        float offset1 = -30;
        float offset = -260;
        float posx = offset;

        // First cell y = 390/2 - 50 - 30 - 10 = 105; later cells go to 5, -95 and so on, all at x
        // = -260.
        float posy = height / 2 - 50 + offset1 - 10;

        GameObject goScroll = transform.Find("Box/Scroll View").gameObject;
        int count = 0;
        foreach (ServerMessage sm in lstServerMessage)
        {
            Object o = Resources.Load("CellServerMessage", typeof(Object));
            GameObject go = null;
            ButtonBaseScript bbs = null;
            go = NGUITools.AddChild(goScroll, (GameObject)o);
            bbs = go.GetComponent<ButtonBaseScript>();
            bbs.callback = new ButtonBaseCallback(ItemClick);
            bbs.SetPostion(new Vector2(posx, posy));
            bbs.mTag = sm;
            CellServerMessageScript cell = go.GetComponent<CellServerMessageScript>();
            // Only cell 0 starts focused, matching the content filled in below; cell.id is the
            // cell's list index.
            if (count == 0)
            {
                cell.SetFocus(true);
            }
            else
            {
                cell.SetFocus(false);
            }
            cell.id = count;
            GameObject goTitleTmp = go.transform.Find("LabelTitle").gameObject;
			Debug.Log("---server messagfe = " + sm.title + "|" + goTitleTmp);
            goTitleTmp.GetComponent<UILabel>().text = sm.title;

            posy -= CELL_HEIGHT;
            count++;
            lstGo.Add(go);
        }
        if (lstServerMessage.Count > 0)
        {
            GameObject goContent = transform.Find("Box/Scroll View Content/LabelMsgContent").gameObject;
            // Stored content has line breaks as a backslash followed by n; these become real
            // newlines here and in ItemClick.
            goContent.GetComponent<UILabel>().text = lstServerMessage[0].content.Replace("\\n", "\n");
        }
    }

    public void ItemClick(GameObject go)
    {
        ButtonBaseScript bbs = go.GetComponent<ButtonBaseScript>();
        if (bbs == null)
        {
            return;
        }
        // mTag holds the ServerMessage assigned when the cell was built, so the cast holds for
        // cells built here.
        ServerMessage sm = (ServerMessage)bbs.mTag;

        GameObject goContent = transform.Find("Box/Scroll View Content/LabelMsgContent").gameObject;
        GameObject goScrolltmp = transform.Find("Box/Scroll View Content").gameObject;

        string c = sm.content.Replace("\\n", "\n");
        goContent.GetComponent<UILabel>().text = c;
        Debug.Log("tb= " + sm.content);
        // Moves the content scroll view back to its start for the new text.
        goScrolltmp.GetComponent<UIScrollView>().ResetPosition();

        // Focus is cleared on every cell and then set on the clicked one, so only the clicked cell
        // stays focused.
        foreach (GameObject goTmp in lstGo)
        {
            CellServerMessageScript cell = goTmp.GetComponent<CellServerMessageScript>();
            cell.SetFocus(false);
            Debug.Log("---------id cel = " + cell.id);
        }
        CellServerMessageScript cellF = go.GetComponent<CellServerMessageScript>();

        cellF.SetFocus(true);
    }
}
