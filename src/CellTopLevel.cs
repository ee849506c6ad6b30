/*
 * The subclasses differ only in GetValue, which formats the number each board ranks by.
 * SetUserGameInfo fills the labels and keeps the User for LoadAvatarImage, which downloads the
 * avatar in a coroutine and rounds it.
 */
using System.Collections;
using UnityEngine;
using bem.proto;

/// <summary>
/// A leaderboard row: rank, name and the value the board ranks by, with the avatar loaded on demand.
/// </summary>
public class CellTopLevel : MonoBehaviour
{
	public User protoUser;
	public Texture2D mTextureAvt;
	public bool mIsLoadAvtImage = false;

	public void SetUserGameInfo(User user, int index)
	{
		protoUser = user;
		// The index is zero-based, so the first row shows rank 1.
		transform.Find("LabelRank").GetComponent<UILabel>().text = (index + 1) + string.Empty;
		// Falls back to the username when the screen name is empty.
		transform.Find("LabelName").GetComponent<UILabel>().text = user.screenName == string.Empty ? user.username : user.screenName;
		transform.Find("LabelValue").GetComponent<UILabel>().text = GetValue(user);
	}

	protected virtual string GetValue(User user)
	{
		return "Lvl. " + user.level + " - " + BemUtil.FormatCurrencyAndRoundUp(user.balance) + " Koin";
	}

	public void SetPosition(Vector2 pos)
	{
		transform.localPosition = pos;
	}

	public void LoadAvatarImage()
	{
		// Set even when there is no avatar URL, so a caller checking the flag does not ask again.
		mIsLoadAvtImage = true;
		if (protoUser.imgAvatar != string.Empty) {
			StartCoroutine(DownloadAvatar(protoUser.imgAvatar));
		}
	}

	private IEnumerator DownloadAvatar(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		// An empty download leaves the avatar as it was; LoadImage resizes the 2x2 placeholder to
		// the image's size.
		if (www.bytes.Length > 0) {
			mTextureAvt = new Texture2D(2, 2);
			mTextureAvt.LoadImage(www.bytes);
			transform.Find("TextureAvt").GetComponent<UITexture>().mainTexture = BemUtil.CalculateRoundTexture(mTextureAvt);
		}
	}
}

public class CellTopRich : CellTopLevel
{
	protected override string GetValue(User user)
	{
		return BemUtil.FormatCurrency(user.balance) + " Koin";
	}
}

public class CellTopVip : CellTopLevel
{
	protected override string GetValue(User user)
	{
		return BemUtil.GetVipTittleFromLevel(user.god);
	}
}

public class CellPlayerTopEvent : CellTopLevel
{
	protected override string GetValue(User user)
	{
		return user.score + " điểm";
	}
}
