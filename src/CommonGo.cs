/*
 * Moves the object by driving an attached TweenPosition, which must be present or Move throws. The
 * target is kept in nextTo so that TranslateDone can rewind the tween and snap to it. Without an
 * explicit duration, distances under 116 take 0.2, under 232 take 0.3, and longer distances take
 * 0.4.
 */
using UnityEngine;

public class CommonGo : MonoBehaviour {
	
	private Vector2 nextTo;
	
	public void MoveTo(Vector2 to, float duration)
	{		
		Move(transform.localPosition, to, duration);	
	}
	
	public void MoveTo(Vector2 to)
	{
		Move(transform.localPosition, to);	
	}
	
	public void Move(Vector2 from, Vector2 to)
	{
		float dis = Vector2.Distance(from, to);
		float dur= 0.4f;
		if(dis < 116f)
		{
			dur = 0.2f;
		}else if(dis < 232f)
		{
			dur = 0.3f;
		}
		Move(from, to, dur);	
	}
	
	
	public void Move(Vector2 from, Vector2 to, float duration)
	{
		TweenPosition tweenPosition = GetComponent<TweenPosition>();		
		tweenPosition.from = from;
		tweenPosition.to = to;		
		tweenPosition.duration = duration;
		
		nextTo = to;
		
		tweenPosition.PlayForward();		
	}	
	
	public void TranslateDone()
	{			
		TweenPosition tweenPosition = GetComponent<TweenPosition>();
		tweenPosition.ResetToBeginning();	
		transform.localPosition = new Vector3(nextTo.x, nextTo.y, 0);
	}
	
}
