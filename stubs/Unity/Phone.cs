// Stand-ins for the phone's SMS sender (TakePictureWp8) and the Facebook SDK's sign-in. Each call
// prints one line on standard output; the sign-in always succeeds with this machine's user id.
using System;
using UnityEngine;

namespace TakePictureWp8
{
	public static class TakePicture
	{
		public static void SendSms(string number, string text) { Engine.Print("SendSms " + number + " \"" + text + "\""); }
	}
}

public class FBResult
{
}

public delegate void FacebookDelegate(FBResult result);

public static class FB
{
	public static string UserId { get; private set; }
	public static string AccessToken { get; private set; }

	public static void Login(string scope, FacebookDelegate callback)
	{
		UserId = "fb" + Convert.ToUInt32(SystemInfo.deviceUniqueIdentifier.Substring(0, 8), 16);
		AccessToken = Guid.NewGuid().ToString("N");
		Engine.Print("FB.Login " + scope + " -> " + UserId);
		callback(new FBResult());
	}
}
