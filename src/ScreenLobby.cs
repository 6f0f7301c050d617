/*
 * Lobby screen that may show an interstitial on entry, disables the wheel and scratch card buttons
 * once pressed, and quits on back.
 */
using UnityEngine;

public class ScreenLobby : ScreenBase
{
	/// <summary>
	/// This is static, so it survives reloading the lobby; the first entry skips the ad unless
	/// interstitialOnOpen is set.
	/// </summary>
	static bool firstEnter = true;

	public override EScreen GetScreenType()
	{
	return EScreen.lobby;
	}

	public override void Start()
	{

		base.Start();

		if (!firstEnter || AdsManager.interstitialOnOpen) {
			// With lobbyInterstitialChance at 30, rolls 0–29 show an ad. A lobbyInterstitial of 2
			// picks video, and any other value picks static.
			if (!(World.GetBool ("disable ads")) && UnityEngine.Random.Range (0, 100) < AdsManager.lobbyInterstitialChance) {
				if (AdsManager.lobbyInterstitial == 2) {
					AdsManager.ShowVideo (); } else {
					AdsManager.ShowStatic ();
				}
			}
		}
		firstEnter = false;

	}

	public void on_button_play()
	{
		ScreenManager.load_screen (EScreen.slots);
	}

	public void on_button_wheel(UIButton button)
	{
		button.GetComponent<BoxCollider>().enabled = false;
		button.SetState(UIButtonColor.State.Disabled, true);
		World.SetBool ("WHEEL", false);
	}

	public void on_button_scratch_cards(UIButton button)
	{
		button.GetComponent<BoxCollider>().enabled = false;
		button.SetState(UIButtonColor.State.Disabled, true);
		World.SetBool ("SCRATCH CARDS", false);
		TweenScale ts = button.gameObject.GetComponent<TweenScale>();
		if (ts != null)
			Destroy(ts);
		button.transform.localScale = Vector3.one;
	}

	public override void OnBack()
	{
		NotificationUtils.StartNotification();
		Application.Quit();
	}
	
	public override string GetBackGroungClipName()
	{
		return "intro";
	}
	
	public override float GetBackGroungVolume()
	{
		return 1.0f;
	}
	
	public override float GetBackGroungPitch()
	{
		return 1.0f;
	}
}
