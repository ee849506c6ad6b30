/*
 * Runs the lobby shown after login: it lays out a paged, two-row strip of game buttons, fills in
 * the player's name, level, VIP badge, balance and avatar, and sends each button press to another
 * scene, a popup or an Android activity call. Start runs InitGame to fill lstGame with the enabled
 * games before CreateScrollGame pads and places them. The paging methods and Update then read the
 * scroll view's x position against startingScrollPosition and maxLengthScroll, which are set
 * during layout. Server replies come in through OnDispatch, which caches config and home messages
 * in the BemContext singleton so that later visits to this scene reuse them instead of asking
 * again.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine;
using bem.proto;
using Object = UnityEngine.Object;

public class GamesScene : BaseScene{
	/// <summary>
	/// Button ids. The single-digit ids and 100, 110 and 111 are the game buttons that InitGame
	/// registers. The ids in the tens (10/11, 20-22, 30/31, 50/51, 60/61) are variants that
	/// ButtonGameClick maps to game codes when a button carries them, for example one created by
	/// ShowSubGame. Ids 120-122 open leaderboard scenes instead of a game.
	/// </summary>
	private const int BUTTON_GAME_PHOM = 1;
	private const int BUTTON_GAME_PHOM_FULL = 10;
	private const int BUTTON_GAME_PHOM_SOLO = 11;
	private const int BUTTON_GAME_TIENLEN_MN = 2;
	private const int BUTTON_GAME_TIENLEN_MN_FULL = 20;
	private const int BUTTON_GAME_TIENLEN_MN_SOLO = 21;
	
	private const int BUTTON_GAME_TIENLEN_MN_NHAT_AN_TAT = 22;
	
	private const int BUTTON_GAME_TIENLEN_MN_DC = 3;
	private const int BUTTON_GAME_TIENLEN_MN_DC_FULL = 30;
	private const int BUTTON_GAME_TIENLEN_MN_DC_SOLO = 31;
	private const int BUTTON_GAME_BACAY = 4;
	private const int BUTTON_GAME_LIENG = 5;
	private const int BUTTON_GAME_LIENG_4P = 50;
	private const int BUTTON_GAME_LIENG_9P = 51;
	private const int BUTTON_GAME_SAM = 6;
	private const int BUTTON_GAME_SAM_FULL = 60;
	private const int BUTTON_GAME_SAM_SOLO = 61;
	private const int BUTTON_GAME_MAUBINH = 7;
	private const int BUTTON_GAME_BACAY_CHUONG = 8;
	
	private const int BUTTON_GAME_POKER = 9;
	private const int BUTTON_GAME_XOCDIA = 100;
	private const int BUTTON_GAME_XITO = 110;
	private const int BUTTON_GAME_BAUCUA = 111;
	
	private const int BUTTON_TOP_VIP = 120;
	private const int BUTTON_TOP_RICH = 121;
	private const int BUTTON_TOP_LEVEL = 122;
	

	private const float HEIGHT_BUTTON   = 180;
	private const float WIDTH_BUTTON    = 180f;
	/// <summary>
	/// Passed as the spring strength to SpringPanel.Begin by both paging methods, and also used in
	/// Update as a 10-unit margin in the right-arrow test.
	/// </summary>
	private const float SPACING_BUTTON  = 10f;
	/// <summary>
	/// Extra leftward offset added only to the targets of ButtonNextPageClick. ButtonBackPageClick
	/// uses plain multiples of the page width.
	/// </summary>
	private const float SPACING_HORIZONTAL_BUTTON  = 73.0f;

	public GameObject goArrowLeft;
	public GameObject goArrowRight;
	public GameObject goBtnEvent;
	public GameObject goBtnMission;
	public GameObject goBtnNews;
	public GameObject goBtnMCoin;
	public GameObject goKmGold;
	public GameObject goBtnExchange;
	public GameObject goBtnTransfer;

	public GameObject goGroupContact;
	/// <summary>
	/// Holds every button that AddGameButton creates, including blank padding buttons.
	/// CreateScrollGame clears it before it builds the strip.
	/// </summary>
	public List<GameObject> lstGameButton =new List<GameObject>();

	/// <summary>
	/// Filled by InitGame in display order, then padded by CreateScrollGame with blank entries
	/// (empty sprite, id -1) so its count is a whole multiple of NUMBER_GAME_ON_PAGE. The paging
	/// methods rely on that when they divide the count by the page size.
	/// </summary>
	public List<GameInfo> lstGame = new List<GameInfo>();
	/// <summary>
	/// Buttons per page. Because buttons alternate between a top and a bottom row, six entries make
	/// three columns.
	/// </summary>
	private int NUMBER_GAME_ON_PAGE = 6;
	private float xScroll = 0;

	public GameObject goVip;

	/// <summary>
	/// Horizontal extent the strip can scroll, set at the end of CreateScrollGame. Update compares
	/// the scroll x against its negative to decide whether the right arrow shows.
	/// </summary>
	private float maxLengthScroll = 0;

	/// <summary>
	/// Scroll x recorded when a drag starts. ScrollOnDragEnded compares it with the x at release to
	/// pick the paging direction.
	/// </summary>
	float mXStarted;
    
	/// <summary>
	/// Panel local position captured during layout. Every page target in the paging methods is an
	/// offset from this point, so it must be set before either method runs.
	/// </summary>
	Vector3 startingScrollPosition;

	/// <summary>
	/// Set by OnApplicationPause and read by OpenFacebookPage one second after it tries the app
	/// link, to tell whether the app actually left the foreground.
	/// </summary>
	private bool leftApp;
	
	/// <summary>
	/// The order matters: InitGame must run before CreateScrollGame because the layout reads
	/// lstGame. Player info is drawn even when offline, and the connection check then skips every
	/// server request.
	/// </summary>
	public override void Start() 
	{
		base.Start();
		
		InitGame();
		
		CreateScrollGame();
		
		ShowPlayerInfo();
		if(!BemContext.GetInstance().session.mConnected)	//-------------- No login.....................
			return;

		bool isShow = false;
		// Gender 0 means none has been chosen, so the gender popup opens. isShow records this so
		// that news is not popped up in the same Start.
		if(BemContext.GetInstance().mInfo.gender == 0 && BemContext.GetInstance().session.mConnected){

			GameObject goUI =  GameObject.Find("UI Root");	
			// A missing UI Root returns from Start as a whole, which also skips the balance,
			// config, news and home message steps below.
			if(goUI == null)
				return;
			isShow = true;
			//dialog to select gender
			Object prefab = Resources.Load("PanelGender", typeof(Object));
			GameObject go = NGUITools.AddChild(goUI, (GameObject)prefab);
			go.name ="PanelGender";
		}
		// The reply arrives as UPDATE_BALANCE in OnDispatch, which refreshes the stored balances
		// and the coin and chip labels.
		BemContext.GetInstance().session.UpdateBalance();

		// Config is requested only once per context. Later visits reuse the cached list. When the
		// server replies, MORE_CONFIG fills the cache and applies it.
		if(BemContext.GetInstance().lstMoreConfig.Count == 0){
			BemContext.GetInstance().session.GetMoreConfig();
		}else{
			SetMoreConfigData();
		}
	
		//get notify
		if(BemContext.GetInstance().isShowNews || isShow)
			goBtnNews.transform.Find("SpriteNotify").gameObject.SetActive(false);
		else{
			// isShowNews is set after the first showing, so news pops up at most once per context.
			// Later visits to this scene only hide the notify dot.
			ShowNews();
			BemContext.GetInstance().isShowNews = true;
		}

		ShowKM();

		SetAvatar();
		
		ShowSupport();
		
		// Joins the disabled game codes with spaces, only so they can be logged.
		string s = string.Empty;
		foreach(string st in BemContext.GetInstance().lstDisableGame){
			s = s + st+" ";
		}
		Debug.Log("dis game ="+s);
		
		// Home messages work the same way. If the cache is empty they are fetched, and HOME_MESSAGE
		// delivers them. Otherwise the cached ones go straight to the box.
		if(BemContext.GetInstance().lstHomeMsg.Count == 0){
			BemContext.GetInstance().session.GetHomeMessage();
		}else{
			GameObject goHomeMess = GameObject.Find("HomeMessageBox");
			Debug.Log("goHomeMess = "+(goHomeMess==null ?  "null" :" not null" ));
			if(goHomeMess != null){
				HomeMessageScript script = goHomeMess.GetComponent<HomeMessageScript>();
				script.AddMessage(BemContext.GetInstance().lstHomeMsg);
			}
		}
		
	}
	
	private void ShowSupport(){
	
		
	}

	/// <summary>
	/// Chooses a placeholder avatar sprite by gender (0, 1 or 2). Any other value leaves the sprite
	/// as it is. It runs from Start and again after UPDATE_INFO commits a new gender.
	/// </summary>
	private void SetAvatar(){
		GameObject goSprite = GameObject.Find("SpriteAvatar");
		if(goSprite == null)
			return;
	
		if(BemContext.GetInstance().mInfo.gender == 0){			//Gender = 0: no gender
			goSprite.GetComponent<UISprite>().spriteName = "avatar_none";
		}else if(BemContext.GetInstance().mInfo.gender == 1){		// male
			goSprite.GetComponent<UISprite>().spriteName = "avatar_boy";
		}else if(BemContext.GetInstance().mInfo.gender == 2){		// Female
			goSprite.GetComponent<UISprite>().spriteName = "avatar_girl";
		}
		
	}

	/// <summary>
	/// Only ever switches the gold sale marker on. Nothing here turns it off again while the scene
	/// is loaded.
	/// </summary>
	public void ShowKM(){
	
		if(BemContext.GetInstance().isKoinOnSale){
			goKmGold.SetActive(true);
		}
	}

	/// <summary>
	/// Opens a server message panel listing the cached server messages when there are any. The news
	/// notify dot is hidden on both branches.
	/// </summary>
	public void ShowNews(){
		if (BemContext.GetInstance().lstServerMsg!=null && BemContext.GetInstance().lstServerMsg.Count > 0){
			GameObject goUI =  GameObject.Find("UI Root");	
			if(goUI == null)
				return;
			Object prefab = Resources.Load("PanelServerMessage", typeof(Object));
			GameObject go = NGUITools.AddChild(goUI, (GameObject)prefab);	// popup button menu
			
			PanelServerMessage serverMsg =  go.GetComponent<PanelServerMessage>();
			if(serverMsg!=null){
				serverMsg.SetListServerMessage("Thông báo",BemContext.GetInstance().lstServerMsg);
			}
			goBtnNews.transform.Find("SpriteNotify").gameObject.SetActive(false);
		}else{
			goBtnNews.transform.Find("SpriteNotify").gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Linear search of the disabled list using exact, case-sensitive string equality. A null list
	/// means no game is disabled. For example, with ["poker"] the call DisableGame("poker") returns
	/// true and DisableGame("Poker") returns false.
	/// </summary>
	protected bool DisableGame(string game){
		if(BemContext.GetInstance().lstDisableGame == null)
			return false;
		for(int i =0; i < BemContext.GetInstance().lstDisableGame.Count; i++){
			if(BemContext.GetInstance().lstDisableGame[i].Equals(game)){
				return true;
			}
		}
		return false;
	}

 

	/// <summary>
	/// The order of the checks below is the order on screen: even positions fill the top row and
	/// odd positions the bottom row, column by column. If "poker" is disabled, tienlenmn and
	/// tienlenmndc form the first column. Entries are appended without clearing, so each call adds
	/// to lstGame.
	/// </summary>
	private void InitGame(){

 		if(!DisableGame("tienlenmn")){
			GameInfo gameInfo = new GameInfo("tienlenmn","game_tlmn", BUTTON_GAME_TIENLEN_MN);
			lstGame.Add(gameInfo);
		}
 		if(!DisableGame("poker")){
			GameInfo gameInfo = new GameInfo("poker","game_poker", BUTTON_GAME_POKER);
			lstGame.Add(gameInfo);
		} 
 
 		if(!DisableGame("tienlenmndc")){	
			GameInfo gameInfo = new GameInfo("tienlenmndc","game_tlmn_dl", BUTTON_GAME_TIENLEN_MN_DC);
			lstGame.Add(gameInfo);
		}
 		if(!DisableGame("lieng")){
			GameInfo gameInfo = new GameInfo("lieng","game_lieng", BUTTON_GAME_LIENG);
			lstGame.Add(gameInfo);
		}
 		if(!DisableGame("phom")){
			GameInfo gameInfo = new GameInfo("phom","game_phom", BUTTON_GAME_PHOM);
			lstGame.Add(gameInfo);
		}
 
		if(!DisableGame("xocdia")){ 	
			GameInfo gameInfo = new GameInfo("xocdia","game_xocdia", BUTTON_GAME_XOCDIA);
			lstGame.Add(gameInfo);
		}
 
 		if(!DisableGame("bacay")){
			GameInfo gameInfo = new GameInfo("bacay","game_3cay", BUTTON_GAME_BACAY);
			lstGame.Add(gameInfo);
		}
 		if(!DisableGame("xito")){
			GameInfo gameInfo = new GameInfo("xito","game_xito", BUTTON_GAME_XITO);
			lstGame.Add(gameInfo);
		}
 
 		if(!DisableGame("bacaychuong")){
			GameInfo gameInfo = new GameInfo("bacaychuong","game_3cay_chuong", BUTTON_GAME_BACAY_CHUONG);
			lstGame.Add(gameInfo);
		}
 
 		if(!DisableGame("sam")){ 	
			GameInfo gameInfo = new GameInfo("sam","game_sam", BUTTON_GAME_SAM);
			lstGame.Add(gameInfo);
		}
 		if(!DisableGame("baucua")){
		 	GameInfo gameInfo = new GameInfo("baucua","game_baucua", BUTTON_GAME_BAUCUA);
			lstGame.Add(gameInfo);
		}

		GameInfo gameInfo1 = new GameInfo("bing","game_maubinh", BUTTON_GAME_MAUBINH);		//Ko thuoc trong danh sach disable game
		lstGame.Add(gameInfo1);
	}
	/// <summary>
	/// A positive change in x (the content dragged to the right) goes back a page, and zero or a
	/// negative change goes forward. For example, a drag that starts at -686 and ends at -600 has a
	/// change of +86, so ButtonBackPageClick runs.
	/// </summary>
	void ScrollOnDragEnded(){

		Debug.Log ("ScrollOnDragEnded");
		GameObject goScroll = GameObject.Find("Scroll View");
		UIScrollView  scroll = goScroll.GetComponent<UIScrollView>();

		Debug.Log("ScrollOnDragStarted");
		float xCurrenct = scroll.transform.localPosition.x;
		if((xCurrenct - mXStarted) > 0){
			ButtonBackPageClick();
		}else{
			ButtonNextPageClick();
		}
	} 
	/// <summary>
	/// Only records the start position. The decision is made when the drag ends.
	/// </summary>
	void ScrollOnDragStarted(){

		GameObject goScroll = GameObject.Find("Scroll View");
		UIScrollView  scroll = goScroll.GetComponent<UIScrollView>();

		Debug.Log("ScrollOnDragStarted");
		mXStarted = scroll.transform.localPosition.x;

	}
	
	/// <summary>
	/// Worked example with all 11 games enabled: 11/6 gives 1 with remainder 5, so there are 2
	/// pages and 1 blank entry is added, making 12 in all. Columns then sit at x = -253, 0, 253, …
	/// with the top row at y 55 and the bottom row at -135.
	/// </summary>
	private void CreateScrollGame(){
		
		GameObject goScroll = GameObject.Find("Scroll View");
		float widthScroll = 686f;
		Debug.Log("--- width scroll :"+widthScroll);
		float yButton = 0;
		float xCount = (-widthScroll /2) + 90f;
		float positive = 55f;
		float negative = -135f;

		UIScrollView scroll = goScroll.GetComponent<UIScrollView>();

		int indexButttonOnScroll =0;
		
		lstGameButton.Clear();
		// The drag callbacks are wired here, so swiping pages only works once the strip has been
		// built.
		scroll.onDragStarted = ScrollOnDragStarted;
		scroll.onDragFinished = ScrollOnDragEnded;
		startingScrollPosition = scroll.panel.cachedTransform.localPosition;
	
		// Rounds the page count up. Any partial page counts as a full page.
		int gameNum = lstGame.Count/NUMBER_GAME_ON_PAGE;
		
		if(lstGame.Count%NUMBER_GAME_ON_PAGE > 0){
			gameNum ++;
		}
		int indexCount = (gameNum * NUMBER_GAME_ON_PAGE) - lstGame.Count;
		for(int i =0; i < indexCount; i++){
			// Padding entries still become buttons. Their id of -1 matches no case in
			// ButtonGameClick, so nameGame stays null there and a click does nothing.
			GameInfo gamef = new GameInfo("","",-1);
			lstGame.Add(gamef);
		}

		// Starts one column step to the left because each even index adds 253 before it places its
		// button: -343 + 90 - 253 = -506, so the first column lands at -253.
		xCount = (-widthScroll /2) + 90f - 253f;
		maxLengthScroll = 0;
		foreach(GameInfo gameButton in lstGame){
		
			
			// Each even index starts a new column in the top row and adds one column width to
			// maxLengthScroll. The odd index that follows shares that column in the bottom row.
			if(indexButttonOnScroll%2 == 0){
				
				yButton = positive;
				xCount += 253f;
				maxLengthScroll+= 253f;
			}else{
				yButton = negative;
			}
			
			AddGameButton(gameButton.spritename, gameButton.id, xCount, yButton);
	
			indexButttonOnScroll++;
		}

		// With 12 entries there are 6 columns of 253, which gives 1518. Subtracting 686 + 90
		// leaves 742.
		maxLengthScroll-=(widthScroll+ 90f);	//Tru 
	}

	/// <summary>
	/// Works out the current page from the scroll x: page = |round(x / 686)|. The page count is
	/// exact because lstGame is padded. On the last page the target stays on the same page. For
	/// example, with 12 entries and x = 0 the page is 0, so the target is -686 - 73 = -759. At -759
	/// the page is |round(-1.106)| = 1, and since 1 + 1 &gt;= 2 the panel springs back to -759.
	/// </summary>
	public void ButtonNextPageClick(){
		
		GameObject goScroll = GameObject.Find("Scroll View");
		float width = 686f;
		UIScrollView  scroll = goScroll.GetComponent<UIScrollView>();
		int next = (int)Mathf.Abs(Mathf.Round(scroll.transform.localPosition.x/(width)));
		int indexCountPage = lstGame.Count/NUMBER_GAME_ON_PAGE;
		Debug.Log("next = "+next+ " "+scroll.transform.localPosition.x+ "      "
			+ (scroll.transform.localPosition.x/width));
		
		if((next+1) >= indexCountPage){
			Vector3 v3 = new Vector3(next*-width - SPACING_HORIZONTAL_BUTTON, 0, 0);
			SpringPanel.Begin(scroll.panel.cachedGameObject, startingScrollPosition + v3, SPACING_BUTTON);
		}else{
			Vector3 v3 = new Vector3((next+1)*-width - SPACING_HORIZONTAL_BUTTON, 0, 0);
			SpringPanel.Begin(scroll.panel.cachedGameObject, startingScrollPosition + v3, SPACING_BUTTON);
		}
	}

	/// <summary>
	/// Uses the same page formula as ButtonNextPageClick. Back targets carry no 73-unit offset. For
	/// example, x = -759 gives page 1 and a target of 0, and x = -50 gives page 0, which clamps the
	/// target to 0.
	/// </summary>
	public void ButtonBackPageClick(){
		
		GameObject goScroll = GameObject.Find("Scroll View");
		float width = 686f;
		UIScrollView  scroll = goScroll.GetComponent<UIScrollView>();
		int next = (int)Mathf.Abs(Mathf.Round(scroll.transform.localPosition.x/(width)));
		int indexCountPage = lstGame.Count/NUMBER_GAME_ON_PAGE;
		Debug.Log("back = "+next+ " "+scroll.transform.localPosition.x+ "      "
			+ (scroll.transform.localPosition.x/width));
		
		if((next-1) < 0){
			Vector3 v3 = new Vector3(0, 0, 0);
			SpringPanel.Begin(scroll.panel.cachedGameObject, startingScrollPosition + v3, SPACING_BUTTON);
		}else{
			Vector3 v3 = new Vector3((next-1)*-width, 0, 0);
			SpringPanel.Begin(scroll.panel.cachedGameObject, startingScrollPosition + v3, SPACING_BUTTON);
		}
	}
	
	/// <summary>
	/// Looks up the scroll view by name every frame. For example, with maxLengthScroll at 742 the
	/// left arrow shows once x is below -10, and the right arrow shows while x is above -732, so it
	/// hides at the last-page target of -759.
	/// </summary>
	public void Update(){
		base.Update();

		GameObject goScroll = GameObject.Find("Scroll View");

		UIScrollView  scroll = goScroll.GetComponent<UIScrollView>();

		if(scroll.transform.localPosition.x < -10){
			goArrowLeft.SetActive(true);
		}else{
			goArrowLeft.SetActive(false);
		}

		if(scroll.transform.localPosition.x > -maxLengthScroll+SPACING_BUTTON){
			goArrowRight.SetActive(true);
		}else{
			goArrowRight.SetActive(false);
		}
		
	}
	
	/// <summary>
	/// Reuses the avatar texture cached in the context when one exists, and otherwise downloads it
	/// in a coroutine. Each label is only set if its object is found by path.
	/// </summary>
	private void ShowPlayerInfo()
	{
		if(BemContext.GetInstance().mInfo.imageAvatarName != null && 
					BemContext.GetInstance().mInfo.imageAvatarName != string.Empty){
			string urlAvt = BemContext.GetInstance().mInfo.imageAvatarName;
			
			if(BemContext.GetInstance().mAvatar != null){
				GameObject goTextuteAvt = GameObject.Find("Button Info/TextureAvt");
				UITexture textureAvt = goTextuteAvt.GetComponent<UITexture>();
				textureAvt.mainTexture = BemContext.GetInstance().mAvatar;
			}else{
				StartCoroutine(DownloadAndShowAvatar(urlAvt));
			}
		}
		GameObject goName = GameObject.Find("Button Info/Label");
		if(goName != null){
			UILabel labelText = goName.GetComponent<UILabel>();
			labelText.text = BemContext.GetInstance().mInfo.screenname;
		}


		GameObject goLevelButton = GameObject.Find("Button Info/LabelLevel");
		if(goLevelButton != null){
			UILabel labelText = goLevelButton.GetComponent<UILabel>();
			labelText.text = "Lvl. "+BemContext.GetInstance().mInfo.level;
		}

		GameObject goXu = GameObject.Find("Button Koin/Label");
		if(goXu != null){
			UILabel labelText = goXu.GetComponent<UILabel>();
			labelText.text = BemUtil.FormatCurrencyAndRoundUp(BemContext.GetInstance().mInfo.balance);
		}

		// The fallback value shown when experience cannot be parsed as a short, for example when
		// it is null, non-numeric or out of range. The parsed value becomes a 0-1 fraction for the
		// progress bar, so "45" gives 0.45. No clamping is done here.
		int percent = 30;
		try{
			percent = short.Parse(BemContext.GetInstance().mInfo.experience);
		}catch(Exception e){}

		
		
		float per = percent*1.0f/100.0f;	// ---------------- %------------------
		
		GameObject goLabelPercent = GameObject.Find("Button Info/LabelPercentLevel").gameObject;
		GameObject goProgress =  GameObject.Find("Button Info/ProgressLevel").gameObject;
				
		goLabelPercent.GetComponent<UILabel>().text =percent+"%";
		goProgress.GetComponent<UIProgressBar>().value = per;

		int god = BemContext.GetInstance().mInfo.vipLevel;
		SetVip(god);
	}
	
	/// <summary>
	/// If the VIP label is not found, the level-0 case below is not reached and BemUtil.SetVip
	/// receives every level, 0 included.
	/// </summary>
	public void SetVip(int god){
		GameObject goVipLevel = GameObject.Find("Button Info/LabelVip");
		if(goVipLevel != null){
			UILabel lbVip = goVipLevel.GetComponent<UILabel>();
			lbVip.text = string.Empty;
			// VIP 0 clears the label, greys it and hides the badge. Other levels are drawn by
			// BemUtil.SetVip.
			if(god == 0){

				lbVip.color = Color.grey;
				goVip.SetActive(false);
				return;
			}
		}
		BemUtil.SetVip(goVip, god);
	}
	
	/// <summary>
	/// Waits for the WWW request to finish, then decodes the bytes. LoadImage resizes the 200x200
	/// starting texture to fit the image. The rounded result is stored in the context, so later
	/// ShowPlayerInfo calls skip the download.
	/// </summary>
	private IEnumerator DownloadAndShowAvatar( string urlAvt){
		WWW  www = new WWW(urlAvt);
		yield return www;
		
		byte[] arr = www.bytes;
		Debug.Log("------ Load avatar ok - size:"+arr.Length);
		if(arr != null && arr.Length>0 ){
			Texture2D tex = new Texture2D(200,200);
			tex.LoadImage(arr);
			
			GameObject goTextuteAvt = GameObject.Find("Button Info/TextureAvt");
			UITexture textureAvt = goTextuteAvt.GetComponent<UITexture>();
			
			BemContext.GetInstance().mAvatar =  BemUtil.CalculateRoundTexture(tex);
			textureAvt.mainTexture = BemContext.GetInstance().mAvatar;
		}
	}
	
	/// <summary>
	/// Loads the ButtonGame prefab for each button and parents it to the scroll view. The click
	/// callback receives the button's GameObject, and ButtonGameClick reads buttonId back from it.
	/// </summary>
	public void AddGameButton(string spriteName, int btnId, float xBtn, float yBtn){
			
		Object prefab = Resources.Load("ButtonGame", typeof(Object));
		GameObject goButton = null;
		ButtonBaseScript buttonSprite = null;
		
		GameObject goScroll = GameObject.Find("Scroll View");
		

		goButton = NGUITools .AddChild(goScroll, (GameObject)prefab);
		buttonSprite =goButton.GetComponent<ButtonBaseScript>();

		buttonSprite.SetSprite(spriteName);
		buttonSprite.buttonId = btnId;
		buttonSprite.callback = new ButtonBaseCallback(ButtonGameClick);
		buttonSprite.SetPostion(new Vector2(xBtn, yBtn));
		
		lstGameButton.Add(goButton);
	}
	
	/// <summary>
	/// Works as a toggle: an open menu is destroyed, and otherwise one is created. Both prefab
	/// variants are renamed to "PanelHomeMenu" so the Find above catches either one. Which variant
	/// is used depends on isGiftCodeOn, which SetMoreConfigData sets.
	/// </summary>
	public void ButtonMenuClick(){
		
		GameObject goMenu = GameObject.Find("PanelHomeMenu");
		if(goMenu != null){
			GameObject.Destroy(goMenu);
		}else{
			GameObject goUI = GameObject.Find("AnchorTopRight");
			if(goUI == null)
				return;
		
			string menuPrefab = "PanelHomeMenuNoGift";
			if(BemContext.GetInstance().isGiftCodeOn){
				menuPrefab = "PanelHomeMenu";
			}
			
			Object prefab = Resources.Load(menuPrefab, typeof(Object));
			GameObject go = NGUITools.AddChild(goUI, (GameObject)prefab);	// popup button menu
			go.name = "PanelHomeMenu";
			PanelHomeMenu menu = go.GetComponent<PanelHomeMenu>();
			menu.callback = ButtonHomeMenuClick;
		}
	}

	/// <summary>
	/// Ids come from the menu panel's callback. Any id not listed here is ignored.
	/// </summary>
	private void ButtonHomeMenuClick(int btnId){

		switch(btnId){
			case 3:{	// feedback
				GameObject goUI = GameObject.Find("UI Root");
				if(goUI == null)
					return;
				
				Object prefab = Resources.Load("PanelFeedback", typeof(Object));
				GameObject go = NGUITools.AddChild(goUI, (GameObject)prefab);	
			}
				break;
			case 4:		// mission
				BemContext.GetInstance().session.RequestMissionStatus();
				break;
			case 2:		// help
				ShowGameHelp();
				break;
			case 7:		// support phones
				// Reformats the stored support text into lines. For example, "Mobile: A - Email:
				// B" first becomes "- Mobile: A - Email: B" and then "- Mobile: A \n- Email: B".
				string s = CommonPreference.GetInstance().GetSupportPhones();
				s = s.Replace("Mobile", "- Mobile");
				s = s.Replace("- Email", "\n- Email");
				ShowMessageBox(s);
				break;
			case 6:		// setting
				ButtonSettingClick();
				break;	
			case 5:		// logout
				ButtonBackClick();
				break;	
			case 8:		// gift code
				ButtonGiftClick();
				break;
			case 1:{	// facebook
					// mFacebook is the second string of the MORE_CONFIG reply.
					string fb = string.Format(BemContext.GetInstance().mFacebook);
					Application.OpenURL(fb);
				}
				break;
		}
	}
	 
	/// <summary>
	/// Tries the app link first and waits one second. If the app was paused in that time the link
	/// opened, and the flag is only reset. Otherwise the web page is opened as well.
	/// </summary>
	private IEnumerator OpenFacebookPage()	{
        Application.OpenURL("fb://group/000000000000000");

        yield return new WaitForSeconds(1.0f);
        if (leftApp) {
            leftApp = false;
        }
        else { Application.OpenURL("https://www.facebook.com/groups/ExampleGameGroup/"); }
    }
    /// <summary>
    /// Marks that the app lost focus, whenever Unity delivers the pause message. OpenFacebookPage
    /// consumes this flag.
    /// </summary>
    void OnApplicationPause()
    {
        leftApp = true;
    }
	
	public void ButtonEmailClick(){
		GameObject goUI = GameObject.Find("UI Root");
		if(goUI == null)
			return;
	
		Object prefab = Resources.Load("PanelFeedback", typeof(Object));
		GameObject go = NGUITools.AddChild(goUI, (GameObject)prefab);	
	}
	
	public void ButtonPhoneClick(){
		string phone = BemContext.GetInstance().phone;
		//Call phone
		phone = phone.Replace("Mobile: ",string.Empty);
		phone = phone.Replace(" ",string.Empty);
		Debug.Log("ButtonPhoneClick ="+phone);
		//Call phone android
		Application.OpenURL("tel://"+phone);
	}

	/// <summary>
	/// Flips the visibility of the contact group on each press.
	/// </summary>
	public void ButtonContactClick(){
		Debug.Log("ButtonContactClick "+goGroupContact.activeSelf);
		if(!goGroupContact.activeSelf){
			goGroupContact.SetActive(true);
		}else{
			goGroupContact.SetActive(false);	
		}

	}

	public void ButtonFacebookClick(){
		StartCoroutine(OpenFacebookPage());
	}
	
	
	/// <summary>
	/// The back key opens or closes the home menu rather than leaving the scene.
	/// </summary>
	protected override void OnKeyBack() { 
		ButtonMenuClick();
	}

	/// <summary>
	/// Logs out of the session and then requests the login scene. LoadLevel returns, so LogoutSdk
	/// still runs afterwards in this call.
	/// </summary>
	public void ButtonBackClick(){
	
 
		ShowLoadingBox();
		BemContext.GetInstance().session.Logout();
		Application.LoadLevel("SceneLogin");
		LogoutSdk();
	}

	public void ButtonSettingClick(){
		ShowSetting();
	}

	public void ButtonTransferClick()
	{
		Application.LoadLevel("SceneTranferXu");
	}

	public void ButtonFriendClick()
	{
		Application.LoadLevel("SceneFriend");
	}

	/// <summary>
	/// The top-up panel opens only when mTopUpType is 1. Any other value makes the button do
	/// nothing.
	/// </summary>
	public void ButtonKoinClick(){
		if(BemContext.GetInstance().mTopUpType != 1) //khong nap
			return;
		
		GameObject goUI = GameObject.Find("UI Root");
		if(goUI == null)
			return;
	
		Object prefab = Resources.Load("PanelTopUp", typeof(Object));
		GameObject go = NGUITools.AddChild(goUI, (GameObject)prefab);	
	}

	public void ButtonmCoinClick(){
		ShowMessageBox("Chức năng đang cập nhật");
	}
	
	public void ButtonInfoClick()
	{
		ShowLoadingBox();
		Application.LoadLevel("ScenePlayerInfo");
	}
	
	/// <summary>
	/// Maps the button id to a game code. FULL and 4P variants share their base game's code, while
	/// SOLO, 9P and nhat-an-tat have codes of their own. The leaderboard ids load their scene
	/// directly and leave nameGame null, so the block at the end does not load a second scene.
	/// Padding id -1 falls through without effect.
	/// </summary>
	public void ButtonGameClick(GameObject go)
	{
		ButtonBaseScript buttonScript = go.GetComponent<ButtonBaseScript>();
		
		print("----- button click nhe :"+buttonScript.buttonId);
		if(buttonScript == null)
			return;
			
		string nameGame = null;
		
		ArrayList arrSprites = new ArrayList();
		ArrayList arrIds = new ArrayList();
	
		
		switch(buttonScript.buttonId){
			case BUTTON_GAME_BAUCUA:
				nameGame = "baucua";
				break;
			case BUTTON_GAME_XOCDIA:
				nameGame = "xocdia";
				break;
			case BUTTON_GAME_XITO:
				nameGame = "xito";
				break;
			case BUTTON_GAME_POKER:
				nameGame = "poker";
				break;
			case BUTTON_GAME_PHOM:
				nameGame = "phom";
				break;
			case BUTTON_GAME_PHOM_FULL:
				nameGame = "phom";
				break;
			case BUTTON_GAME_PHOM_SOLO:
				nameGame = "solophom";
				break;

			case BUTTON_GAME_TIENLEN_MN:
				nameGame = "tienlenmn";
				break;
			case BUTTON_GAME_TIENLEN_MN_FULL:
				nameGame = "tienlenmn";
				break;
			case BUTTON_GAME_TIENLEN_MN_SOLO:
				nameGame = "solotienlenmn";
				break;
			case BUTTON_GAME_TIENLEN_MN_NHAT_AN_TAT:
				nameGame = "tienlenmnnhatantat";
				break;
			
			case BUTTON_GAME_TIENLEN_MN_DC:
				nameGame = "tienlenmndc";
				break;
			case BUTTON_GAME_TIENLEN_MN_DC_FULL:
				nameGame = "tienlenmndc";
				break;
			case BUTTON_GAME_TIENLEN_MN_DC_SOLO:
				nameGame = "solotienlenmndc";
				break;
				
			case BUTTON_GAME_LIENG:
				nameGame = "lieng";
				break;
			case BUTTON_GAME_LIENG_4P:
				nameGame = "lieng";
				break;
			case BUTTON_GAME_LIENG_9P:
				nameGame = "lieng9p";
				break;	
			
			
			case BUTTON_GAME_BACAY:
				nameGame = "bacay";
				break;
			case BUTTON_GAME_SAM:
				nameGame = "sam";
				break;
				case BUTTON_GAME_SAM_FULL:
					nameGame = "sam";
					break;
				case BUTTON_GAME_SAM_SOLO:
					nameGame = "solosam";
					break;
					
				case BUTTON_GAME_MAUBINH:
					nameGame = "bing";
					break;	
				case BUTTON_GAME_BACAY_CHUONG:
					nameGame = "bacaychuong";	
					break;
				
			case BUTTON_TOP_RICH:
				ShowLoadingBox();
				Application.LoadLevel("SceneTopRich");
				break;
			case BUTTON_TOP_LEVEL:
				ShowLoadingBox();
				Application.LoadLevel("SceneTopLevel");
				break;
			case BUTTON_TOP_VIP:
				ShowLoadingBox();
				Application.LoadLevel("SceneTopVip");
				break;	
		}
		
		Debug.Log("game code ="+nameGame);
		
		// The chosen code is stored in the player info before SceneTables loads.
		if(nameGame != null){
			BemContext.GetInstance().mInfo.currentGameCode = nameGame;
			ShowLoadingBox();
			Application.LoadLevel("SceneTables");
		}
	}

	public void ButtonTopClick()
	{
		ShowLoadingBox();
		Application.LoadLevel("SceneTopLevel");
	}

	/// <summary>
	/// Opens the sub-game panel with the selected game's button at pos and moves ArrowUp to the
	/// same x. It then lays out a row of sub buttons from the parallel lists: sprites must hold
	/// strings and ids boxed ints, with ids at least as long as sprites. For example, at a 16:9
	/// aspect with 2 sprites, widthScreen is about 1137.8 and x starts at (1137.8 - 318 - 39)/2 -
	/// 568.9 + 90 ≈ -88.5, with the next button at ≈ 90.5.
	/// </summary>
	protected void ShowSubGame(string spriteName, int btnId, Vector2 pos, ArrayList sprites, ArrayList ids){
		
		Object prefab = Resources.Load("PanelSubGame", typeof(Object));
		GameObject goUI = GameObject.Find("UI Root");
		
		
		if(goUI == null)
			return;
		
		GameObject goSubGame = NGUITools.AddChild(goUI, (GameObject)prefab);
		
		//Add button click to sub menu
		Object prefabButtonGame = Resources.Load("ButtonGame", typeof(Object));
		GameObject goButton = null;
		ButtonBaseScript  buttonSprite =null;
		
		goButton = NGUITools .AddChild(goSubGame, (GameObject)prefabButtonGame);	
		buttonSprite = goButton.GetComponent<ButtonBaseScript>();
		
		buttonSprite.SetSprite(spriteName);
		buttonSprite.SetDepth(5);
		buttonSprite.buttonId = btnId;
		buttonSprite.callback = new ButtonBaseCallback(ButtonGameClick);
		buttonSprite.SetPostion(pos);
		
		GameObject goArrow = GameObject.Find("ArrowUp");
		Debug.Log("---------position = "+(pos.x));
		Vector2 po = new Vector2(pos.x,  goArrow.transform.localPosition.y);
		goArrow.transform.localPosition = po;
		
		float widthScreen = 640.0f * UICamera.mainCamera.aspect;	//so voi centerH
		float widthSprite = 159;	
		
		GameObject goAttach = GameObject.Find("SubGame");
		
		float space = 20.0f;
		float x = (widthScreen - (sprites.Count * widthSprite) - (space*sprites.Count - 1))/2 - widthScreen/2 + 90;
		
		for(int i =0; i< sprites.Count; i++){
			
			Object prefabButtonSubGame = Resources.Load("ButtonSubGame", typeof(Object));
			GameObject goButtonSub = null;
			ButtonBaseScript  buttonSpriteSub =null;
		
			goButtonSub = NGUITools .AddChild(goAttach, (GameObject)prefabButtonSubGame);	
			buttonSpriteSub = goButtonSub.GetComponent<ButtonBaseScript>();
			
			buttonSpriteSub.SetSprite((string)sprites[i]);
			buttonSpriteSub.SetDepth(5);
			buttonSpriteSub.buttonId = (int)ids[i];
			buttonSpriteSub.callback = new ButtonBaseCallback(ButtonGameClick);
			
			Vector2 v2 = new Vector2(x, 0);
			buttonSpriteSub.SetPostion(v2);
			
			x+= widthSprite  + space;
		}
	}
	
	public override void OnDispatch(KEvent kEvent){
	
		base.OnDispatch(kEvent);
		
		
		switch(kEvent.eventId){
				
			// Shows the running transfer total as a badge. A total of zero leaves the badge as it
			// was.
			case BemMsgCodes.TRANSFER_NOTIFY:		// user has money transferred
				if(BemContext.GetInstance().totalTransfer > 0){
						goBtnTransfer.transform.Find("SpriteNotify").gameObject.SetActive(true);
						goBtnTransfer.transform.Find("SpriteNotify/TextNotify").gameObject.GetComponent<UILabel>().text = BemContext.GetInstance().totalTransfer+string.Empty;
				}
				break;	
			case BemMsgCodes.HOME_MESSAGE:		// home message notify
				// The lists are paired: the i-th name uses the ints at 2i (message type) and 2i+1
				// (amount). Types outside 0-9 are skipped. For example, names ["A"] with ints [0,
				// 50000] produce the case-0 recharge line with 50000 passed through
				// FormatCurrency.
				CommonVectorValue cvHome = (CommonVectorValue)kEvent.dataObject;
				List<long> lIntHome = cvHome.lstIntValue;
				List<string> lstStr = cvHome.lstStringValue;
				List<string> lstMessage = new List<string>();
				
				for(int i =0; i < lstStr.Count; i++){
					long type = lIntHome[i*2 + 0];
					if(type < 0 || type > 9)
						continue;
					
					switch(type){
						case 0 :	// xu recharge
							lstMessage.Add(lstStr[i]+" vừa nạp "+ BemUtil.FormatCurrency(lIntHome[i*2+1])+	" Xu vào tài khoản!");
							break;
						case 1 :	// chip recharge
							lstMessage.Add(lstStr[i]+" vừa nạp "+ BemUtil.FormatCurrency(lIntHome[i*2+1])+	" Chip vào tài khoản!");
							break;
						case 2 :	// voucher 
							lstMessage.Add("Chúc mừng "+lstStr[i]+" vừa đổi thưởng thành công thẻ  "+ BemUtil.FormatCurrency(lIntHome[i*2+1])+	"!");
							break;
						case 3 :	// win xu phom 
							lstMessage.Add("Chúc mừng "+lstStr[i]+" vừa Ù TRÒN trong bàn Phỏm, và thắng "+ BemUtil.FormatCurrency(lIntHome[i*2+1])+	" Xu!");
							break;
						case 4 :	// win chip phom
							lstMessage.Add("Chúc mừng "+lstStr[i]+" vừa Ù TRÒN trong bàn Phỏm, và thắng "+ BemUtil.FormatCurrency(lIntHome[i*2+1])+	" Chip!");
							break;
						case 5 :	// win xu phom EAN 
							lstMessage.Add("Chúc mừng "+lstStr[i]+" vừa Ù KHAN trong bàn Phỏm, và thắng "+ BemUtil.FormatCurrency(lIntHome[i*2+1])+	" Xu!");
							break;
						case 6 :	// win xu phom suit
							lstMessage.Add("Chúc mừng "+lstStr[i]+" vừa Ù trong bàn Phỏm, và thắng "+ BemUtil.FormatCurrency(lIntHome[i*2+1])+	" Xu!");
							break;
						case 7 :	// win xu phom suit chip
							lstMessage.Add("Chúc mừng "+lstStr[i]+" vừa Ù trong bàn Phỏm, và thắng "+ BemUtil.FormatCurrency(lIntHome[i*2+1])+	" Chip!");
							break;
						case 8 :	// win xu tlmn 3 bich
							lstMessage.Add("Chúc mừng "+lstStr[i]+" vừa tới 3 Bích trong Tiến Lên Miền Nam, và thắng "+ BemUtil.FormatCurrency(lIntHome[i*2+1])+	" Xu!");
							break;
						case 9 :	// win chip tlmn 3 bich
							lstMessage.Add("Chúc mừng "+lstStr[i]+" vừa tới 3 Bích trong Tiến Lên Miền Nam, và thắng "+ BemUtil.FormatCurrency(lIntHome[i*2+1])+	" Chip!");
							break;		
							
					}
				}
				
				// New lines are appended to the context cache, which Start replays in full on
				// later visits. The box here receives only this batch.
				BemContext.GetInstance().lstHomeMsg.AddRange(lstMessage);
				GameObject goHomeMess = GameObject.Find("HomeMessageBox");
				if(goHomeMess != null){
					HomeMessageScript script = goHomeMess.GetComponent<HomeMessageScript>();
					script.AddMessage(lstMessage);
				}
				
				break;
					
			case BemMsgCodes.MORE_CONFIG:		// more config received
				// The ints are appended to the cache, and SetMoreConfigData reads indexes 0-4 from
				// its front. The optional sixth value sets the transfer rate, and the seventh is
				// added to totalTransfer, so repeated replies add up. String 0 is the domain and
				// string 1 the Facebook link.
				CommonVectorValue cv = (CommonVectorValue)kEvent.dataObject;
				List<long> lInt = cv.lstIntValue;
				BemContext.GetInstance().lstMoreConfig.AddRange(lInt);
				
				if(lInt.Count >= 6){
					BemContext.GetInstance().receiveTranferRate = lInt[5];
				}
				if(lInt.Count >= 7){
					BemContext.GetInstance().totalTransfer += lInt[6];
				}
				Debug.Log("totalTransfer="+BemContext.GetInstance().totalTransfer);
				
				List<string> lStr = cv.lstStringValue;
				if(lStr.Count >=1 ){
					Debug.Log("-----domain ="+lStr[0]);
					BemContext.GetInstance().mDomain = lStr[0];
				}
				if(lStr.Count >=2 ){
					Debug.Log("-----facebook ="+lStr[1]);
					BemContext.GetInstance().mFacebook = lStr[1];
				}
				// Assumes the cache holds at least five values, since SetMoreConfigData indexes 0
				// to 4 directly.
				SetMoreConfigData();
				
				break;
				
			// Commits the screen name and gender that were staged in the tmp fields, closes the
			// gender popup if it is open, and redraws the avatar and the name label.
			case BemMsgCodes.UPDATE_INFO:		// change info success
				ShowToastMessage("Cập nhật thông tin thành công!");
				BemContext.GetInstance().mInfo.screenname = BemContext.GetInstance().mInfo.tmpScreename;
				BemContext.GetInstance().mInfo.gender = BemContext.GetInstance().mInfo.tmpGender;	
				
				GameObject goGen =  GameObject.Find("PanelGender");
				if(goGen != null){
					PanelSelectGender panel = goGen.GetComponent<PanelSelectGender>();
					panel.ClosePopup();
				}
				SetAvatar();
				
				GameObject goScrename = GameObject.Find("Button Info/Label");
				if(goScrename != null){
					UILabel labelText = goScrename.GetComponent<UILabel>();
					labelText.text = BemContext.GetInstance().mInfo.screenname;
				}
				break;
			
			case BemMsgCodes.UPDATE_BALANCE:		// balance updated
				
				// The first int is the coin balance and the second the chip balance. Each label
				// updates only if it is found.
				CommonVectorValue cv1 = (CommonVectorValue)kEvent.dataObject;
				long xu = cv1.lstIntValue[0];
				long chip = cv1.lstIntValue[1];
				Debug.Log("Balance = "+xu+"  "+chip);
				BemContext.GetInstance().mInfo.balance = xu;
				BemContext.GetInstance().mInfo.balanceVip = chip;
				
				GameObject goKoin = GameObject.Find("Button Koin/Label");
				if(goKoin != null){
					UILabel labelText = goKoin.GetComponent<UILabel>();
					labelText.text = BemUtil.FormatCurrencyAndRoundUp( BemContext.GetInstance().mInfo.balance);
				}
				
				GameObject goChip = GameObject.Find("Button Chip/Label");
				if(goChip != null){
					UILabel labelText = goChip.GetComponent<UILabel>();
					labelText.text = BemUtil.FormatCurrencyAndRoundUp(BemContext.GetInstance().mInfo.balanceVip);
				}
				
				break;

			case BemMsgCodes.MISSION_STATUS:		// mission notify
				// Missions arrive as triples of strings (name, description, reward). Leftover
				// strings are ignored, so 7 strings make 2 missions. With no complete triple, no
				// popup opens.
				CommonVectorValue cvp = (CommonVectorValue)kEvent.dataObject;
				List<string> lstString = cvp.lstStringValue;
				int indexCount = lstString.Count/3;
				if(indexCount > 0){
					List<ServerMessage> lstServerMess = new List<ServerMessage>();
					for(int i =0; i < indexCount; i++){
					
						string name = lstString[i*3+0];
						string description =lstString[i*3+1];
						string reward =lstString[i*3+2];
						
						string s = string.Format("- {0} \n\n- {1}",description,reward);
						ServerMessage obj = new ServerMessage(name,s);
						
						lstServerMess.Add(obj);
					}
					//SHOW POP UP...
						
					GameObject goUI =  GameObject.Find("UI Root");	
					if(goUI == null)
						return;
					Object prefab = Resources.Load("PanelServerMessage", typeof(Object));
					GameObject go = NGUITools.AddChild(goUI, (GameObject)prefab);	// popup button menu
					
					PanelServerMessage serverMsg =  go.GetComponent<PanelServerMessage>();
					serverMsg.SetListServerMessage("Nhiệm vụ",lstServerMess);
				}
				break;
			
		}
	}
	
	/// <summary>
	/// Reads the config by position. Index 0 turns gift code on when it is 1. Index 1 closes chips
	/// when it is 0. Index 2 is the mission badge count and index 3 the event badge count, each
	/// hidden when it is 0 or already seen. Index 4 shows or hides the exchange button. For
	/// example, [1,0,3,0,1] turns gift code on, closes chips, shows mission badge "3" unless seen,
	/// hides the event badge and shows exchange.
	/// </summary>
	public void SetMoreConfigData(){
		
		List<long> lstMoreConfig = BemContext.GetInstance().lstMoreConfig;
		
		string s1 = string.Empty;
		for(int i =0; i < lstMoreConfig.Count; i++){
			s1 = s1 + lstMoreConfig[i]+" ";
			
		}
		Debug.Log("GET_MORE_CONFIG="+s1);
		
		BemContext.GetInstance().isGiftCodeOn = lstMoreConfig[0] == 1 ? true : false;
		BemContext.GetInstance().isChipClose = lstMoreConfig[1] == 0 ? true : false;

		//set number mission, number event..
		if(lstMoreConfig[2] == 0 || BemContext.GetInstance().IsMissionSeen){

			goBtnMission.transform.Find("SpriteNotify").gameObject.SetActive(false);
		}else{
			goBtnMission.transform.Find("SpriteNotify").gameObject.SetActive(true);
			goBtnMission.transform.Find("SpriteNotify/TextNotify").gameObject.GetComponent<UILabel>().text = lstMoreConfig[2]+string.Empty;
		}
		
		if(lstMoreConfig[3] == 0 || BemContext.GetInstance().IsEventSeen){
			goBtnEvent.transform.Find("SpriteNotify").gameObject.SetActive(false);
		}else{
			goBtnEvent.transform.Find("SpriteNotify").gameObject.SetActive(true);
			goBtnEvent.transform.Find("SpriteNotify/TextNotify").gameObject.GetComponent<UILabel>().text = lstMoreConfig[3]+string.Empty;
		}
		Debug.Log("exchange = "+lstMoreConfig[4]);
		if(lstMoreConfig[4] == 0){
			goBtnExchange.SetActive(false);
			Debug.Log("exchange off");
		}else{
			goBtnExchange.SetActive(true);	
			Debug.Log("exchange on");
		}
		
		//CHECK SHOW NUMBER MONEY TRANSFERT..
		if(BemContext.GetInstance().totalTransfer > 0){
			goBtnTransfer.transform.Find("SpriteNotify").gameObject.SetActive(true);
			goBtnTransfer.transform.Find("SpriteNotify/TextNotify").gameObject.GetComponent<UILabel>().text = BemContext.GetInstance().totalTransfer+string.Empty;
		}
	}
	
	/// <summary>
	/// Marks missions as seen, so the next SetMoreConfigData hides the mission badge whatever the
	/// count.
	/// </summary>
	public void ButtonFreeKoinClick(){
		Application.LoadLevel("SceneMission");
		BemContext.GetInstance().IsMissionSeen = true;
	}
	
	public void ButtonNewsClick(){
		 	AndroidNews();
	}

	public void ButtonEventClick(){
		ShowEvent();
	}
	
	/// <summary>
	/// Fetches the running Unity activity and posts the work to the Android UI thread.
	/// AndroidJavaClass is only backed by Java on Android.
	/// </summary>
	protected void AndroidNews()
	{
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		
		jo.Call("runOnUiThread", new AndroidJavaRunnable (runOnUiThreadNews));
	}
	private void runOnUiThreadNews()
	{   
		// Creates a new Java object of this class rather than using the running activity, then
		// calls its "news" method with a fixed string argument.
		using(AndroidJavaObject jo = new AndroidJavaObject ("com.game.ralvevio.UnityPlayerActivity"))
		{ 
			
			if(jo!=null){
				jo.Call("news", "hi");
			}
		}
		
	}

	public void ButtonExchangeClick(){
		AndroidExchange();
	}
	
	/// <summary>
	/// Follows the same pattern as AndroidNews, except that the posted runnable calls "exchange".
	/// </summary>
	protected void AndroidExchange()
	{
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		
		jo.Call("runOnUiThread", new AndroidJavaRunnable (runOnUiThread));
	}
	private void runOnUiThread()
	{   
		using(AndroidJavaObject jo = new AndroidJavaObject ("com.game.ralvevio.UnityPlayerActivity"))
		{ 
			
			if(jo!=null){
				jo.Call("exchange", "hi");
			}
		}
		
	}

	/// <summary>
	/// The wheel scene opens only when mQuayTotal is above zero. Otherwise a toast explains why it
	/// is refused.
	/// </summary>
	public void ButtonVongQuayClick(){
		if(BemContext.GetInstance().mQuayInfo.mQuayTotal > 0){
			Application.LoadLevel("SceneWheelGame");
		}else{
			ShowToastMessage("Một tài khoản chỉ quay được trên 1 thiết bị!");		
		}
	}

	public void ButtonGiftClick(){
		
		GameObject goUI = GameObject.Find("UI Root");
		if(goUI == null)
			return;
		
		Object prefab = Resources.Load("PanelGiftCode", typeof(Object));
		GameObject go = NGUITools.AddChild(goUI, (GameObject)prefab);	
	}
	public void ShowEvent(){
		AndroidEvent();
	}
	private int IosEvent(){
		return 0;	
	}
	
	/// <summary>
	/// Follows the same pattern as AndroidNews, except that the posted runnable calls "event".
	/// </summary>
	protected void AndroidEvent()
	{
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		
		jo.Call("runOnUiThread", new AndroidJavaRunnable (runOnUiThreadEvent));
	}
	private void runOnUiThreadEvent()
	{   
		using(AndroidJavaObject jo = new AndroidJavaObject ("com.game.ralvevio.UnityPlayerActivity"))
		{ 
			
			if(jo!=null){
				jo.Call("event", "hi");
			}
		}
		
	}	
	
	public delegate void TestDel();
}
