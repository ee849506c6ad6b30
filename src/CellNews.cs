/*
 * A news row shows the item's title and a new marker while it is unread. Read sets the flag on the
 * shared NewsInfo object and hides the marker.
 */
using UnityEngine;

public class CellNews : MonoBehaviour
{
	public NewsInfo news;

	public void SetUserGameInfo(NewsInfo news, int index)
	{
		this.news = news;
		transform.Find("LabelTitle").GetComponent<UILabel>().text = news.title;
		transform.Find("SpriteNew").gameObject.SetActive(!news.isRead);
	}

	public void SetPosition(Vector2 pos)
	{
		transform.localPosition = pos;
	}

	public void Read()
	{
		news.isRead = true;
		transform.Find("SpriteNew").gameObject.SetActive(false);
	}
}
