using System;
using UnityEngine;

/// <summary>
/// One enemy that survival waves may spawn: the prefab and its power. Wave n spawns enemies of power n, or
/// the strongest below it.
/// </summary>
[Serializable]
public class SurvivalEnemies
{
    public GameObject EnemyGameObject;
    public int EnemyPower = 1;
}
