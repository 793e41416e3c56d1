using System.Collections;
using UnityEngine;

/// <summary>
/// A monster's special move; its Enemy runs FireSkill after MonsterSkillDelay and then every
/// MonsterSkillInterval. Subclasses yield the base FireSkill before their move and FinishSkill
/// after it; the base steps add nothing of their own.
/// </summary>
public class EnemySkill : MonoBehaviour
{
    public virtual IEnumerator FireSkill()
    {
        yield break;
    }

    public IEnumerator FinishSkill()
    {
        yield break;
    }
}
