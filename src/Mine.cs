using UnityEngine;

/// <summary>
/// A Guardian_Minefield mine on the path: it blows up under the first living enemy that touches
/// it, taking 30% of that enemy's maximum life.
/// </summary>
public class Mine : MonoBehaviour
{
    private const float DamageFraction = 0.3f;
    private bool _exploded;

    public void OnTriggerEnter2D(Collider2D collider)
    {
        var enemy = collider.GetComponent<Enemy>();
        if (_exploded || enemy == null || !enemy.IsAlive)
            return;

        _exploded = true;
        enemy.ReportOutsidePercentDamage(DamageFraction, false);
        Destroy(gameObject);
    }
}
