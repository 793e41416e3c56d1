/*
 * Sets this effect's local position and scale once, from the parent enemy's monster type; types
 * other than the four checked keep their prefab transform.
 */
using UnityEngine;

public class EffectRepositioner : MonoBehaviour 
{
    public void Start()
    {
        Enemy enemy = GetComponentInParent<Enemy>();
        if (enemy.subwaveData.MonsterType == "Napper")
        {
            this.transform.localPosition = new Vector3(0f, -30f, 0f);
            this.transform.localScale = Vector3.one * 1.5f;
        }
        if (enemy.subwaveData.MonsterType == "Titan")
        {
            this.transform.localPosition = new Vector3(-20f, 20f, 0f);
            this.transform.localScale = Vector3.one * 1.5f;
        }
        if (enemy.subwaveData.MonsterType == "Warper")
        {
            this.transform.localPosition = new Vector3(-20f, 0f, 0f);
            this.transform.localScale = Vector3.one * 2f;
        }
        if (enemy.subwaveData.MonsterType == "Hypnocrab")
        {
            // For this type only the scale changes and the position stays as in the prefab.
            this.transform.localScale = Vector3.one * 1.5f;
        }
    }
}
