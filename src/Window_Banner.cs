/*
 * Window that displays a Banner's texture at pixel-perfect size and places the close button at
 * (width/2, height/2) of that texture. A click opens the banner's url and closes the window, and
 * on close the texture and the runtime material are destroyed.
 */
using UnityEngine;
using DTO;
using TObjectWindow = System.String;

public class Window_Banner : WindowBase {

    public UITexture bannerTexture;
    public UIButton buttonClose;

    private Banner banner;

    public override EGameWindow GetWindowType() {
        return EGameWindow.wnd_banner;
    }

    public override void Init(object init_params) {
        // Anything other than a Banner leaves the window with no texture and no banner.
        if(init_params != null && init_params is Banner) {
            banner = (Banner)init_params;
            bannerTexture.material = new Material(Shader.Find("Unlit/Transparent Colored"));
            bannerTexture.material.mainTexture = banner.texture;
            bannerTexture.MakePixelPerfect();
            Vector2 size = new Vector2(banner.texture.width, banner.texture.height);
            Vector3 pos = buttonClose.transform.localPosition;
            // For a 400x300 texture the close button moves to (200, 150), keeping its z.
            pos.x = size.x * 0.5f;
            pos.y = size.y * 0.5f;
            buttonClose.transform.localPosition = pos;
        }
    }

    void OnBannerClick() {
        // Clicks do nothing without a banner or with an empty url.
        if(banner != null && !string.IsNullOrEmpty(banner.url)) {
            Application.OpenURL(banner.url);
            hide();
        }
    }

    public override void OnWindowClose() {
        // Destroys the banner texture and the material created in Init.
        DestroyImmediate(bannerTexture.material.mainTexture);
        DestroyImmediate(bannerTexture.material);
    }
}
