/*
 * Base screen that, on Start, plays background music and reports its screen type to ScreenManager.
 * Subclasses override the type, the music settings and the back handling.
 */
using UnityEngine;

public class ScreenBase : MonoBehaviour
{
	public virtual EScreen GetScreenType(){ return EScreen.invalid;}
	public virtual void Init(object init_params){}

	public virtual string GetBackGroungClipName(){return "game_music";}
	public virtual float GetBackGroungVolume(){return 1.0f;}
	public virtual float GetBackGroungPitch(){return 1.0f;}

	public virtual void Start()
	{
		SoundManager.PlayBackgroundMusic();
		ScreenManager.ScreenIsLoaded( GetScreenType() );
	}


	public virtual void OnBack(){}
	public virtual bool CanCloseScreen(){ return true;}
}
