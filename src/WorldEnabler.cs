using UnityEngine;

/// <summary>
/// Shows target only in the worlds whose entry is set, one entry per world.
/// </summary>
public class WorldEnabler : MonoBehaviour
{
    public GameObject target;
    public bool[] activeInWorld;

    public void DoEnabling()
    {
        target.SetActive(activeInWorld[WaveManager.Instance.CurrentWorldIndex - 1]);
    }
}
