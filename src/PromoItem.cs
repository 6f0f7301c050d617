/*
 * Fills one promo tile from a cached image file name and the PlayerPrefs record stored under that
 * name, then handles taps on it. Init parses the display name and the record and decides whether
 * the download icon shows. LoadFromCache turns the file bytes into a material and makes new
 * entries pulse. onDeviceList is shared static state listing package names treated as installed;
 * it decides both the icon and whether a tap launches the app or opens its store link.
 */
using OnePF;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;


#region Promo Item

[Obfuscation(Exclude = true)]
public class PromoItem : MonoBehaviour
{

    public static List<string> onDeviceList = new List<string>();

    public UITexture texture;
    public UILabel labelName;
    public GameObject downloadSprite;
    private bool is_new = false;
    private string store_link = string.Empty;
    private string image_link = string.Empty;
    private string package_name = string.Empty;
    private string type = string.Empty;

    public void Init(string imageName)
    {
        if (string.IsNullOrEmpty(imageName))
        {
            return;
        }


        // Assumes the name contains "__" and ends with Extension. For "12__Space Run.data",
        // nameStartPos is 2, so Substring(4, 18 - 2 - 2 - 5 = 9) yields "Space Run".
        var nameStartPos = imageName.IndexOf("__");
        labelName.text = imageName.Substring(nameStartPos + 2, (imageName.Length - nameStartPos - 2) - PromoController.Extension.Length);
        // The record is space separated: store link, new flag, package name, type. A record with
        // fewer than four parts throws on the indexing below.
        var values = PlayerPrefs.GetString(imageName).Split(' ');
        store_link  = values[0];
        package_name= values[2];
        type = values[3];

        if (type == "promo")
        {
            downloadSprite.SetActive(true);
        }
        else
        {
            downloadSprite.SetActive(!onDeviceList.Contains(package_name));
        }
        
        
        is_new = Convert.ToBoolean(values[1]);
        LoadFromCache(imageName);
        if (is_new)
        {
            labelName.color = Color.green;
        }
    }

    private void LoadFromCache(string imgName)
    {
        print("LoadFromCache");
        var texture2D = new Texture2D(1, 1, TextureFormat.ARGB32, false);
        texture2D.LoadImage(File.ReadAllBytes(PromoController.FullPath + imgName));
 
        var mat = new Material(Shader.Find("Unlit/Transparent Colored"))
        {
            mainTexture = texture2D
        };

        texture.material = mat;
        if (!is_new)
        {
            return;
        }
        // New entries pulse back and forth between their current scale and 1.1 times it.
        var scale_tween = TweenScale.Begin(texture.gameObject, 1f, texture.transform.localScale * 1.1f);
        scale_tween.from = texture.transform.localScale;
        scale_tween.method = UITweener.Method.EaseInOut;
        scale_tween.style = UITweener.Style.PingPong;
    }

    [Obfuscation(Exclude = true)]
    public void on_download_clik()
    {
        if (type != "promo" && PromoItem.onDeviceList.Contains(this.package_name))
        {

            AndroidConfig configLocal = new AndroidConfig();
            configLocal.LaunchApp(this.package_name);
        }
        else
        {
            if (Utils.debug) Debug.LogWarning("on_download_clik !!!=" + WWW.UnEscapeURL(this.store_link));
            Application.OpenURL(WWW.UnEscapeURL(this.store_link));
        }
    }
}


#endregion
