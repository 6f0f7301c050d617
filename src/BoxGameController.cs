/*
 * Runs a pick-a-box bonus round. On wake it gives each box one of six bonuses, scaled from the
 * player's last bet and shuffled. It also starts loading the closed box texture; that texture's
 * callback fades the boxes in and then requests the opened texture. When a box reports it was
 * opened, every collider is disabled and a tween's finish callback hides the parent window. On
 * destroy, the materials are detached and the loaded textures unloaded.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;

[Obfuscation(Exclude = true)]
public class BoxGameController : MonoBehaviour {

    /// <summary>
    /// Экземпляры коробок
    /// </summary>
    public BoxItemController[] boxes;

    private Material opened_material;
    private Material closed_material;

    /// <summary>
    /// Родительское окно
    /// </summary>
    public WindowBase window;


    public Transform bonus_obj;

    private void Awake()
    {
        opened_material = new Material(Shader.Find("Unlit/Transparent Colored"));
        closed_material = new Material(Shader.Find("Unlit/Transparent Colored"));

        ResourcesDownloader.Download("game_box_1", EResourceType.texture, OnLoadClosedTexture);
        bonus_obj.gameObject.SetActive(false);
        
        // Bonuses are dealt before either texture arrives.
        GenerateBonuses();
    }

    void OnLoadClosedTexture(object sender, EventArgs e)
    {
        // The downloader hands over the loaded texture as the sender.
        closed_material.mainTexture = (Texture2D)sender;

        for (int i = 0; i < boxes.Length;i++)
        {
            boxes[i].texture_close_box.material = closed_material;
            boxes[i].texture_close_box.alpha = 0f;
            TweenAlpha.Begin(boxes[i].texture_close_box.gameObject, 1f, 1f);
        }

        // Requested from this callback, so the opened texture always loads after the closed one.
        ResourcesDownloader.Download("game_box_2", EResourceType.texture, OnLoadOpenedTexture);
    }


    void OnLoadOpenedTexture(object sender, EventArgs e)
    {
        opened_material.mainTexture = (Texture2D)sender;

        for (int i = 0; i < boxes.Length; i++)
        {
            boxes[i].texture_open_box.material = opened_material;
            boxes[i].texture_open_box.alpha = 0f;
        }  
    }

    [Obfuscation(Exclude = true)]
    public void OnClickBox(BoxItemController box)
    {
        // OnEndTweenClick is called by name on this object when the tween ends.
        TweenValue tween_value = TweenValue.Begin(gameObject, 3, 10);
        tween_value.eventReceiver = gameObject;
        tween_value.callWhenFinished = "OnEndTweenClick";

        for (int i = 0; i < boxes.Length;i++)
        {
            boxes[i].box_collider.enabled = false;
        }
    }

    private void GenerateBonuses()
    {
        // Example: a last bet of 2 on 10 lines gives a base of 20, so the coin boxes hold 80, 160
        // and 240.
        float coins_base = World.player.get_last_bet() * World.player.get_last_bet_lines();

        // Integer Random.Range excludes its upper bound, so wild and scatter get 10 to 50 and gems
        // get 5 to 15.
        List<BoxBonus> bonuses = new List<BoxBonus>(){
            new BoxBonus(EBonusType.coins,coins_base * 4),
            new BoxBonus(EBonusType.coins,coins_base * 8),
            new BoxBonus(EBonusType.coins,coins_base * 12),
            new BoxBonus(EBonusType.wild,UnityEngine.Random.Range(10,51)),
            new BoxBonus(EBonusType.scatter,UnityEngine.Random.Range(10,51)),
            new BoxBonus(EBonusType.gems,UnityEngine.Random.Range(5,16)),
        };

        bonuses = Randomize(bonuses);

        // Only six bonuses exist, so more than six boxes would make bonuses[i] throw.
        for (int i = 0; i < boxes.Length; i++)
        {
            boxes[i].Init(bonuses[i]);
        }
    }

    /// <summary>
    /// Перемешать список бонусов
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="list"></param>
    /// <returns></returns>
    private List<T> Randomize<T>(List<T> list)
    {
        // Draws items from random indices into a new list, leaving the input list empty.
        List<T> src = new List<T>();

        while (list.Count > 0)
        {
            int index = UnityEngine.Random.Range(0,list.Count);
            src.Add(list[index]);
            list.RemoveAt(index);
        }

        return src;
    }

    [Obfuscation(Exclude = true)]
    void OnEndTweenClick ()
    {
        window.hide();
    }

    void OnDestroy()
    {
        for (int i = 0; i < boxes.Length; i++)
        {
            boxes[i].texture_open_box.material = null;
            boxes[i].texture_close_box.material = null;
        }

        // A texture is unloaded by name only if its download finished; the materials were detached
        // from the boxes first.
        if (opened_material.mainTexture != null)
            ResourcesDownloader.Unload(opened_material.mainTexture.name, EResourceType.texture);
        if (closed_material.mainTexture != null)
            ResourcesDownloader.Unload(closed_material.mainTexture.name, EResourceType.texture);

        opened_material = null;
        closed_material = null;

    }
}
