// NGUI replacement: UIWidget (colour with alpha, pivot, its panel) and the widgets UILabel, UISprite, UITiledSprite, UITexture that hold their values.
using System;
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
    public enum Pivot { Center = 4 }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [NonSerialized] UIPanel mPanel;

    // Alpha lives in the colour, as in NGUI.
    public Color color { get { return mColor; } set { mColor = value; } }
    public float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; mColor = c; } }

    // The panel that draws this widget: the nearest UIPanel up the hierarchy (NGUI adds one at the top when there is none).
    public UIPanel panel
    {
        get { if (mPanel == null) mPanel = UIPanel.Find(transform, true); return mPanel; }
        set { mPanel = value; }
    }

    // The widget's rectangle in its own local space: a unit square placed by the pivot (the transform's scale gives its size).
    internal void GetLocalRect(out Vector2 min, out Vector2 max)
    {
        int p = (int)mPivot;
        float x = p % 3 == 0 ? 0f : p % 3 == 1 ? -0.5f : -1f;
        float y = p / 3 == 0 ? -1f : p / 3 == 1 ? -0.5f : 0f;
        min = new Vector2(x, y);
        max = new Vector2(x + 1f, y + 1f);
    }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISprite : UIWidget
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName = "";

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
}

public class UITiledSprite : UISprite { }

public class UITexture : UIWidget
{
    [SerializeField] Material mMaterial;

    public Texture mainTexture
    {
        get { return mMaterial == null ? null : mMaterial.mainTexture; }
        set { if (mMaterial == null) mMaterial = new Material { name = "UITexture" }; mMaterial.mainTexture = value; }
    }
}
