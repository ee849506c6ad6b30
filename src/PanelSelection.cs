/*
 * List popup of selectable actions. SetListActionItem and SetListInviteItem each build one
 * CellSelection button per ActionItem in the scroll view, and both build the same cells. A click
 * hands that item's mTag to mSelectionItemClick and then closes the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelSelection : PopupBase 
{
    public const float CELL_HEIGHT = 68;
    public int mDialogId = -1;
	
	public SelectionItemClickDelegate mSelectionItemClick;
    public delegate void SelectionItemClickDelegate(object tag);

    public void ButtonCloseClick()
    {
        ClosePopup();
    }

    public void SetListActionItem(string title, List<ActionItem> lstActionItem)
    {
		GameObject goTitle = transform.Find("Box/LabelDlgTitle").gameObject;
		goTitle.GetComponent<UILabel>().text = title;
		
		float height = 274;
        float offset = -47;
        float posx = 0;
        // First cell y = (274/2 - 34) - 47 = 56; each later cell sits CELL_HEIGHT lower, so the
        // rows go 56, -12, -80.
        float posy = (height / 2 - 34) + offset;

        GameObject goScroll = transform.Find("Box/Scroll View").gameObject;
        // An empty list adds no cells, and only the title is set.
        foreach(ActionItem item in lstActionItem)
        {
            Object o = Resources.Load("CellSelection", typeof(Object));
            GameObject go = null;
            ButtonBaseScript bbs = null;
            go = NGUITools.AddChild(goScroll, (GameObject)o);
            bbs = go.GetComponent<ButtonBaseScript>();
            bbs.buttonId = item.actionId;
            // Every cell routes to ItemClick. buttonId carries actionId, but the selection is
            // reported through mTag alone.
            bbs.callback = new ButtonBaseCallback(ItemClick);
            bbs.SetPostion(new Vector2(posx, posy));
            bbs.mTag = item.mTag;

            GameObject goTitleTmp = go.transform.Find("LabelTitle").gameObject;
            goTitleTmp.GetComponent<UILabel>().text = item.actionName;

            posy -= CELL_HEIGHT;
        }
    }

    /// <summary>
    /// Objects without a ButtonBaseScript are ignored and the popup stays open. Otherwise the tag
    /// goes to the callback, if one is set, and the popup closes.
    /// </summary>
    public void ItemClick(GameObject go)
    {
        ButtonBaseScript bbs = go.GetComponent<ButtonBaseScript>();
        if (bbs == null)
        {
            return;
        }
		if (mSelectionItemClick != null)
		{
			mSelectionItemClick(bbs.mTag);
		}
		ClosePopup();
    }


    /// <summary>
    /// Same layout and click handling as SetListActionItem.
    /// </summary>
    public void SetListInviteItem(string title, List<ActionItem> lstActionItem)
    {
		GameObject goTitle = transform.Find("Box/LabelDlgTitle").gameObject;
		goTitle.GetComponent<UILabel>().text = title;
		
		float height = 274;
        float offset = -47;
        float posx = 0;
        float posy = (height / 2 - 34) + offset;

        GameObject goScroll = transform.Find("Box/Scroll View").gameObject;
        foreach(ActionItem item in lstActionItem)
        {
            Object o = Resources.Load("CellSelection", typeof(Object));
            GameObject go = null;
            ButtonBaseScript bbs = null;
            go = NGUITools.AddChild(goScroll, (GameObject)o);
            bbs = go.GetComponent<ButtonBaseScript>();
            bbs.buttonId = item.actionId;
            bbs.callback = new ButtonBaseCallback(ItemClick);
            bbs.SetPostion(new Vector2(posx, posy));
            bbs.mTag = item.mTag;

            GameObject goTitleTmp = go.transform.Find("LabelTitle").gameObject;
            goTitleTmp.GetComponent<UILabel>().text = item.actionName;

            posy -= CELL_HEIGHT;
        }
    }
}
