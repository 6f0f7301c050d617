/*
 * When a spin starts, reads every reel's result in advance; if at least two marks of the
 * mark_for_action type are coming, lengthens the rotation of the later reels. As each reel stops,
 * it plays a sound just before the lengthened reels and animates the marked sprites. When the
 * whole spin stops with more than two marks, every such sprite animates again. All state is
 * rebuilt on each spin event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIExtraAnimation : MonoBehaviour {
    public UISlotController slotController;
    public EExtraMarkType mark_for_action = EExtraMarkType.bonus;

    private bool canAnimate;
    private int marksCount = 0;
    private int minBarabanId = 0;
    /// <summary>
    /// One reel index per matching mark, so a reel holding two marks appears twice.
    /// </summary>
    private List<int> marksOnBarabans = new List<int>();

	// Use this for initialization
    void Start() {
        UIBaraban.OnBarababanStop += OnBarababanStop;
        UISlotController.OnSpinEvent += OnSpinEvent;
        UISlotController.OnStopEvent += OnStopEvent;
    }

    void OnSpinEvent()
    {
        canAnimate = false;
        marksCount = 0;
        marksOnBarabans = new List<int>();

        for (int i = 0; i < slotController.barabans.Length; i++)
        {
            var baraban = slotController.barabans[i];

            var marks = baraban.GetMarksResult();
            marks.ForEach((mark) =>
            {
                if (mark.markType == mark_for_action)
                {
                    marksCount++;
                    marksOnBarabans.Add(i);
                }
            });
        }

        canAnimate = marksCount >= 2;
        // if marks is in 2 or more barabans
        if (canAnimate)
        {
            marksOnBarabans.Sort();

            // get last in array
            minBarabanId = marksOnBarabans[marksOnBarabans.Count - 1];

            // if 3 or more marks, select position with third element
            if (marksOnBarabans.Count >= 3)
            {
                // With three or more marks, the third in sorted order is used; for example, reels
                // 0, 1 and 3 give 3, with no extra step.
                minBarabanId = marksOnBarabans[2];
            }

            // If that reel is the last one there is no later reel to lengthen, so nothing animates
            // during this spin.
            if (minBarabanId == (slotController.barabans.Length - 1))
            {
                canAnimate = false;
                return;
            }

            // when 2 baraban occurrence will start prolong rotation
            minBarabanId += marksCount == 2 ? 1 : 0;

            // start prolong rotation
            for (int i = 0; i < slotController.barabans.Length; i++)
            {
                if (i >= minBarabanId)
                {
                    // Every reel from minBarabanId to the end gets the same PrologRotation value.
                    slotController.barabans[i].PrologRotation(2.2f);
                }
            }
        }
    }

    private void OnBarababanStop(UIBaraban baraban)
    {
        // play fx when prolonged rotation
        if (canAnimate && (baraban.id == (minBarabanId - 1)))
        {
            SoundManager.PlayFX("bonus_rotation",true,1,0.6f);
        }

        // animate image
        if (canAnimate && marksOnBarabans.Contains(baraban.id))
        {
            var sprites = baraban.GetSpritesResult();
            foreach (var sprite in sprites)
            {
                if (sprite.markInfo.markType == mark_for_action)
                {
                    sprite.AnimateExtra();
                }
            }
        }
    }

    private void OnStopEvent()
    {
        // This check does not look at canAnimate, so a spin with three or more marks animates them
        // at the end even when the lengthening was skipped.
        if (marksCount > 2)
        {
            for (int i = 0; i < slotController.barabans.Length; i++)
            {
                var sprites = slotController.barabans[i].GetSpritesResult();
                foreach (var sprite in sprites)
                {
                    if (sprite.markInfo.markType == mark_for_action)
                    {
                        sprite.AnimateExtra();
                    }
                }
            }
        }
    }

    void OnDestroy()
    {
        UIBaraban.OnBarababanStop -= OnBarababanStop;
        UISlotController.OnSpinEvent -= OnSpinEvent;
        UISlotController.OnStopEvent -= OnStopEvent;
    }
}
