using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Makes enemies from the prefab named after their monster type, under the monster spawner.
/// </summary>
public class EnemyFactory : MonoBehaviour
{
    public static EnemyFactory Instance;

    public List<Enemy> prefabs;

    public void Awake()
    {
        Instance = this;
    }

    public Enemy MakeEnemy(string monsterType)
    {
        var enemy = Instantiate(prefabs.First(x => x.name == monsterType));
        enemy.transform.RepositionToParent(WaveManager.Instance.MonsterSpawner.transform);
        return enemy;
    }
}
