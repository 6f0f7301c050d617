/*
 * Runs a pick-a-box bonus. InitGame builds six prizes, shuffles them into the boxes and fades the
 * closed boxes in. The first click disables every box collider. A coroutine then reveals all boxes
 * after 1 s and hides the window 3 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Window_GameBox : WindowBase {
    public BoxItemController[] boxes;

    public override EGameWindow GetWindowType()
    {
        return EGameWindow.wnd_bonus_game_box;
    }

    internal override bool CanShowBanner()
    {
        return true;
    }

    public override void Init(object init_params)
    {
        InitGame();
    }


    void InitGame()
    {
        GenerateBonuses();
        for (int i = 0; i < boxes.Length; i++)
        {
            // Both textures start almost invisible, and only the closed box is faded to full alpha
            // over 1 s.
            boxes[i].texture_close_box.alpha = 0.01f;
            boxes[i].texture_open_box.alpha = 0.01f;

            TweenAlpha.Begin(boxes[i].texture_close_box.gameObject, 1f, 1f);
        }
    }

    /// <summary>
    /// The clicked box argument is not read here; disabling all colliders makes the first click the
    /// only one that counts.
    /// </summary>
    public void OnClickBox(BoxItemController box)
    {
        for (int i = 0; i < boxes.Length; i++)
        {
            boxes[i].box_collider.enabled = false;
        }
        StartCoroutine(WaitAndShowOthers());
    }

    IEnumerator WaitAndShowOthers()
    {
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < boxes.Length; i++)
        {
            boxes[i].ShowBonus(false);
        }

        yield return new WaitForSeconds(3f);
        hide();
        yield return 0;
    }


    /// <summary>
    /// The base is last bet times lines, e.g. 10 × 20 = 200 gives coin prizes of 800, 1600 and
    /// 2400. Random.Range with ints excludes its upper bound, so wilds and scatters get 10 to 50
    /// and gems get 5 to 15.
    /// </summary>
    void GenerateBonuses()
    {
        float win_amount = World.player.get_last_bet() * World.player.get_last_bet_lines();
        List<BoxBonus> all_bonuses = new List<BoxBonus>();

        all_bonuses.Add(new BoxBonus(EBonusType.coins, win_amount * 4));
        all_bonuses.Add(new BoxBonus(EBonusType.coins, win_amount * 8));
        all_bonuses.Add(new BoxBonus(EBonusType.coins, win_amount * 12));
        all_bonuses.Add(new BoxBonus(EBonusType.wild, Random.Range(10, 51)));
        all_bonuses.Add(new BoxBonus(EBonusType.scatter, Random.Range(10, 51)));
        all_bonuses.Add(new BoxBonus(EBonusType.gems, Random.Range(5, 16)));

        all_bonuses = Randomize(all_bonuses);

        // Each box takes the prize at its own index, so there can be at most six boxes.
        for (int i = 0; i < boxes.Length; i++)
        {
            boxes[i].Init(all_bonuses[i]);
        }
    }

    /// <summary>
    /// Draws entries at random without replacement into a new list, which makes every order equally
    /// likely and leaves the input list empty.
    /// </summary>
    List<BoxBonus> Randomize(List<BoxBonus> list)
    {
        List<BoxBonus> result = new List<BoxBonus>();

        while (list.Count > 0)
        {
            int index = Random.Range(0, list.Count);

            result.Add(list[index]);
            list.RemoveAt(index);
        }

        return result;
    }
    public override void OnBack()
    {
    }

}
