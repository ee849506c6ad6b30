/*
 * Drop-down banner for one line of text. SetText measures the label against the clipping panel,
 * then Show tweens the banner from startY down to endY. Text wider than the panel runs a
 * three-state loop in Update (wait, scroll left, wait) and then hides. Text that fits stays for
 * TIME_LIVE seconds. Hide reverses the tween, and OnMoveDone destroys the object once a hide tween
 * ends.
 */
using UnityEngine;

public class PanelMarqueeText : MonoBehaviour {

    private float scrollSpeed = 80f;//80 pixel / s
	private const float TIME_DELAY_START = 2f;
	private const float TIME_DELAY_END = 2f;
	private const int STATE_DELAY_START = 1;
	private const int STATE_SCROLL = 2;
	private const int STATE_DELAY_END = 3;
	private const float TIME_LIVE = 6; //second
	private int mState = -1;
	private float mWidthScroll; //Label width - Panel view width
	private bool mNeedScroll;
	private float mTmpTime;
	private GameObject goText;
	private bool mOnShow = true;
	
	private float mLiveTime;
	
	private float startY;
	private float endY;

    public void SetText(string text)
    {
		UILabel lbText = transform.Find("PanelClip/LabelText").GetComponent<UILabel>();
		lbText.text = text;
		
		UIPanel panelView = transform.Find("PanelClip").GetComponent<UIPanel>();
		float widthView = panelView.width;
		float widthText = lbText.width;
		if (widthView >= widthText){ //Cau ngan
            mNeedScroll = false;
		}else{
			mNeedScroll = true;
			mWidthScroll = widthText - widthView;
			goText = transform.Find("PanelClip/LabelText").gameObject;
			// With a 600-wide label in a 400-wide panel, mWidthScroll is 200, so the label starts
			// at x = 100.
			goText.transform.localPosition = new Vector2(mWidthScroll/2, goText.transform.localPosition.y);
			mState = STATE_DELAY_START;
			mTmpTime = 0;
		}

		float height_hd = 1136;
		// 1136 divided by the camera aspect; e.g. aspect 16/9 gives 639, so startY = 369.5 and
		// endY = 291.5.
		float height = height_hd / UICamera.mainCamera.aspect;
		Debug.Log("RunMarqueeText =" + height);
        startY = (height / 2) + 50;
        endY = (height / 2) - 28;
        Show();
    }
    
    public void ButtonCloseClick(){
    	Hide();
    }
	    
    public void Update()
    {
    	if (mNeedScroll){
    		switch (mState)
    		{
    		case STATE_DELAY_START:
    			mTmpTime += Time.deltaTime;
    			if (mTmpTime > TIME_DELAY_START){
    				mState = STATE_SCROLL;
    				mTmpTime = 0;
    			}
    			break;
    		case STATE_SCROLL:
    			
    			Vector3 po = goText.transform.localPosition;
    			float x = po.x - (Time.deltaTime)*scrollSpeed;
    			Vector3 newPos = new Vector3(x, po.y, po.z);
    			goText.transform.localPosition = newPos;
    			// Scrolling runs from +mWidthScroll/2 to 10 units past -mWidthScroll/2, a travel
    			// of mWidthScroll + 10. For 200 that is 210 units, about 2.6 s at 80 units per
    			// second.
    			if (x < -((mWidthScroll/2)+10)){
    				mState = STATE_DELAY_END;
    				mTmpTime = 0;
    			}
    			
    			break;
    		case STATE_DELAY_END:
    			mTmpTime += Time.deltaTime;
    			if (mTmpTime > TIME_DELAY_END){
    				mState = -1;
    				Hide();
    			}
    			break;
    		}
    	}else{
    		// Short text skips the state machine and hides once the accumulated mLiveTime passes
    		// TIME_LIVE.
    		mLiveTime += Time.deltaTime;
    		if (mLiveTime > TIME_LIVE){
    			Hide();
    		}
    	}
    }
    
    public void Show()
    {
    	// mOnShow tells OnMoveDone whether the tween that just finished was a show or a hide.
    	mOnShow = true;
        TweenPosition tweenPosition = gameObject.GetComponent<TweenPosition>();
        tweenPosition.from = new Vector2(0, startY);
        tweenPosition.to = new Vector2(0 , endY);
        tweenPosition.duration = 0.3F;
        tweenPosition.PlayForward();
    }
    
    public void Hide()
    {
    	mOnShow = false;
        TweenPosition tweenPosition = gameObject.GetComponent<TweenPosition>();
        tweenPosition.from = new Vector2(0, endY);
        tweenPosition.to = new Vector2(0 , startY);
        tweenPosition.duration = 0.3F;
        tweenPosition.PlayForward();
    }

    /// <summary>
    /// Finish handler for the tween. After a hide it destroys the banner. After a show it pins the
    /// banner at endY, because ResetToBeginning has just rewound the tween.
    /// </summary>
    public void OnMoveDone(){
        TweenPosition tweenPosition = gameObject.GetComponent<TweenPosition>();
        tweenPosition.ResetToBeginning();
		if (!mOnShow){
			Destroy(gameObject);
		}else{
			gameObject.transform.localPosition = new Vector2(0 , endY);
	    }
    }
}
