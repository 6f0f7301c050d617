/*
 * Scrolls the attached NGUI scroll view by a fixed step right or left on button calls.
 */
using UnityEngine;

public class OtherGamesScroller : MonoBehaviour
{
	private UIScrollView scrollView;

	private void Start()
	{
		scrollView = GetComponent<UIScrollView>();
	}

	public void moveRight()
	{
		scrollView.Scroll(8.4f);
	}

	public void moveLeft()
	{
		scrollView.Scroll(-8.4f);
	}
}
