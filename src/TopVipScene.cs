/*
 * Shows the VIP leaderboard in one scroll view, in the same way as the rich list. Start finds
 * Scroll View and requests the list, and each GET_TOP reply adds prefab rows below the existing
 * ones. Half a second after each batch, avatars are loaded for active rows. ScrollUpdate hides or
 * shows rows by scroll offset, which decides which rows ScrollStop loads avatars for. Tapping a
 * row opens a player info popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using bem.proto;
using Object = UnityEngine.Object;

public class TopVipScene : BaseScene
{
    /// <summary>
    /// Row spacing, used for both placement and the visibility test.
    /// </summary>
    private const float H_CELL = 100f;

    private GameObject goScroll;
    private UIScrollView uiScroll;

    private List<User> mListUser = new List<User>();
    public List<GameObject> lstGoUser = new List<GameObject>();
    
    public override void Start()
    {
        base.Start();
        
        goScroll = GameObject.Find("Scroll View");
        uiScroll = goScroll.GetComponent<UIScrollView>();
        this.ReloadListTopVipUser();
    }

    /// <summary>
    /// Loads the avatar of each active row whose avatar is not loaded yet; inactive rows are
    /// skipped.
    /// </summary>
    public void ScrollStop()
    {
        foreach (GameObject go in this.lstGoUser)
        {
            if (go.activeSelf)
            {
                CellTopVip c = go.GetComponent<CellTopVip>();
                // Load-lazy avatar of CellPlayer
                if (!c.mIsLoadAvtImage)
                {
                    c.LoadAvatarImage();
                }
            }
        }
    }

    /// <summary>
    /// Row positions are counted from 0 upward in steps of 100, minus yScroll; a row is shown while
    /// its top is at least -100 and its bottom at most 640. For example, with yScroll 0, row 5
    /// spans 500 to 600 and is shown, while row 7 starts at 700 and is hidden.
    /// </summary>
    public void ScrollUpdate(float xScroll, float yScroll)
    {
        float height1 = 640f;
        float heightCell = H_CELL;
        float yCell = 0;

        int count = 0;
        float localOffset = yScroll;
        foreach (GameObject goCell in this.lstGoUser)
        {
            // The first and last rows are left as they are, whatever the offset.
            if (count != 0 && count != this.lstGoUser.Count - 1)
            {
                float yCellTop = yCell + heightCell - localOffset;
                float yCellBottom = yCell - localOffset;

                if (yCellTop < -100f || yCellBottom > height1)
                {
                    goCell.SetActive(false);
                }
                else
                {
                    goCell.SetActive(true);
                }
            }
            yCell += heightCell;
            count++;
        }
    }

    /// <summary>
    /// Requests the VIP list. It clears both lists so the next reply lays out from the top.
    /// </summary>
    public void ReloadListTopVipUser()
    {
        mListUser.Clear();
        lstGoUser.Clear();
        
        BemContext.GetInstance().session.RequestTopVip();
    }

    /// <summary>
    /// The loading box is shown here, not in ButtonBackClick, so calling ButtonBackClick directly
    /// leaves the scene without it.
    /// </summary>
    protected override void OnKeyBack()
    {
        this.ShowLoadingBox();
        ButtonBackClick();
    }
    
    public void ButtonBackClick()
    {
        Application.LoadLevel("SceneGames");
    }
    
    public override void OnDispatch(KEvent kEvent)
    {
        base.OnDispatch(kEvent);

        switch (kEvent.eventId)
        {
            // Every GET_TOP reply is appended, with no check of its gameName.
            case BemMsgCodes.GET_TOP:
            {
                GameTopUser gameTopUser = (GameTopUser)kEvent.dataObject;

                GameObject goScroll = GameObject.Find("Scroll View");

                UIPanel uiPanel = goScroll.GetComponent<UIPanel>();
                float heightScroll = uiPanel.GetViewSize().y;
                
                float height1 = -73f;
                float heightBottom = heightScroll/2 - 50f + height1;
                // With a view height of 640 and 5 rows already shown, the next row starts at 320 -
                // 50 - 73 - 500 = -303.
                float yCell = heightBottom - mListUser.Count * H_CELL;
                float xCell = 0;
                
                foreach (User userVipProto in gameTopUser.lstUser)
                {
                    Object objCellUserGame = Resources.Load("CellPlayerTopVip", typeof(Object));
                    GameObject goCellPlayerVip = null;
                    goCellPlayerVip = NGUITools.AddChild(goScroll, (GameObject)objCellUserGame);

                    CellTopVip cellPlayerVip = goCellPlayerVip.GetComponent<CellTopVip>();
                    // The index counts rows across all batches, not within this reply.
                    int index = this.lstGoUser.Count;
                    cellPlayerVip.SetUserGameInfo(userVipProto, index);
                    cellPlayerVip.SetPosition(new Vector2(xCell, yCell));

                    ButtonBaseScript buttonPlayerVip = goCellPlayerVip.GetComponent<ButtonBaseScript>();
                    buttonPlayerVip.callback = new ButtonBaseCallback(TableCellPlayerClick);
                    yCell -= H_CELL;

                    lstGoUser.Add(goCellPlayerVip);
                }
                mListUser.AddRange(gameTopUser.lstUser);

                // Avatars are loaded half a second later for the rows that are active then.
                StartCoroutine(DelayFirstLoadAvatar());
            }
            break;
        }
    }

    IEnumerator DelayFirstLoadAvatar()
    {
        yield return new WaitForSeconds(0.5f);
        ScrollStop();
    }

    /// <summary>
    /// Opens a player popup for the tapped VIP row, passing its user and the avatar texture it
    /// holds; if there is no UI Root object, nothing is shown.
    /// </summary>
    public void TableCellPlayerClick(GameObject go)
    {
        CellTopVip cellPlayer = go.GetComponent<CellTopVip>();
        User userProto = cellPlayer.protoUser;

        GameObject goContainerPopup = GameObject.Find("UI Root");
        if (goContainerPopup == null) return;
        Object objPopupInfo = Resources.Load("PanelPlayerInfo", typeof(Object));
        GameObject goPopupInfo = NGUITools.AddChild(goContainerPopup, (GameObject)objPopupInfo);

        PanelPlayerInfo popupPlayerInfo = goPopupInfo.GetComponent<PanelPlayerInfo>();
        popupPlayerInfo.SetPlayerInfo(userProto, cellPlayer.mTextureAvt);
    }
}
