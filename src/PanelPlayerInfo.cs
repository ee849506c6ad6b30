/*
 * Player profile popup filled from one of two sources: an in-room BasePlayer with host status, or
 * a bem.proto.User record. Each SetPlayerInfo variant fills the name, balance, chip and status
 * labels, the VIP badge, the avatar sprite and an optional rounded photo. It also stores its
 * source in player or userProto. Make-friend checks player before userProto, so the field that was
 * set decides whose username is sent. Kick works only for a BasePlayer.
 */
using UnityEngine;

public class PanelPlayerInfo : PopupBase {

    BasePlayer player;
    bem.proto.User userProto;

	public GameObject goMakeFriend;
	public GameObject btnKick;
	public GameObject goVip;
    static float mLastTimeSendMakeFriend = 0;

    public void SetPlayerInfo(BasePlayer player, bool amIHost, Texture2D textureAvt)
    {
        UILabel lbName = transform.Find("Box/LabelName").GetComponent<UILabel>();
        UILabel lbkoin = transform.Find("Box/LabelKoin").GetComponent<UILabel>();
        UILabel lbChip = transform.Find("Box/LabelChip").GetComponent<UILabel>();
        UILabel lbInfo = transform.Find("Box/LabelPlaying").GetComponent<UILabel>();
		// Only the host sees the kick button; for anyone else the make-friend button moves to x =
		// 0 and keeps its y.
		if (!amIHost)
		{
			btnKick.SetActive(false);
			goMakeFriend.transform.localPosition = new Vector2(0, goMakeFriend.transform.localPosition.y);
		}
		
        this.player = player;
        string un = player.screenName;
        // A null or empty screen name falls back to the username; the proto variant uses the same
        // rule.
        if (un == null || un == string.Empty)
        {
            un = player.username;
        }
        lbName.text = un;
		Debug.Log("Balance Chip =" + player.balanceChip);
        lbkoin.text = BemUtil.FormatCurrency(player.balance);
        lbChip.text = BemUtil.FormatCurrency(player.balanceChip);
        lbInfo.text = "Đang chơi: " + BemUtil.GetGameTitleFromCode(BemContext.GetInstance().mInfo.currentGameCode);

        if (textureAvt != null)
        {
            UITexture texture = transform.Find("Box/TextureAvt").GetComponent<UITexture>();
            texture.mainTexture = BemUtil.CalculateRoundTexture(textureAvt);
        }
		
		BemUtil.SetVip(goVip, player.vipLevel);
		
		SetAvatar(player.gender);
		
		// In a VIP game the koin label and icon are hidden, leaving only the chip balance.
		if (BemUtil.IsPlayingVip()){
			transform.Find("Box/LabelKoin").gameObject.SetActive(false);
			transform.Find("Box/SpriteKoin").gameObject.SetActive(false);
		}
    }
	
	public void HideBtnMakeFriend(){
		goMakeFriend.SetActive(false);
	}

    public void SetPlayerInfo(bem.proto.User proto, Texture2D textureAvt)
    {
        UILabel lbName = transform.Find("Box/LabelName").GetComponent<UILabel>();
        UILabel lbkoin = transform.Find("Box/LabelKoin").GetComponent<UILabel>();
        UILabel lbVip = transform.Find("Box/LabelVip").GetComponent<UILabel>();
        UILabel lbChip = transform.Find("Box/LabelChip").GetComponent<UILabel>();
        UILabel lbInfo = transform.Find("Box/LabelPlaying").GetComponent<UILabel>();
        // Status priority: the current game name, then online flag 1, else offline. gameName must
        // be non-null, since Equals is called on it.
        if (!proto.gameName.Equals(string.Empty))
        {
            lbInfo.text = "Đang chơi: " + BemUtil.GetGameTitleFromCode(proto.gameName);
        }
        else if (proto.online == 1) lbInfo.text = "Đang online";
        else lbInfo.text = "Đang offline";
		
		// For proto users the god field drives the VIP badge and balancevip fills the chip label.
		BemUtil.SetVip(goVip, proto.god);
		
		SetAvatar(proto.gender);
		
		// Proto users can't be kicked from here: the kick button is hidden and make-friend moves
		// to x = 0.
		goMakeFriend.transform.localPosition = new Vector2(0, goMakeFriend.transform.localPosition.y);
        btnKick.SetActive(false);

        userProto = proto;
        string un = proto.screenName;
        if (un == null || un == string.Empty)
        {
            un = proto.username;
        }
		
        lbName.text = un;
        lbkoin.text = BemUtil.FormatCurrency(proto.balance);
        lbChip.text = BemUtil.FormatCurrency(proto.balancevip);
		
        if (textureAvt != null)
        {
            UITexture texture = transform.Find("Box/TextureAvt").GetComponent<UITexture>();
            texture.mainTexture = BemUtil.CalculateRoundTexture(textureAvt);
        }
    }

	/// <summary>
	/// Codes 0, 1 and 2 pick a sprite; any other value keeps the current sprite. A panel without
	/// Box/SpriteAvatar is skipped.
	/// </summary>
	void SetAvatar(int gender)
	{
		Transform mySpriteAvatar = transform.Find("Box/SpriteAvatar");
        if (mySpriteAvatar == null)
        {
            return;
        }
		
		if (gender == 0){//None
			mySpriteAvatar.GetComponent<UISprite>().spriteName = "avatar_none";
		}else if (gender == 1){//Male
			mySpriteAvatar.GetComponent<UISprite>().spriteName = "avatar_boy";


		}else if (gender == 2){//Female
			mySpriteAvatar.GetComponent<UISprite>().spriteName = "avatar_girl";
			Debug.Log("gender girl");
		}
	}

    /// <summary>
    /// Overload without a photo; the avatar texture is left unchanged.
    /// </summary>
    public void SetPlayerInfo(BasePlayer player, bool amIHost)
    {
        SetPlayerInfo(player, amIHost, null);
    }

    public void ButtonCloseClick()
    {
        ClosePopup();
    }

    public void ButtonMakeFriendClick()
    {
        if (player != null)
        {
            BemContext.GetInstance().session.MakeFriend(player.username);
        }
        else if (userProto != null)
        {
            BemContext.GetInstance().session.MakeFriend(userProto.username);
        }
        // The popup closes even when neither source was set, and then no request is sent.
        ClosePopup();
    }

    public void ButtonKickClick()
    {
        if (player != null)
        {
            BemContext.GetInstance().session.KickPlayer(player.username);
        }
        ClosePopup();
    }
}
