/*
 * Checks the top-up panel opened by the Koin button in the lobby. It covers which payment buttons
 * and badges show for the context's settings, how the card, SMS and rates tabs behave, and the
 * help popup. Each fact starts from a fresh server and login.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TopUpTests : GameTest
{
	public TopUpTests()
	{
		StartServer();
		Login("alice", "alice123");
	}

	[Fact]
	public void KoinButtonOpensTopUpOnlyForTopUpTypeOne()
	{
		// With top-up type 0 the Koin button opens nothing.
		BemContext.GetInstance().mTopUpType = 0;
		Run("click Button Koin");
		Assert.DoesNotContain("PanelTopUp", Screen);
	}

	[Fact]
	public void OpensWithThePaymentSettings()
	{
		Run("click Button Koin");
		string screen = Screen;
		// Under the default settings Viettel shows the maintenance sprite and the other networks
		// show the promo sprite.
		Assert.Contains("ButtonViettel/SpriteKm: sprite btn_baotri", screen);
		Assert.Contains("ButtonVina/SpriteKm: sprite btn_km", screen);
		Assert.Contains("ButtonMobi/SpriteKm: sprite btn_km", screen);
		Assert.Contains("ButtonBit/SpriteKm: sprite btn_km", screen);
		Assert.Contains("ButtonSms10/LabelKoin: \"8.000 koins\"", screen);
		Assert.Contains("ButtonSms15/LabelKoin: \"12.000 koins\"", screen);
		// The panel is closed and opened again so it is built with the changed bitOn and
		// paymentSetting values.
		Run("click ButtonClose");
		BemContext.GetInstance().bitOn = -1;
		BemContext.GetInstance().paymentSetting = 14;
		Run("click Button Koin");
		Assert.DoesNotContain("ButtonBit", Screen);
		Assert.DoesNotContain("ButtonSms", Screen);
		Assert.Contains("ButtonViettel/SpriteKm: sprite btn_km", Screen);
	}

	[Fact]
	public void CardsGoToTheServerWhichDoesNotAcceptThem()
	{
		// A network under maintenance only shows a toast and never opens the card form.
		Run("click Button Koin", "click ButtonViettel");
		Assert.Contains("Hệ thống thẻ Viettel đang bảo trì", Screen);
		Assert.DoesNotContain("PanelTheCao", Screen);
		Run("click ButtonVina");
		Assert.Contains("PanelTheCao(Clone)/LabelDlgTitle: \"Nạp thẻ VinaPhone\"", Screen);
		// Code and serial are both required. The server refuses the card and the form closes.
		Run("type TextCode 123456789", "click ButtonTopUp");
		Assert.Contains("Hãy nhập mã thẻ và số serial", Screen);
		Run("type TextSerial 987654321", "click ButtonTopUp");
		Assert.DoesNotContain("PanelTheCao", Screen);
		Assert.Contains("Thẻ không hợp lệ hoặc đã được sử dụng", Screen);
	}

	[Fact]
	public void SmsButtonsSendCodeAndUsernameToTheirNumbers()
	{
		// Each SMS button sends "NAP" plus the username to its own number, closes the panel and
		// shows a toast.
		Run("click Button Koin", "click ButtonSms10");
		Assert.Contains("SendSms 8676 \"NAP alice\"", Engine.Printed);
		Assert.Contains("Hãy kiểm tra tài khoản sau ít phút", Screen);
		Assert.DoesNotContain("PanelTopUp", Screen);
		Run("click Button Koin", "click ButtonSms15");
		Assert.Contains("SendSms 8776 \"NAP alice\"", Engine.Printed);
	}

	[Fact]
	public void RatesTabListsTheCardRatesAndTheCardsTabComesBack()
	{
		// The rates tab lists six rows, ending with the 500.000 VND card, and hides the card
		// buttons.
		Run("click Button Koin", "click ButtonTyGia");
		string[] rows = Screen.Split('\n').Where(l => l.Contains("TyGia/Scroll View/CellSelection(Clone)/LabelTitle")).ToArray();
		Assert.Equal(6, rows.Length);
		Assert.Contains("\"Thẻ 500.000 VND =  500.000 Koin\"", rows[5]);
		Assert.DoesNotContain("ButtonVina", Screen);
		// Going back to the cards tab restores the card buttons, marks its tab sprite and removes
		// the rate rows.
		Run("click ButtonTyGia", "click ButtonTheCao");
		Assert.Contains("ButtonVina", Screen);
		Assert.Contains("ButtonTheCao: sprite btn_mid2", Screen);
		Assert.DoesNotContain("CellSelection", Screen);
	}

	[Fact]
	public void BitOpensItsHelpPopup()
	{
		Run("click Button Koin", "click ButtonBit");
		Assert.Contains("PanelBitHelp(Clone)", Screen);
	}
}
