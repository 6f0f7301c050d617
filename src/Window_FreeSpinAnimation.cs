/*
 * Plays the free-spin award sequence for the list of reel symbols passed to Init. Init turns the
 * symbol count into a spin count and starts one coroutine. That coroutine clones an empty child at
 * each symbol's position and scales the clones up. When each scale tween ends, OnEndScale attaches
 * a particle effect and flies the clone to target. The coroutine then credits the spins to
 * World.player, fades the particles, destroys the clones and hides the window. The clones are held
 * in the sprites list, which each later step walks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Window_FreeSpinAnimation : WindowBase
{
    public Material frame_material;
    public GameObject star_parcticales;
    public Transform target;
    /// <summary>
    /// Spins to add; it is set only for 3, 4 or 5 symbols, so any other count keeps its previous
    /// value, zero on a fresh instance.
    /// </summary>
    int freespinsCount;

    /// <summary>
    /// Clones made by CloneAndStartAnimation; ScaleToMinimum and HideSprites act on every entry.
    /// </summary>
    List<GameObject> sprites = new List<GameObject>();

    public override EGameWindow GetWindowType()
    {
        return EGameWindow.wnd_free_spin_animation;
    }

    public override void Init(object init_params)
    {
        // Anything other than a list of UIBarabanSprite closes the window at once.
        if(init_params == null || !(init_params is List<UIBarabanSprite>))
        {
            hide();
            return;
        }

        List<UIBarabanSprite> free_spin_symbols = (List<UIBarabanSprite>)init_params;

        // For example, five symbols give 16 free spins and three give 4.
        switch (free_spin_symbols.Count)
        {
            case 3:
                freespinsCount = 4;
                break;
            case 4:
                freespinsCount = 8;
                break;
            case 5:
                freespinsCount = 16;
                break;
        }

        StartCoroutine(GenerateSprites(free_spin_symbols));

        SoundManager.PlayFX("sfx_alchemy_game_over");
    }

    /// <summary>
    /// Timeline: clones appear at 0 s. The scale tween starts at 0.3 s and ends at 0.8 s, which
    /// fires OnEndScale and its 0.8 s flight. Spins are credited and the fade starts at 1.3 s, and
    /// the window hides at 1.7 s.
    /// </summary>
    IEnumerator GenerateSprites(List<UIBarabanSprite> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            CloneAndStartAnimation(i, list.Count, list[i]);
        }

        yield return new WaitForSeconds(0.3f);
        ScaleToMinimum();
        yield return new WaitForSeconds(1f);
        if (World.player != null)
        {
            World.player.set_free_spins_count(World.player.get_free_spins_count() + freespinsCount, false);
        }
        HideSprites();

        yield return new WaitForSeconds(0.4f);
        hide();

        yield return 0;
    }

    /// <summary>
    /// Null entries are skipped, so sprites can hold fewer clones than the list count. Each clone
    /// starts with no children; its only child is the particle instance added later in OnEndScale.
    /// </summary>
    void CloneAndStartAnimation(int index, int total, UIBarabanSprite sprite)
    {
        if (sprite == null)
        {
            return;
        }

        // Converts the symbol's world position into this window's local space so the clone appears
        // over the symbol.
        Vector3 startPosition = transform.InverseTransformPoint(sprite.transform.position);

        Vector3 finishPosition = GetFinishPosition1(index, total);

        GameObject clone = NGUITools.AddChild(gameObject);

        startPosition.z += 1;
        clone.transform.localPosition = startPosition;
        // Fades the clone in to full alpha over 0.2 s.
        TweenAlpha.Begin(clone.gameObject, 0.2f, 1);

        sprites.Add(clone);
    }
    void ScaleToMinimum()
    {
        foreach (var sprite in sprites)
        {
            var t = TweenScale.Begin(sprite.gameObject, 0.5f, new Vector3(40, 40, 1));
            // OnEndScale is found by name on this object, so renaming it stops the particles and
            // the flight without any error.
            t.eventReceiver = gameObject;
            t.callWhenFinished = "OnEndScale";
        }
    }
    /// <summary>
    /// Adds a label at depth int.MaxValue, above other widgets, with text such as "FREE SPINS: +8".
    /// It stretches the label over 0.3 s, then ShowEndHideLabel fades and destroys it after 1.5 s.
    /// </summary>
    void CreateAndShowLabel()
    {
        UILabel l = NGUITools.AddWidget<UILabel>(gameObject, int.MaxValue);
        l.trueTypeFont = World.GameFont;
        l.transform.localScale = Vector3.one;
        l.text = "FREE SPINS: +" + freespinsCount.ToString();

        TweenScale.Begin(l.gameObject, 0.3f, new Vector3(60, 80, 1));

        StartCoroutine(ShowEndHideLabel(l));
    }

    IEnumerator ShowEndHideLabel(UILabel label)
    {
        yield return new WaitForSeconds(1.5f);

        TweenAlpha.Begin(label.gameObject, 0.3f, 0);

        Destroy(label.gameObject, 0.3f);

        yield return 0;
    }

    /// <summary>
    /// Runs when a clone's scale tween ends. It parents a new particle instance to the clone at its
    /// origin with unit scale and moves the clone three units along negative z. It then tweens the
    /// clone to target's local position over 0.8 s.
    /// </summary>
    void OnEndScale(UITweener sender)
    {
        var parcticales = Instantiate(star_parcticales);
        var particlesTransform = parcticales.transform;
        particlesTransform.parent = sender.transform;
        particlesTransform.localScale = Vector3.one;
        particlesTransform.localPosition = Vector3.zero;

        var pos = sender.transform.localPosition;
        pos.z -= 3;
        sender.transform.localPosition = pos;

        TweenPosition.Begin(sender.gameObject, 0.8f, target.localPosition);
    }

    void HideSprites()
    {
        foreach (var sprite in sprites)
        {
            // Child 0 is the particle instance from OnEndScale; the clone itself is destroyed 0.8
            // s later, after the 0.4 s fade.
            TweenAlpha.Begin(sprite.transform.GetChild(0).gameObject, 0.4f, 0);
            Destroy(sprite, 0.8f);
        }
    }

    /// <summary>
    /// Spaces total slots 170 units apart, centred on x = 0; for total 3, indices 0 to 2 give x =
    /// -170, 0 and 170.
    /// </summary>
    Vector3 GetFinishPosition1(int index, int total)
    {
        float w = -(170f * total) / 2 + 170f / 2 +
                  170f * index;
        return new Vector3(w, 0, 0);
    }

    public override void OnBack()
    {
    }
}
