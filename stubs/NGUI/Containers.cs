// Stand-in for NGUI's panels, scroll views, grids and inputs (a UI kit, not part of this build).
using UnityEngine;

public class UIPanel : UIRect
{
	public Vector2 clipOffset;
	public override float alpha { get; set; } = 1f;
}

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Custom }

	public Movement movement = Movement.Horizontal;
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.Left;
	public Vector2 customMovement;
	public Vector3 currentMomentum;

	Vector3 startPosition;

	void Awake() { startPosition = transform.localPosition; }

	/// <summary>Scrolls back to the start: the view where it began, its panel's clip unmoved, no momentum.</summary>
	public void ResetPosition()
	{
		transform.localPosition = startPosition;
		GetComponent<UIPanel>().clipOffset = Vector2.zero;
		currentMomentum = Vector3.zero;
	}
}

public class UIGrid : MonoBehaviour
{
	const float CellWidth = 100f;

	/// <summary>Lays the children out in one row, CellWidth apart, in child order.</summary>
	public void Reposition()
	{
		for (var i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).localPosition = new Vector3(i * CellWidth, 0f, 0f);
		}
	}
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	string text = string.Empty;

	/// <summary>The typed text; setting it also shows it in the label.</summary>
	public string value
	{
		get { return text; }
		set
		{
			text = value;
			label.text = value;
		}
	}

	/// <summary>No keyboard is ever brought up here, so there is no focus to drop.</summary>
	public void RemoveFocus() { }
}
