using UnityEngine;

/// <summary>
/// The level map's horizontal scroll: a finger drags this transform's x, kept within [-maxPos, 0].
/// </summary>
public class DraggableView : MonoBehaviour
{
    public float maxPos;

    private float lastPointerX;

    public void ResetToPosition(float x)
    {
        transform.localPosition = new Vector3(Mathf.Clamp(x, -maxPos, 0f), transform.localPosition.y, transform.localPosition.z);
    }

    /// <summary>
    /// The map follows the finger's horizontal movement in pixels while it is held.
    /// </summary>
    public void Update()
    {
        if (!Input.GetMouseButton(0))
        {
            return;
        }
        if (!Input.GetMouseButtonDown(0))
        {
            ResetToPosition(transform.localPosition.x + Input.mousePosition.x - lastPointerX);
        }
        lastPointerX = Input.mousePosition.x;
    }
}
