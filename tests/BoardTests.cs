/*
 * Drives the lobby's information scenes, namely help, news, the top lists and player info, against
 * a running server after logging in as alice, using player commands and the text of Screen. Each
 * test loads a scene, clicks rows or tabs by name and #index, then checks label lines, sprites and
 * the loaded level. Scene<T> reads a scene component on UI Root where a check needs state that the
 * screen text does not show.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests : GameTest
{
	public BoardTests()
	{
		// The constructor starts the server before logging in, because Login waits for the lobby
		// and its config, which come from it.
		StartServer();
		Login("alice", "alice123");
	}

	private static T Scene<T>() where T : class { return Engine.Find("UI Root").GetComponent<T>(); }

	[Fact]
	public void HelpTabsAskForTheirTextAndShowIt()
	{
		Run("load SceneHelp");
		// Thirteen help tabs are built, and the text of the first tab shows before any click.
		Assert.Equal(13, Screen.Split('\n').Count(l => l.Contains("ButtonToggle(Clone)")));
		Assert.Contains("LabelContent: \"Điều khoản sử dụng: người chơi phải đủ 18 tuổi.\"", Screen);
		Run("click ButtonToggle(Clone)#2");
		Assert.Contains("LabelContent: \"Phỏm: mỗi người 9 lá, ăn bài và hạ phỏm.\"", Screen);
		// Leaving a scene takes frames, so the wait gives the back transition time before the
		// level is checked.
		Run("click ButtonBack", "wait 0.5");
		Assert.Equal("SceneGames", Application.loadedLevelName);
	}

	[Fact]
	public void NewsListsNoticesAndEventsAndARowOpensItsDetail()
	{
		Run("load SceneNews");
		Assert.Contains("CellNews(Clone)/LabelTitle#2: \"Bảo trì\"", Screen);
		Assert.Contains("CellNews(Clone)/LabelTitle#4: \"Đua top\"", Screen);
		// Only two rows carry the new marker, so the others count as already read.
		Assert.Equal(2, Screen.Split('\n').Count(l => l.Contains("SpriteNew")));
		Run("click CellNews(Clone)#3", "wait 0.5");
		Assert.Equal("SceneNewsDetail", Application.loadedLevelName);
		Assert.Contains("LabelTitle: \"Sự kiện Tết\"", Screen);
		Assert.Contains("LabelContent: \"Nạp thẻ nhận thêm 50% koin.\"", Screen);
		// Opening a row marks the selected news as read, as well as showing its title and content.
		Assert.True(StaticData.selectedNews.isRead);
		Run("click ButtonBack", "wait 0.5");
		Assert.Equal("SceneNews", Application.loadedLevelName);
	}

	[Fact]
	public void TopLevelTabsFetchOnceAndTheLevelTabIsPerGame()
	{
		// Disabling baucua before the scene loads keeps its tab out of the per-game toggle list
		// checked below.
		BemContext.GetInstance().lstDisableGame.Add("baucua");
		Run("load SceneTopLevel");
		Assert.Contains("ScrollRich/CellPlayerTopLevel(Clone)/LabelName#1: \"DaveBig\"", Screen);
		Run("click ButtonTopVip");
		Assert.Contains("ScrollVip/CellPlayerTopLevel(Clone)/LabelName#3: \"AliceVN\"", Screen);
		// Each tab shows only its own scroll view; the rich list is hidden while the VIP tab is
		// open.
		Assert.DoesNotContain("ScrollRich", Screen);
		Run("click ButtonTopRich", "click ButtonTopVip");
		// Switching away and back leaves three VIP rows, so a tab that has fetched once does not
		// fetch or append again.
		Assert.Equal(3, Screen.Split('\n').Count(l => l.Contains("ScrollVip/CellPlayerTopLevel(Clone)/LabelName")));
		Run("click ButtonTopLevel");
		Assert.Contains("ScrollLevel/CellPlayerTopLevel(Clone)/LabelValue#1: \"Lvl. 20 - 98.500.000 Koin\"", Screen);
		string[] toggles = Screen.Split('\n').Where(l => l.Contains("ScrollGame/ButtonToggle")).ToArray();
		// Ten game toggles are expected, starting with tlmn, and neither baucua (disabled above)
		// nor xito appears.
		Assert.Equal(10, toggles.Length);
		Assert.Contains("sprite game_tlmn", toggles[0]);
		Assert.DoesNotContain(toggles, t => t.Contains("game_baucua") || t.Contains("game_xito"));
		Run("click ButtonToggle(Clone)#3");
		Assert.Contains("ScrollLevel/CellPlayerTopLevel(Clone)/LabelName#1: \"DaveBig\"", Screen);
		Assert.Equal(2, Screen.Split('\n').Count(l => l.Contains("ScrollLevel/CellPlayerTopLevel(Clone)/LabelName")));
		// Engine.Click runs no frames, so this second click on toggle 3 and the click on toggle 9
		// follow one another with no wait between them; only the rows for toggle 9 are checked.
		Engine.Click("ButtonToggle(Clone)#3");
		Run("click ButtonToggle(Clone)#9");
		// With a single row, the line carries no #index.
		Assert.Contains("ScrollLevel/CellPlayerTopLevel(Clone)/LabelName: \"BobPro\"", Screen);
		Run("back", "wait 0.5");
		Assert.Equal("SceneGames", Application.loadedLevelName);
	}

	[Fact]
	public void TopRichAndTopVipRowsFromTheServer()
	{
		Run("load SceneTopRich");
		// Row values are money text with dots and the Koin unit.
		Assert.Contains("CellPlayerTopRich(Clone)/LabelValue#1: \"2.500.000.000 Koin\"", Screen);
		Assert.Contains("CellPlayerTopRich(Clone)/LabelName#4: \"carol\"", Screen);
		Run("load SceneTopVip");
		Assert.Contains("CellPlayerTopVip(Clone)/LabelValue#1: \"Vip Hồng ngọc\"", Screen);
		Assert.Contains("CellPlayerTopVip(Clone)/LabelValue#3: \"Vip Vàng\"", Screen);
	}

	[Fact]
	public void TopEventRowsAndOwnScore()
	{
		Run("load SceneTopEvent");
		// The player's own score is shown above the rows.
		Assert.Contains("LabelMyInfo: \"Hiện tại bạn đang được 120 điểm\"", Screen);
		Assert.Contains("CellPlayerTopEvent(Clone)/LabelName#1: \"BobPro\"", Screen);
		Assert.Contains("CellPlayerTopEvent(Clone)/LabelValue#1: \"300 điểm\"", Screen);
		// A row opens the player info panel for that player.
		Run("click CellPlayerTopEvent(Clone)#2");
		Assert.Contains("PanelPlayerInfo(Clone)/Box/LabelName: \"AliceVN\"", Screen);
	}

	[Fact]
	public void RowOpensPlayerInfoAndMakeFriendGoesToTheServer()
	{
		Run("load SceneTopRich", "click CellPlayerTopRich(Clone)#2");
		string screen = Screen;
		Assert.Contains("Box/LabelName: \"BobPro\"", screen);
		Assert.Contains("Box/LabelPlaying: \"Đang offline\"", screen);
		Assert.Contains("Box/LabelKoin: \"98.500.000\"", screen);
		Assert.Contains("Box/LabelChip: \"120.000\"", screen);
		Assert.Contains("Box/GroupVip/Vip: sprite vip_4", screen);
		Assert.Contains("Box/SpriteAvatar: sprite avatar_boy", screen);
		// The kick button stays hidden when the panel is opened from a top list.
		Assert.DoesNotContain("ButtonKick", screen);
		Run("click ButtonMakeFriend");
		// Make friend sends the request to the server and shows a confirmation naming the
		// username, bob, not the screen name.
		Assert.Contains("Đã gửi lời mời kết bạn tới bob", Screen);
		Run("click CellPlayerTopRich(Clone)#3");
		Assert.Contains("Box/LabelPlaying: \"Đang online\"", Screen);
	}

	[Fact]
	public void TablePlayerKickOnlyForTheHost()
	{
		BasePlayer player = new BasePlayer { username = "bob", balance = 5000, balanceChip = 70, vipLevel = 0, gender = 2 };
		// With false as the second argument the kick button is hidden; true shows it and kicking
		// shows a confirmation.
		Open<PanelPlayerInfo>("PanelPlayerInfo").SetPlayerInfo(player, false);
		Assert.DoesNotContain("ButtonKick", Screen);
		Assert.Contains("Box/LabelName: \"bob\"", Screen);
		// VIP level 0 hides the VIP group entirely.
		Assert.DoesNotContain("Box/GroupVip", Screen);
		Run("click ButtonClose");
		Open<PanelPlayerInfo>("PanelPlayerInfo").SetPlayerInfo(player, true);
		Run("click ButtonKick");
		Assert.Contains("Đã mời bob ra khỏi bàn", Screen);
	}

	[Fact]
	public void AvatarsLoadForVisibleRowsAndScrollUpdateHidesTheOthers()
	{
		Run("load SceneTopRich", "wait 0.5");
		// After half a second, avatars have loaded as 64 by 64 textures and each cell records that
		// it has.
		Assert.Contains("CellPlayerTopRich(Clone)/TextureAvt: texture 64x64", Screen);
		Assert.True(Scene<TopRichScene>().lstGoUser.All(go => go.GetComponent<CellTopRich>().mIsLoadAvtImage));
		// With this scroll update, rows 1 and 4 stay active while rows 2 and 3 are hidden; an
		// update at 0 shows all of them again.
		Scene<TopRichScene>().ScrollUpdate(0, 900);
		Assert.Equal(new[] { true, false, false, true }, Scene<TopRichScene>().lstGoUser.Select(go => go.activeSelf));
		Scene<TopRichScene>().ScrollUpdate(0, 0);
		Assert.All(Scene<TopRichScene>().lstGoUser, go => Assert.True(go.activeSelf));
	}
}
