using UnityEngine;

/// <summary>
/// A notice row; its highlight is SpriteSelected, apart from the SpriteFocus that ButtonBaseScript hides.
/// </summary>
public class CellServerMessageScript : MonoBehaviour
{
	public int id;

	public void SetFocus(bool isFocus)
	{
		transform.Find("SpriteSelected").gameObject.SetActive(isFocus);
	}
}
