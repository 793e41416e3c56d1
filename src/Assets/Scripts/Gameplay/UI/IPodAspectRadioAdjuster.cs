/*
 * Declares an empty MonoBehaviour with no fields or behavior of its own.
 */
using UnityEngine;

namespace Assets.Scripts.Gameplay.UI
{
    public class IPodAspectRadioAdjuster : MonoBehaviour
    {
    }
}
