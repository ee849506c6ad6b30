// Stand-in for NGUI (global namespace, as NGUI's own classes): widgets that keep their state,
// buttons with onClick, tweens that play over their duration and then run onFinished.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();
	private Callback mCallback;
	private GameObject mOwner;
	private string mMethod;

	public EventDelegate(Callback call) { mCallback = call; }

	/// A layout's "onClick=Method": the first component with that public method on the object
	/// itself or, failing that, its parents.
	internal EventDelegate(GameObject owner, string method) { mOwner = owner; mMethod = method; }

	public bool Execute()
	{
		if (mCallback != null) { Engine.Invoke(() => mCallback()); return true; }
		for (Transform t = mOwner.transform; t != null; t = t.parent)
			foreach (Component c in t.gameObject.components.ToList())
			{
				MethodInfo m = c.GetType().GetMethod(mMethod, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
				if (m != null) { Engine.Invoke(() => m.Invoke(c, null)); return true; }
			}
		Debug.LogError("No receiver for " + mMethod + " from " + mOwner.name);
		return false;
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToList()) d.Execute();
	}
}

public class UIWidget : MonoBehaviour
{
	public int depth;
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
	/// Measured from the text: 12 units a character, 24 a line.
	public int width { get { return text.Split('\n').Max(l => l.Length) * 12; } }
	public int height { get { return text.Split('\n').Length * 24; } }
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	private string mValue = string.Empty;
	/// Setting the value also sets its label's text.
	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? string.Empty;
			UILabel l = label ?? transform.Find("Label")?.gameObject.GetComponent<UILabel>();
			if (l != null) l.text = mValue;
		}
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string normalSprite;
}

public class UIProgressBar : MonoBehaviour
{
	public float value;
}

public class UIPanel : MonoBehaviour
{
	/// <summary>
	/// The view size is fixed at 1136 by 640 unless these fields are set, whereas NGUI's
	/// UIPanel.GetViewSize returns the clipping region's size or, for an unclipped panel, the
	/// screen size.
	/// </summary>
	public float width = 1136;
	public float height = 640;
	public Vector2 GetViewSize() { return new Vector2(width, height); }
	public Transform cachedTransform { get { return transform; } }
	public GameObject cachedGameObject { get { return gameObject; } }
}

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();
	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;
	public UIPanel panel { get { return GetComponent<UIPanel>(); } }
	public void ResetPosition() { transform.localPosition = Vector3.zero; }
}

/// Moves the panel toward its target a little every frame, faster with more strength.
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 p = Vector3.Lerp(transform.localPosition, target, 1 - (float)Math.Exp(-strength * Time.deltaTime));
		if (Vector2.Distance(p, target) < 1) { p = target; enabled = false; }
		transform.localPosition = p;
	}
}

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	private float mFactor;
	private bool mPlaying;

	public void PlayForward() { mPlaying = true; }
	public void ResetToBeginning() { mPlaying = false; mFactor = 0; Sample(0); }
	protected abstract void Sample(float factor);

	void Update()
	{
		if (!mPlaying) return;
		// Progress here is linear, with no delay, animation curve or loop style, unlike NGUI's
		// UITweener, which maps the factor through its curve and can loop or ping-pong.
		mFactor = duration <= 0 ? 1 : Math.Min(1, mFactor + Time.deltaTime / duration);
		Sample(mFactor);
		if (mFactor < 1) return;
		mPlaying = false;
		EventDelegate.Execute(onFinished);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenAlpha : UITweener
{
	public float from = 1;
	public float to = 1;
	public float value = 1;
	protected override void Sample(float f) { value = from + (to - from) * f; }
}

public static class NGUITools
{
	/// Builds the prefab under the parent.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		return Layout.Instantiate(prefab, parent.transform);
	}
}

public class UICamera : MonoBehaviour
{
	public static Camera mainCamera = new Camera();
}
