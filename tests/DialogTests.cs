/*
 * Opens single dialogs and widgets from their prefabs on the login scene and checks how each shows
 * its input and what it reports back: settings saved to preferences, selection and password
 * listeners, message panels, the marquee's timing, the top list, popup fade-out, card moves and
 * buttons. Listeners are lambdas set on each panel's public delegate fields before clicking, and
 * timed behaviour is checked by running frames with wait or Engine.RunFor. SendMessageTests is
 * kept apart because, alone in this file, it needs a server and a logged-in user.
 */
using System.Collections.Generic;
using System.Linq;
using bem.proto;
using UnityEngine;
using Xunit;

public class DialogTests : GameTest
{
	/// <summary>
	/// The login scene is loaded first so that UI Root exists for Open to attach dialogs to and
	/// BemContext has a current scene for ShowSetting.
	/// </summary>
	public DialogTests() { Run("load SceneLogin"); }

	private static List<ActionItem> Items(params string[] names)
	{
		// Tags are tag0, tag1 and so on, zero-based, while the cells they end up in are named #1,
		// #2 on screen, so row 2 carries tag1.
		return names.Select((n, i) => new ActionItem(i, n) { mTag = "tag" + i }).ToList();
	}

	[Fact]
	public void SettingTogglesAreSaved()
	{
		BemContext.GetInstance().mCurrentScence.ShowSetting();
		// The panel is opened without a player command, so a short wait runs the frames that show
		// it before its sprites are read.
		Run("wait 0.1");
		Assert.Contains("CheckSound: sprite checkbox_on", Screen);
		// Sound is toggled once and vibration twice, so sound ends off and vibration back on; the
		// closed panel has saved both.
		Run("click CheckSound", "click CheckVib", "click CheckVib", "click ButtonClose");
		Assert.False(CommonPreference.GetInstance().GetSoundSetting());
		Assert.True(CommonPreference.GetInstance().GetVibrationSetting());
		BemContext.GetInstance().mCurrentScence.ShowSetting();
		Run("wait 0.1");
		Assert.Contains("CheckSound: sprite checkbox_off", Screen);
		Assert.Contains("CheckVib: sprite checkbox_on", Screen);
		// Clicking outside the box also closes the settings panel.
		Run("click PanelSetting(Clone)/ButtonOutside");
		Assert.DoesNotContain("PanelSetting", Screen);
	}

	[Fact]
	public void ServerMessageRowsFirstHighlightedARowShowsItsText()
	{
		Open<PanelServerMessage>("PanelServerMessage").SetListServerMessage("Tin", new List<ServerMessage> { new ServerMessage("A", "Một"), new ServerMessage("B", "Hai") });
		Run("wait 0.1");
		Assert.Contains("LabelMsgContent: \"Một\"", Screen);
		// The first row starts selected and its content is shown; selecting another row moves the
		// highlight off the first.
		Assert.True(Engine.Find("CellServerMessage(Clone)#1").transform.Find("SpriteSelected").gameObject.activeSelf);
		Run("click CellServerMessage(Clone)#2");
		Assert.Contains("LabelMsgContent: \"Hai\"", Screen);
		Assert.False(Engine.Find("CellServerMessage(Clone)#1").transform.Find("SpriteSelected").gameObject.activeSelf);
		Assert.True(Engine.Find("CellServerMessage(Clone)#2").transform.Find("SpriteSelected").gameObject.activeSelf);
	}

	[Fact]
	public void SelectionRowsHandTheirTagToTheListenerAndClose()
	{
		object chosen = null;
		PanelSelection selection = Open<PanelSelection>("PanelSelection");
		selection.mSelectionItemClick = tag => chosen = tag;
		selection.SetListActionItem("Chọn", Items("Một", "Hai"));
		Assert.Contains("CellSelection(Clone)/LabelTitle#2: \"Hai\"", Screen);
		Run("click CellSelection(Clone)#2");
		// Clicking a row passes that row's tag to the listener and closes the panel.
		Assert.Equal("tag1", chosen);
		Assert.DoesNotContain("PanelSelection", Screen);
		PanelServerSelection servers = Open<PanelServerSelection>("PanelServerSelection");
		servers.mSelectionItemClick = tag => chosen = tag;
		servers.SetListActionItem("Máy chủ", Items("S1", "S2", "S3"));
		Assert.Contains("PanelServerSelection(Clone)/LabelDlgTitle: \"Máy chủ\"", Screen);
		Run("click CellSelection(Clone)#1");
		Assert.Equal("tag0", chosen);
		Assert.DoesNotContain("PanelServerSelection", Screen);
	}

	[Fact]
	public void PasswordGoesTrimmedToTheListener()
	{
		string password = null;
		Open<PanelPassword>("PanelPassword").mPasswordInputDone = pwd => password = pwd;
		// Surrounding spaces are typed on purpose to show that the panel trims them.
		Engine.Type("TextPwd", "  secret  ");
		Run("click ButtonDone");
		Assert.Equal("secret", password);
		Assert.DoesNotContain("PanelPassword", Screen);
	}

	[Fact]
	public void ReadMessageRepliesToTheSenderAndDeleteRunsTheDelegate()
	{
		bool deleted = false;
		Open<PanelReadMessage>("PanelReadMessage").SetInfo("Chào", "Nội dung", "bob@srv", new EventDelegate(() => deleted = true));
		// The sender bob@srv is shown as the part before the at sign.
		Assert.Contains("PanelReadMessage(Clone)/Box/LabelDlgTitle: \"bob\"", Screen);
		Run("click ButtonReply");
		// Reply opens the send panel addressed to that sender.
		Assert.Contains("PanelSendMessage(Clone)/Box/LabelDlgTitle: \"Trả lời:bob\"", Screen);
		Run("click ButtonDelete");
		// Delete runs the delegate passed to SetInfo and then closes the panel.
		Assert.True(deleted);
		Assert.DoesNotContain("PanelReadMessage", Screen);
	}

	[Fact]
	public void NotEnoughMoneyShowsTheMessageAndThePictureOfItsType()
	{
		Open<PanelNotEnoughMoney>("PanelNotEnoughMoney").SetMessage("Không đủ tiền", 1);
		Assert.Contains("LabelContent: \"Không đủ tiền\"", Screen);
		// Type 1 shows only the girl_2 picture; the other two are hidden.
		Assert.Contains("Box/Girl2: sprite girl_2", Screen);
		Assert.DoesNotContain("Girl1", Screen);
		Assert.DoesNotContain("Girl3", Screen);
	}

	[Fact]
	public void MarqueeSlidesInLongTextScrollsThenHidesShortTextAfterSixSeconds()
	{
		PanelMarqueeText marquee = Open<PanelMarqueeText>("PanelMarqueeText");
		// Fifty-five characters make a label 660 units wide in the stub, which counts as long text
		// here.
		marquee.SetText(new string('x', 55));
		Run("wait 1");
		// One second in, the panel has slid to y 292 and the label sits at x 30; by three seconds
		// it has scrolled left, and by six seconds the panel is gone.
		Assert.Equal(292, marquee.transform.localPosition.y);
		Assert.Equal(30, Engine.Find("LabelText").transform.localPosition.x);
		Run("wait 2");
		Assert.True(Engine.Find("LabelText").transform.localPosition.x < 0);
		Run("wait 3");
		Assert.DoesNotContain("PanelMarqueeText", Screen);
		Open<PanelMarqueeText>("PanelMarqueeText").SetText("Ngắn");
		// Short text does not scroll; it stays at five seconds and is gone by seven.
		Run("wait 5");
		Assert.Contains("LabelText: \"Ngắn\"", Screen);
		Run("wait 2");
		Assert.DoesNotContain("PanelMarqueeText", Screen);
	}

	[Fact]
	public void PokerMenuReportsTheButtonsIdAndCloses()
	{
		int reported = 0;
		Open<PanelInGamePokerMenu>("PanelInGamePokerMenu").callback = id => reported = id;
		Run("click ButtonStandup");
		// The callback receives the id of the pressed button, and the menu closes.
		Assert.Equal(PanelInGamePokerMenu.BUTTON_STANDUP, reported);
		Assert.DoesNotContain("PanelInGamePokerMenu", Screen);
	}

	[Fact]
	public void TopAppendsRankedPagesAndARowOpensPlayerInfo()
	{
		BemContext.GetInstance().mInfo.currentGameCode = "phom";
		PanelTop top = Open<PanelTop>("PanelTop");
		GameTopUser page = new GameTopUser();
		page.lstUser.Add(new User { username = "bob", screenName = "BobPro", level = 9 });
		page.lstUser.Add(new User { username = "alice", level = 5 });
		top.SetData(page);
		// The same page object is changed after the first call to leave dave as its only user, so
		// the first two rows must already have been built from it.
		page.lstUser.RemoveAt(0);
		page.lstUser[0] = new User { username = "dave", god = 3 };
		top.SetData(page);
		Run("wait 0.1");
		Assert.Contains("PanelTop(Clone)/Box/LabelTitle: \"PHỎM\"", Screen);
		// The second page is appended, so dave becomes rank 3 instead of replacing the earlier
		// rows.
		Assert.Contains("LabelRank#3: \"3\"", Screen);
		Assert.Contains("LabelName#3: \"dave\"", Screen);
		Run("click CellPlayerTopLevel(Clone)#3");
		Assert.Contains("PanelPlayerInfo(Clone)/Box/LabelName: \"dave\"", Screen);
		// The god value 3 given to dave shows as the vip_3 badge.
		Assert.Contains("PanelPlayerInfo(Clone)/Box/GroupVip/Vip: sprite vip_3", Screen);
	}

	[Fact]
	public void PopupFadesOutAndIsDestroyed()
	{
		PopupBase popup = Open<PopupBase>("PanelFeedback");
		popup.ClosePopup();
		// At 0.15 s the box is mid-fade and the object still exists; by 0.45 s it has been
		// destroyed, and Unity's equality then reports it as null.
		Engine.RunFor(0.15f);
		float alpha = popup.transform.Find("Box").GetComponent<TweenAlpha>().value;
		Assert.InRange(alpha, 0.01f, 0.99f);
		Assert.True(popup.gameObject != null);
		Engine.RunFor(0.3f);
		Assert.True(popup.gameObject == null);
	}

	[Fact]
	public void CommonGoMovesWithADurationByDistance()
	{
		GameObject go = new GameObject("Card");
		go.transform.parent = Engine.Find("UI Root").transform;
		TweenPosition tween = go.AddComponent<TweenPosition>();
		CommonGo card = go.AddComponent<CommonGo>();
		tween.onFinished.Add(new EventDelegate(card.TranslateDone));
		float[] durations = new[] { 100f, 200f, 300f }.Select(x => { card.Move(new Vector2(0, 0), new Vector2(x, 0)); return tween.duration; }).ToArray();
		// Distances of 100, 200 and 300 give 0.2, 0.3 and 0.4 seconds, so each extra 100 units
		// adds 0.1 seconds.
		Assert.Equal(new[] { 0.2f, 0.3f, 0.4f }, durations);
		// MoveTo uses the duration it is given instead of one derived from distance, and after 0.4
		// s the card rests at its target.
		card.MoveTo(new Vector2(50, 60), 0.25f);
		Assert.Equal(0.25f, tween.duration);
		Run("wait 0.4");
		Assert.Equal(new Vector3(50, 60, 0), go.transform.localPosition);
	}

	[Fact]
	public void ButtonBaseScriptAndButtonToggle()
	{
		GameObject root = Engine.Find("UI Root");
		ButtonBaseScript button = NGUITools.AddChild(root, (GameObject)Resources.Load("ButtonGame", typeof(Object))).GetComponent<ButtonBaseScript>();
		int clicks = 0;
		button.callback = new ButtonBaseCallback(go => clicks++);
		// A disabled button ignores clicks and shows the grey sprite; enabling it lets the next
		// click through.
		button.SetEnable(false);
		Run("click ButtonGame(Clone)");
		Assert.Equal(0, clicks);
		Assert.Contains("ButtonGame(Clone): sprite action_bgr_gray", Screen);
		button.SetEnable(true);
		Run("click ButtonGame(Clone)");
		Assert.Equal(1, clicks);
		ButtonToggle toggle = NGUITools.AddChild(root, (GameObject)Resources.Load("ButtonToggle", typeof(Object))).GetComponent<ButtonToggle>();
		object tagged = null;
		// The click hands the tag to the listener and leaves the toggle showing its off sprite.
		toggle.SetSprite("on", "off", tag => tagged = tag, "phom");
		Run("click ButtonToggle(Clone)");
		Assert.Equal("phom", tagged);
		Assert.Contains("ButtonToggle(Clone): sprite off", Screen);
		toggle.SetOff();
		// SetOff shrinks the toggle to 0.8 scale and SetOn restores it to 1.
		Assert.Equal(0.8f, toggle.transform.localScale.x);
		toggle.SetOn();
		Assert.Equal(1f, toggle.transform.localScale.x);
	}

	[Fact]
	public void TestPopupOpensTheChooseCardPopup()
	{
		Engine.Find("UI Root").GetComponent<LoginScene>().TestPopup();
		Assert.Contains("UI Root/PanelChooseCard(Clone)/Box/ButtonClose", Screen);
	}
}

public class SendMessageTests : GameTest
{
	[Fact]
	public void SendMessageNeedsFiveCharactersAndGoesToTheServer()
	{
		StartServer();
		Login("alice", "alice123");
		Open<PanelSendMessage>("PanelSendMessage").SetInfo("Gửi", "bob");
		Run("type TextTitle Hi", "type TextContent Hen gap lai", "click ButtonSend");
		// Hi is too short, so the panel refuses and stays open; Xin chao passes, and the message
		// goes to the server for bob.
		Assert.Contains("Tiêu đề và nội dung phải dài hơn 5 kí tự", Screen);
		Run("type TextTitle Xin chao", "click ButtonSend");
		Assert.Contains("Đã gửi tin nhắn tới bob", Screen);
		Assert.DoesNotContain("PanelSendMessage", Screen);
	}
}
