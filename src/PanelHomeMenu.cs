/*
 * Every button handler has the same shape: invoke the callback with its constant, then destroy the
 * panel. The callback therefore runs while the menu still exists and can open another popup
 * without it being destroyed here. A new button needs a new constant and a handler of the same
 * shape.
 */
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

	/// <summary>
	/// Receives one of the BUTTON_ constants.
	/// </summary>
	public delegate void MenuHomeClickDelegate(int menuId);

	public MenuHomeClickDelegate callback;

	public void OutsideClick()
	{
		Destroy(gameObject);
	}

	public void ButtonFacebookClick()
	{
		if (callback != null) {
			callback.Invoke(BUTTON_FACEBOOK);
		}
		Destroy(gameObject);
	}

	public void ButtonHelpClick()
	{
		if (callback != null) {
			callback.Invoke(BUTTON_HELP);
		}
		Destroy(gameObject);
	}

	public void ButtonFeedbackClick()
	{
		if (callback != null) {
			callback.Invoke(BUTTON_FEEDBACK);
		}
		Destroy(gameObject);
	}

	public void ButtonMissionClick()
	{
		if (callback != null) {
			callback.Invoke(BUTTON_MISSION);
		}
		Destroy(gameObject);
	}

	public void ButtonLogoutClick()
	{
		if (callback != null) {
			callback.Invoke(BUTTON_LOGOUT);
		}
		Destroy(gameObject);
	}

	public void ButtonSettingClick()
	{
		if (callback != null) {
			callback.Invoke(BUTTON_SETTING);
		}
		Destroy(gameObject);
	}

	public void ButtonSupportClick()
	{
		if (callback != null) {
			callback.Invoke(BUTTON_SUPPORT);
		}
		Destroy(gameObject);
	}

	public void ButtonGiftClick()
	{
		if (callback != null) {
			callback.Invoke(BUTTON_GIFT);
		}
		Destroy(gameObject);
	}
}
