/*
 * Holds the click delegate that ButtonBaseScript invokes with the clicked button's GameObject.
 */
using UnityEngine;

public class ButtonBaseCallback
{
	public delegate void ButtonBaseClickDelegate(GameObject go);	
	public ButtonBaseClickDelegate callbackClick;
	
	public ButtonBaseCallback(ButtonBaseClickDelegate callback)
	{
		callbackClick = callback;
	}
}
