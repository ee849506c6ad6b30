/*
 * Checks BemUtil's helpers for money text, VIP titles and badges, game titles, blind lists,
 * encryption, round avatar textures, usernames and list conversions, each by fixed inputs and the
 * outputs expected. No server is started, and GameTest's constructor gives each test fresh
 * preferences and a fresh context. The blind test writes StaticData's lists and the context's
 * player info directly, and its later cases depend on what earlier ones left in place.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BemUtilTests : GameTest
{
	[Fact]
	public void CurrencyTextWithDotsRoundUpAndNegatives()
	{
		// Thousands are grouped with dots and a minus sign stays in front, so 1234567 gives
		// 1.234.567, while 999 needs no dot.
		Assert.Equal("1.234.567", BemUtil.FormatCurrency(1234567));
		Assert.Equal("-1.500", BemUtil.FormatCurrency(-1500));
		Assert.Equal("999", BemUtil.FormatCurrency(999));
		// Up to 99.999.999 the full figure is kept; 123456789 shortens to whole millions, 123 M,
		// and 2500000000 to billions with two decimals, 2.50 B.
		Assert.Equal("99.999.999", BemUtil.FormatCurrencyAndRoundUp(99999999));
		Assert.Equal("123 M", BemUtil.FormatCurrencyAndRoundUp(123456789));
		Assert.Equal("2.50 B", BemUtil.FormatCurrencyAndRoundUp(2500000000));
		// With a second argument of 1000, even -5000 is shortened, to -5 K.
		Assert.Equal("-5 K", BemUtil.FormatCurrencyAndRoundUp(-5000, 1000));
	}

	[Fact]
	public void VipTitlesStarsNextLevelAndBadge()
	{
		Assert.Equal("Vip Vàng", BemUtil.GetVipTittleFromLevel(2));
		// Level 9 is past the known VIP titles and falls back to the ordinary player title.
		Assert.Equal("Người chơi phổ thông", BemUtil.GetVipTittleFromLevel(9));
		Assert.Equal(string.Empty, BemUtil.GetVipImageNameFromLevel(0));
		Assert.Equal("star4", BemUtil.GetVipImageNameFromLevel(4));
		// The next level from 0 is expected to be 3 and from 1 to be 4; the badge after level 9
		// wraps to star0.
		Assert.Equal(3, BemUtil.GetNextVipLevel(0));
		Assert.Equal(4, BemUtil.GetNextVipLevel(1));
		Assert.Equal("star6", BemUtil.GetNextVipImageNameFromLevel(6));
		Assert.Equal("star0", BemUtil.GetNextVipImageNameFromLevel(9));
		// SetVip looks for a child named Vip under the group, so the test builds that shape by
		// hand.
		GameObject group = new GameObject("GroupVip");
		GameObject vip = new GameObject("Vip");
		vip.transform.parent = group.transform;
		vip.AddComponent<UISprite>();
		BemUtil.SetVip(group, 5);
		Assert.True(group.activeSelf);
		Assert.Equal("vip_5", vip.GetComponent<UISprite>().spriteName);
		// Level 0 hides the whole group instead of clearing the sprite, and a null group must not
		// throw.
		BemUtil.SetVip(group, 0);
		Assert.False(group.activeSelf);
		BemUtil.SetVip(null, 1);
	}

	[Fact]
	public void GameTitlesFullAndShort()
	{
		Assert.Equal("MẬU BINH", BemUtil.GetGameTitleFromCode("bing"));
		// Codes with a vip prefix map to the same title as the plain game, and an unknown or empty
		// code gives Unknown game.
		Assert.Equal("XÌ TỐ", BemUtil.GetGameTitleFromCode("vipxito"));
		Assert.Equal("Unknown game", BemUtil.GetGameTitleFromCode("chess"));
		Assert.Equal("TLMN DL", BemUtil.GetShortGameTitleFromCode("tienlenmndc"));
		Assert.Equal("Bầu cua", BemUtil.GetShortGameTitleFromCode("vipbaucua"));
		Assert.Equal("Unknown game", BemUtil.GetShortGameTitleFromCode(""));
	}

	[Fact]
	public void BlindListFromTheRangesByBalance()
	{
		PlayerInfo info = BemContext.GetInstance().mInfo;
		StaticData.lstblind = null;
		// With no list from the server, the nine built-in blinds are returned.
		Assert.Equal(new List<long> { 500, 2000, 5000, 10000, 30000, 50000, 100000, 150000, 200000 }, BemUtil.GetListBlind());
		// Groups end at -1; each opens with its balance range, here 0 to 100000, then 100001 to
		// 10000000, then a last group with only its floor, 10000001.
		StaticData.lstblind = new List<long> { 0, 100000, 100, 500, -1, 100001, 10000000, 1000, 5000, -1, 10000001, -1, 10000, 50000, -1 };
		StaticData.lstblindvip = new List<long> { 0, -1, 1000, 2000, -1 };
		info.balance = 50000;
		// A balance of 50000 lies in 0 to 100000, so that group's 100 and 500 are returned.
		Assert.Equal(new List<long> { 100, 500 }, BemUtil.GetListBlind());
		info.balance = 100001;
		// 100001 is exactly the second group's floor, so the floor counts as inside the range.
		Assert.Equal(new List<long> { 1000, 5000 }, BemUtil.GetBlindFixedValue(info.balance));
		info.balance = 20000000;
		Assert.Equal(new List<long> { 10000, 50000 }, BemUtil.GetListBlind());
		info.currentGameCode = "vipphom";
		// A code with the vip prefix takes its blinds from lstblindvip instead, giving 1000 and
		// 2000.
		Assert.Equal(new List<long> { 1000, 2000 }, BemUtil.GetListBlind());
		StaticData.lstblindvip = null;
		// With no VIP list, the nine built-in blinds come back even for the VIP game.
		Assert.Equal(9, BemUtil.GetListBlind().Count);
		StaticData.lstblind = new List<long> { 500, 1000, 100, -1 };
		info.currentGameCode = "phom";
		// No group covers a balance of 20000000 here, and the result is null rather than the
		// built-in list.
		Assert.Null(BemUtil.GetListBlind());
	}

	[Fact]
	public void EncryptNew()
	{
		// The outputs are fixed strings for a given key, so any change to the scheme shows up
		// here.
		Assert.Equal("zcmc3dvcGFQ=", BemUtil.EncryptNew("password", 3));
		Assert.Equal("AYWJjZ==", BemUtil.EncryptNew("abcd", 7));
	}

	[Fact]
	public void RoundAvatarTexture()
	{
		Texture2D source = new Texture2D(10, 6);
		for (int x = 0; x < 10; x++)
			for (int y = 0; y < 6; y++) source.SetPixel(x, y, Color.white);
		// The 10 by 6 source is cut to a square on its shorter side, 6, with transparent corners,
		// an opaque centre and a partly faded edge, as 0.8 at (0, 3) shows.
		Texture2D round = BemUtil.CalculateRoundTexture(source);
		Assert.Equal(6, round.width);
		Assert.Equal(0, round.GetPixel(0, 0).a);
		Assert.Equal(1, round.GetPixel(3, 3).a);
		Assert.Equal(0.8f, round.GetPixel(0, 3).a);
		Assert.Null(BemUtil.CalculateRoundTexture(null));
		// The clear pixel set at (9, 0) is expected at (9, 0) of the 10-wide result, while (0, 5)
		// stays opaque.
		source.SetPixel(9, 0, Color.clear);
		Texture2D wide = BemUtil.CalculateTexture(6, 10, 20, 5, 3, source);
		Assert.Equal(10, wide.width);
		Assert.Equal(0, wide.GetPixel(9, 0).a);
		Assert.Equal(1, wide.GetPixel(0, 5).a);
	}

	[Fact]
	public void UsernamesDisabledGamesListsAndVipPlay()
	{
		// A name over ten characters keeps its first ten and gains an ellipsis; alice is short
		// enough to stay as it is.
		Assert.Equal("abcdefghij...", BemUtil.FormatUsername("abcdefghijkl"));
		Assert.Equal("alice", BemUtil.FormatUsername("alice"));
		Assert.True(BemUtil.IsFacebookUser("fb9123"));
		Assert.False(BemUtil.IsFacebookUser("fbx123"));
		Assert.False(BemUtil.IsFacebookUser("ab123"));
		// An id counts as a Facebook user only with fb followed by digits, and a single digit is
		// not enough.
		Assert.False(BemUtil.IsFacebookUser("fb1"));
		BemContext.GetInstance().lstDisableGame = new List<string> { "poker" };
		Assert.True(BemUtil.DisableGame("poker"));
		Assert.False(BemUtil.DisableGame("phom"));
		BemContext.GetInstance().lstDisableGame = null;
		// A null disabled-game list means no game is disabled.
		Assert.False(BemUtil.DisableGame("poker"));
		Assert.Equal(new List<int> { 1, -2 }, BemUtil.ConvertListLongToInt(new List<long> { 1, -2 }));
		Assert.Equal(new List<long> { 3 }, BemUtil.ConvertListIntToLong(new List<int> { 3 }));
		// Every number is followed by a comma and a space, the last one included.
		Assert.Equal("1, 2, ", BemUtil.StretchListInt(new List<int> { 1, 2 }));
		BemContext.GetInstance().mInfo.currentGameCode = null;
		// A null game code is not VIP; viplieng counts as VIP by its prefix.
		Assert.False(BemUtil.IsPlayingVip());
		BemContext.GetInstance().mInfo.currentGameCode = "viplieng";
		Assert.True(BemUtil.IsPlayingVip());
	}
}
