/*
 * Subclasses get connecting, event draining and shared-state updates only through the base Start,
 * Update and OnDispatch, so an override has to call the base version to keep them. Popups are
 * prefabs loaded by name from Resources and instantiated as children of this object. Loading boxes
 * carry a generation number: every clear bumps it, and every dispatched event clears. That cancels
 * any delayed box still waiting. Only one confirm box at a time is tracked, together with its id
 * and callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using bem.proto;

/// <summary>
/// Receives the id passed to ShowConfirmBox and whether Yes was clicked, so one handler can tell
/// several confirm boxes apart.
/// </summary>
public delegate void ConfirmBoxCallback(int boxId, bool yesClick);

/// <summary>
/// The script on UI Root of each scene: keeps the session connected, hands each received event to
/// OnDispatch, calls OnKeyBack on the back key, and shows the common popups.
/// </summary>
public class BaseScene : MonoBehaviour
{
	/// <summary>
	/// Seconds between connect attempts while the session is down.
	/// </summary>
	private const float INTERVAL_CONNECT = 1f;

	/// <summary>
	/// Incremented once for each connect attempt that Update starts.
	/// </summary>
	public int countConnect = 0;
	protected bool mShouldShowLoadingWhenReconnect = true;
	protected bool runCheckConnection = false;
	/// <summary>
	/// Starts one interval in the past so the first Update can try at once: with Time.time at 0, 0
	/// - (-1) = 1 meets the interval.
	/// </summary>
	private float mTimeConnect = -INTERVAL_CONNECT;
	/// <summary>
	/// Set when an attempt starts and cleared by the first Update that finds the session connected,
	/// so OnConnectSuccess runs once per successful attempt and not every frame.
	/// </summary>
	private bool mWaitConnect;
	/// <summary>
	/// Generation number of loading boxes; a delayed box shows only if the number it captured is
	/// still current.
	/// </summary>
	private int mLoadingCount;
	/// <summary>
	/// Boxes shown and not yet cleared; more than one can be open at once.
	/// </summary>
	private List<GameObject> mLstLoadingBox = new List<GameObject>();
	/// <summary>
	/// A second ShowConfirmBox overwrites the box, id and callback, so answering destroys only the
	/// newer box and reports the newer id.
	/// </summary>
	private GameObject mConfirmBox;
	private int mConfirmBoxId;
	private ConfirmBoxCallback mConfirmBoxCallback;

	public virtual void Start()
	{
		// Registers this scene as the current one in the shared context; an override of Start that
		// skips this leaves whatever was registered before.
		BemContext.GetInstance().mCurrentScence = this;
	}

	public virtual void Update()
	{
		BemSession session = BemContext.GetInstance().session;
		if (!session.mConnected) {
			// One try a second, in the background, once the server's address is known.
			if (ServerManager.GetInstance().mConfigLoaded && !session.mConnecting && Time.time - mTimeConnect >= INTERVAL_CONNECT) {
				mTimeConnect = Time.time;
				countConnect++;
				mWaitConnect = true;
				// Returns at once; the connection is made on another thread, so a later Update is
				// the one that sees mConnected.
				session.Connect(ServerManager.GetInstance().host, ServerManager.GetInstance().port);
			}
		} else if (mWaitConnect) {
			// Runs on the main thread, in the first Update that sees the connection.
			mWaitConnect = false;
			OnConnectSuccess();
		}
		KEvent kEvent;
		// Drains every queued event in the order the reader thread received it, so the handlers
		// run on the main thread.
		while ((kEvent = session.PollEvent()) != null) {
			OnDispatch(kEvent);
		}
		// In Unity, Escape is also what the Android back key reports.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			OnKeyBack();
		}
	}

	/// <summary>
	/// Empty hook for subclasses, called once per successful connect.
	/// </summary>
	public virtual void OnConnectSuccess()
	{
	}

	protected virtual void OnKeyBack()
	{
	}

	public virtual void OnDispatch(KEvent kEvent)
	{
		// Any event, whatever its code, removes all loading boxes and cancels pending delayed
		// ones.
		ClearAllLoadingBox();
		BemContext context = BemContext.GetInstance();
		switch (kEvent.eventId) {
		case BemMsgCodes.SERVER_MESSAGE:
			// BemSession decoded dataObject by the event code, so these casts must match BodyType
			// there; a code that BodyType does not list arrives as CommonVectorValue.
			ShowToastMessage(((CommonString)kEvent.dataObject).value);
			break;
		case BemMsgCodes.GET_INIT_INFO_RESPONSE:
			InitInfoResponse init = (InitInfoResponse)kEvent.dataObject;
			context.lstDisableGame = init.lstDisableGame;
			context.phone = init.phone;
			context.mTopUpType = init.topUpType;
			context.bitOn = init.bitOn;
			context.lstCardLegend = init.lstCardLegend;
			context.lstSmsLegend = init.lstSmsLegend;
			// Only the support phones are written to preferences; the other fields live in the
			// context for this run.
			CommonPreference.GetInstance().SaveSupportPhones(init.supportPhones);
			break;
		case BemMsgCodes.GET_LST_BLIND:
			LstCommonVectorValue blinds = (LstCommonVectorValue)kEvent.dataObject;
			// The first vector holds the normal blinds and the second the VIP blinds; a reply with
			// fewer than two vectors throws ArgumentOutOfRangeException here.
			StaticData.lstblind = blinds.lstCommonVector[0].lstIntValue;
			StaticData.lstblindvip = blinds.lstCommonVector[1].lstIntValue;
			break;
		case BemMsgCodes.TRANSFER_NOTIFY:
			// Accumulates: each notify adds its first value to the running total.
			context.totalTransfer += ((CommonVectorValue)kEvent.dataObject).lstIntValue[0];
			break;
		}
	}

	private GameObject AddPopup(string prefabName)
	{
		// Loads the prefab by name from a Resources folder and instantiates it under this scene's
		// root object.
		return NGUITools.AddChild(gameObject, (GameObject)Resources.Load(prefabName, typeof(Object)));
	}

	public void ShowLoadingBox()
	{
		mLstLoadingBox.Add(AddPopup("PanelLoading"));
	}

	/// <summary>
	/// The loading box shows only if nothing has cleared it within a second.
	/// </summary>
	public void ShowDelayLoadingBox()
	{
		// Captures the current generation. For example, if 3 is captured and an event arrives
		// within the second, ClearAllLoadingBox makes it 4 and the box is skipped.
		StartCoroutine(DelayLoadingBox(mLoadingCount));
	}

	private IEnumerator DelayLoadingBox(int loadingCount)
	{
		yield return new WaitForSeconds(1f);
		if (loadingCount == mLoadingCount) {
			ShowLoadingBox();
		}
	}

	public void ClearAllLoadingBox()
	{
		// Incremented before destroying so that delayed boxes still waiting no longer match.
		mLoadingCount++;
		foreach (GameObject go in mLstLoadingBox) {
			Destroy(go);
		}
		mLstLoadingBox.Clear();
	}

	public void ShowToastMessage(string message)
	{
		GameObject go = AddPopup("PanelToast");
		go.transform.Find("Label").GetComponent<UILabel>().text = message;
		// The toast removes itself after two seconds; ShowMessageBox sets no such timer.
		Destroy(go, 2f);
	}

	public void ShowMessageBox(string message)
	{
		GameObject go = AddPopup("PanelMessageBox");
		go.transform.Find("Box/LabelContent").GetComponent<UILabel>().text = message;
	}

	public void ShowConfirmBox(int boxId, ConfirmBoxCallback callback, string message, string title)
	{
		mConfirmBox = AddPopup("PanelConfirmBox");
		mConfirmBox.transform.Find("Box/LabelTitle").GetComponent<UILabel>().text = title;
		mConfirmBox.transform.Find("Box/LabelContent").GetComponent<UILabel>().text = message;
		mConfirmBoxId = boxId;
		mConfirmBoxCallback = callback;
	}

	public void ButtonConfirmYesClick()
	{
		AnswerConfirmBox(true);
	}

	public void ButtonConfirmNoClick()
	{
		AnswerConfirmBox(false);
	}

	private void AnswerConfirmBox(bool yesClick)
	{
		// The box is destroyed before the callback runs, so the callback can open a new confirm
		// box without it being destroyed here.
		Destroy(mConfirmBox);
		if (mConfirmBoxCallback != null) {
			mConfirmBoxCallback(mConfirmBoxId, yesClick);
		}
	}

	public void ShowGameHelp()
	{
		// LoadLevel takes effect after the current frame, so the loading box shows while the scene
		// changes.
		ShowLoadingBox();
		Application.LoadLevel("SceneHelp");
	}

	public void ShowSetting()
	{
		AddPopup("PanelSetting");
	}

	/// <summary>
	/// Signs in with Facebook, then logs in to the game server with the SDK login.
	/// </summary>
	public void DoLoginViaFb(bool showLoading)
	{
		// The callback runs later. The loading box shown here is cleared by whichever server event
		// is dispatched next.
		FB.Login("email", FBLoginCallback);
		if (showLoading) {
			ShowLoadingBox();
		}
	}

	private void FBLoginCallback(FBResult result)
	{
		BemContext.GetInstance().mInfo.mLastLoginType = BemConstants.LOCAL_LOGIN_TYPE_FB;
		BemContext.GetInstance().session.LoginBySdk(FB.UserId, FB.AccessToken);
	}

	/// <summary>
	/// Tells the phone's SDK; without its token the login screen does not sign straight back in.
	/// </summary>
	public void LogoutSdk()
	{
		// Goes through the activity held by Unity's player class, so that activity has to define a
		// logout method.
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		jc.GetStatic<AndroidJavaObject>("currentActivity").Call("logout");
		BemContext.GetInstance().mInfo.accessToken = string.Empty;
	}
}
