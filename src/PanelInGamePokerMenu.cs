/*
 * Poker table menu popup: each button handler passes its BUTTON_ constant to the optional callback
 * and then destroys the menu object, so one menu instance serves one choice. A click outside
 * destroys it without telling the callback.
 */
using UnityEngine;

public class PanelInGamePokerMenu : MonoBehaviour 
{
	public const int BUTTON_BACK = 1;
	public const int BUTTON_SETTTING = 2;
	public const int BUTTON_HOME = 3;
	public const int BUTTON_FEEDBACK = 4;
	public const int BUTTON_STANDUP = 5;
	public const int BUTTON_TUTORIAL = 6;
	
	public delegate void MenuPokerClickDelegate(int menuId);
	
	/// <summary>
	/// Set by whoever opens the menu; if it is left null, every button handler only closes the
	/// menu.
	/// </summary>
	public MenuPokerClickDelegate callback;
	
    public void OutsideClick(){
        Destroy(gameObject);
    }
    
    public void ButtonBackClick()
    {
    	if (callback != null){
    		callback.Invoke(BUTTON_BACK);
    	}
    	Destroy(gameObject);
    }
    
    public void ButtonSettingClick(){
    	if (callback != null){
    		callback.Invoke(BUTTON_SETTTING);
    	}
        Destroy(gameObject);
    }
    
    public void ButtonHomeClick(){
    	if (callback != null){
    		callback.Invoke(BUTTON_HOME);
    	}

        Destroy(gameObject);
    }
    
    public void ButtonFeedbackClick()
    {
    	if (callback != null){
    		callback.Invoke(BUTTON_FEEDBACK);
    	}
    	Destroy(gameObject);
    }
    
    public void ButtonStandupClick()
    {
    	if (callback != null){
    		callback.Invoke(BUTTON_STANDUP);
    	}
    	Destroy(gameObject);
    }
    
    public void ButtonTutorialClick()
    {
    	if (callback != null){
    		callback.Invoke(BUTTON_TUTORIAL);
    	}
    	Destroy(gameObject);
    }
}
