/*
 * Drives four NGUI scenes of a card-game client built on BaseScene: a help screen, the login
 * screen, and a news list with its detail view. Each scene sends requests through the shared
 * BemContext session and handles the replies in OnDispatch, where it writes results into the
 * BemContext singleton and usually loads another scene by name. The login paths (typed account,
 * quick device login and SDK token) all end in the LOGIN reply. That reply fills the user profile
 * and compares the client version with the server's thresholds. If no update popup is shown, it
 * then requests wheel info, and the wheel total decides the next scene. News entries come from
 * BemContext.lstServerMsg, which the notify reply fills, plus event content that arrives while the
 * news scene is open.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using bem.proto;


/// <summary>
/// Holds the result of the version check in LoginScene's LOGIN handling. action is 0 for no update,
/// 1 for a recommended update and 2 for a forced update. message and wap are copied from the
/// server's version block for the update popup.
/// </summary>
public class VersionUpdate {
	public int action;
	public String message;
	public String wap;
}

/// <summary>
/// Shows a row of toggle buttons, one per help topic, and the help text for the selected topic.
/// Clicking a button turns it on and the others off, then requests the text. The GET_HELP_GAME
/// reply fills the content label and resizes its collider.
/// </summary>
public class HelpScene : BaseScene {
	private GameObject goScrollUser;
	private UIScrollView uiScroll;
	/// <summary>
	/// Holds every button AddGameButton created, in order, so ButtonGameClick can walk it. It is
	/// cleared at the start of InitScrollTab so a repeat call does not keep stale entries.
	/// </summary>
	private List<GameObject> mLstBtnGame = new List<GameObject> ();
	
	public HelpScene ()
	{}
	
	public override void Start ()
	{
		base.Start ();
		InitScrollTab();
	}
	
	public void InitScrollTab(){
		mLstBtnGame.Clear();
		GameObject goScroll = GameObject.Find ("ScrollViewGame");
		UIScrollView uiView = goScroll.GetComponent<UIScrollView> ();
		// The panel width sets the first x at -w/2 + 45, and each later button steps 85 to the
		// right. With w = 800 the first sits at -355 and the thirteenth at -355 + 12*85 = 665,
		// past the panel's half-width.
		float w = uiView.GetComponent<UIPanel>().width;
		float hHeader = 157;
		float yBtn = hHeader;
		Debug.Log("--- width scroll :" +  w);
		Debug.Log("--- y scroll :" +  hHeader);
		float xBtn = -w/2 + 40 + 5;
		AddGameButton("icon_monaco","icon_monaco",xBtn,yBtn,"dieukhoan");
		xBtn += 85;
		AddGameButton("game_phom","game_phom",xBtn,yBtn,"phom");
		xBtn += 85;
		AddGameButton("game_poker","game_poker",xBtn,yBtn,"poker");
		xBtn += 85;
		AddGameButton("game_tlmn","game_tlmn",xBtn,yBtn,"tienlenmn");
		xBtn += 85;
		AddGameButton("game_tlmn_dl","game_tlmn_dl",xBtn,yBtn,"tienlenmndc");
		xBtn += 85;
		AddGameButton("game_3cay","game_3cay",xBtn,yBtn,"bacay");
		xBtn += 85;
		AddGameButton("game_3cay_chuong","game_3cay_chuong",xBtn,yBtn,"bacaychuong");
		xBtn += 85;
		AddGameButton("game_maubinh","game_maubinh",xBtn,yBtn,"bing");
		xBtn += 85;
		AddGameButton("game_lieng","game_lieng",xBtn,yBtn,"lieng");
		xBtn += 85;
		AddGameButton("game_sam","game_sam",xBtn,yBtn,"sam");
		xBtn += 85;
		AddGameButton("game_xocdia","game_xocdia",xBtn,yBtn,"xocdia");
		xBtn += 85;
		AddGameButton("game_baucua","game_baucua",xBtn,yBtn,"baucua");
		xBtn += 85;
		AddGameButton("game_xito","game_xito",xBtn,yBtn,"xito");
		xBtn += 85;
		// Selecting the first topic on open highlights it and also sends the first help request,
		// so the content area fills without any tap.
		ButtonGameClick("dieukhoan");
	}
	
	private void AddGameButton(String spriteOn, String spriteOff, float xBtn, float yBtn, String gameCode)
	{
		// Each call loads the ButtonToggle prefab and adds an instance under ScrollViewGame. The
		// gameCode passed to SetSprite comes back as ButtonGameClick's tag and is also compared
		// against button.mTag there.
		UnityEngine.Object prefabButton = Resources.Load ("ButtonToggle", typeof(UnityEngine.Object));
		GameObject mButton = null;
		ButtonToggle button = null;
		GameObject goScroll = GameObject.Find ("ScrollViewGame");
		mButton = NGUITools.AddChild (goScroll, (GameObject)prefabButton);
		button = mButton.GetComponent<ButtonToggle> ();
		button.SetSprite (spriteOn, spriteOff, ButtonGameClick, gameCode);
		button.SetPostion (new Vector2 (xBtn, yBtn));
		mLstBtnGame.Add (mButton);
	}
	
	
	private void ButtonGameClick(System.Object tag)
	{
		// The tag must be a String or the cast throws. Both sides are typed String, so == compares
		// contents, and only buttons whose tag matches are turned on.
		String gameID = (String) tag;
		Debug.Log("---- Click on: " + gameID);
		foreach (GameObject mButton  in mLstBtnGame) {
			ButtonToggle button = mButton.GetComponent<ButtonToggle>();
			String buttonTag = (String) button.mTag;
			if (gameID == buttonTag) {
				button.SetOn();
			}else {
				button.SetOff();
			}
		}
		// RequestHelp shows a delayed loading box and sends the request; the text arrives later as
		// a GET_HELP_GAME event in OnDispatch.
		RequestHelp(gameID);
	}
	public void RequestHelp(String gameCode){
		ShowDelayLoadingBox ();
		BemContext.GetInstance ().session.RequestHelp (gameCode);
	}
	
	protected override void OnKeyBack ()
	{
		ButtonBackClick ();
	}

	public void ButtonBackClick ()
	{
		ShowLoadingBox ();
		Application.LoadLevel ("SceneGames");
	}

	public override void OnDispatch (KEvent kEvent)
	{
		base.OnDispatch (kEvent);
		switch (kEvent.eventId) {
		case BemMsgCodes.GET_HELP_GAME:
			CommonString commonString = (CommonString)kEvent.dataObject;
			String content = commonString.value;
			GameObject goLabelContent = GameObject.Find("ScrollViewContent/LabelContent");
			UILabel uiLabel = goLabelContent.GetComponent<UILabel>();
			uiLabel.text = content;
			// After the text is set, the label's height reflects the new content. The collider
			// takes that height and its center moves to -height/2, so the box spans from y = 0
			// down to y = -height; a height of 600 gives a center of -300.
			float height = uiLabel.height;
			Debug.Log("------ h label: " + height);
			BoxCollider boxCollider = goLabelContent.GetComponent<BoxCollider>();
			boxCollider.size = new Vector3(boxCollider.size.x, height);
			boxCollider.center = new Vector3(boxCollider.center.x, -height/2);
			
			GameObject goScroll = GameObject.Find("ScrollViewContent");
			UIScrollView scroll = goScroll.GetComponent<UIScrollView>();
			// Resetting puts the new content at the scroll view's start instead of keeping the
			// previous offset.
			scroll.ResetPosition();
			break;
		}
	}
}

/// <summary>
/// Offers normal login, quick device login, SDK login through Android, registration and password
/// recovery, and handles the init-config and login replies. An SDK token login is sent only once
/// isLoadedConfig is true. Until then the username and token wait in mInfo, and the
/// GET_INIT_INFO_RESPONSE handler sends them.
/// </summary>
public class LoginScene : BaseScene
{
	/// <summary>
	/// Seconds within which a second Back press quits the app; see OnKeyBack.
	/// </summary>
	private const float INTERVAL_BACK_TO_QUIT = 1.5f;
	private bool mFbInit;
	public VersionUpdate vsUpdate;
	
	public GameObject goUsername;
	public GameObject goPassword;
	public GameObject goLogin;
	private bool onShow;
	/// <summary>
	/// Starts at -100 so the first Back press always exceeds the interval, because Time.time is
	/// never negative.
	/// </summary>
	private float mTimeQuit = -100;
	private float mTimeLoadConfig;
	private bool loadedConfig = false;
	/// <summary>
	/// Set once the connection-error box has appeared, so Update shows it only once.
	/// </summary>
	private bool mShowConnectionError;
	private int dem = 0;
	public LoginScene ()
	{
		
	}
	
	public override void Start ()
	{
		base.Start ();
		// SetupSavedConfig runs first so the device id and default server are set before
		// LoadConfig can send any request.
		SetupSavedConfig ();
		// If server config is already loaded, LoadConfig runs at once as a coroutine.
		// OnConnectSuccess also requests init config whenever a connection succeeds.
		if (ServerManager.GetInstance().mConfigLoaded)
		{
			StartCoroutine(LoadConfig(0f));
		}
		ShowButtonLogin ();
	
	}
	
	private void SetupSavedConfig ()
	{
		BemContext.GetInstance().mInfo.deviceId = BemUtil.GetDeviceId();
		Debug.Log("-----sdk =" +	BemContext.GetInstance().mInfo.deviceId);
		
		Debug.Log("---------- SETUP SAVED DATA---------");
		mTimeLoadConfig = 0;
		ServerManager.GetInstance().LoadDefaultServer();
		
		UILabel lbSupport = GameObject.Find("AnchorBottomRight/LabelSupport").GetComponent<UILabel>();
		String phoneNumbers = CommonPreference.GetInstance ().GetSupportPhones ();
		if (phoneNumbers == string.Empty)
		{
			phoneNumbers = string.Empty;
		}
		lbSupport.text = phoneNumbers;
		
		UILabel lbVersion = GameObject.Find("AnchorBottomRight/LabelVersion").GetComponent<UILabel>();
		lbVersion.text = "Phiên bản 1.3.2";
		
		UIInput lbUsername = goUsername.GetComponent<UIInput>();
		UIInput lbPassword = goPassword.GetComponent<UIInput>();
		String usernameSaved = CommonPreference.GetInstance ().GetUsername ();
		String passwordSaved = CommonPreference.GetInstance ().GetPassword ();
		lbUsername.value = usernameSaved;
		lbPassword.value = passwordSaved;
		// The placeholder texts are written only when both the saved username and password are
		// empty.
		if(usernameSaved == string.Empty && passwordSaved == string.Empty)
		{
			goUsername.transform.Find("Label").GetComponent<UILabel>().text = "Tên đăng nhập";
			goPassword.transform.Find("Label").GetComponent<UILabel>().text = "Mật khẩu";
		}
		
	}
	/// <summary>
	/// Rewinds the login tween and, while onShow is set, snaps goLogin to the tween's end point
	/// (0,-140,0), so the button stays in place after the reset.
	/// </summary>
	public void OnButtonSdkMoveDone(){
		TweenPosition tween = goLogin.GetComponent<TweenPosition>();
		tween.ResetToBeginning();
		if(onShow){
			goLogin.transform.localPosition = new Vector3(0,-140,0);
		}
	}
	
	private void ShowButtonLogin()
	{
		onShow = true;
		TweenPosition tween = goLogin.GetComponent<TweenPosition>();
		// The tween runs from goLogin's current position to (0,-140,0) over 0.3 s. Start calls
		// this and so does LoadConfig, so the second play starts from wherever the button then is.
		tween.from = goLogin.transform.localPosition;
		tween.to = new Vector3(0,-140,0);
		tween.duration = 0.3f;
		tween.PlayForward ();
	}
	private IEnumerator LoadConfig (float delay)
	{
		yield return new WaitForSeconds(delay);
		ShowButtonLogin ();
		Debug.Log("LoadConfig " + delay);
		// Without loaded config, this shows a loading box, turns off the reconnect loading box and
		// requests init config; the reply handler then sends any pending SDK login. With config
		// loaded, an SDK login goes out only when both username and access token are non-null and
		// non-empty.
		if (!BemContext.GetInstance().isLoadedConfig)
		{
			ShowLoadingBox();
			mShouldShowLoadingWhenReconnect = false;
			BemContext.GetInstance().session.RequestInitConfig();
		} else
		{
			if (BemContext.GetInstance ().mInfo.username != null && BemContext.GetInstance ().mInfo.username.Equals (string.Empty) == false &&	BemContext.GetInstance ().mInfo.accessToken != null && BemContext.GetInstance ().mInfo.accessToken.Equals (string.Empty) == false) {
				ShowLoadingBox ();
				BemContext.GetInstance().session.LoginBySdk(BemContext.GetInstance().mInfo.username, BemContext.GetInstance().mInfo.accessToken);
			}
		}
	}
	
	public void ConfirmErrorConnectionCallback (int boxId, bool yesClick)
	{
		// Any answer in the connection-error box quits the app; boxId and yesClick are ignored.
		Application.Quit ();
	}
	
	public override void Update ()
	{
		// countConnect comes from BaseScene. The error box appears when it equals exactly 15 and
		// has not been shown yet.
		if (countConnect == 15 && mShowConnectionError == false){
			ConfirmBoxCallback dlgCallBack = new ConfirmBoxCallback (ConfirmErrorConnectionCallback);
			ShowConfirmBox (BemMsgCodes.CONFIRM_BOX_ERROR_CONNECTION, dlgCallBack, "Lỗi kết nối!", "Thông báo");
			mShowConnectionError = true;
			
		}
		base.Update ();
	}
	#region SDK FACEBOOK
	private void FBInitDone ()
	{
		mFbInit = true;
		Debug.Log("---------------- Init Facebook okie");
	}
	
	private void FBOnHideUnity (bool isGameShown)
	{
		Debug.Log ("---------------- FBOnHideUnity");
		// Game time stops (timeScale 0) while Unity is hidden and resumes at 1 when it is shown
		// again.
		if (!isGameShown)
		{
			Time.timeScale = 0;
		} else
		{
			Time.timeScale = 1;
		}
	}
	#endregion
	#region GPS BUTTON LOGIN
	
	
	public void ButtonLoginBySdkClick ()
	{
		sendMessageLogin();
	}
	public void TestPopup(){
		string popupPath = "PanelChooseCard";
		UnityEngine.Object prefabPopup = Resources.Load (popupPath, typeof(UnityEngine.Object));
		GameObject goPopup = NGUITools.AddChild (this.gameObject, (GameObject) prefabPopup);
	}
	private int IosLogin()
	{
		return 0;
	}
	public void ButtonLoginClick ()
	{
		UIInput inputUsername = GameObject.Find ("TextFieldUsername").GetComponent<UIInput> ();
		UIInput inputPassword = GameObject.Find ("TextFieldPassword").GetComponent<UIInput> ();
		String usn = inputUsername.value;
		String pwd = inputPassword.value;
		Debug.Log ("---------- Login with usn: " + usn);
		// Empty username or password only shows a toast; nothing is saved or sent.
		if (usn == string.Empty || pwd == string.Empty) {
			ShowToastMessage ("Hãy nhập tên tài khoản và mật khẩu");
		} else {
			if(usn=="aa" && pwd=="dd") {
				ShowToastMessage("Mã ứng dụng: " + BemConstants.CP_CODE);
				return;
			}
			// Credentials go into preferences and mInfo before the request. SetupSavedConfig then
			// refills the fields next time, and the NORMAL type tells the LOGIN handler that
			// nothing more needs saving.
			CommonPreference.GetInstance ().SaveUsername (usn);
			CommonPreference.GetInstance ().SavePassword (pwd);
			
			BemContext.GetInstance ().mInfo.username = usn;
			BemContext.GetInstance ().mInfo.password = pwd;
			BemContext.GetInstance ().mInfo.mLastLoginType = BemConstants.LOCAL_LOGIN_TYPE_NORMAL;
			ShowLoadingBox ();
			
			BemContext.GetInstance ().session.LoginNormal (usn, pwd);
		}
	}
	private void runOnUiThread(){
		// Constructs a new instance of the named Java activity class and calls its login method
		// with one string argument. The using block disposes of the Java reference afterwards.
		using (AndroidJavaObject activity = new AndroidJavaObject("com.game.sdamona.UnityPlayerActivity"))
		{
			if (activity != null)
			{
				activity.Call("login", new object[]{"hi"});
			}
		}
	}
	private void showMessage (String message)
	{
		Debug.Log ("android receive login =" + message);
		ShowLoadingBox ();
		// The message is "username@@@token": text before the first "@@@" becomes the username and
		// the rest the token, so "abc@@@xyz" gives "abc" and "xyz". If "@@@" is absent, IndexOf
		// returns -1 and Substring throws.
		String username = message.Substring (0, message.IndexOf ("@@@"));
		String pass = message.Substring (message.IndexOf ("@@@") + 3, message.Length - message.IndexOf ("@@@") - 3);
		
		BemContext.GetInstance ().mInfo.username = username;
		BemContext.GetInstance ().mInfo.accessToken = pass;
	
		// Before config is loaded the values are only stored; the GET_INIT_INFO_RESPONSE handler
		// sends the SDK login later.
		if (BemContext.GetInstance ().isLoadedConfig) {
			BemContext.GetInstance ().session.LoginBySdk (username, pass);
		}
	}
	#endregion
	private void LoginByIos ()
	{
		// Reads a "username@@@token" string kept under "Logged"; an empty value means no pending
		// login, and the method returns before showing the loading box.
		String loginString = PlayerPrefs.GetString ("Logged");
		if (loginString.Equals (string.Empty)) {
			return;
		}
		ShowLoadingBox ();
		String username = loginString.Substring (0, loginString.IndexOf ("@@@"));
		String pass = loginString.Substring (loginString.IndexOf ("@@@") + 3, loginString.Length - loginString.IndexOf ("@@@") - 3);
		// The stored value is cleared before use so the same login is not replayed on a later
		// call.
		PlayerPrefs.SetString ("Logged", string.Empty);
		BemContext.GetInstance ().mInfo.username = username;
		BemContext.GetInstance ().mInfo.accessToken = pass;
		
		if (BemContext.GetInstance ().isLoadedConfig) {
			BemContext.GetInstance ().session.LoginBySdk (username, pass);
		}
	}

	protected void sendMessageLogin()
	{
		
		// Gets the running Unity activity through UnityPlayer.currentActivity and has Android run
		// runOnUiThread on its UI thread by wrapping it in AndroidJavaRunnable.
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
		jo.Call("runOnUiThread", new AndroidJavaRunnable(runOnUiThread));
	}
	#region GPS DANG KY BUTTON
	/**
     * Go to register normal panel
     */
	public void ButtonRegisterClick ()
	{
		ShowLoadingBox ();
		Application.LoadLevel ("SceneRegister");
	}
	
	public void ButtonLoginQuickClick ()
	{
		// Quick login identifies the user only by the device id set in SetupSavedConfig. The QUICK
		// type makes the LOGIN handler save the returned username as the quick user id.
		BemContext.GetInstance ().mInfo.mLastLoginType = BemConstants.LOCAL_LOGIN_TYPE_QUICK;
		ShowLoadingBox ();
		String deviceId = BemContext.GetInstance ().mInfo.deviceId;
		BemContext.GetInstance ().session.LoginQuick (deviceId);
	}
	
	public void ButtonForgetPwdClick ()
	{
		GameObject popup_root = GameObject.Find ("UI Root");
		// Without a "UI Root" object the recovery popup is not opened.
		if(popup_root == null) {
			return;
		}
		UnityEngine.Object prefabPopup = Resources.Load ("PanelRecoverPwd", typeof(UnityEngine.Object));
		GameObject goPopupThongTin = NGUITools.AddChild (popup_root, (GameObject)prefabPopup);
		
	}
	
	public void ButtonErrorLoginFbClick ()
	{
		Application.OpenURL (CommonPreference.GetInstance ().GetUrlFbError ());
	}
	
	private void OnGUI()
	{

	}

	#endregion
	#region Facebook button
	
	public void ButtonLoginFbClick ()
	{
		ShowToastMessage ("Đăng nhập qua Facebook ...");
		DoLoginViaFb (true);
		
	}
	
	
	#endregion
	#region ANDROID
	protected override void OnKeyBack ()
	{
		float curenttime = Time.time;
		// The first press records the time and shows a toast, and a second press within 1.5 s
		// quits. Presses at 10.0 and 11.2 quit; presses at 10.0 and 12.0 only restart the timer at
		// 12.0.
		if (curenttime - mTimeQuit > INTERVAL_BACK_TO_QUIT) {
			mTimeQuit = curenttime;
			ShowToastMessage ("Ấn quay lại lần nữa để thoát");
		}else {
			Debug.Log("-- QUIT BEME");
			Application.Quit();
		}
	}
	#endregion
	#region UPDATE NEW VERSION
	public void ConfirmBoxTest (int boxId, bool yesClick)
	{
		print ("--------- YES CLICK : " + yesClick);
	}
	
	public void showPopupUpdate (String message, String url, bool isForce)
	{
		GameObject popup_root = GameObject.Find ("UI Root");
		if(popup_root == null) {
			return ;
		}
		UnityEngine.Object prefabPopup = Resources.Load ("PanelUpdate", typeof(UnityEngine.Object));
		GameObject goPopup = NGUITools.AddChild (popup_root, (GameObject)prefabPopup);
		PanelUpdate pup = goPopup.GetComponent<PanelUpdate>();
		// PanelUpdate receives the message, the link and isForce; what forcing does is decided
		// there.
		pup.initData(message,url,isForce);
		
	}
	#endregion UPDATE NEW VERSION
	
	#region ---------BEM UTIL
	
	/**
     * Connect success --> Request Init Config
     */
	public override void OnConnectSuccess ()
	{
		Debug.Log ("Connect success splash");
		// Init config is requested on every successful connect; the reply comes back as
		// GET_INIT_INFO_RESPONSE below.
		BemContext.GetInstance ().session.RequestInitConfig ();
	}
	
	/**
     * Dispatch Event
     */
	public override void OnDispatch (KEvent kEvent)
	{
		base.OnDispatch (kEvent);
		switch (kEvent.eventId) {
		case BemMsgCodes.GET_INIT_INFO_RESPONSE:
			InitInfoResponse initInfoResponse = (InitInfoResponse)kEvent.dataObject;
			
			BemContext.GetInstance ().mSyntaxRecoverPwd = initInfoResponse.smsRecoverPwd;
			// Setting isLoadedConfig lets later SDK logins from showMessage, LoginByIos and
			// LoadConfig go out directly instead of waiting.
			BemContext.GetInstance ().isLoadedConfig = true;
			ClearAllLoadingBox ();
			Debug.Log("username sdk ="+ BemContext.GetInstance().mInfo.username + "   " + BemContext.GetInstance().mInfo.accessToken);
			
			if(BemContext.GetInstance().mInfo.username != null && !BemContext.GetInstance().mInfo.username.Equals(string.Empty) && BemContext.GetInstance().mInfo.accessToken != null && !BemContext.GetInstance().mInfo.accessToken.Equals(string.Empty)){
				Debug.Log("login sdk");
				BemContext.GetInstance().session.LoginBySdk(BemContext.GetInstance().mInfo.username, BemContext.GetInstance().mInfo.accessToken);
			}
			// runCheckConnection, inherited from BaseScene, is turned on only after init info has
			// arrived.
			runCheckConnection = true;
			break;
		case BemMsgCodes.LOGIN:
			LoginResponse loginResponse = (LoginResponse)kEvent.dataObject;
			User user = loginResponse.user;
			BemContext.GetInstance ().mInfo.username = user.username;
			BemContext.GetInstance ().mInfo.balance = user.balance;
			BemContext.GetInstance ().mInfo.balanceVip = user.balancevip;
			BemContext.GetInstance ().mInfo.gender = user.gender;
			BemContext.GetInstance ().mInfo.imageAvatarName = user.imgAvatar;
			Debug.Log("avatar = " + user.imgAvatar);
			// Drops any avatar image cached for a previous user; imageAvatarName above holds the
			// new name.
			BemContext.GetInstance ().mAvatar = null;
			BemContext.GetInstance ().mInfo.screenname = user.screenName;
			BemContext.GetInstance ().mInfo.userSessionId = user.session;
			BemContext.GetInstance ().mInfo.vipLevel = user.god;
			BemContext.GetInstance ().mInfo.level = user.level;
			BemContext.GetInstance ().mInfo.experience = user.experience;
			BemContext.GetInstance().isKoinOnSale = loginResponse.hasKM;
			BemContext.GetInstance().paymentSetting = loginResponse.payment;
			// The per-session lists and the transfer total start empty on each login. lstSmsSyntax
			// is not replaced; the loop below appends to it.
			BemContext.GetInstance().lstMoreConfig = new List<long>();
			BemContext.GetInstance().lstServerMsg = new List<ServerMessage>();
			BemContext.GetInstance().totalTransfer = 0;
			Debug.Log("------------experience ="+ user.experience);
			int loginType = BemContext.GetInstance ().mInfo.mLastLoginType;
			// The login type recorded before the request decides what is saved. QUICK saves the
			// returned username as the quick id. FB saves the username and userStatus as the FB id
			// and pass. Other types save nothing here.
			if (loginType == BemConstants.LOCAL_LOGIN_TYPE_QUICK) {
				CommonPreference.GetInstance ().SaveUserIdQuick (user.username);
			} else if (loginType == BemConstants.LOCAL_LOGIN_TYPE_FB) {
				CommonPreference.GetInstance ().SaveUserIdFb (user.username);
				CommonPreference.GetInstance ().SavePassFb (user.userStatus);
			}
			foreach (SmsSyntax syntax in loginResponse.smsNap) {
				BemContext.GetInstance().lstSmsSyntax.Add(syntax);
			}
			vsUpdate = new VersionUpdate ();
			bem.proto.Version v = loginResponse.version;
			if (v != null) {
				// Version strings are trimmed and parsed as System.Version, which throws on blank
				// or malformed text. The force check comes first: current 1.3.2, force 1.3.0 and
				// recommended 1.4.0 give action 1, while current 1.2.0 gives action 2 whatever the
				// recommended value is.
				System.Version recommedVersion = new System.Version(v.versionRcmUpdate.Trim());
				System.Version forceVersion = new System.Version(v.versionForceUpdate.Trim());
				System.Version currentVersion = new System.Version(BemConstants.CLIENT_VERSION.Trim());
				vsUpdate.action = 0;
				if (currentVersion < forceVersion) {
					vsUpdate.action = 2;
					vsUpdate.message = v.msgForceUpdate;
					vsUpdate.wap = v.wap;
				} else if (currentVersion < recommedVersion) {
					vsUpdate.action = 1;
					vsUpdate.message = v.msgRcmUpdate;
					vsUpdate.wap = v.wap;
				}
			}
			Debug.Log("---------------- Signin success. Go");
			// Either update popup returns before the blind and wheel requests, so the flow stops
			// on the login scene. Only action 0, or a missing version block, continues.
			if (vsUpdate.action == 1) {
				showPopupUpdate(vsUpdate.message, vsUpdate.wap, false);
				return ;
			}else if (vsUpdate.action == 2) {
				showPopupUpdate(vsUpdate.message, vsUpdate.wap, true);
				return;
			}
			ShowLoadingBox();
			BemContext.GetInstance().session.GetLstBlind();
			// The GET_QUAYINFOR reply to this request decides which scene loads next.
			BemContext.GetInstance().session.GetQuayInfo();
			break;
		case BemMsgCodes.GET_QUAYINFOR:
			Debug.Log("GET_QUAYINFOR " );
			LstCommonVectorValue lstCommon = (LstCommonVectorValue) kEvent.dataObject;
			// The reply's vectors are read by position: 0 inside, 1 outside, 2 by login date, 3 by
			// friend list, and 4 whose first value is the total. Fewer than five vectors, or an
			// empty fifth one, throws. Each list in mQuayInfo is replaced by a new one, not
			// appended to.
			CommonVectorValue valueInside = lstCommon.lstCommonVector[0];
			string listIn = string.Empty + valueInside.lstIntValue.Count+"    ";
			
			BemContext.GetInstance().mQuayInfo.lstValueInside = new List<long>();
			for (int i=0 ; i< valueInside.lstIntValue.Count ; i++)
			{
				listIn = listIn + valueInside.lstIntValue[i] +" ";
				BemContext.GetInstance().mQuayInfo.lstValueInside.Add(valueInside.lstIntValue[i]);
			}
			CommonVectorValue valueOutside = lstCommon.lstCommonVector[1];
			string listOut = string.Empty + valueOutside.lstIntValue.Count +"    ";
			BemContext.GetInstance().mQuayInfo.lstValueOutside = new List<long>();
			for (int i=0 ; i< valueOutside.lstIntValue.Count ; i++)
			{
				listOut = listOut + valueOutside.lstIntValue[i] +" ";
				BemContext.GetInstance().mQuayInfo.lstValueOutside.Add(valueOutside.lstIntValue[i]);
			}
			CommonVectorValue valueByDateLogin = lstCommon.lstCommonVector[2];
			string listDateLogin = string.Empty + valueByDateLogin.lstIntValue.Count + "    ";
			BemContext.GetInstance().mQuayInfo.lstValueByDateLogin = new List<long>();
			for (int i=0 ; i< valueByDateLogin.lstIntValue.Count ; i++)
			{
				listDateLogin = listDateLogin + valueByDateLogin.lstIntValue[i] +" ";
				BemContext.GetInstance().mQuayInfo.lstValueByDateLogin.Add(valueByDateLogin.lstIntValue[i]);
			}
			CommonVectorValue valueByFriendList = lstCommon.lstCommonVector[3];
			string listFriendList = string.Empty + valueByFriendList.lstIntValue.Count + "    ";
			BemContext.GetInstance().mQuayInfo.lstValueByFriendList = new List<long>();
			for (int i=0 ; i< valueByFriendList.lstIntValue.Count ; i++)
			{
				listFriendList = listFriendList + valueByFriendList.lstIntValue[i] +" ";
				BemContext.GetInstance().mQuayInfo.lstValueByFriendList.Add(valueByFriendList.lstIntValue[i]);
			}			
			CommonVectorValue valueTotalQ = lstCommon.lstCommonVector[4];
			BemContext.GetInstance().mQuayInfo.mQuayTotal = valueTotalQ.lstIntValue[0];
			
			Debug.Log("----- go to =" + valueTotalQ.lstIntValue[0]);
			// A positive total loads SceneWheelGame; zero or a negative total loads SceneGames.
			if(valueTotalQ.lstIntValue[0] > 0){
				Application.LoadLevel("SceneWheelGame");
			}else
			{
				Application.LoadLevel("SceneGames");
			}
				
			break;
		case BemMsgCodes.JOIN_TABLE:
			JoinTableResponse joinTableResponse = (JoinTableResponse) kEvent.dataObject;
			// The reply's turn is stored as the current game code before TablesScene.DoJoinTable
			// handles the join. After that, the username is restored from the saved FB or quick
			// id, depending on the last login type.
			BemContext.GetInstance ().mInfo.currentGameCode = joinTableResponse.turn;
			TablesScene.DoJoinTable (joinTableResponse, true);
			
			if (BemContext.GetInstance ().mInfo.mLastLoginType == BemConstants.LOCAL_LOGIN_TYPE_FB) {
				BemContext.GetInstance ().mInfo.username = CommonPreference.GetInstance ().GetUserIdFb ();
			} else if ( BemContext.GetInstance().mInfo.mLastLoginType == BemConstants.LOCAL_LOGIN_TYPE_QUICK)
			{
				BemContext.GetInstance ().mInfo.username = CommonPreference.GetInstance ().GetUserIdQuick ();
			}
			BemContext.GetInstance().session.RequestKmMessage();
			
			BemContext.GetInstance().session.RequestResumeInfo();
			BemContext.GetInstance().session.GetLstBlind();
			break;
			
		case BemMsgCodes.GET_NOTIFY_CONTENT:
			CommonVectorValue commonVector = (CommonVectorValue)kEvent.dataObject;
			List<String> lstString = commonVector.lstStringValue;
			// The strings alternate key and value. Integer division drops an odd trailing string,
			// so 5 strings give 2 messages appended to lstServerMsg.
			int size = lstString.Count/2;
			for (int i=0; i<size; i++)
			{
				string key = lstString[i*2];
				string value = lstString[i*2+1];
				BemContext.GetInstance().lstServerMsg.Add(new ServerMessage(key,value));
			}
			
			break;
		}
	}
	#endregion
}
public class NewsDetailScene : BaseScene
{
	public NewsDetailScene ()
	{}
	
	public override void Start ()
	{
		base.Start ();
		// StaticData.selectedNews is set by NewsScene.TableCellNewsClick before this scene loads.
		// When it is null, both labels keep their existing text.
		NewsInfo news = StaticData.selectedNews;
		if (news != null) {
			GameObject.Find("LabelTitle").GetComponent<UILabel>().text = news.title;
			GameObject.Find("LabelContent").GetComponent<UILabel>().text = news.content; 
		}
	}
	
	protected override void OnKeyBack ()
	{
		ButtonBackClick ();
	}
	
	public void ButtonBackClick ()
	{
		Application.LoadLevel ("SceneNews");
	}
}
/// <summary>
/// Lists news as tappable cells and opens the detail scene for the tapped one. Start copies
/// BemContext.lstServerMsg into mListNews and calls GetNotifyContent. Cells are built only when a
/// GET_EVENT_CONTENT event arrives, which appends its items after the stored ones.
/// </summary>
public class NewsScene : BaseScene
{
	/// <summary>
	/// Vertical distance between consecutive news cells.
	/// </summary>
	private const float H_CELL = 70;
	
	public GameObject goScrollEvent;
	private UIScrollView uiScrollEventView;
	private List<NewsInfo> mListNews = new List<NewsInfo>();
	private List<GameObject> mLstGoNews = new List<GameObject>();
	
	
	public NewsScene()
	{
		
	}
	
	public override void Start ()
	{
		base.Start();
		uiScrollEventView = goScrollEvent.GetComponent<UIScrollView>();
		foreach(ServerMessage news in BemContext.GetInstance().lstServerMsg)
		{
			NewsInfo newsFit = new NewsInfo(news.title,news.content,true,false);
			mListNews.Add(newsFit);
		}
		BemContext.GetInstance().session.GetNotifyContent();
	}
	
	protected override void OnKeyBack ()
	{
		ButtonBackClick ();
	}
	
	public void ButtonBackClick ()
	{
		Application.LoadLevel ("SceneGames");
	}
	
	
	#region---------BEM UTIL
	/**
     * Dispatch Event
     */
	public override void OnDispatch (KEvent kEvent)
	{
		base.OnDispatch (kEvent);
		switch (kEvent.eventId) {
		case BemMsgCodes.GET_EVENT_CONTENT:
			CommonVectorValue commonVector = (CommonVectorValue)kEvent.dataObject;
			// The same key/value pairing applies: the even index is the title and the odd index
			// the content. Stored messages are built with flags (true,false) and event items with
			// (false,true).
			for (int i=0; i<commonVector.lstStringValue.Count/2; i++)
			{
				
				Debug.Log("title = " + commonVector.lstStringValue[i*2]);
				Debug.Log("conent = " + commonVector.lstStringValue[i*2+1]);
				NewsInfo news = new NewsInfo(commonVector.lstStringValue[i*2],commonVector.lstStringValue[i*2+1],false,true);
				
				mListNews.Add(news);
			}
			// SetData adds one cell for every entry in mListNews each time it runs, without
			// removing earlier cells.
			SetData();
			break;
		
		}
		
	}
	protected void SetData()
	{
		UIPanel uiPanel = goScrollEvent.GetComponent<UIPanel>();
		float vh = uiPanel.GetViewSize().y;
		
		float h = 39;
		float yTop = 170;
		// The first cell sits at y = 143, and each next one is H_CELL lower: 143, 73, 3, -67 and
		// so on.
		float y = 143;
		float x = 0;
		foreach(NewsInfo newsFit in mListNews){
			UnityEngine.Object prefabMess = Resources.Load("CellNews",typeof(UnityEngine.Object));
			GameObject instanceMess = null;
			instanceMess = NGUITools.AddChild(goScrollEvent, (GameObject)prefabMess);
			CellNews cell = instanceMess.GetComponent<CellNews>();
			// The index equals the number of cells created so far, which is the entry's position
			// in the list on the first build.
			int index = mLstGoNews.Count;
			cell.SetUserGameInfo(newsFit,index);
			cell.SetPosition(new Vector2(x,y));
			ButtonBaseScript tableButton = instanceMess.GetComponent<ButtonBaseScript>();
			tableButton.callback = new ButtonBaseCallback (TableCellNewsClick);
			y -= H_CELL;
			mLstGoNews.Add(instanceMess);
		}
	}
	
	/// <summary>
	/// Marks the cell read, stores its news in StaticData.selectedNews for NewsDetailScene.Start,
	/// then loads the detail scene.
	/// </summary>
	public void TableCellNewsClick(GameObject go)
	{
		CellNews cellGo = go.GetComponent<CellNews>();
		cellGo.Read();
		NewsInfo newsFit = cellGo.news;
		StaticData.selectedNews = newsFit;
		Application.LoadLevel("SceneNewsDetail");
	}
	#endregion
}
