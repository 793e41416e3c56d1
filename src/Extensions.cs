using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Extensions
{
    public static void Each<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (var item in source)
        {
            action(item);
        }
    }

    public static bool IsOneOf<T>(this T value, params T[] candidates)
    {
        return candidates.Contains(value);
    }

    public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
    {
        return source == null || !source.Any();
    }

    /// <summary>
    /// Roman numerals for 1 to 3999, e.g. 14 gives "XIV".
    /// </summary>
    public static string ToRoman(this int number)
    {
        int[] values = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
        string[] numerals = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
        var result = string.Empty;
        for (int i = 0; i < values.Length; i++)
        {
            while (number >= values[i])
            {
                result += numerals[i];
                number -= values[i];
            }
        }
        return result;
    }

    /// <summary>
    /// Degrees clockwise from straight up: (0, 1) gives 0, (1, 0) gives 90, (-1, 0) gives -90.
    /// </summary>
    public static float GetAngle(this Vector2 direction)
    {
        return Mathf.Atan2(direction.x, direction.y) * 180f / Mathf.PI;
    }

    /// <summary>
    /// Turns the vector counterclockwise by the given degrees.
    /// </summary>
    public static Vector2 Rotate(this Vector2 vector, float degrees)
    {
        var radians = degrees * Math.PI / 180;
        var cos = (float)Math.Cos(radians);
        var sin = (float)Math.Sin(radians);
        return new Vector2(vector.x * cos - vector.y * sin, vector.x * sin + vector.y * cos);
    }

    /// <summary>
    /// Degrees counterclockwise from the x axis of the line from one point to the other, e.g. 90
    /// when the target is straight above.
    /// </summary>
    public static float GetAngleTowards(this Vector3 from, Vector3 to)
    {
        return Mathf.Atan2(to.y - from.y, to.x - from.x) * 180f / Mathf.PI;
    }

    /// <summary>
    /// The sprite that shows the item: crystals use the "crystal" sprite, other items the sprite
    /// named after their type.
    /// </summary>
    public static string GetSpriteName(this InventoryItemType itemType)
    {
        return itemType == InventoryItemType.Crystal ? "crystal" : itemType.ToString();
    }

    public static void KillAllChildren(this Transform transform)
    {
        foreach (Transform child in transform)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Destroys only the direct children that hold a T.
    /// </summary>
    public static void KillAllChildren<T>(this Transform transform) where T : Component
    {
        foreach (Transform child in transform)
        {
            if (child.GetComponent<T>() != null)
            {
                UnityEngine.Object.Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// Moves the transform under parent at localPos, with no local rotation and unit scale.
    /// </summary>
    public static void RepositionToParent(this Transform transform, Transform parent, Vector3 localPos = default(Vector3))
    {
        transform.parent = parent;
        transform.localPosition = localPos;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }

    public static IEnumerable<T> FindComponentsInChildrenWithTag<T>(this GameObject gameObject, string tag, bool includeInactive) where T : Component
    {
        return gameObject.GetComponentsInChildren<T>(includeInactive).Where(x => x.gameObject.CompareTag(tag));
    }

    public static TValue TryGetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
    {
        TValue value;
        return dictionary.TryGetValue(key, out value) ? value : defaultValue;
    }
}
