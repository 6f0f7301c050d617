/*
 * Singleton that loads every audio clip and prefab under the Resources "Bundles" folders into
 * arrays and raises OnResourcesLoaded when done. LoadPrefab and LoadSound then look items up by
 * name.
 */
using UnityEngine;

public class ResourcesManager : MonoBehaviour 
{
	public static ResourcesManager instance;

	AssetBundle bundle;
	public GameObject[] prefabs;
	public AudioClip[] sounds;
	public static System.Action OnResourcesLoaded;

	void Awake()
	{
		instance = this;
	}

	public void StartLoad()
	{
		LoadBundle();
	}

	void LoadBundle()
	{
		sounds = Resources.LoadAll<AudioClip> ("Bundles/Music");
		prefabs = Resources.LoadAll<GameObject> ("Bundles/prefabs");
		if (OnResourcesLoaded != null) OnResourcesLoaded ();
	}
		
	
	public GameObject LoadPrefab(string name)
	{
		if (prefabs == null)
		{
			return null;
		}
		GameObject prefab = null;
		foreach(GameObject go in prefabs)
		{
			prefab = go;
			if (prefab.name == name)
			{
				break;
			}
		}
		// When nothing matches, the loop leaves prefab at the last element, so the name is checked
		// again. Null is returned if there is no match, or if StartLoad has not run.
		return prefab != null && prefab.name == name ? prefab : null;
	}
	
	
	public AudioClip LoadSound(string name)
	{
		if (sounds == null)
		{
			return null;
		}
		AudioClip clip = null;
		foreach(AudioClip go in sounds)
		{
			clip = go;
			if (clip.name == name)
			{
				break;
			}
		}
		return clip != null && clip.name == name ? clip : null;
	}
	
}
