/*
 * Exercises the lobby scene once a player is logged in. Each fact drives the UI through Run
 * commands (click, drag, type, wait, load, back). It then checks the Screen text, the level
 * requested or loaded, lines in Engine.Printed, or fields of the BemContext singleton. The
 * constructor starts the test server and logs in first, so every fact begins on SceneGames with
 * the first account's data. Screen is read again after each Run because the UI changes; a string
 * captured once holds only until the next command.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests : GameTest
{
	/// <summary>
	/// xUnit builds a new instance for each fact, so this server start and login run before every
	/// test. The assert stops a fact early if login did not reach the lobby.
	/// </summary>
	public LobbyTests()
	{
		StartServer();
		Login("alice", "alice123");
		Assert.Equal("SceneGames", Application.loadedLevelName);
	}

	/// <summary>
	/// Looked up on each access rather than cached, because a "load SceneGames" inside a fact can
	/// bring in a new UI Root with its own GamesScene.
	/// </summary>
	private static GamesScene Lobby { get { return Engine.Find("UI Root").GetComponent<GamesScene>(); } }

	[Fact]
	public void OpenShowsThePlayerTheGridAndTheBadges()
	{
		// Read once, because this fact runs no commands and one snapshot serves every check below.
		string screen = Screen;
		Assert.Contains("Button Info/Label: \"AliceVN\"", screen);
		Assert.Contains("LabelLevel: \"Lvl. 7\"", screen);
		// The percent label and the bar show the same progress: 45% appears as 0.45 on the bar.
		Assert.Contains("LabelPercentLevel: \"45%\"", screen);
		Assert.Contains("ProgressLevel: bar 0.45", screen);
		Assert.Contains("GroupVip/Vip: sprite vip_2", screen);
		Assert.Contains("SpriteAvatar: sprite avatar_girl", screen);
		Assert.Contains("Button Koin/SpriteKm: sprite km_gold", screen);
		// The grid holds 12 entries, none with code xito and exactly one with id -1.
		Assert.Equal(12, Lobby.lstGame.Count);
		Assert.DoesNotContain(Lobby.lstGame, g => g.code == "xito");
		Assert.Equal(1, Lobby.lstGame.Count(g => g.id == -1));
		Assert.Contains("ButtonFreeKoin/SpriteNotify/TextNotify: \"2\"", screen);
		Assert.Contains("ButtonEvent/SpriteNotify/TextNotify: \"2\"", screen);
		Assert.Contains("ButtonTransfer/SpriteNotify/TextNotify: \"500\"", screen);
		Assert.Contains("AnchorBottom/ButtonExchange:", screen);
		// One server message panel is shown on open, while the context keeps both messages
		// received.
		Assert.Contains("PanelServerMessage(Clone)/Box/LabelDlgTitle: \"Thông báo\"", screen);
		Assert.Contains("LabelTitle#2: \"Bảo trì\"", screen);
		Assert.Contains("LabelMsgContent: \"Chào mừng bạn đến với game bài!\"", screen);
		Assert.Equal(2, BemContext.GetInstance().lstServerMsg.Count);
	}

	[Fact]
	public void ArrowsAndSwipeMoveAPageAndSpringBackAtTheEnds()
	{
		// The grid opens on its first page, so only the right arrow exists.
		Assert.DoesNotContain("ArrowLeft", Screen);
		// One page step is 759 units: a click moves x from 0 to -759. That is the last page, since
		// the right arrow then disappears.
		Run("click ArrowRight", "wait 1");
		Assert.Contains("Scroll View: scroll x=-759", Screen);
		Assert.Contains("ArrowLeft", Screen);
		Assert.DoesNotContain("ArrowRight", Screen);
		// Dragging further left on the last page springs back to -759.
		Run("drag AnchorCenter/Scroll View -100", "wait 1");
		Assert.Contains("Scroll View: scroll x=-759", Screen);
		Run("click ArrowLeft", "wait 1");
		Assert.Contains("Scroll View: scroll x=0", Screen);
		// Dragging right on the first page springs back to 0.
		Run("drag AnchorCenter/Scroll View 100", "wait 1");
		Assert.Contains("Scroll View: scroll x=0", Screen);
		// A drag of only 100 units to the left from the first page is enough to snap a whole page
		// to -759.
		Run("drag AnchorCenter/Scroll View -100", "wait 1");
		Assert.Contains("Scroll View: scroll x=-759", Screen);
	}

	[Fact]
	public void GameButtonStoresItsCodeAndAsksForTables()
	{
		// A grid button stores its game code in mInfo and only requests SceneTables.
		Run("click Scroll View/ButtonGame(Clone)#2");
		Assert.Equal("poker", BemContext.GetInstance().mInfo.currentGameCode);
		Assert.Equal("SceneTables", Engine.LevelRequested);
	}

	[Fact]
	public void PlayerWithNoGenderChoosesGenderAndName()
	{
		// A second login with an account that has no gender opens the gender panel over the lobby.
		Login("carol", "carol123");
		Run("click ButtonUpdate");
		Assert.Contains("Chưa lựa chọn giới tính!", Screen);
		// The checks run in order: first gender, then length ("abc" has 3 characters, fewer than
		// the required 6). Then "carol vn", at 8 characters, passes the length check but fails the
		// name check.
		Run("click ButtonFemale", "type TextInput abc", "click ButtonUpdate");
		Assert.Contains("Độ dài tên hiển thị phải hơn 6 kí tự!", Screen);
		Run("type TextInput carol vn", "click ButtonUpdate");
		Assert.Contains("Tên hiển thị chưa đúng!", Screen);
		// Only a valid name goes to the server, so the wait lets its reply update the label and
		// avatar and close the panel.
		Run("type TextInput CarolVN", "click ButtonUpdate", "wait 0.5");
		Assert.Contains("Cập nhật thông tin thành công!", Screen);
		Assert.Contains("Button Info/Label: \"CarolVN\"", Screen);
		Assert.Contains("SpriteAvatar: sprite avatar_girl", Screen);
		Assert.DoesNotContain("PanelGender", Screen);
	}

	[Fact]
	public void MenuTogglesAndItsItemsDoTheirJobs()
	{
		Run("click ButtonMenu");
		Assert.Contains("PanelHomeMenu/ButtonGift", Screen);
		// Back closes an open menu.
		Run("back");
		Assert.DoesNotContain("PanelHomeMenu", Screen);
		Run("click ButtonMenu", "click ButtonFacebook");
		Assert.Contains("OpenURL https://www.facebook.com/example", Engine.Printed);
		Run("click ButtonMenu", "click ButtonFeedback");
		Assert.Contains("PanelFeedback(Clone)", Screen);
		Run("click ButtonMenu", "click ButtonMission");
		Assert.Contains("LabelDlgTitle#2: \"Nhiệm vụ\"", Screen);
		Assert.Contains("LabelMsgContent#2: \"- Chơi đủ 10 ván bất kỳ \\n\\n- 5.000 Koin\"", Screen);
		Run("click ButtonMenu", "click ButtonSetting");
		Assert.Contains("PanelSetting(Clone)/Box/CheckSound", Screen);
		Run("click ButtonMenu", "click ButtonSupport");
		Assert.Contains("LabelContent: \"- Mobile: 0987 654 321 \\n- Email: hotro@example.com\"", Screen);
		Run("click ButtonMenu", "click ButtonGift");
		Assert.Contains("PanelGiftCode(Clone)", Screen);
		Run("click ButtonMenu", "click ButtonHelp");
		Assert.Equal("SceneHelp", Engine.LevelRequested);
		// Zeroing the first extra config entry hides the gift item. The lobby is reloaded so the
		// menu is built again with the new value.
		BemContext.GetInstance().lstMoreConfig[0] = 0;
		Run("load SceneGames", "click ButtonMenu");
		Assert.DoesNotContain("ButtonGift", Screen);
		// Logout calls the Android activity and returns to SceneLogin. A fresh login as another
		// account again shows two server messages and a transfer badge of 500.
		Run("click ButtonLogout", "wait 1");
		Assert.Contains("AndroidJavaObject com.unity3d.player.UnityPlayer.currentActivity.logout()", Engine.Printed);
		Assert.Equal("SceneLogin", Application.loadedLevelName);
		Login("bob", "bob123");
		Assert.Equal(2, BemContext.GetInstance().lstServerMsg.Count);
		Assert.Contains("ButtonTransfer/SpriteNotify/TextNotify: \"500\"", Screen);
	}

	[Fact]
	public void BalanceReplyUpdatesKoinAndChip()
	{
		// Changing the stored account and calling UpdateBalance makes the session ask the server.
		// The reply shows with dots as thousands separators: 2000000 becomes 2.000.000.
		server.data.accounts[0].user.balance = 2000000;
		server.data.accounts[0].user.balancevip = 7000;
		BemContext.GetInstance().session.UpdateBalance();
		Run("wait 0.5");
		Assert.Contains("Button Koin/Label: \"2.000.000\"", Screen);
		Assert.Contains("Button Chip/Label: \"7.000\"", Screen);
	}

	[Fact]
	public void HomeMessagesAreWordedByTypeAndShownInTurn()
	{
		// Home messages are worded from their type into full sentences and kept in arrival order.
		// The box shows the first message, then the second after 5 seconds.
		Assert.Equal(new[] { "bob vừa nạp 50.000 Xu vào tài khoản!", "Chúc mừng alice vừa Ù TRÒN trong bàn Phỏm, và thắng 120.000 Xu!", "Chúc mừng dave vừa tới 3 Bích trong Tiến Lên Miền Nam, và thắng 300.000 Xu!" }, BemContext.GetInstance().lstHomeMsg);
		Assert.Contains("HomeMessageBox/Label: \"bob vừa nạp", Screen);
		Run("wait 5");
		Assert.Contains("HomeMessageBox/Label: \"Chúc mừng alice", Screen);
	}

	[Fact]
	public void TransferPushAddsToTheTransferBadge()
	{
		// A transfer push carries an int that is added to the badge: 500 + 250 = 750.
		Lobby.OnDispatch(new KEvent(BemMsgCodes.TRANSFER_NOTIFY, BemSession.Ints(250)));
		Assert.Contains("ButtonTransfer/SpriteNotify/TextNotify: \"750\"", Screen);
	}

	[Fact]
	public void WheelButtonToastsWithNoSpinsElseAsksForTheWheel()
	{
		// With no spins left the button only shows a toast. Setting the total to 1 makes it
		// request the wheel scene.
		Run("click ButtonVongQuay");
		Assert.Contains("Một tài khoản chỉ quay được trên 1 thiết bị!", Screen);
		BemContext.GetInstance().mQuayInfo.mQuayTotal = 1;
		Run("click ButtonVongQuay");
		Assert.Equal("SceneWheelGame", Engine.LevelRequested);
	}

	[Fact]
	public void TopButtonOpensTheLeaderboard()
	{
		// Unlike most buttons, this one actually loads its scene after the wait.
		Run("click ButtonTop", "wait 0.5");
		Assert.Equal("SceneTopLevel", Application.loadedLevelName);
	}

	[Fact]
	public void ContactGroupTogglesAndItsButtons()
	{
		// Contact opens a button group. Phone opens a tel link, and email opens the feedback
		// panel.
		Run("click ButtonContact", "click ButtonPhone", "click ButtonEmail");
		Assert.Contains("OpenURL tel://0987654321", Engine.Printed);
		Assert.Contains("PanelFeedback(Clone)", Screen);
		// Facebook prints the app's group link first and the web group page second, in that order.
		Run("click ButtonFacebook", "wait 1");
		Assert.Equal(new[] { "OpenURL fb://group/000000000000000", "OpenURL https://www.facebook.com/groups/ExampleGameGroup/" }, Engine.Printed.Where(l => l.Contains("group")));
		// A second click on Contact hides the group again.
		Run("click ButtonContact");
		Assert.DoesNotContain("ButtonPhone", Screen);
	}

	[Fact]
	public void MCoinShowsItsMessageBox()
	{
		Run("click ButtonMCoin");
		Assert.Contains("LabelContent: \"Chức năng đang cập nhật\"", Screen);
		Run("click PanelMessageBox(Clone)/Box/ButtonClose");
		Assert.DoesNotContain("PanelMessageBox", Screen);
	}

	[Fact]
	public void NewsEventsAndExchangeCallThePhone()
	{
		Run("click ButtonNews", "click ButtonEvent", "click ButtonExchange");
		// Each button calls the Android activity with its own method name and the same argument.
		Assert.Equal(new[] { "news(hi)", "event(hi)", "exchange(hi)" }.Select(c => "AndroidJavaObject com.game.ralvevio.UnityPlayerActivity." + c), Engine.Printed.Where(l => l.Contains("ralvevio")));
	}

	[Fact]
	public void TransferFriendsInfoAndFreeKoinAskForTheirScenes()
	{
		// These buttons only request a level and the lobby stays loaded, so the next button can
		// still be clicked.
		Run("click ButtonTransfer");
		Assert.Equal("SceneTranferXu", Engine.LevelRequested);
		Run("click ButtonFriend");
		Assert.Equal("SceneFriend", Engine.LevelRequested);
		Run("click Button Info");
		Assert.Equal("ScenePlayerInfo", Engine.LevelRequested);
		Run("click ButtonFreeKoin");
		Assert.Equal("SceneMission", Engine.LevelRequested);
		// After the mission scene is requested, the free-coin badge is gone when the lobby
		// reloads.
		Run("load SceneGames", "wait 0.5");
		Assert.DoesNotContain("ButtonFreeKoin/SpriteNotify", Screen);
	}

	[Fact]
	public void AvatarIsDownloadedRoundedShownAndKept()
	{
		// The avatar is 64x64 with a clear corner (alpha 0 at 0,0) and an opaque centre (alpha 1
		// at 32,32). The same Texture2D instance survives a reload of the lobby.
		Texture2D avatar = BemContext.GetInstance().mAvatar;
		Assert.Contains("Button Info/TextureAvt: texture 64x64", Screen);
		Assert.Equal(0, avatar.GetPixel(0, 0).a);
		Assert.Equal(1, avatar.GetPixel(32, 32).a);
		Run("load SceneGames");
		Assert.Same(avatar, BemContext.GetInstance().mAvatar);
	}
}
