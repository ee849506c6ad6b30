/*
 * Shows the rich leaderboard in a single scroll view. Start finds the object named Scroll View and
 * requests the list, and each GET_TOP reply is appended as prefab rows below those already there.
 * ScrollUpdate turns rows on or off depending on whether they fall inside the view for a given
 * scroll offset, and ScrollStop loads avatars for rows left active; the first load runs half a
 * second after each batch. Tapping a row opens a player info popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using bem.proto;
using Object = UnityEngine.Object;

public class TopRichScene : BaseScene
{
    /// <summary>
    /// Row spacing, used both for placing rows and for the visibility test in ScrollUpdate.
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
        this.ReloadListTopRichUser();
    }

    /// <summary>
    /// Loads the avatar of each active row that has not loaded one yet, so rows hidden by
    /// ScrollUpdate get none.
    /// </summary>
    public void ScrollStop()
    {
        foreach (GameObject go in this.lstGoUser)
        {
            if (go.activeSelf)
            {
                CellTopRich c = go.GetComponent<CellTopRich>();
                // Load-lazy avatar of CellPlayer
                if (!c.mIsLoadAvtImage)
                {
                    c.LoadAvatarImage();
                }
            }
        }
    }

    /// <summary>
    /// Each row is measured from 0 upward in steps of H_CELL, shifted by yScroll, and stays active
    /// while its top is at least -100 and its bottom at most 640. For example, with yScroll 300,
    /// row 3 spans 0 to 100 and stays active, while row 10 starts at 700 and is hidden.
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
            // The first and last rows are never toggled here and keep their current state.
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
    /// Clears both lists so that the next reply's rows start at the top position.
    /// </summary>
    public void ReloadListTopRichUser()
    {
        mListUser.Clear();
        lstGoUser.Clear();
        
        BemContext.GetInstance().session.RequestTopRich();
    }

    protected override void OnKeyBack()
    {
        ButtonBackClick();
    }
    
    public void ButtonBackClick()
    {
        this.ShowLoadingBox();

        Application.LoadLevel("SceneGames");
    }
    
    public override void OnDispatch(KEvent kEvent)
    {
        base.OnDispatch(kEvent);

        switch (kEvent.eventId)
        {
            // There is no gameName check here, so every GET_TOP reply is appended.
            case BemMsgCodes.GET_TOP:
            {
                GameTopUser gameTopUser = (GameTopUser)kEvent.dataObject;

                GameObject goScroll = GameObject.Find("Scroll View");

                UIPanel uiPanel = goScroll.GetComponent<UIPanel>();
                float heightScroll =  uiPanel.GetViewSize().y;
                
                float height1 = -73f;
                // With a view height of 640 and no rows, 320 - 50 - 73 = 197, so rows go at 197,
                // 97 and -3; later batches continue below the rows already counted.
                float heightBottom = heightScroll/2 - 50f + height1;
                float yCell = heightBottom - mListUser.Count * H_CELL;
                float xCell = 0;
                
                foreach (User userRichProto in gameTopUser.lstUser)
                {
                    Object objCellUserGame = Resources.Load("CellPlayerTopRich", typeof(Object));
                    GameObject goCellPlayerRich = null;
                    goCellPlayerRich = NGUITools.AddChild(goScroll, (GameObject)objCellUserGame);

                    CellTopRich cellPlayerRich = goCellPlayerRich.GetComponent<CellTopRich>();
                    // The index is the row's position across all batches.
                    int index = this.lstGoUser.Count;
                    cellPlayerRich.SetUserGameInfo(userRichProto, index);
                    cellPlayerRich.SetPosition(new Vector2(xCell, yCell));

                    ButtonBaseScript buttonPlayerRich = goCellPlayerRich.GetComponent<ButtonBaseScript>();
                    buttonPlayerRich.callback = new ButtonBaseCallback(TableCellPlayerClick);
                    yCell -= H_CELL;

                    lstGoUser.Add(goCellPlayerRich);
                }
                mListUser.AddRange(gameTopUser.lstUser);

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
    /// Opens a player popup for the tapped row with its user and avatar texture; if there is no UI
    /// Root object, nothing is shown.
    /// </summary>
    public void TableCellPlayerClick(GameObject go)
    {
        CellTopRich cellPlayer = go.GetComponent<CellTopRich>();
        User userProto = cellPlayer.protoUser;

        GameObject goContainerPopup = GameObject.Find("UI Root");
        if (goContainerPopup == null) return;
        Object objPopupInfo = Resources.Load("PanelPlayerInfo", typeof(Object));
        GameObject goPopupInfo = NGUITools.AddChild(goContainerPopup, (GameObject)objPopupInfo);

        PanelPlayerInfo popupPlayerInfo = goPopupInfo.GetComponent<PanelPlayerInfo>();
        popupPlayerInfo.SetPlayerInfo(userProto, cellPlayer.mTextureAvt);
    }
}
