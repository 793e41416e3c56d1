using UnityEngine;

/// <summary>
/// Level layouts are laid out for a 16:9 screen; positions from them are stretched in x to the
/// screen's aspect, e.g. by 1.125 on a 2:1 screen.
/// </summary>
public static class AspectRatioManager
{
    private const float DesignAspect = 16f / 9f;

    public static Vector3 AdjustmentVector
    {
        get { return new Vector3((float)Screen.width / Screen.height / DesignAspect, 1f, 1f); }
    }
}
