/*
 * AddMessage appends to a list that only grows. Update rotates through it every TIME_SHOW seconds,
 * choosing the message by an index taken modulo the count.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lobby's message box: shows its messages in turn.
/// </summary>
public class HomeMessageScript : MonoBehaviour
{
	private const float TIME_SHOW = 5f;
	private List<string> mLstMessage = new List<string>();
	private int mIndex;
	private float mTime;

	public void AddMessage(List<string> lstMessage)
	{
		mLstMessage.AddRange(lstMessage);
		// True only when the list was empty before this call, so the first message appears at
		// once; later additions wait for the rotation.
		if (mLstMessage.Count == lstMessage.Count && mLstMessage.Count > 0) {
			ShowNext();
		}
	}

	void Update()
	{
		if (mLstMessage.Count == 0)
			return;
		mTime += Time.deltaTime;
		if (mTime > TIME_SHOW) {
			ShowNext();
		}
	}

	private void ShowNext()
	{
		mTime = 0;
		transform.Find("Label").GetComponent<UILabel>().text = mLstMessage[mIndex % mLstMessage.Count];
		mIndex++;
	}
}
