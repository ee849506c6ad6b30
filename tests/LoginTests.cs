/*
 * Covers the login scene in two fixtures. LoginTests runs without the test server and checks the
 * offline screen, the back-to-quit toast and the connection error box. LoginServerTests starts the
 * server for each fact and drives each login path to the lobby or to the scene it requests. Saved
 * credentials are checked through PlayerPrefs and CommonPreference. Phone, SMS and URL calls are
 * checked through Engine.Printed.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class LoginTests : GameTest
{
	[Fact]
	public void OpenShowsSavedPairOrPlaceholders()
	{
		Run("load SceneLogin");
		Assert.Contains("TextFieldUsername/Label: \"Tên đăng nhập\"", Screen);
		Assert.Contains("TextFieldPassword/Label: \"Mật khẩu\"", Screen);
		Assert.Contains("LabelVersion: \"Phiên bản 1.3.2\"", Screen);
		// A pair saved under these keys fills both fields on the next load; without it the
		// placeholders show.
		PlayerPrefs.SetString("username", "alice");
		PlayerPrefs.SetString("password", "secret");
		Run("load SceneLogin");
		Assert.Contains("TextFieldUsername: input \"alice\"", Screen);
		Assert.Contains("TextFieldPassword: input \"secret\"", Screen);
	}

	[Fact]
	public void BackOnceToastsTwiceQuits()
	{
		// The first back shows a toast and does not quit; a second back quits.
		Run("load SceneLogin", "back");
		Assert.Contains("Ấn quay lại lần nữa để thoát", Screen);
		Assert.False(Engine.QuitRequested);
		Run("back");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void NoServerConfirmBoxAfterFifteenTriesAndItsAnswerQuits()
	{
		// Port 0 makes the OS pick a free port. The port is put in BEM_SERVER and the listener is
		// then stopped, so connecting to it fails.
		TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		Environment.SetEnvironmentVariable("BEM_SERVER", "127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port);
		closed.Stop();
		// The error box is still absent at 13 seconds and present by 16 seconds.
		Run("load SceneLogin", "wait 13");
		Assert.DoesNotContain("Lỗi kết nối!", Screen);
		Run("wait 3");
		Assert.Contains("LabelContent: \"Lỗi kết nối!\"", Screen);
		// Answering No to the error box quits the app.
		Run("click ButtonNo");
		Assert.True(Engine.QuitRequested);
	}
}

public class LoginServerTests : GameTest
{
	/// <summary>
	/// xUnit creates a new instance for each fact, so every fact gets its own started server.
	/// </summary>
	public LoginServerTests() { StartServer(); }

	[Fact]
	public void LoginOpensLobbyWithTheAccountAndSavesThePair()
	{
		// Empty fields are caught before sending. Two-letter fields bring a message that shows
		// CP_CODE. A wrong password keeps the player on SceneLogin.
		Run("load SceneLogin", "wait 1", "click ButtonLogin");
		Assert.Contains("Hãy nhập tên tài khoản và mật khẩu", Screen);
		Run("type TextFieldUsername aa", "type TextFieldPassword dd", "click ButtonLogin");
		Assert.Contains("Mã ứng dụng: " + BemConstants.CP_CODE, Screen);
		Run("type TextFieldUsername alice", "type TextFieldPassword nope", "click ButtonLogin");
		Assert.Contains("Sai tên đăng nhập hoặc mật khẩu", Screen);
		Assert.Equal("SceneLogin", Application.loadedLevelName);
		Run("type TextFieldPassword alice123", "click ButtonLogin", "wait 1");
		Assert.Equal("SceneGames", Application.loadedLevelName);
		// The balance shows as 1.250.000 and is kept as 1250000. The password saved is the one
		// that logged in.
		Assert.Contains("Button Koin/Label: \"1.250.000\"", Screen);
		Assert.Equal(1250000, BemContext.GetInstance().mInfo.balance);
		Assert.Equal("alice123", CommonPreference.GetInstance().GetPassword());
	}

	[Fact]
	public void QuickLoginGetsThisDevicesGuestAccount()
	{
		// Quick login uses a server-made guest name and saves it as the quick user id.
		Run("load SceneLogin", "wait 1", "click ButtonLoginQuick", "wait 1");
		Assert.Equal("SceneGames", Application.loadedLevelName);
		string guest = BemContext.GetInstance().mInfo.username;
		Assert.StartsWith("guest", guest);
		Assert.Equal(guest, CommonPreference.GetInstance().GetUserIdQuick());
	}

	[Fact]
	public void SdkButtonCallsThePhoneAndItsAnswerLogsInAfterTheInitConfig()
	{
		// The SDK button only calls the phone. Its answer arrives as showMessage on UI Root, with
		// user and token joined by @@@.
		Run("load SceneLogin", "click ButtonSdk");
		Assert.Contains("AndroidJavaObject com.game.sdamona.UnityPlayerActivity.login(hi)", Engine.Printed);
		Run("load SceneLogin", "send UI Root showMessage bob@@@token42", "wait 1");
		Assert.Equal("SceneGames", Application.loadedLevelName);
		Assert.Contains("Button Info/Label: \"BobPro\"", Screen);
	}

	[Fact]
	public void FacebookLoginOpensLobbyAndSavesIdAndPass()
	{
		// The Facebook user id and access token are both saved for later logins.
		Run("load SceneLogin", "wait 1", "click ButtonLoginFb", "wait 1");
		Assert.Equal("SceneGames", Application.loadedLevelName);
		Assert.Equal(FB.UserId, CommonPreference.GetInstance().GetUserIdFb());
		Assert.Equal(FB.AccessToken, PlayerPrefs.GetString("pass_fb"));
	}

	[Fact]
	public void RecoverPasswordSendsTheSmsOfTheInitConfig()
	{
		// An empty name is refused. With a name, "MK" plus the name is sent by SMS to 8085 and the
		// panel closes.
		Run("load SceneLogin", "wait 1", "click ButtonForgetPwd", "click ButtonGoTo");
		Assert.Contains("Hãy nhập tên đăng nhập", Screen);
		Run("type TextUsername alice", "click ButtonGoTo");
		Assert.Contains("SendSms 8085 \"MK alice\"", Engine.Printed);
		Assert.DoesNotContain("PanelRecoverPwd", Screen);
	}

	[Fact]
	public void RegisterAsksForItsSceneAndFacebookErrorOpensItsUrl()
	{
		// Register only requests its scene, so the login scene stays and its other buttons still
		// work.
		Run("load SceneLogin", "click ButtonRegister");
		Assert.Equal("SceneRegister", Engine.LevelRequested);
		Assert.Equal("SceneLogin", Application.loadedLevelName);
		Run("click ButtonErrorLoginFb");
		Assert.Contains("OpenURL " + BemConstants.URL_FB_ERROR, Engine.Printed);
	}

	[Fact]
	public void NewerVersionOpensUpdateRecommendedGoesOnForcedDoesNot()
	{
		// A recommended version above the client's shows a box; closing it goes on to the lobby. A
		// forced version keeps the player on SceneLogin even after the download URL opens.
		server.data.login.version.versionRcmUpdate = "1.4.0";
		Login("alice", "alice123");
		Assert.Contains("LabelMessage: \"Đã có phiên bản mới\"", Screen);
		Run("click ButtonClose", "wait 1");
		Assert.Equal("SceneGames", Application.loadedLevelName);
		server.data.login.version.versionForceUpdate = "1.4.0";
		Login("alice", "alice123");
		Assert.Contains("LabelMessage: \"Bạn cần cập nhật phiên bản mới\"", Screen);
		Run("click ButtonUpdate", "click ButtonClose", "wait 1");
		Assert.Contains("OpenURL http://example.com/download", Engine.Printed);
		Assert.Equal("SceneLogin", Application.loadedLevelName);
	}

	[Fact]
	public void PositiveWheelTotalAsksForTheWheel()
	{
		// The first int of the fifth vector sets the spin total; a positive value sends the player
		// straight to the wheel after login.
		server.data.wheel.lstCommonVector[4].lstIntValue[0] = 3;
		Login("alice", "alice123");
		Assert.Equal("SceneWheelGame", Engine.LevelRequested);
		Assert.Equal(3, BemContext.GetInstance().mQuayInfo.mQuayTotal);
	}

	[Fact]
	public void RejoinedTableGoesThroughDoJoinTable()
	{
		Run("load SceneLogin");
		// With quick as the last login type, a JOIN_TABLE reply takes the username from the saved
		// quick id. The reply is kept on TablesScene and its turn is used as the game code before
		// SceneBoard is requested.
		BemContext.GetInstance().mInfo.mLastLoginType = BemConstants.LOCAL_LOGIN_TYPE_QUICK;
		PlayerPrefs.SetString("userid_quick", "guest9");
		bem.proto.JoinTableResponse join = new bem.proto.JoinTableResponse { turn = "phom" };
		Engine.Find("UI Root").GetComponent<LoginScene>().OnDispatch(new KEvent(BemMsgCodes.JOIN_TABLE, join));
		Assert.Same(join, TablesScene.mJoinTableResponse);
		Assert.Equal("phom", BemContext.GetInstance().mInfo.currentGameCode);
		Assert.Equal("guest9", BemContext.GetInstance().mInfo.username);
		Assert.Equal("SceneBoard", Engine.LevelRequested);
	}
}
