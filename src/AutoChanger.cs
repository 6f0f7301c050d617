/*
 * Base component whose BuildAtlas does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class AutoChanger : MonoBehaviour
{
	private Vector2[] imagePlacePoints;
	[SerializeField]
	private string folderName;

	public virtual void BuildAtlas ()
	{

	}

}
