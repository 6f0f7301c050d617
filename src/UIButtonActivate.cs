/*
 * On click, sets target active or inactive according to state, if a target is assigned.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	private void OnClick()
	{
		if (this.target != null)
		{
			NGUITools.SetActive(this.target, this.state);
		}
	}

	public GameObject target;

	public bool state = true;
}
