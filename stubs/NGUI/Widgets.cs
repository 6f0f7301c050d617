// Stands in for NGUI: widgets, panel and atlas. Nothing is drawn; widgets hold their state and fill their geometry once after a change.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	float mAlpha = 1f;

	public virtual float alpha { get { return mAlpha; } set { mAlpha = value; } }

	protected virtual void Awake()
	{
	}

	protected virtual void OnStart()
	{
	}

	protected virtual void OnUpdate()
	{
	}

	void Start()
	{
		OnStart();
	}

	void Update()
	{
		OnUpdate();
	}
}

public class UIWidget : UIRect
{
	public delegate void OnPostFillCallback(UIWidget widget, int bufferOffset, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols);

	public OnPostFillCallback onPostFill;
	public int depth;
	public int width = 100;
	public int height = 100;
	protected bool mChanged = true;
	Color mColor = Color.white;
	Texture mTexture;

	public Color color { get { return mColor; } set { if (mColor != value) { mColor = value; MarkAsChanged(); } } }

	public override float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; color = c; } }

	public virtual Texture mainTexture { get { return mTexture; } set { mTexture = value; MarkAsChanged(); } }

	public virtual void MarkAsChanged()
	{
		mChanged = true;
	}

	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
	}

	public void MakePixelPerfect()
	{
		// A UISprite has no texture in this stub, so its width and height stay as they were, while
		// NGUI sizes a sprite from its atlas entry.
		Texture tex = mainTexture;
		if (tex != null)
		{
			width = tex.width;
			height = tex.height;
		}
		MarkAsChanged();
	}

	// A changed widget is filled once, in the LateUpdate of the frame that follows the change.
	void LateUpdate()
	{
		if (!mChanged)
			return;
		mChanged = false;
		BetterList<Vector3> verts = new BetterList<Vector3>();
		BetterList<Vector2> uvs = new BetterList<Vector2>();
		BetterList<Color32> cols = new BetterList<Color32>();
		OnFill(verts, uvs, cols);
		if (onPostFill != null)
			onPostFill(this, 0, verts, uvs, cols);
	}
}

public abstract class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Tiled }

	public Type type;
	protected bool mApplyGradient;
	protected Color mGradientTop = Color.white;
	protected Color mGradientBottom = Color.white;
}

public class UISprite : UIBasicSprite
{
	UIAtlas mAtlas;
	string mSpriteName;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; MarkAsChanged(); } }

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; MarkAsChanged(); } }
}

public class UITexture : UIBasicSprite
{
	Material mMaterial;

	public Material material { get { return mMaterial; } set { mMaterial = value; MarkAsChanged(); } }

	// The texture set directly, else the material's.
	public override Texture mainTexture
	{
		get
		{
			Texture tex = base.mainTexture;
			if (tex != null)
				return tex;
			return mMaterial != null ? mMaterial.mainTexture : null;
		}
		set { base.mainTexture = value; }
	}
}

public class UI2DSprite : UIBasicSprite
{
	Sprite mSprite;

	public Sprite sprite2D { get { return mSprite; } set { mSprite = value; MarkAsChanged(); } }
}

public class UILabel : UIWidget
{
	public enum Effect { Outline, Outline8 }

	public enum Overflow { ResizeFreely }

	public int fontSize = 16;
	public Font trueTypeFont;
	public Effect effectStyle;
	public Color effectColor = Color.black;
	public Vector2 effectDistance = new Vector2(1f, 1f);
	public Overflow overflowMethod;
	public bool applyGradient;
	public Color gradientTop = Color.white;
	public Color gradientBottom = Color.white;
	string mText = "";

	public string text { get { return mText; } set { if (mText != value) { mText = value; MarkAsChanged(); } } }
}

public class UIPanel : UIRect
{
	public int depth;
	public Vector4 baseClipRegion;

	public Vector2 GetViewSize()
	{
		// Always the clip region's size, so it is zero when none is set, while NGUI gives the
		// screen size for a panel that does not clip.
		return new Vector2(baseClipRegion.z, baseClipRegion.w);
	}
}

public class UIAtlas : MonoBehaviour
{
	// Every atlas, also one loaded as an asset, starts with its own material.
	public Material spriteMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
	public List<object> spriteList = new List<object>();
}

public class UISpriteAnimation : MonoBehaviour
{
	// The atlas holds no sprite data here, so there is no frame list to rebuild.
	public void RebuildSpriteList()
	{
	}
}
