/*
 * Slides the free-spin panel up to y 75 while free spins remain and back to zero when none do,
 * keeping the count label current. Plays a sound when the count drops to zero, except in a start
 * notification.
 */
using TMPro;
using UnityEngine;

public class UIFreeSpinManager : MonoBehaviour
{
    private bool is_visible = false;
    public Transform panelFreeSpin;

    public UILabel labelFreeSpins;

    void Awake()
    {
        Player.onFreeSpinCountChanged += OnFreeSpinsCountChaged;
    }

    void OnFreeSpinsCountChaged(int count, bool start)
    {
        if (count == 0 && !start)
        {
            SoundManager.PlayFX("Scatter Out");
        }

        Show(count > 0);

        labelFreeSpins.text = count.ToString();
    }

    void Show(bool show)
    {
        is_visible = show;
        TweenPosition.Begin(this.panelFreeSpin.gameObject, 0.5f, is_visible ? new Vector3(0, 75) : Vector3.zero);
    }

    void OnDestroy()
    {
        Player.onFreeSpinCountChanged -= OnFreeSpinsCountChaged;
    }
}
