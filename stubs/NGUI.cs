// Small replacement for the NGUI widgets that the scripts use, in the global namespace as NGUI's
// own: it holds the values that they set and read; nothing is drawn.
using UnityEngine;

/// <summary>
/// Widget: colour (alpha is its fourth part), size, depth and four anchors.
/// </summary>
public class UIWidget : MonoBehaviour
{
    /// <summary>
    /// One side's anchor: a target, a relative point on it and an offset in pixels.
    /// </summary>
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        internal AnchorPoint Copy()
        {
            return (AnchorPoint)MemberwiseClone();
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(), rightAnchor = new AnchorPoint(), topAnchor = new AnchorPoint(), bottomAnchor = new AnchorPoint();
    public Vector4 color = new Vector4(1, 1, 1, 1);
    public int width, height, depth;

    public float alpha
    {
        get { return color.w; }
        set { color.w = value; }
    }

    // Nothing is drawn, so there is no layout to work out from the anchors.
    public void UpdateAnchors() { }

    internal override Component Clone()
    {
        UIWidget W = (UIWidget)base.Clone();
        W.leftAnchor = leftAnchor.Copy();
        W.rightAnchor = rightAnchor.Copy();
        W.topAnchor = topAnchor.Copy();
        W.bottomAnchor = bottomAnchor.Copy();
        return W;
    }
}

/// <summary>
/// Widget showing a texture.
/// </summary>
public class UITexture : UIWidget
{
    public Texture mainTexture;
}

/// <summary>
/// Widget showing a text.
/// </summary>
public class UILabel : UIWidget
{
    public string text;
}

/// <summary>
/// Slider: its thumb's value from 0 to 1.
/// </summary>
public class UISlider : MonoBehaviour
{
    public float value;
}
