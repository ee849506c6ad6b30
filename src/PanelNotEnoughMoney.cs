/*
 * Message popup. SetMessage sets the label text and activates goGirl1, goGirl2 or goGirl3 for type
 * 2, 1 or 0; any other type shows none.
 */
using UnityEngine;

public class PanelNotEnoughMoney : PopupBase {
	
	public GameObject goGirl1;
	public GameObject goGirl2;
	public GameObject goGirl3;
	public GameObject goContent;
	
	void Start () {
		
	}
	
	public void SetMessage(string mess, int type)
	{
		goContent.GetComponent<UILabel>().text = mess;
		if (type == 2)
			goGirl1.SetActive(true);
		else if(type == 1)
			goGirl2.SetActive(true);
		else if(type == 0)
			goGirl3.SetActive(true);
	}
	
	void Update () {
	
	}
}
