/*
 * Drives one box. Init stores its bonus, finds the label, sprite and text mesh under wonObject,
 * fills them and hides the prize at tiny scale. A click disables every collider and plays the
 * closing animation. When that animation ends, the box swaps to its opened texture, notifies the
 * parent, reveals the prize and credits it to the player. ShowBonus(false) shows a prize without
 * the win effects, and a box that already won ignores it.
 */
using UnityEngine;
using System.Reflection;

[Obfuscation(Exclude = true)]
public class BoxItemController : MonoBehaviour {

    public UITexture texture_close_box;
    public UITexture texture_open_box;
    public BoxCollider box_collider;

    public Window_GameBox parent_controller;

    private BoxBonus bonus;
    public Transform wonObject;
    private UILabel wonLabel;
    private UISprite wonSprite;
    private TMPro.TextMeshPro wonTextMesh;
    private bool this_win = false;

    /// <summary>
    /// Must run before any click or ShowBonus call, because the cached components are assigned
    /// here; the lookups precede FillBonus, which writes into them.
    /// </summary>
    public void Init(BoxBonus bonus)
    {
        this.bonus = bonus;

        wonLabel = wonObject.GetComponentInChildren<UILabel>();
        wonSprite = wonObject.GetComponentInChildren<UISprite>();

        wonTextMesh = wonObject.GetComponentInChildren<TMPro.TextMeshPro>();

        FillBonus();

        wonLabel.alpha = 0f;
        wonSprite.alpha = 0f;

        wonTextMesh.color = new Color(wonTextMesh.color.r,wonTextMesh.color.g,wonTextMesh.color.b,0f);

        // The prize starts at 1% size; ShowBonus scales it up.
        wonObject.transform.localScale = new Vector3(0.01f,0.01f,1);
    }

    /// <summary>
    /// Обработка нажатия на содержимое коробки
    /// </summary>
    [Obfuscation(Exclude = true)]
    void OnClick()
    {
        foreach (BoxItemController box in parent_controller.boxes)
            box.box_collider.enabled = false;
        SoundManager.PlayFX("bonus_box_click");
        // AfterShowAnim is called by name on this object when the closing animation finishes.
        ActiveAnimation active_anim = ActiveAnimation.Play(texture_close_box.GetComponent<Animation>(),AnimationOrTween.Direction.Forward);
        active_anim.eventReceiver = gameObject;
        active_anim.callWhenFinished = "AfterShowAnim";
    }

    /// <summary>
    /// Анимация после раскрытия коробки
    /// </summary>
    void AfterShowAnim()
    {
        texture_close_box.alpha = 0;
        texture_open_box.alpha = 1;
        ActiveAnimation.Play(texture_open_box.GetComponent<Animation>(), AnimationOrTween.Direction.Forward);
        parent_controller.OnClickBox(this);
        // ShowBonus runs before this_win is set, so its guard lets the win through; later
        // ShowBonus calls on this box return early.
        ShowBonus(true);
        AddBonus();
        this_win = true;
    }

    internal void ShowBonus(bool win)
    {
        if(this_win)
            return;

        if(win)
            {
            // Fades the prize in over half a second while growing it to 1.6 scale and moving it to
            // y 60.
            wonSprite.MakePixelPerfect();
            TweenAlpha.Begin(wonLabel.gameObject,0.5f,1f);
            TweenAlpha.Begin(wonSprite.gameObject,0.5f,1f);

            TweenAlpha.Begin(wonTextMesh.gameObject,0.5f,1f);

            TweenScale.Begin(wonObject.gameObject, 0.5f, new Vector3(1.6f, 1.6f, 1));
            TweenPosition.Begin(wonObject.gameObject,0.5f,new Vector3(0f,60,-4));

            SoundManager.PlayFX("sfx_alchemy_game_over");
            }
        else
            {
            // Boxes that did not win show their prize at once, at normal scale, placed higher at y
            // 100.
            wonLabel.alpha = 1f;
            wonSprite.alpha = 1f;

            // Color.white also restores the alpha that Init set to zero.
            wonTextMesh.color = Color.white;
            wonSprite.MakePixelPerfect();

            TweenScale.Begin(wonObject.gameObject, 0.5f, new Vector3(1f, 1f, 1));
            TweenPosition.Begin(wonObject.gameObject,0.5f,new Vector3(0f,100,-4));
            }

    }

    private void FillBonus()
    {
        switch (this.bonus.bonus_type)
        {
            case EBonusType.coins:
            // count is a float, so a coin amount of 80 prints as "+ 80".
            wonLabel.text = "+ " + bonus.count;
            wonSprite.spriteName = "coins";
            wonSprite.MakePixelPerfect();
            break;

            // Wild and scatter hide the sprite and show a letter in the text mesh instead.
            case EBonusType.wild:
            wonLabel.text = "+ " + bonus.count;
            wonTextMesh.text ="W";
            wonSprite.gameObject.SetActive(false);
            break;

            case EBonusType.scatter:
            wonLabel.text = "+ " + bonus.count;
            wonSprite.gameObject.SetActive(false);
            wonTextMesh.text = "S";
            break;

            case EBonusType.gems:
            wonLabel.text = "+ " + bonus.count;
            wonSprite.spriteName = "jewel";
            wonSprite.MakePixelPerfect();
            break;
        }
    }

    private void AddBonus()
    {
        switch (this.bonus.bonus_type)
        {
            case EBonusType.coins:
            // Coins keep the float amount; the other types are cast to int, which loses nothing
            // because their counts come from integer ranges.
            World.player.update_monets(this.bonus.count);
            break;

            case EBonusType.wild:
            World.player.update_extra_wild_count((int)this.bonus.count);
            break;

            case EBonusType.scatter:
            World.player.update_extra_scatter_count((int)this.bonus.count);
            break;

            case EBonusType.gems:
            World.player.update_crystals_count((int)this.bonus.count);
            break;
        }
    }
}
