/*
 * Profile completion popup. The male and female buttons store 1 or 2 in mGender and in
 * BemContext's tmpGender, and scale the chosen icon to 1.2 and the other to 1. ButtonUpdateClick
 * validates the screen name, shows a loading box and sends both values with session.UpdateGender.
 */
using UnityEngine;

public class PanelSelectGender : PopupBase {
	
	public int mGender;
	public string mScreenname = BemContext.GetInstance().mInfo.screenname;
	public GameObject goMale;
	public GameObject goFemale;

     
    public void ButtonCloseClick()
        {ClosePopup();}

    public void ButtonMaleClick()
    { 
        BemContext.GetInstance().mInfo.tmpGender = 1; 
        mGender = 1;

        goFemale.transform.localScale =  new Vector2(1f,1f);
        goMale.transform.localScale =  new Vector2(1.2f,1.2f);


    }

    public void ButtonFemaleClick()
    { 
        BemContext.GetInstance().mInfo.tmpGender = 2; 
        mGender = 2;

        goMale.transform.localScale =  new Vector2(1f,1f);
        goFemale.transform.localScale =  new Vector2(1.2f,1.2f);


    }
	
	public void ButtonUpdateClick()
	{	
        string screename = GameObject.Find("TextInput/Label").GetComponent<UILabel>().text.Trim();
        BaseScene  scene = GameObject.Find("UI Root").GetComponent<BaseScene>();
        Debug.Log("ButtonUpdateClick="+screename);


        // Checks run in order: a gender is chosen, the name has at least 6 characters, the name
        // has no spaces. "abcde" fails on length and "abc def" on the space check. Only the first
        // failure is shown.
        if(mGender == 0)
        {
            scene.ShowToastMessage("Chưa lựa chọn giới tính!");
            return;
        }
		else if(screename.Length < 6)
		{
			scene.ShowToastMessage("Độ dài tên hiển thị phải hơn 6 kí tự!");
            return;
		}
		else if(screename.Contains(" "))
		{
			scene.ShowToastMessage("Tên hiển thị chưa đúng!");
            return;
		}
        else
        {
            scene.ShowLoadingBox();
            // tmpScreename keeps the requested name in BemContext next to tmpGender.
            BemContext.GetInstance().mInfo.tmpScreename = screename;
            BemContext.GetInstance().session.UpdateGender(mGender, screename);
        }    
	}
}
