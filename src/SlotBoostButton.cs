/*
 * Controls the boost purchase button, which stays disabled while the player's boost counter is
 * above zero; it tracks Player.onBoostChanged until destroyed. showBoost slides the button up 350
 * units, limits UI camera input to the Boost layer and reveals the option panel, and hideBoost
 * reverses this. on_boost either buys a boost with crystals or opens wnd_add_found, then hides the
 * panel in both cases.
 */
using UnityEngine;
using System.Collections.Generic;


public class SlotBoostButton : MonoBehaviour {
	
	public GameObject hideButton;
	UIButton button;

	public BoxCollider m_collider;

	bool canHidePanel = false; 

	public GameObject contentLabel;
	
	private UICamera cam;

	public GameObject[] boostButtons; 
	
	void Awake () {
		button = GetComponent<UIButton>();
		Player.onBoostChanged += OnBoostCountChanged;
		if (World.player.get_boost_counter() > 0)
		{
			SetButtonEnable(false);
		}
		
		// Caches the current UI camera so its event mask can be narrowed in showBoost and restored
		// in hideBoost.
		cam = UICamera.currentCamera.GetComponent<UICamera>();
	}
	void OnBoostCountChanged()
	{
		if (World.player.get_boost_counter() > 0)
		{
			SetButtonEnable(false);
		}
		else
		{
			SetButtonEnable(true);
		}
	}

	void SetButtonEnable(bool _enable)
	{
		m_collider.enabled = _enable;
		button.SetState(_enable? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
	}
	public void showBoost () {
		m_collider.enabled = false;
		cam.eventReceiverMask = LayerMask.GetMask("Boost");
		foreach (GameObject baton in boostButtons)
		{
			baton.layer = 10;
		}
		TweenPosition.Begin(gameObject, 0.5f, transform.localPosition + new Vector3(0,350)).onFinished = new List<EventDelegate>{new EventDelegate(() => {					
			onShowBoost();return;})
		};
	}
	
	void onShowBoost () {
        TweenAlpha.Begin(contentLabel, 0.2f, 1);
        
		hideButton.transform.parent.gameObject.SetActive(true);

    }
	public void hideBoost () {
		cam.eventReceiverMask = LayerMask.GetMask("Default", "UI", "Boost");
        TweenAlpha.Begin(contentLabel, 0.2f, 0);
        
		TweenPosition.Begin(gameObject, 0.5f, transform.localPosition - new Vector3(0,350)).onFinished = new List<EventDelegate>{new EventDelegate(() => {					
			onHideBoost();return;})
		};;
	}
	
	void onHideBoost () {
        Destroy(contentLabel.GetComponent<TweenAlpha>());
		// The collider is re-enabled only if a boost has not disabled the button in the meantime.
		if (button.state != UIButtonColor.State.Disabled)
		{
			m_collider.enabled = true;
		}
		hideButton.transform.parent.gameObject.SetActive(false);
	}
	
	public void on_boost(string counter) {
		// The counter string is both the price and the boost count. With "5" and 7 crystals, 5 are
		// spent, leaving 2, and the boost counter is set to 5. With 3 crystals, the window opens
		// instead.
		if (World.player.get_crystals_count()< int.Parse(counter)) {
			WindowManager.show_window(EGameWindow.wnd_add_found, "Crystals");
        }
        else {
			AddBoost(int.Parse(counter));
        }
        hideBoost();
	} 
	
	private void AddBoost(int counter) {
		World.player.update_crystals_count(-counter);
		World.player.set_boost_counter(counter);
    }
    
    void OnDestroy()
    {
    	Player.onBoostChanged -= OnBoostCountChanged;
    }
	
}
