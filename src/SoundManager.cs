/*
 * Plays the current screen's background music and the named sound effects. The clips come from
 * ResourcesManager by name and play on AudioSources of one object that lives across screens and
 * is made when first needed. One channel holds the long effect, which loops until StopLongFX; the
 * other effects take a free source each. The music and sound switches are kept in PlayerPrefs and
 * both start on.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SoundManager
{
	const string KEY_MUSIC = "MUSIC";
	const string KEY_SOUND = "SOUND";

	static GameObject holder;
	static AudioSource music;
	static AudioSource long_fx;
	static List<AudioSource> effects = new List<AudioSource>();

	/// <summary>
	/// Fields, as properties would clash with set_enable_music and set_enable_sound; read from
	/// PlayerPrefs when the class is first used.
	/// </summary>
	public static bool enable_music = PlayerPrefs.GetInt(KEY_MUSIC, 1) == 1;

	public static bool enable_sound = PlayerPrefs.GetInt(KEY_SOUND, 1) == 1;

	public static void set_enable_music(bool enable)
	{
		enable_music = enable;
		PlayerPrefs.SetInt(KEY_MUSIC, enable ? 1 : 0);
		PlayerPrefs.Save();
		if (enable)
		{
			PlayBackgroundMusic();
		}
		else if (music != null)
		{
			music.Stop();
		}
	}

	public static void set_enable_sound(bool enable)
	{
		enable_sound = enable;
		PlayerPrefs.SetInt(KEY_SOUND, enable ? 1 : 0);
		PlayerPrefs.Save();
		if (!enable && holder != null)
		{
			StopLongFX();
			effects.ForEach(source => source.Stop());
		}
	}

	/// <summary>
	/// Plays the current screen's clip in a loop with its volume and pitch; a clip already playing
	/// goes on and only takes the new volume and pitch.
	/// </summary>
	public static void PlayBackgroundMusic()
	{
		ScreenBase screen = ScreenManager.instance != null ? ScreenManager.get_current_screen() : null;
		AudioClip clip = enable_music && screen != null ? LoadClip(screen.GetBackGroungClipName()) : null;
		if (clip == null)
		{
			return;
		}
		MakeHolder();
		music.volume = screen.GetBackGroungVolume();
		music.pitch = screen.GetBackGroungPitch();
		if (music.clip != clip || !music.isPlaying)
		{
			music.clip = clip;
			music.Play();
		}
	}

	public static void PlayFX(string name)
	{
		PlayFX(name, false, 1f, 1f);
	}

	/// <summary>
	/// A long effect replaces the one on the long channel and loops until StopLongFX or StopFX.
	/// </summary>
	public static void PlayFX(string name, bool loop, float volume, float pitch)
	{
		AudioClip clip = enable_sound ? LoadClip(name) : null;
		if (clip == null)
		{
			return;
		}
		MakeHolder();
		AudioSource source = loop ? long_fx : effects.Find(s => !s.isPlaying);
		if (source == null)
		{
			source = holder.AddComponent<AudioSource>();
			effects.Add(source);
		}
		source.clip = clip;
		source.loop = loop;
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
	}

	public static void StopFX(string name)
	{
		if (holder == null)
		{
			return;
		}
		foreach (AudioSource source in effects)
		{
			if (source.clip != null && source.clip.name == name)
			{
				source.Stop();
			}
		}
		if (long_fx.clip != null && long_fx.clip.name == name)
		{
			long_fx.Stop();
		}
	}

	public static void StopLongFX()
	{
		if (holder != null)
		{
			long_fx.Stop();
		}
	}

	static AudioClip LoadClip(string name)
	{
		return ResourcesManager.instance != null ? ResourcesManager.instance.LoadSound(name) : null;
	}

	static void MakeHolder()
	{
		if (holder != null)
		{
			return;
		}
		holder = new GameObject("SoundManager");
		Object.DontDestroyOnLoad(holder);
		music = holder.AddComponent<AudioSource>();
		music.loop = true;
		long_fx = holder.AddComponent<AudioSource>();
		effects.Clear();
	}
}
