/*
 * Wraps PlayerPrefs with a getter and a setter per key, in a lazily created singleton. Nothing
 * here calls PlayerPrefs.Save, so values reach disk whenever Unity saves them itself, such as on
 * quit.
 */
using UnityEngine;

/// <summary>
/// The player's saved settings, kept in PlayerPrefs.
/// </summary>
public class CommonPreference
{
	private static CommonPreference instance;

	public static CommonPreference GetInstance()
	{
		if (instance == null) {
			instance = new CommonPreference();
		}
		return instance;
	}

	public string GetUsername()
	{
		// A missing key gives an empty string; the same holds for the other string getters without
		// a default.
		return PlayerPrefs.GetString("username");
	}

	public void SaveUsername(string value)
	{
		PlayerPrefs.SetString("username", value);
	}

	public string GetPassword()
	{
		return PlayerPrefs.GetString("password");
	}

	public void SavePassword(string value)
	{
		PlayerPrefs.SetString("password", value);
	}

	public string GetUserIdQuick()
	{
		return PlayerPrefs.GetString("userid_quick");
	}

	public void SaveUserIdQuick(string value)
	{
		PlayerPrefs.SetString("userid_quick", value);
	}

	public string GetUserIdFb()
	{
		return PlayerPrefs.GetString("userid_fb");
	}

	public void SaveUserIdFb(string value)
	{
		PlayerPrefs.SetString("userid_fb", value);
	}

	/// <summary>
	/// Written only; no getter reads this key here.
	/// </summary>
	public void SavePassFb(string value)
	{
		PlayerPrefs.SetString("pass_fb", value);
	}

	public string GetSupportPhones()
	{
		return PlayerPrefs.GetString("support_phones");
	}

	public void SaveSupportPhones(string value)
	{
		PlayerPrefs.SetString("support_phones", value);
	}

	public string GetUrlFbError()
	{
		// Returns BemConstants.URL_FB_ERROR while nothing is stored under the key; no setter for
		// it exists here.
		return PlayerPrefs.GetString("url_fb_error", BemConstants.URL_FB_ERROR);
	}

	public bool GetSoundSetting()
	{
		// Sound and vibration default to on: a missing key reads as 1.
		return PlayerPrefs.GetInt("sound", 1) == 1;
	}

	public void SaveSoundSetting(bool on)
	{
		PlayerPrefs.SetInt("sound", on ? 1 : 0);
	}

	public bool GetVibrationSetting()
	{
		return PlayerPrefs.GetInt("vibration", 1) == 1;
	}

	public void SaveVibrationSetting(bool on)
	{
		PlayerPrefs.SetInt("vibration", on ? 1 : 0);
	}
}
