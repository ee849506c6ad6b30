/*
 * Settings popup with checkbox buttons for sound and vibration. Start reads both values from
 * CommonPreference and draws each box. CheckSound and CheckVib flip the cached flag, redraw the
 * box and save the new value at once. The toggles use the flags and objects set in Start, so Start
 * must run first.
 */
using UnityEngine;

public class PanelSetting : PopupBase 
{

    bool isCheckSound, isCheckVib, isCheckReceive;
    GameObject goSound, goVib, goReceive;

    void Start()
    {
        goSound = transform.Find("Box/CheckSound").gameObject;
        isCheckSound = CommonPreference.GetInstance().GetSoundSetting();
        if (isCheckSound)
        {
            // Both spriteName and the button's normalSprite are set, so the box keeps the chosen
            // image after hover or press states end.
            goSound.GetComponent<UISprite>().spriteName = "checkbox_on";
            goSound.GetComponent<UIButton>().normalSprite = "checkbox_on";
        }
        else
        {
            goSound.GetComponent<UISprite>().spriteName = "checkbox_off";
            goSound.GetComponent<UIButton>().normalSprite = "checkbox_off";
        }

        goVib = transform.Find("Box/CheckVib").gameObject;
        isCheckVib = CommonPreference.GetInstance().GetVibrationSetting();
        if (isCheckVib)
        {
            goVib.GetComponent<UISprite>().spriteName = "checkbox_on";
            goVib.GetComponent<UIButton>().normalSprite = "checkbox_on";
        }
        else
        {
            goVib.GetComponent<UISprite>().spriteName = "checkbox_off";
            goVib.GetComponent<UIButton>().normalSprite = "checkbox_off";
        }
    }
    
    public void CheckSound(){
    	// Toggles the value cached in Start; e.g. with sound on at open, one click draws
    	// checkbox_off and saves false.
    	isCheckSound = !isCheckSound;
    	if (isCheckSound){
            goSound.GetComponent<UISprite>().spriteName = "checkbox_on";
            goSound.GetComponent<UIButton>().normalSprite = "checkbox_on";
    	}else{
            goSound.GetComponent<UISprite>().spriteName = "checkbox_off";
            goSound.GetComponent<UIButton>().normalSprite = "checkbox_off";
    	}
        CommonPreference.GetInstance().SaveSoundSetting(isCheckSound);
    }
    
    public void CheckVib(){
		isCheckVib = !isCheckVib;
    	if (isCheckVib){
            goVib.GetComponent<UISprite>().spriteName = "checkbox_on";
            goVib.GetComponent<UIButton>().normalSprite = "checkbox_on";
    	}else{
            goVib.GetComponent<UISprite>().spriteName = "checkbox_off";
            goVib.GetComponent<UIButton>().normalSprite = "checkbox_off";
    	}
		 CommonPreference.GetInstance().SaveVibrationSetting(isCheckVib);
    }
    
    public void ToggleSoundChangeValue(){
    }

    public void ToggleVibrationChangeValue(){
    }
    
    public void ButtonCloseClick()
    {
        ClosePopup();
    }

    /// <summary>
    /// A click outside closes the popup the same way as the close button.
    /// </summary>
    public void clickOut()
    {
        ClosePopup();
    }
}
