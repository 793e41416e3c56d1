/*
 * Untyped base letting callers handle any level button through LevelInfo.
 */
using UnityEngine;

public abstract class BaseLevelButton : MonoBehaviour
{
    public LevelInfo Info { get; protected set; }

    public abstract void Init(LevelInfo info);

    public abstract void DisplayShards(bool display);
}
