/*
 * SetSprite shows the off sprite and stores the on and off names, the click delegate and the tag.
 * ButtonClick then hands the tag to that delegate and does nothing before a delegate is set. SetOn
 * and SetOff mark selection by scale, full size versus 0.8 on x and y, and log the tag.
 */
using UnityEngine;

public class ButtonToggle : MonoBehaviour {
	
	public object mTag = null;
	
	private string strSpriteOn;
	private string strSpriteOff;
	
	public  delegate void ButtonToggleClickDelegate(object tag);	
	
	public ButtonToggleClickDelegate mButtonToggleClick;
	
	public void SetPostion(Vector2 vector)
	{
		gameObject.transform.localPosition =vector;
	}
	
	public void SetSprite(string strSpriteOn, string strSpriteOff, ButtonToggleClickDelegate callback, object tag)
	{
		UISprite spri = gameObject.GetComponent<UISprite>();
		if(spri != null)
		{
			spri.spriteName = strSpriteOff;
		}
		this.strSpriteOn = strSpriteOn;
		this.strSpriteOff = strSpriteOff;
		this.mButtonToggleClick = callback;
		this.mTag = tag;
	}
	
	public void SetOn()
	{
		UISprite spri = gameObject.GetComponent<UISprite>();		
		gameObject.transform.localScale = new Vector3(1,1,1);
		Debug.Log("Set On = " + mTag);
	}
	
	public void SetOff()
	{		
		gameObject.transform.localScale = new Vector3(0.8f,0.8f,1f);
		Debug.Log("Set Off = " + mTag);
	}
	
	public void ButtonClick()
	{
		if(mButtonToggleClick != null)
		{
			mButtonToggleClick(mTag);
		}
	}
}
