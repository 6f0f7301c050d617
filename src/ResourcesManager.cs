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
		GameObject obj = null;
		foreach(GameObject go in prefabs)
		{
			obj = go;
			if (obj.name == name)
			{
				break;
			}
		}
		return obj != null && obj.name == name ? obj : null;
	}
	
	
	public AudioClip LoadSound(string name)
	{
		if (sounds == null)
		{
			return null;
		}
		AudioClip obj = null;
		foreach(AudioClip go in sounds)
		{
			obj = go;
			if (obj.name == name)
			{
				break;
			}
		}
		return obj != null && obj.name == name ? obj : null;
	}
	
}
