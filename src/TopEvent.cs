/*
 * Runs an event leaderboard scene. Start sends two requests keyed by StaticData.eventId, one for
 * the top list and one for the player's own event score, then fills in the event time label.
 * Replies come back through OnDispatch: the score is written into the LabelMyInfo label, and each
 * user in the top list becomes a prefab row appended below the rows already shown. Half a second
 * after each batch, avatars are loaded for rows that are active. Tapping a row opens a player info
 * popup under UI Root.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using bem.proto;
using Object = UnityEngine.Object;

public class TopEvent : BaseScene
{
    /// <summary>
    /// Vertical gap between rows in scroll units; each new row is placed this far below the
    /// previous one.
    /// </summary>
    private const float H_CELL = 106f;

    public GameObject goScrollEvent;
    private UIScrollView uiScrollEventView;
    public GameObject goTime;

    /// <summary>
    /// Users shown so far. Its count sets where the next batch starts, so it has to grow in step
    /// with mLstGoUserEvent.
    /// </summary>
    private List<User> mListUserEvent = new List<User>();
    private List<GameObject> mLstGoUserEvent = new List<GameObject>();
    
    public override void Start()
    {
        base.Start();
        this.uiScrollEventView = this.goScrollEvent.GetComponent<UIScrollView>();
        this.ShowLoadingBox();
        // Both requests go out together, so their replies (GET_TOP_EVENT and GET_MY_EVENT_INFO) may arrive in either
        // order and each is handled on its own.
        BemContext.GetInstance().session.GetTopEvent(StaticData.eventId);
        BemContext.GetInstance().session.GetMyEventInfo(StaticData.eventId);
        goTime.GetComponent<UILabel>().text = StaticData.eventTime;
    }

    /// <summary>
    /// Loads the avatar of each active row that has not loaded one yet, so hidden rows get none and
    /// no row loads twice.
    /// </summary>
    public void ScrollPlayerEventStop()
    {
        foreach (GameObject go in this.mLstGoUserEvent)
        {
            if (go.activeSelf)
            {
                CellPlayerTopEvent c = go.GetComponent<CellPlayerTopEvent>();
                // Load-lazy avatar of CellPlayer
                if (!c.mIsLoadAvtImage)
                {
                    c.LoadAvatarImage();
                }
            }
        }
    }


    protected override void OnKeyBack()
    {
        ButtonBackClick();
    }
    
    public void ButtonBackClick()
    {
        this.ShowLoadingBox();

        Application.LoadLevel("SceneEvent");
    }

    public override void OnDispatch(KEvent kEvent)
    {
        base.OnDispatch(kEvent);

        switch (kEvent.eventId)
        {
            case BemMsgCodes.GET_MY_EVENT_INFO:
                {
                    CommonVectorValue data = (CommonVectorValue)kEvent.dataObject;
                    // Only the first value of the reply is used as the score, and it is placed
                    // inside the label's sentence.
                    int eventValue = (int)data.lstIntValue[0];
                    GameObject label = GameObject.Find("LabelMyInfo");
                    label.GetComponent<UILabel>().text = "Hiện tại bạn đang được " + eventValue + " điểm";
                }
                break;
            case BemMsgCodes.GET_TOP_EVENT:
                {
                    GameTopUser gameTopUser = (GameTopUser)kEvent.dataObject;
                    SetDataForTopLevel(gameTopUser);
                }
                break;
        }
    }

    protected void SetDataForTopLevel(GameTopUser gameTopUser)
    {
        UIPanel uiPanel = this.goScrollEvent.GetComponent<UIPanel>();
        float heightScroll = uiPanel.GetViewSize().y;

        float height1 = 60;
        // New rows start below the rows already placed. With no rows, the first goes at y 60, then
        // -46, then -152; with 10 rows already shown, the next starts at 60 - 1060 = -1000.
        float yCell = height1 - mListUserEvent.Count * H_CELL;
        float xCell = 0;

        foreach (User userLevelProto in gameTopUser.lstUser)
        {
            Object objCellUserLevel = Resources.Load("CellPlayerTopEvent", typeof(Object));
            GameObject goCellPlayerLevel = null;
            goCellPlayerLevel = NGUITools.AddChild(this.goScrollEvent, (GameObject)objCellUserLevel);

            CellPlayerTopEvent cellPlayerLevel = goCellPlayerLevel.GetComponent<CellPlayerTopEvent>();
            int index = this.mLstGoUserEvent.Count;
            // The index is the row's position across all batches, not its position within this
            // reply.
            cellPlayerLevel.SetUserGameInfo(userLevelProto, index);
            cellPlayerLevel.SetPosition(new Vector2(xCell, yCell));

            ButtonBaseScript buttonPlayerLevel = goCellPlayerLevel.GetComponent<ButtonBaseScript>();
            buttonPlayerLevel.callback = new ButtonBaseCallback(TableCellPlayerLevelClick);
            yCell -= H_CELL;

            mLstGoUserEvent.Add(goCellPlayerLevel);
        }
        // This is added after the loop, so the start y for this batch was computed from the count
        // before it.
        mListUserEvent.AddRange(gameTopUser.lstUser);

        // Avatars are loaded half a second later through ScrollPlayerEventStop, not as each row is
        // created.
        StartCoroutine(DelayFirstLoadAvatarLevel());
    }

    IEnumerator DelayFirstLoadAvatarLevel()
    {
        yield return new WaitForSeconds(0.5f);
        ScrollPlayerEventStop();
    }

    /// <summary>
    /// Opens a player popup for the tapped row, passing the row's user and the avatar texture it
    /// holds; if there is no UI Root object, nothing is shown.
    /// </summary>
    public void TableCellPlayerLevelClick(GameObject go)
    {
        CellPlayerTopEvent cellPlayerLevel = go.GetComponent<CellPlayerTopEvent>();
        User userProto = cellPlayerLevel.protoUser;

        GameObject goContainerPopup = GameObject.Find("UI Root");
        if (goContainerPopup == null) return;
        Object objPopupInfo = Resources.Load("PanelPlayerInfo", typeof(Object));
        GameObject goPopupInfo = NGUITools.AddChild(goContainerPopup, (GameObject)objPopupInfo);

        PanelPlayerInfo popupPlayerInfo = goPopupInfo.GetComponent<PanelPlayerInfo>();
        popupPlayerInfo.SetPlayerInfo(userProto, cellPlayerLevel.mTextureAvt);
    }
}
