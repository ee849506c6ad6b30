using UnityEngine;

/// <summary>
/// Base for fading popups. ClosePopup sets mDestroy and plays the child "Box" alpha tween from 1 to
/// 0 over 0.3 s. OnAlphaDone resets that tween to full alpha and destroys the popup only when
/// mDestroy is set.
/// </summary>
public class PopupBase : MonoBehaviour {
	public bool mDestroy = false;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
   public virtual void OnAlphaDone() { 
		
	    TweenAlpha aTweenAlpha = gameObject.transform.Find("Box").GetComponent<TweenAlpha>();
		aTweenAlpha.ResetToBeginning();
		aTweenAlpha.value = 1;
		if( mDestroy) Destroy(gameObject);
	}

	public virtual void ClosePopup(){
		mDestroy = true;			
		TweenAlpha aTweenAlpha = gameObject.transform.Find("Box").GetComponent<TweenAlpha>();
		aTweenAlpha.from = 1;
		aTweenAlpha.to = 0 ;
		aTweenAlpha.duration = 0.3f ;
		aTweenAlpha.PlayForward();		
	}
}
