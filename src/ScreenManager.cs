/*
 * Persistent singleton that keeps one screen prefab at a time under anchor and routes the Escape
 * key. load_screen destroys the current instance and instantiates the prefab whose name equals the
 * EScreen value, taken from ResourcesManager. It then hands the optional parameter to the new
 * ScreenBase's Init. ScreenIsLoaded lets other code announce a finished load to OnScreenIsLoaded
 * subscribers.
 */
using UnityEngine;

using System.Reflection;

[Obfuscation(Exclude = true)]
public class ScreenManager : MonoBehaviour
{
	public delegate void EventScreen(EScreen screen);

	public static event EventScreen OnScreenIsLoaded;

	public static ScreenManager instance = null;

	private GameObject current_prefab;
	private ScreenBase current_screen;
	public Transform anchor;
	public UIRoot root;

	internal static void ScreenIsLoaded(EScreen screen)
	{
		if (OnScreenIsLoaded != null)
		{
			OnScreenIsLoaded(screen);
		}
	}

	private void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public static UIRoot get_root()
	{
		return instance.root;
	}

	public static ScreenBase get_current_screen()
	{
		return instance.current_screen;
	}

	public static GameObject get_current_screen_object()
	{
		return instance.current_prefab;
	}

	public static void load_screen(EScreen screen, bool with_confirm)
	{
		load_screen(screen, null, with_confirm);
	}

	public static void load_screen(EScreen screen)
	{
		load_screen(screen, null, false);
	}

	public static void load_screen(EScreen screen, object parametr, bool with_confirm = false)
	{
		// Requesting the screen already shown does nothing. With with_confirm set, the current
		// screen can veto the change through CanCloseScreen.
		if (instance.current_screen == null || instance.current_screen.GetScreenType() != screen)
		{
			if (with_confirm && instance.current_screen != null && !instance.current_screen.CanCloseScreen())
			{
				return;
			}
			Transition.Set(true);
			Destroy(instance.current_prefab);
			// Requires ResourcesManager to have loaded its prefabs; a missing prefab name leaves
			// Instantiate with null.
			GameObject prefab = ResourcesManager.instance.LoadPrefab(screen.ToString());
			instance.current_prefab = Instantiate<GameObject>(prefab);
			instance.current_prefab.name = screen.ToString();
			instance.current_prefab.transform.parent = instance.anchor;
			instance.current_prefab.transform.localScale = Vector3.one;
			instance.current_prefab.transform.localPosition = Vector3.zero;
			instance.current_screen = instance.current_prefab.GetComponent<ScreenBase>();
			if (instance.current_screen != null)
			{
				instance.current_screen.Init(parametr);
			}
			NotificationUtils.RemoveNotification();
		}
	}

	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape) && !Transition.isActive() && null != current_screen)
		{	
			// Open windows handle Back first. The screen's OnBack runs only when no window is open
			// and no transition is active.
			if (WindowManager.count_window_in_list() > 0)
			{
				WindowManager.press_back();
			} else
			{
				current_screen.OnBack();
			}		
		}
	}
}
