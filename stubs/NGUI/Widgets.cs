// Stand-in for NGUI's widgets, panels and NGUITools: they hold what the code sets; nothing is drawn.
using UnityEngine;

/// <summary>Base of widgets and panels.</summary>
public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

/// <summary>A drawn rectangle: colour (whose a is alpha) and size.</summary>
public class UIWidget : UIRect
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;

	public Color color { get { return mColor; } set { mColor = value; } }

	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }

	public int width { get { return mWidth; } set { mWidth = value; } }

	public int height { get { return mHeight; } set { mHeight = value; } }

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }
}

/// <summary>Base of sprites: fill and flip.</summary>
public abstract class UIBasicSprite : UIWidget
{
	public enum Flip
	{
		Nothing,
		Horizontally,
	}

	[SerializeField] protected float mFillAmount = 1f;
	[SerializeField] protected Flip mFlip = Flip.Nothing;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

	public Flip flip { get { return mFlip; } set { mFlip = value; } }
}

/// <summary>A sprite sheet; its art is not here.</summary>
public class UIAtlas : MonoBehaviour
{
}

/// <summary>A sprite from an atlas, known here by its atlas and name only.</summary>
public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

	public float pixelSize { get { return 1f; } }

	/// <summary>Would size the widget to the sprite's pixels; there are none here.</summary>
	public void MakePixelPerfect()
	{
	}
}

/// <summary>A bitmap font asset.</summary>
public class UIFont : MonoBehaviour
{
}

/// <summary>A text label; null text reads back as empty, as in NGUI.</summary>
public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] UIFont mFont;
	[SerializeField] Color mEffectColor = Color.black;

	public string text { get { return mText; } set { mText = value ?? ""; } }

	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }

	public UIFont bitmapFont { get { return mFont; } set { mFont = value; } }

	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }

	/// <summary>The printed text's size; with no font metrics here, the widget's size.</summary>
	public Vector2 printedSize { get { return localSize; } }

	/// <summary>Would fit the widget to the text; there are no font metrics here.</summary>
	public void AssumeNaturalSize()
	{
	}
}

/// <summary>A panel: alpha, depth and the clipped view (720 x 1280, the game's screen, until SetRect).</summary>
public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	[SerializeField] Vector2 mClipOffset;
	[SerializeField] Vector2 mViewSize = new Vector2(720f, 1280f);

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }

	public float height { get { return mViewSize.y; } }

	public Vector2 GetViewSize()
	{
		return mViewSize;
	}

	/// <summary>Sets the clip region's centre and size.</summary>
	public void SetRect(float x, float y, float width, float height)
	{
		mViewSize = new Vector2(width, height);
	}

	/// <summary>How far content must move to sit inside the view; nothing is dragged here, so none.</summary>
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		return Vector3.zero;
	}
}

/// <summary>A draggable view; nothing is dragged here, so it never needs to move.</summary>
public class UIScrollView : MonoBehaviour
{
	public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

	public bool shouldMoveVertically { get { return false; } }

	public void DisableSpring()
	{
	}

	public void ResetPosition()
	{
	}
}

/// <summary>The root of the UI.</summary>
public class UIRoot : MonoBehaviour
{
}

/// <summary>Base of NGUI's controls.</summary>
public class UIWidgetContainer : MonoBehaviour
{
}

/// <summary>Lays out its children; positions are not used here.</summary>
public class UIGrid : UIWidgetContainer
{
}

/// <summary>A bar whose value runs from 0 to 1.</summary>
public class UIProgressBar : UIWidgetContainer
{
	[SerializeField] float mValue = 1f;

	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

/// <summary>The one tooltip; it is visible while it shows a text.</summary>
public class UITooltip : MonoBehaviour
{
	static string mText;

	public static bool isVisible { get { return !string.IsNullOrEmpty(mText); } }

	/// <summary>Shows the text, or hides the tooltip for null.</summary>
	public static void ShowText(string text)
	{
		mText = text;
	}
}

/// <summary>NGUI's helpers.</summary>
public static class NGUITools
{
	/// <summary>Instantiates the prefab under parent with a reset local position, rotation and scale.</summary>
	public static GameObject AddChild(this GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
}
