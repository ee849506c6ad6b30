/*
 * Builds a top-up panel. Start turns a payment-setting bit mask from BemContext into per-issuer
 * on/off flags and badge sprites, hides the Bit button when bitOn is -1, and shows each SMS button
 * only when a syntax's service number matches it. Two tab buttons switch between the card layout
 * and a rate layout; the rate rows are rebuilt on each switch from lstCardLegend pairs. Issuer
 * buttons open a PanelTheCao under "UI Root", and the SMS buttons send "serviceCode username" to
 * the matching service number. Every click handler reads the flags Start sets.
 */
using UnityEngine;
using System.Collections.Generic;

using TakePictureWp8;
public class PanelTopUp : MonoBehaviour {
    public const float CELL_HEIGHT = 68;
	public GameObject layoutThecao;
	public GameObject layoutTygia;
	
	/// <summary>
	/// These defaults hold until Start overwrites them from BemContext; bitOn -1 hides the Bit
	/// button, 1 shows the sale badge and 0 clears it.
	/// </summary>
	private bool smsOn = true;
	private bool viettelOn = true;
	private int  bitOn = -1;
	private bool vinaOn = true;
	private bool mobiOn = true;
	
	/// <summary>
	/// Holds the rate cells made by ButtonTyGiaClick, so the next click can destroy them before
	/// rebuilding.
	/// </summary>
	private	List<GameObject> 		mLstGoCellTyGia = new List<GameObject>();
	// Use this for initialization
	
	public void Start () {
		int vTSMS = 1;
		int vTViettel =2;
		int vTVina = 4;
		int vTMobi = 8;
		int setting = BemContext.GetInstance().paymentSetting;
		// Each channel owns one bit. For example, setting 11 (1+2+8) enables SMS and the issuers
		// on bits 2 and 8, while vinaOn is false because 11 & 4 is 0.
		smsOn = ((setting & vTSMS) == vTSMS);
		viettelOn = ((setting & vTViettel) == vTViettel);
		vinaOn = ((setting & vTVina) == vTVina);
		mobiOn = ((setting & vTMobi) == vTMobi);
		
		bitOn = BemContext.GetInstance().bitOn;
		UISprite spVttKm = transform.Find("TheCao/ButtonViettel/SpriteKm").GetComponent<UISprite>();
		UISprite spVinaKm = transform.Find("TheCao/ButtonVina/SpriteKm").GetComponent<UISprite>();
		UISprite spMobiKm = transform.Find("TheCao/ButtonMobi/SpriteKm").GetComponent<UISprite>();
		UISprite spBitKm = transform.Find("TheCao/ButtonBit/SpriteKm").GetComponent<UISprite>();
		// GameObject.Find looks up an active object named "ButtonBit" anywhere in the scene,
		// unlike the transform.Find paths above, which stay under this panel.
		GameObject buttonBitGo = GameObject.Find("ButtonBit");
		// The maintenance sprite wins over the sale sprite; when neither applies, the sprite name
		// is cleared.
		if(!viettelOn) spVttKm.spriteName = "btn_baotri";
		else if(BemContext.GetInstance().isKoinOnSale)  spVttKm.spriteName = "btn_km";
		else spVttKm.spriteName = string.Empty;
		if(!vinaOn) spVinaKm.spriteName = "btn_baotri";
		else if(BemContext.GetInstance().isKoinOnSale)  spVinaKm.spriteName = "btn_km";
		else spVinaKm.spriteName = string.Empty;
		if(!mobiOn) spMobiKm.spriteName = "btn_baotri";
		else if(BemContext.GetInstance().isKoinOnSale)  spMobiKm.spriteName = "btn_km";
		else spMobiKm.spriteName = string.Empty;
		// A bitOn value other than -1, 0 or 1 leaves the Bit badge unchanged.
		if (bitOn == -1) {
			buttonBitGo.SetActive(false);
		}else if (bitOn == 1)  spBitKm.spriteName = "btn_km";
		else if(bitOn == 0) spBitKm.spriteName = string.Empty;
		
		GameObject buttonSms10Go = transform.Find("ButtonSms10").gameObject;
		GameObject buttonSms15Go = transform.Find("ButtonSms15").gameObject;
		
		// With SMS off, both buttons are hidden and the syntax list is never read.
		if(!smsOn){
			buttonSms10Go.SetActive(false);
			buttonSms15Go.SetActive(false);
			return;
		}
		// Both buttons start hidden, and each is shown only if a matching syntax is found.
		buttonSms10Go.SetActive(false);
		buttonSms15Go.SetActive(false);
		
		List<bem.proto.SmsSyntax> lstSmsSyntax = BemContext.GetInstance().lstSmsSyntax; 
		foreach(bem.proto.SmsSyntax item in lstSmsSyntax ){
			string strCsNumber = item.serviceNumber .ToString();
			
			char sms10 = '1';
			// The match key is the second character of the service number as a decimal string; a
			// one-digit number keeps the default '1', which matches neither button. For example,
			// 8611 gives '6' (first button) and 8711 gives '7' (second button). If several
			// syntaxes match, the last one sets the label.
			if(strCsNumber.Length >1) sms10 = strCsNumber[1];
			if(sms10=='6'){
				buttonSms10Go.SetActive(true);
				// The syntax's tag is shown as the koin amount.
				string strKoin = BemUtil.FormatCurrency(item.tag)+" koins" ;
				UILabel aUILabel = buttonSms10Go.transform.Find("LabelKoin").GetComponent<UILabel>();
				aUILabel.text = strKoin;
			}
			else if(sms10=='7') {
				buttonSms15Go.SetActive(true);
				string strKoin = BemUtil.FormatCurrency(item.tag)+" koins" ;
				UILabel aUILabel = buttonSms15Go.transform.Find("LabelKoin").GetComponent<UILabel>();
				aUILabel.text = strKoin;

			}
				
		}

		
	}
	
	
	public void ButtonCloseClick(){
		// The panel is destroyed at once, with no fade.
		Destroy (gameObject);
	}
	
	public void ButtonTyGiaClick(){
		layoutThecao.SetActive(false);
		layoutTygia.SetActive(true);
		
		UISprite spButtonTheCao = transform.Find("ButtonTheCao").GetComponent<UISprite>();
		spButtonTheCao.spriteName = "btn_mid1";
		UISprite spButtonTyGia = transform.Find("ButtonTyGia").GetComponent<UISprite>();
		spButtonTyGia.spriteName = "btn_mid2";
		
		
		List<long> lstCardLegend = BemContext.GetInstance().lstCardLegend;
		// lstCardLegend is a flat list of (card value, koin value) pairs, and integer division
		// drops an odd trailing element. For example, 5 entries give 2 rows.
		int number = lstCardLegend.Count/2;
		
		List<ActionItem> lstActionItem = new List<ActionItem>();
		for(int i=0;i < number;i++){
			long valueCard = lstCardLegend[i*2];
			long valueKoin = lstCardLegend[i*2+1];
			string  strTyGia = string.Format( "Thẻ {0} VND =  {1} Koin",BemUtil.FormatCurrency(valueCard),BemUtil.FormatCurrency(valueKoin)) ;
			ActionItem aActionItem = new ActionItem(-1,strTyGia);
			lstActionItem.Add(aActionItem);

		}

		float viewHeight = 274; 
		 float yOffsetScrollViewStart = -47;
		float stepDistance = 0  ;
		// The first row sits at 137-34-47 = 56, and each later row is CELL_HEIGHT lower: 56, -12,
		// -80.
		float yStart = viewHeight/2-34+yOffsetScrollViewStart;
		GameObject goScroll = transform.Find("TyGia/Scroll View").gameObject;
		
		// Earlier cells are destroyed so repeated tab clicks don't stack rows; the null check
		// skips objects already destroyed.
		foreach(GameObject aGo in mLstGoCellTyGia){
			if(aGo!=null) Destroy(aGo);
		}
		mLstGoCellTyGia.Clear();

		foreach(ActionItem  item in lstActionItem ) {
			Object ob = Resources.Load("CellSelection",typeof(Object));
			GameObject aGo = null;
			ButtonBaseScript aBtnBaseScript = null;
			aGo = NGUITools.AddChild(goScroll,(GameObject)ob);
			mLstGoCellTyGia.Add(aGo );
			
			aBtnBaseScript = aGo.GetComponent<ButtonBaseScript>();
			// Every rate row carries actionId -1, so the id doesn't distinguish rows.
			aBtnBaseScript.buttonId = item.actionId;
			aBtnBaseScript.callback = new ButtonBaseCallback( new ButtonBaseCallback.ButtonBaseClickDelegate(ItemClick));
			aBtnBaseScript.SetPostion(new Vector2(stepDistance,yStart));
			aBtnBaseScript.mTag = item.mTag;
			
			GameObject labelGo = aGo.transform.Find("LabelTitle").gameObject;
			
			labelGo.GetComponent <UILabel>().text  = item.actionName;
			
			yStart -= CELL_HEIGHT;
		}

		
		
	}
	public void ItemClick(GameObject go)
	{	
		ButtonBaseScript aScript = go.GetComponent<ButtonBaseScript>();
		if(aScript == null) return;
		// A click on any rate row that has a ButtonBaseScript closes the whole panel.
		Destroy(gameObject);
		
	}	
	public void ButtonTheCaoClick(){
		layoutThecao.SetActive(true);
		layoutTygia.SetActive(false);
		UISprite spButtonTheCao = transform.Find("ButtonTheCao").GetComponent<UISprite>();
		spButtonTheCao.spriteName = "btn_mid2";
		UISprite spButtonTyGia = transform.Find("ButtonTyGia").GetComponent<UISprite>();
		spButtonTyGia.spriteName = "btn_mid1";
	}
	
	/// <summary>
	/// Collects card-rate rows and then SMS-rate rows into one list and shows them in a
	/// PanelSelection under "UI Root", titled "Tỷ giá".
	/// </summary>
	private void ShowLegendBox(){
		List<long> lstSyntaxLegend = BemContext.GetInstance().lstSmsLegend;
		List<long> lstCardLegend = BemContext.GetInstance().lstCardLegend;
		int number = lstCardLegend.Count/2;
		
		List<ActionItem> lstActionItem = new List<ActionItem>();
		for(int i=0;i < number;i++){
			long valueCard = lstCardLegend[i*2];
			long valueKoin = lstCardLegend[i*2+1];
			string  strTyGia = string.Format( "Thẻ {0} VND =  {1} Koin",BemUtil.FormatCurrency(valueCard),BemUtil.FormatCurrency(valueKoin)) ;
			ActionItem aActionItem = new ActionItem(-1,strTyGia);
			lstActionItem.Add(aActionItem);
			
			float viewHeight = 274; 
			float yOffsetScrollViewStart = -47;
			float stepDistance = 0  ;
			float yStart = viewHeight/2-34+yOffsetScrollViewStart;
			GameObject goScroll = transform.Find("Scroll View").gameObject;
		}
		
		
	    // lstSmsLegend uses the same flat pair layout as lstCardLegend.
	    number = lstSyntaxLegend.Count/2;
		for(int i=0;i < number;i++){
			long valueCard = lstSyntaxLegend[i*2];
			long valueKoin = lstSyntaxLegend[i*2+1];
			string  strTyGia = string.Format( "Sms {0} VND =  {1} Koin",BemUtil.FormatCurrency(valueCard),BemUtil.FormatCurrency(valueKoin)) ;
			ActionItem aActionItem = new ActionItem(-1,strTyGia);
			lstActionItem.Add(aActionItem);
		}
		GameObject goUIRoot = GameObject.Find("UI Root");
		if(goUIRoot==null)return;
		Object PanelUIResource = Resources.Load("PanelSelection",typeof(Object));
		GameObject goPanelSelection = NGUITools.AddChild(goUIRoot,(GameObject)PanelUIResource);
		PanelSelection aPanelSelection =  goPanelSelection.GetComponent<PanelSelection>();
		// No selection handler is attached to the rate list.
		aPanelSelection.mSelectionItemClick = null ;
		aPanelSelection.SetListActionItem("Tỷ giá" ,lstActionItem);
		
		
	}
	
	public void ButtonBitClick(){
		GameObject goUIRoot = GameObject.Find("UI Root");
		if(goUIRoot==null)return;
		Object PanelUIResource = Resources.Load("PanelBitHelp",typeof(Object));
		// The help panel is added under "UI Root" and not configured further.
		GameObject goPanelBitHelp = NGUITools.AddChild(goUIRoot,(GameObject)PanelUIResource);
		
	}
	
	public void ButtonViettelClick(){
		// This uses the flag cached in Start; a disabled issuer gets a toast and no panel.
		if(!viettelOn){
			ShowToastMsg("Hệ thống thẻ Viettel đang bảo trì");
			return  ;
		}
		GameObject goUIRoot = GameObject.Find("UI Root");
		if(goUIRoot==null)return;
		Object PanelUIResource = Resources.Load("PanelTheCao",typeof(Object));
		GameObject goPanelTheCao = NGUITools.AddChild(goUIRoot,(GameObject)PanelUIResource);
		// Only y is changed, to 100; the assignment back through a Vector2 also sets the local z
		// to 0.
		Vector2 lPos = goPanelTheCao.transform.localPosition;
		lPos.y = 100;
		goPanelTheCao.transform.localPosition = lPos;
		PanelTheCao aPanelTheCao =  goPanelTheCao.GetComponent<PanelTheCao>();
		// The first argument is the issuer code and the second the display name.
		aPanelTheCao.SetIssuer("VTT","Viettel");
	}
	
	public void ButtonMobiClick(){
		if(!mobiOn){
			ShowToastMsg("Hệ thống thẻ MobiPhone đang bảo trì");
			return  ;
		}
		GameObject goUIRoot = GameObject.Find("UI Root");
		if(goUIRoot==null)return;
		Object PanelUIResource = Resources.Load("PanelTheCao",typeof(Object));
		GameObject goPanelTheCao = NGUITools.AddChild(goUIRoot,(GameObject)PanelUIResource);
		Vector2 lPos = goPanelTheCao.transform.localPosition;
		lPos.y = 100;
		goPanelTheCao.transform.localPosition = lPos;
		PanelTheCao aPanelTheCao =  goPanelTheCao.GetComponent<PanelTheCao>();
		aPanelTheCao.SetIssuer("MOBI","MobiPhone");
	}
	
	public void ButtonVinaClick(){
		if(!vinaOn){
			ShowToastMsg("Hệ thống thẻ VinaPhone đang bảo trì");
			return  ;
		}
		GameObject goUIRoot = GameObject.Find("UI Root");
		if(goUIRoot==null)return;
		Object PanelUIResource = Resources.Load("PanelTheCao",typeof(Object));
		GameObject goPanelTheCao = NGUITools.AddChild(goUIRoot,(GameObject)PanelUIResource);
		Vector2 lPos = goPanelTheCao.transform.localPosition;
		lPos.y = 100;
		goPanelTheCao.transform.localPosition = lPos;
		PanelTheCao aPanelTheCao =  goPanelTheCao.GetComponent<PanelTheCao>();
		aPanelTheCao.SetIssuer("Vina","VinaPhone");
	}
	
	public void ButtonSms10Click(){
		if(!smsOn){
			ShowToastMsg("Hệ thống SMS đang bảo trì");
			return  ;
		}
		// Any exception during lookup or sending shows the cannot-send toast and leaves the panel
		// open.
		try {
			bem.proto.SmsSyntax sSmsSyntax10 = null;
			List<bem.proto.SmsSyntax> lstSmsSyntax = BemContext.GetInstance().lstSmsSyntax; 
			foreach(bem.proto.SmsSyntax item in lstSmsSyntax ){
				string strCsNumber = item.serviceNumber .ToString();
				
				char sms10 = '1';
				if(strCsNumber.Length >1) sms10 = strCsNumber[1];
				// This uses the same second-digit rule as Start, but here the first match wins
				// because of the break.
				if(sms10=='6'){
					sSmsSyntax10 = item;
					break;
				}
			}
			// When no syntax matches, nothing happens and no toast is shown.
			if(sSmsSyntax10!=null)
			{
				int servicerNumber = sSmsSyntax10.serviceNumber;
				// The message is the service code, a space, then the username; for example, code
				// "AB" and user "tom" give "AB tom".
				string message = sSmsSyntax10.serviceCode+" "+BemContext.GetInstance().mInfo.username ;

				TakePicture.SendSms(servicerNumber.ToString(),message );
				ShowToastMsg("Hãy kiểm tra tài khoản sau ít phút");
				Destroy(gameObject);
			}	
		} catch (System.Exception) {
	ShowToastMsg("Thiết bị này không thể gửi tin nhắn");
		}
	}
	
	public void ButtonSms15Click(){
		if(!smsOn){
			ShowToastMsg("Hệ thống SMS đang bảo trì");
			return  ;
		}
		try {
			bem.proto.SmsSyntax sSmsSyntax15 = null;
			List<bem.proto.SmsSyntax> lstSmsSyntax = BemContext.GetInstance().lstSmsSyntax;
			foreach(bem.proto.SmsSyntax item in lstSmsSyntax ){
				string strCsNumber = item.serviceNumber .ToString();
				
				char sms10 = '1';
				if(strCsNumber.Length >1) sms10 = strCsNumber[1];
				// This mirrors ButtonSms10Click, matching '7' instead of '6'.
				if(sms10=='7'){
					sSmsSyntax15 = item;
					break;
				}
			}
			if(sSmsSyntax15!=null)
			{
				int servicerNumber = sSmsSyntax15.serviceNumber;
				string message = sSmsSyntax15.serviceCode+" "+BemContext.GetInstance().mInfo.username ;
				TakePicture.SendSms(servicerNumber.ToString(),message );
				ShowToastMsg("Hãy kiểm tra tài khoản sau ít phút");
				Destroy(gameObject);
			}	
		} catch (System.Exception) {
	ShowToastMsg("Thiết bị này không thể gửi tin nhắn");
		}
		
	}

	private void ShowToastMsg(string msg) {
		// The toast is shown only when a current scene is set; otherwise the message is dropped.
		if (BemContext.GetInstance ().mCurrentScence != null) {
			BemContext.GetInstance ().mCurrentScence.ShowToastMessage (msg);
		}
	}
}
