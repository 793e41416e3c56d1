/*
 * Reuses BuyWithRubysPopup unchanged under its own type name.
 */
using UnityEngine;

public class OutOfCrystalsPopup : BuyWithRubysPopup
{
}
