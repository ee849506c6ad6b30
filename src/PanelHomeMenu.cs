using UnityEngine;

/// <summary>
/// The lobby's menu: each button reports its id to the callback, if one is set, before the menu
/// destroys itself; an outside click closes it with no callback.
/// </summary>
public class PanelHomeMenu : MonoBehaviour
{
	public const int BUTTON_FACEBOOK = 1;
	public const int BUTTON_HELP = 2;
	public const int BUTTON_FEEDBACK = 3;
	public const int BUTTON_MISSION = 4;
	public const int BUTTON_LOGOUT = 5;
	public const int BUTTON_SETTING = 6;
	public const int BUTTON_SUPPORT = 7;
	public const int BUTTON_GIFT = 8;

	public delegate void MenuHomeClickDelegate(int menuId);

	public MenuHomeClickDelegate callback;

	public void OutsideClick() { Destroy(gameObject); }
	public void ButtonFacebookClick() { MenuClick(BUTTON_FACEBOOK); }
	public void ButtonHelpClick() { MenuClick(BUTTON_HELP); }
	public void ButtonFeedbackClick() { MenuClick(BUTTON_FEEDBACK); }
	public void ButtonMissionClick() { MenuClick(BUTTON_MISSION); }
	public void ButtonLogoutClick() { MenuClick(BUTTON_LOGOUT); }
	public void ButtonSettingClick() { MenuClick(BUTTON_SETTING); }
	public void ButtonSupportClick() { MenuClick(BUTTON_SUPPORT); }
	public void ButtonGiftClick() { MenuClick(BUTTON_GIFT); }

	private void MenuClick(int menuId)
	{
		if (callback != null) {
			callback.Invoke(menuId);
		}
		Destroy(gameObject);
	}
}
