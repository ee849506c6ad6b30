using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class LoginTests : GameTest
{
	[Fact]
	public void L1_OpenShowsSavedPairOrPlaceholders()
	{
		Run("load SceneLogin");
		Assert.Contains("TextFieldUsername/Label: \"Tên đăng nhập\"", Screen);
		Assert.Contains("TextFieldPassword/Label: \"Mật khẩu\"", Screen);
		Assert.Contains("LabelVersion: \"Phiên bản 1.3.2\"", Screen);
		PlayerPrefs.SetString("username", "alice");
		PlayerPrefs.SetString("password", "secret");
		Run("load SceneLogin");
		Assert.Contains("TextFieldUsername: input \"alice\"", Screen);
		Assert.Contains("TextFieldPassword: input \"secret\"", Screen);
	}

	[Fact]
	public void L11_BackOnceToastsTwiceQuits()
	{
		Run("load SceneLogin", "back");
		Assert.Contains("Ấn quay lại lần nữa để thoát", Screen);
		Assert.False(Engine.QuitRequested);
		Run("back");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void L12_NoServerConfirmBoxAfterFifteenTriesAndItsAnswerQuits()
	{
		TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		Environment.SetEnvironmentVariable("BEM_SERVER", "127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port);
		closed.Stop();
		Run("load SceneLogin", "wait 13");
		Assert.DoesNotContain("Lỗi kết nối!", Screen);
		Run("wait 3");
		Assert.Contains("LabelContent: \"Lỗi kết nối!\"", Screen);
		Run("click ButtonNo");
		Assert.True(Engine.QuitRequested);
	}
}
