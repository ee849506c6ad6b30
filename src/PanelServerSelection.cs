/*
 * Selection list that works like PanelSelection but as a plain MonoBehaviour. Its labels and
 * scroll view sit directly under this object, the first cell is 20 units higher, and closing
 * destroys the game object. A cell click passes its mTag to mSelectionItemClick, if set, and then
 * destroys the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelServerSelection : MonoBehaviour {

    public const float CELL_HEIGHT = 68;
    public int mDialogId = -1;
	
	public SelectionItemClickDelegate mSelectionItemClick;
    public delegate void SelectionItemClickDelegate(object tag);

    public void ButtonCloseClick()
    {
        Destroy(gameObject);
    }

    public void SetListActionItem(string title, List<ActionItem> lstActionItem)
    {
        GameObject goTitle = transform.Find("LabelDlgTitle").gameObject;
        goTitle.GetComponent<UILabel>().text = title;
		
		float height = 274;
        float offset = -27;
        float posx = 0;
        // First cell y = (274/2 - 34) - 27 = 76, then 8, -60 and so on, one CELL_HEIGHT apart.
        float posy = (height / 2 - 34) + offset;

        GameObject goScroll = transform.Find("Scroll View").gameObject;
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

    public void ItemClick(GameObject go)
    {
        // Clicks from objects without a ButtonBaseScript are ignored and the panel stays open.
        ButtonBaseScript bbs = go.GetComponent<ButtonBaseScript>();
        if (bbs == null)
        {
            return;
        }
		if (mSelectionItemClick != null)
		{
			mSelectionItemClick(bbs.mTag);
		}
		Destroy(gameObject);
    }
}
