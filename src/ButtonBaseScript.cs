/*
 * Start looks up an optional SpriteFocus child and hides it, and SetFocus later shows or hides it.
 * ButtonClick forwards this GameObject to the stored ButtonBaseCallback unless enable is false.
 * The other setters restyle the attached UISprite, the Label child and the local position.
 */
using UnityEngine;

public class ButtonBaseScript : MonoBehaviour
{
	public ButtonBaseCallback callback;	
	public int buttonId = -1;
	public object mTag = null;
	public bool enable = true;

	private GameObject focus;

	// Use this for initialization
	void Start ()
	{
		Transform iFocus = transform.Find("SpriteFocus");
		if(iFocus != null)
		{
			focus = iFocus.gameObject;	
			SetFocus(false);		
		}
	}
	public void SetFocus(bool isFocus)
	{
		if(focus != null)
		{
			if(isFocus)
			{
				focus.SetActive(true);
			}
			else
			{				
				focus.SetActive(false);
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void SetPostion(Vector2 vector)
	{
		gameObject.transform.localPosition = vector;
	}
	
	public void SetSprite(string strSprite)
	{
		UISprite spri = gameObject.GetComponent<UISprite>();
		if(spri != null)
		{
			spri.spriteName = strSprite;
		}
	}
	
	public void SetLabel(string strTitle)
	{
		Transform label= transform.Find("Label");
		if(label != null)
		{
			label.GetComponent<UILabel>().text= strTitle;
		}
	}
	
	public void ButtonClick()
	{
		// SetEnable(false) also clears this flag, so a disabled button swallows clicks without
		// calling back.
		if(!enable)
			return;
		if(callback != null)
		{
			// A callback whose callbackClick is null makes Invoke throw NullReferenceException.
			callback.callbackClick.Invoke(this.gameObject);
		}
	}
	
	public void SetDepth(int depth)
	{
		UISprite spri = gameObject.GetComponent<UISprite>();
		if(spri != null)
		{
			spri.depth = depth;
		}
	}
	
	public void SetEnable(bool en)
	{
		enable = en;
		// Unlike SetSprite, this assumes a UISprite is attached; without one, the spriteName
		// assignment throws.
		UISprite spri = gameObject.GetComponent<UISprite>();
		if(enable)
		{
			spri.spriteName = "btn_gamb_action";
		}
		else
		{
			spri.spriteName = "action_bgr_gray";
		}
	}
	
	public void SetBackground(string bgr)
	{
		UISprite spri = gameObject.GetComponent<UISprite>();
		spri.spriteName = bgr;
	}
}
