/*
 * Drives the leaderboard screen. Tab buttons set mType and send a request only while that tab's
 * list is empty; OnDispatch then routes each GET_TOP reply to one of three setters, using the
 * mType current when the reply arrives. Each setter checks the reply's gameName, appends one
 * prefab row per user below the existing rows, and half a second later loads avatars for active
 * rows. The level tab also has a horizontal strip of game toggle buttons: picking one clears the
 * level rows and requests that game's list, and its code becomes the only gameName the level
 * setter accepts. Tapping any row opens a player info popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using bem.proto;
using Object = UnityEngine.Object;

/// <summary>
/// Leaderboard with three tabs (per-game level, rich and VIP). Each tab has its own scroll view,
/// row list and user list, and all three arrive under GET_TOP.
/// </summary>
public class TopLevelScene : BaseScene
{
    /// <summary>
    /// Vertical gap between rows, shared by all three tabs; each new row is placed this far below
    /// the previous one.
    /// </summary>
    private const float H_CELL = 106f;
    /// <summary>
    /// These are the values of mType; each one selects one of the three setters in OnDispatch.
    /// </summary>
    private const int TYPE_TOP_LEVEL = 0;
    private const int TYPE_TOP_RICH = 1;
    private const int TYPE_TOP_VIP = 2;
    public GameObject goScrollLevelUser;
    public GameObject goScrollGame;
    private UIScrollView uiScrollLevelView;

    private List<User> mListUserLevel = new List<User>();
    /// <summary>
    /// Game code of the last level request. SetDataForTopLevel drops any reply whose gameName is
    /// different.
    /// </summary>
    private string mLevelGameCode;
    private List<GameObject> mLstGoUserLevel = new List<GameObject>();

    public GameObject goScrollRichUser;
    private UIScrollView uiScrollRichView;

    private List<User> mListUserRich = new List<User>();
    private List<GameObject> mLstGoUserRich = new List<GameObject>();

    public GameObject goScrollVipUser;
    private UIScrollView uiScrollVipView;
    
    private List<User> mListUserVip = new List<User>();
    private List<GameObject> mLstGoUserVip = new List<GameObject>();

    public GameObject goBtnTopVip;
    public GameObject goBtnTopLevel;
    public GameObject goBtnTopRich;

    public GameObject goAnchorTopVip;
    public GameObject goAnchorTopLevel;
    public GameObject goAnchorTopRich;

    /// <summary>
    /// Chooses which tab's list a GET_TOP reply is routed to, so it must be set before the matching
    /// request is sent.
    /// </summary>
    public int mType = 1;

    public override void Start()
    {
        base.Start();

        this.uiScrollLevelView = this.goScrollLevelUser.GetComponent<UIScrollView>();
        this.uiScrollRichView = this.goScrollRichUser.GetComponent<UIScrollView>();
        this.uiScrollVipView = this.goScrollVipUser.GetComponent<UIScrollView>();

        mType = TYPE_TOP_RICH;
        BemContext.GetInstance().session.RequestTopRich();

        // Builds the game buttons for the level tab now, although no level list is requested until
        // that tab or a game button is chosen.
        InitScrollTab();

        // Gives the VIP and level tabs the purple unselected look, since rich is the tab loaded
        // first; the rich tab is left as the scene sets it.
        goBtnTopVip.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goBtnTopVip.GetComponent<UIButton>().normalSprite = "bt_all_purple";
        goBtnTopLevel.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goBtnTopLevel.GetComponent<UIButton>().normalSprite = "bt_all_purple";
    }

    /// <summary>
    /// Loads the avatar of each active level row that has not loaded one yet.
    /// </summary>
    public void ScrollPlayerLevelStop()
    {
        foreach (GameObject go in this.mLstGoUserLevel)
        {
            if (go.activeSelf)
            {
                CellTopLevel c = go.GetComponent<CellTopLevel>();
                // Load-lazy avatar of CellPlayer
                if (!c.mIsLoadAvtImage)
                {
                    c.LoadAvatarImage();
                }
            }
        }
    }
    
    /// <summary>
    /// Resets the level tab for a new game. The rows and both lists are cleared before the request
    /// so the reply is laid out from the top, and the code is stored so that only that game's reply
    /// is accepted.
    /// </summary>
    public void RequestListTopLevel(string gameCode)
    {
        foreach (Transform child in this.goScrollLevelUser.transform)
        {
            // Destroy takes effect at the end of the frame, so the children still exist for the
            // rest of this call; the lists are cleared directly instead.
            Destroy(child.gameObject);
        }
        this.mListUserLevel.Clear();
        this.mLstGoUserLevel.Clear();
        this.mLevelGameCode = gameCode;
        
        BemContext.GetInstance().session.RequestTopLevel(gameCode);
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
            // The reply goes to the tab named by mType when it arrives, not when it was requested.
            // If the tab changed in between, the chosen setter's gameName check drops a reply
            // meant for another tab.
            case BemMsgCodes.GET_TOP:
                {
                    GameTopUser gameTopUser = (GameTopUser)kEvent.dataObject;
                    Debug.Log("gamename = " + gameTopUser.gameName + " " + this.mType);
                    if (this.mType == TYPE_TOP_LEVEL)
                    {
                        SetDataForTopLevel(gameTopUser);
                    }
                    else if (this.mType == TYPE_TOP_RICH)
                    {
                        SetDataForTopRich(gameTopUser);
                    }
                    else if (this.mType == TYPE_TOP_VIP)
                    {
                        SetDataForTopVip(gameTopUser);
                    }
                }
                break;
        }
    }

    protected void SetDataForTopVip(GameTopUser gameTopUser)
    {
        // Only replies named vip are laid out in this tab.
        if (!gameTopUser.gameName.Equals("vip"))
        {
            return;
        }
        Debug.Log("VIP " + gameTopUser.lstUser.Count);
        UIPanel uiPanel = this.goScrollVipUser.GetComponent<UIPanel>();
        float heightScroll = uiPanel.GetViewSize().y;

        float height1 = -50f;
        // New rows start below the rows already placed. With a view height of 600 and no rows, 300
        // - 53 - 50 = 197, so rows go at 197, 91 and -15; with 20 rows already shown, the next
        // starts at 197 - 2120 = -1923.
        float heightBottom = heightScroll/2 - 53f + height1;
        float yCell = heightBottom - mListUserVip.Count * H_CELL;
        float xCell = 0;
        
        foreach (User userLevelProto in gameTopUser.lstUser)
        {
            Object objCellUserLevel = Resources.Load("CellPlayerTopLevel", typeof(Object));
            GameObject goCellPlayerLevel = null;
            goCellPlayerLevel = NGUITools.AddChild(this.goScrollVipUser, (GameObject)objCellUserLevel);

            CellTopLevel cellPlayerLevel = goCellPlayerLevel.GetComponent<CellTopLevel>();
            // The index counts rows across all VIP batches, not within this reply.
            int index = this.mLstGoUserVip.Count;
            Debug.Log("VIP " + userLevelProto.name);
            cellPlayerLevel.SetUserGameInfo(userLevelProto, index);
            cellPlayerLevel.SetPosition(new Vector2(xCell, yCell));

            ButtonBaseScript buttonPlayerLevel = goCellPlayerLevel.GetComponent<ButtonBaseScript>();
            buttonPlayerLevel.callback = new ButtonBaseCallback(TableCellPlayerVipClick);
            yCell -= H_CELL;

            mLstGoUserVip.Add(goCellPlayerLevel);
        }
        // This is added after the loop, so the start y for this batch used the count from before
        // it.
        mListUserVip.AddRange(gameTopUser.lstUser);

        // Half a second after layout, avatars are loaded for the active VIP rows.
        StartCoroutine(DelayFirstLoadAvatarVip());
    }
    /// <summary>
    /// Opens a player popup for the tapped VIP row with its user and the avatar texture it holds;
    /// if there is no UI Root object, nothing is shown.
    /// </summary>
    public void TableCellPlayerVipClick(GameObject go)
    {
        CellTopLevel cellPlayerLevel = go.GetComponent<CellTopLevel>();
        User userProto = cellPlayerLevel.protoUser;

        GameObject goContainerPopup = GameObject.Find("UI Root");
        if (goContainerPopup == null) return;
        Object objPopupInfo = Resources.Load("PanelPlayerInfo", typeof(Object));
        GameObject goPopupInfo = NGUITools.AddChild(goContainerPopup, (GameObject)objPopupInfo);

        PanelPlayerInfo popupPlayerInfo = goPopupInfo.GetComponent<PanelPlayerInfo>();
        popupPlayerInfo.SetPlayerInfo(userProto, cellPlayerLevel.mTextureAvt);
    }

    IEnumerator DelayFirstLoadAvatarVip()
    {
        yield return new WaitForSeconds(0.5f);
        ScrollStopVip();
    }

    /// <summary>
    /// Loads the avatar of each active VIP row that has not loaded one yet.
    /// </summary>
    public void ScrollStopVip()
    {
        foreach (GameObject go in this.mLstGoUserVip)
        {
            if (go.activeSelf)
            {
                CellTopLevel c = go.GetComponent<CellTopLevel>();
                // Load-lazy avatar of CellPlayer
                if (!c.mIsLoadAvtImage)
                {
                    c.LoadAvatarImage();
                }
            }
        }
    }
    
    /// <summary>
    /// Uses the same layout as the VIP tab, but only replies named rich are taken, and rows go into
    /// the rich scroll view.
    /// </summary>
    protected void SetDataForTopRich(GameTopUser gameTopUser)
    {
        if (!gameTopUser.gameName.Equals("rich"))
        {
            return;
        }
        UIPanel uiPanel = this.goScrollRichUser.GetComponent<UIPanel>();
        float heightScroll = uiPanel.GetViewSize().y;

        float height1 = -50f;
        float heightBottom = heightScroll/2 - 53f + height1;
        float yCell = heightBottom - mListUserRich.Count * H_CELL;
        float xCell = 0;
        
        foreach (User userLevelProto in gameTopUser.lstUser)
        {
            Object objCellUserLevel = Resources.Load("CellPlayerTopLevel", typeof(Object));
            GameObject goCellPlayerLevel = null;
            goCellPlayerLevel = NGUITools.AddChild(this.goScrollRichUser, (GameObject)objCellUserLevel);

            CellTopLevel cellPlayerLevel = goCellPlayerLevel.GetComponent<CellTopLevel>();
            int index = this.mLstGoUserRich.Count;
            cellPlayerLevel.SetUserGameInfo(userLevelProto, index);
            cellPlayerLevel.SetPosition(new Vector2(xCell, yCell));

            ButtonBaseScript buttonPlayerLevel = goCellPlayerLevel.GetComponent<ButtonBaseScript>();
            buttonPlayerLevel.callback = new ButtonBaseCallback(TableCellPlayerRichClick);
            yCell -= H_CELL;

            mLstGoUserRich.Add(goCellPlayerLevel);
        }
        mListUserRich.AddRange(gameTopUser.lstUser);

        StartCoroutine(DelayFirstLoadAvatarRich());
    }

    /// <summary>
    /// Opens a player popup for the tapped rich row; it behaves the same as the VIP and level
    /// handlers.
    /// </summary>
    public void TableCellPlayerRichClick(GameObject go)
    {
        CellTopLevel cellPlayerLevel = go.GetComponent<CellTopLevel>();
        User userProto = cellPlayerLevel.protoUser;

        GameObject goContainerPopup = GameObject.Find("UI Root");
        if (goContainerPopup == null) return;
        Object objPopupInfo = Resources.Load("PanelPlayerInfo", typeof(Object));
        GameObject goPopupInfo = NGUITools.AddChild(goContainerPopup, (GameObject)objPopupInfo);

        PanelPlayerInfo popupPlayerInfo = goPopupInfo.GetComponent<PanelPlayerInfo>();
        popupPlayerInfo.SetPlayerInfo(userProto, cellPlayerLevel.mTextureAvt);
    }

    IEnumerator DelayFirstLoadAvatarRich()
    {
        yield return new WaitForSeconds(0.5f);
        ScrollStopRich();
    }

    public void ScrollStopRich()
    {
        foreach (GameObject go in this.mLstGoUserRich)
        {
            if (go.activeSelf)
            {
                CellTopLevel c = go.GetComponent<CellTopLevel>();
                // Load-lazy avatar of CellPlayer
                if (!c.mIsLoadAvtImage)
                {
                    c.LoadAvatarImage();
                }
            }
        }
    }
    
    /// <summary>
    /// Lays out level rows the same way as the other tabs, but into the level scroll view and with
    /// a larger top offset.
    /// </summary>
    protected void SetDataForTopLevel(GameTopUser gameTopUser)
    {
        // Only the reply for the game last requested is taken, so a rich or VIP reply, or a late
        // reply for a game tapped before, is dropped.
        if (!gameTopUser.gameName.Equals(this.mLevelGameCode))
        {
            return;
        }
        UIPanel uiPanel = this.goScrollLevelUser.GetComponent<UIPanel>();
        float heightScroll = uiPanel.GetViewSize().y;

        // The level tab starts lower: with a view height of 600, the first row is at 300 - 53 -
        // 109 = 138 instead of 197.
        float height1 = -109f;
        float heightBottom = heightScroll/2 - 53f + height1;
        float yCell = heightBottom - mListUserLevel.Count * H_CELL;
        float xCell = 0;
        
        foreach (User userLevelProto in gameTopUser.lstUser)
        {
            Object objCellUserLevel = Resources.Load("CellPlayerTopLevel", typeof(Object));
            GameObject goCellPlayerLevel = null;
            goCellPlayerLevel = NGUITools.AddChild(this.goScrollLevelUser, (GameObject)objCellUserLevel);

            CellTopLevel cellPlayerLevel = goCellPlayerLevel.GetComponent<CellTopLevel>();
            int index = this.mLstGoUserLevel.Count;
            cellPlayerLevel.SetUserGameInfo(userLevelProto, index);
            cellPlayerLevel.SetPosition(new Vector2(xCell, yCell));

            ButtonBaseScript buttonPlayerLevel = goCellPlayerLevel.GetComponent<ButtonBaseScript>();
            buttonPlayerLevel.callback = new ButtonBaseCallback(TableCellPlayerLevelClick);
            yCell -= H_CELL;

            mLstGoUserLevel.Add(goCellPlayerLevel);
        }
        mListUserLevel.AddRange(gameTopUser.lstUser);

        StartCoroutine(DelayFirstLoadAvatarLevel());
    }

    IEnumerator DelayFirstLoadAvatarLevel()
    {
        yield return new WaitForSeconds(0.5f);
        ScrollPlayerLevelStop();
    }

    public void TableCellPlayerLevelClick(GameObject go)
    {
        CellTopLevel cellPlayerLevel = go.GetComponent<CellTopLevel>();
        User userProto = cellPlayerLevel.protoUser;

        GameObject goContainerPopup = GameObject.Find("UI Root");
        if (goContainerPopup == null) return;
        Object objPopupInfo = Resources.Load("PanelPlayerInfo", typeof(Object));
        GameObject goPopupInfo = NGUITools.AddChild(goContainerPopup, (GameObject)objPopupInfo);

        PanelPlayerInfo popupPlayerInfo = goPopupInfo.GetComponent<PanelPlayerInfo>();
        popupPlayerInfo.SetPlayerInfo(userProto, cellPlayerLevel.mTextureAvt);
    }

    /// <summary>
    /// Switches to the VIP tab. The list is requested only while it is empty, so later visits show
    /// the rows already loaded.
    /// </summary>
    public void ButtonTopVipClick()
    {
        this.mType = TYPE_TOP_VIP;
        if (this.mListUserVip.Count == 0)
        {
            ShowLoadingBox();
            BemContext.GetInstance().session.RequestTopVip();
        }

        // Exactly one tab anchor is active. The selected tab's button is drawn blue and the other
        // two purple.
        goAnchorTopVip.SetActive(true);
        goAnchorTopLevel.SetActive(false);
        goAnchorTopRich.SetActive(false);
        
        goBtnTopVip.GetComponent<UISprite>().spriteName = "bt_all_blue";
        goBtnTopVip.GetComponent<UIButton>().normalSprite = "bt_all_blue";
        goBtnTopLevel.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goBtnTopLevel.GetComponent<UIButton>().normalSprite = "bt_all_purple";
        goBtnTopRich.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goBtnTopRich.GetComponent<UIButton>().normalSprite = "bt_all_purple";
    }
    /// <summary>
    /// With no level rows yet, picks the tienlenmn game as if its button were tapped, which toggles
    /// that button on and requests its list.
    /// </summary>
    public void ButtonTopLevelClick()
    {
        this.mType = TYPE_TOP_LEVEL;
        if (this.mListUserLevel.Count == 0)
        {
            ShowLoadingBox();
            this.ButtonGameClick("tienlenmn");
        }

        goAnchorTopVip.SetActive(false);
        goAnchorTopLevel.SetActive(true);
        goAnchorTopRich.SetActive(false);
        
        goBtnTopVip.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goBtnTopVip.GetComponent<UIButton>().normalSprite = "bt_all_purple";
        goBtnTopLevel.GetComponent<UISprite>().spriteName = "bt_all_blue";
        goBtnTopLevel.GetComponent<UIButton>().normalSprite = "bt_all_blue";
        goBtnTopRich.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goBtnTopRich.GetComponent<UIButton>().normalSprite = "bt_all_purple";
    }
    /// <summary>
    /// Switches to the rich tab, requesting the list only while it is empty.
    /// </summary>
    public void ButtonTopRichClick()
    {
        this.mType = TYPE_TOP_RICH;
        if(this.mListUserRich.Count == 0)
        {
            ShowLoadingBox();
            BemContext.GetInstance().session.RequestTopRich();
        }

        goAnchorTopVip.SetActive(false);
        goAnchorTopLevel.SetActive(false);
        goAnchorTopRich.SetActive(true);
        
        goBtnTopVip.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goBtnTopVip.GetComponent<UIButton>().normalSprite = "bt_all_purple";
        goBtnTopLevel.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goBtnTopLevel.GetComponent<UIButton>().normalSprite = "bt_all_purple";
        goBtnTopRich.GetComponent<UISprite>().spriteName = "bt_all_blue";
        goBtnTopRich.GetComponent<UIButton>().normalSprite = "bt_all_blue";
    }
    /// <summary>
    /// Game toggle buttons of the level tab, in the order they were added; ButtonGameClick walks
    /// this list to turn one on and the rest off.
    /// </summary>
    List<GameObject> mLstBtnGame = new List<GameObject>();
    public void InitScrollTab()
    {
        mLstBtnGame.Clear();
        UIScrollView uiScrollView = goScrollGame.GetComponent<UIScrollView>();
        float width = uiScrollView.GetComponent<UIPanel>().width;
        float yScroll = 157;
        float y = yScroll;
        Debug.Log("--- width scroll :" + width);
        Debug.Log("--- y scroll :" + yScroll);
        // The first button sits 52 units in from the left edge. For example, a width of 800 gives
        // x = -348. Each game that is shown moves x right by 92, so disabled games leave no gap.
        float x = -width/2 + 40 + 12;

        // Each game is added only if BemUtil.DisableGame returns false for its code; the order
        // here is the order on screen.
        if(!BemUtil.DisableGame("tienlenmn"))
        {
            AddGameButton("game_tlmn", "game_tlmn", x, y, "tienlenmn");
            x += 92;
        }
        if (!BemUtil.DisableGame("baucua"))
        {
            AddGameButton("game_baucua", "game_baucua", x, y, "baucua");
            x += 92;
        }
        if(!BemUtil.DisableGame("tienlenmndc"))
        {
            AddGameButton("game_tlmn_dl", "game_tlmn_dl", x, y, "tienlenmndc");
            x += 92;
        }
        if(!BemUtil.DisableGame("phom"))
        {
            AddGameButton("game_phom", "game_phom", x, y, "phom");
            x += 92;
        }
        if(!BemUtil.DisableGame("sam"))
        {
            AddGameButton("game_sam", "game_sam", x, y, "sam");
            x += 92;
        }
        if(!BemUtil.DisableGame("lieng"))
        {
            AddGameButton("game_lieng", "game_lieng", x, y, "lieng");
            x += 92;
        }
        if(!BemUtil.DisableGame("bacay"))
        {
            AddGameButton("game_3cay", "game_3cay", x, y, "bacay");
            x += 92;
        }
        if (!BemUtil.DisableGame("bacaychuong"))
        {
            AddGameButton("game_3cay_chuong", "game_3cay_chuong", x, y, "bacaychuong");
            x += 92;
        }
        if (!BemUtil.DisableGame("bing"))
        {
            AddGameButton("game_maubinh", "game_maubinh", x, y, "bing");
            x += 92;
        }
        if (!BemUtil.DisableGame("poker"))
        {
            AddGameButton("game_poker", "game_poker", x, y, "poker");
            x += 92;
        }
        if (!BemUtil.DisableGame("xito"))
        {
            AddGameButton("game_xito", "game_xito", x, y, "xito");
            x += 92;
        }
        if(!BemUtil.DisableGame("xocdia"))
        {
            // The last button does not advance x, since nothing follows it.
            AddGameButton("game_xocdia", "game_xocdia", x, y, "xocdia");
        }
    }

    /// <summary>
    /// Creates a toggle button in the game strip at the given position. Its tag is the game code,
    /// which ButtonGameClick reads back.
    /// </summary>
    private void AddGameButton(string spriteOn, string spriteOff, float xBtn, float yBtn, string gameCode)
    {
        Object obj = Resources.Load("ButtonToggle", typeof(Object));
        GameObject goButton = null;
        goButton = NGUITools.AddChild(this.goScrollGame, (GameObject)obj);
        ButtonToggle buttonGame = goButton.GetComponent<ButtonToggle>();
        buttonGame.SetSprite(spriteOn, spriteOff, ButtonGameClick, gameCode);
        buttonGame.SetPostion(new Vector2(xBtn, yBtn));

        this.mLstBtnGame.Add(goButton);
    }

    /// <summary>
    /// Turns on the button whose tag equals the clicked game code and turns all others off, then
    /// reloads the level list for that code.
    /// </summary>
    private void ButtonGameClick(System.Object tag)
    {
        String gamecode = (String)tag;
        Debug.Log("---- Click on: " + gamecode);

        foreach (GameObject goButton in mLstBtnGame)
        {
            ButtonToggle btnToggle = goButton.GetComponent<ButtonToggle>();
            String tmpGameCode = (String)btnToggle.mTag;
            Debug.Log("gamecode = " + gamecode + " tmp =" + tmpGameCode);
            if (gamecode.Equals(tmpGameCode))
            {
                btnToggle.SetOn();
            }
            else
            {
                btnToggle.SetOff();
            }
        }
        // If no button matches, all buttons are turned off but the request is still sent.
        RequestListTopLevel(gamecode);
    }
}
