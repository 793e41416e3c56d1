// Stand-in for NGUI's widgets (a UI kit, not part of this build): they hold what is set on them; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public enum Pivot { Left, Center }

	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;
	/// <summary>The material NGUI draws this widget with.</summary>
	public UIDrawCall drawCall = new UIDrawCall();

	public override float alpha
	{
		get { return color.a; }
		set { color = new Color(color.r, color.g, color.b, value); }
	}

	public float aspectRatio { get { return (float)width / height; } }

	public virtual Texture mainTexture { get; set; }

	/// <summary>Gives the widget its native size: every blank sprite here is 100x100.</summary>
	public virtual void MakePixelPerfect()
	{
		width = 100;
		height = 100;
	}
}

public abstract class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	public Flip flip = Flip.Nothing;
	public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
}

public class UITexture : UIBasicSprite { }

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UIDrawCall
{
	public Material dynamicMaterial { get; } = new Material();
}
