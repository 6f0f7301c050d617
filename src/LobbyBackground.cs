/*
 * Switches the lobby background between plain lobby art and a tiled promotion panel using alpha
 * tweens. MoreGames is both the button handler and the tween-finished callback: the first call
 * starts the fades and sets both flags, and the call made when a tween ends sees them set and
 * completes the switch. Completion fills the promotion grid once from stored files, re-enables the
 * button and flips isLobby.
 */
using System.IO;
using System.Linq;
using UnityEngine;

public class LobbyBackground : MonoBehaviour
{
    /// <summary>
    /// Both flags are set within the same call, so the guard in MoreGames tells a fresh press from
    /// the tween callback.
    /// </summary>
    bool fadeIn;
    bool fadeOut;
    /// <summary>
    /// Starts false, so the first press shows the tiled panel; it is flipped on each completed
    /// switch.
    /// </summary>
    bool isLobby;
    /// <summary>
    /// Set once the grid has been filled, so items are created only once.
    /// </summary>
    bool isLoad;

    public UIButton otherGamesButton;
    public UISprite bgSprite;

    /// <summary>
    ///     this is the function it toggles from center of the screen (MORE GAMES) or the pattern
    /// </summary>
    public void MoreGames()
    {
        otherGamesButton.GetComponent<BoxCollider>().enabled = false;
        otherGamesButton.SetState(UIButtonColor.State.Disabled, true);
        if (!fadeOut || !fadeIn)
        {
            if (isLobby)
            {
                if (!fadeOut)
                {
                    var fadeOutTween = TweenAlpha.Begin(bgSprite.gameObject, 0.5f, 0.01f);
                    fadeOutTween.from = 1f;
                    fadeOutTween.to = 0.01f;
                    fadeOutTween.eventReceiver = gameObject;
                    fadeOutTween.callWhenFinished = "MoreGames";
                    fadeOut = true;
                }
                if (!fadeIn)
                {
                    // Restores the plain lobby art and hides the promotion panel, which is the
                    // first child.
                    bgSprite.spriteName = "lobby_bg";
                    bgSprite.type = UIBasicSprite.Type.Simple;
                    bgSprite.color = Color.white;
                    transform.GetChild(0).gameObject.SetActive(false);
                    var fadeInTween = TweenAlpha.Begin(gameObject, 0.5f, 1f);
                    fadeInTween.from = 0.01f;
                    fadeInTween.to = 1f;
                    fadeInTween.eventReceiver = gameObject;
                    fadeInTween.callWhenFinished = "MoreGames";
                    fadeIn = true;
                }
            }
            else
            {
                if (!fadeOut)
                {
                    var fadeOutTween = TweenAlpha.Begin(gameObject, 0.5f, 0.01f);
                    fadeOutTween.from = 1f;
                    fadeOutTween.to = 0.01f;
                    fadeOutTween.eventReceiver = gameObject;
                    fadeOutTween.callWhenFinished = "MoreGames";
                    fadeOut = true;
                }
                if (!fadeIn)
                {
                    bgSprite.spriteName = "lobby_pattern";
                    bgSprite.type = UIBasicSprite.Type.Tiled;
                    transform.GetChild(0).gameObject.SetActive(true);
                    var fadeInTween = TweenAlpha.Begin(gameObject, 0.5f, 1f);
                    fadeInTween.from = 0.01f;
                    fadeInTween.to = 1f;
                    fadeInTween.eventReceiver = gameObject;
                    fadeInTween.callWhenFinished = "MoreGames";
                    fadeIn = true;
                }
            }
            return;
        }

        var files = from file in Directory.GetFiles(PromoController.FullPath)
            where file.EndsWith(PromoController.Extension)
            select file;
        // Materialized once so the length check and the loop share one filtered list.
        var dataFiles = files as string[] ?? files.ToArray();
        // With no matching files, isLoad stays false and the scan repeats on the next switch.
        if (!isLoad && dataFiles.Length > 0)
        {
            PromoItem.onDeviceList = new AndroidConfig().ListAppsOnDeviceFromList();
            var grid = transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<UIGrid>();
            // The grid's first child is a template: it is cloned once per file and then destroyed.
            var firstFakeChild = grid.transform.GetChild(0);
            foreach (var file in dataFiles)
            {
                var newItem = Instantiate(firstFakeChild.gameObject);
                newItem.transform.parent = grid.transform;
                newItem.transform.localScale = Vector3.one;
                newItem.transform.localPosition = Vector3.zero;
                var newItemPromo = newItem.GetComponent<PromoItem>();
                // Each item gets only the file name, without the directory.
                newItemPromo.Init(Path.GetFileName(file));
            }
            Destroy(firstFakeChild.gameObject);
            grid.repositionNow = true;
            isLoad = true;
        }
        Destroy(GetComponent<TweenAlpha>());
        otherGamesButton.GetComponent<BoxCollider>().enabled = true;
        otherGamesButton.SetState(UIButtonColor.State.Normal, true);
        // Flipping isLobby and clearing both flags lets the next press run the opposite fade.
        isLobby = !isLobby;
        fadeIn = false;
        fadeOut = false;
    }
}
