/*
 * Carries three GameObject references together: prefab, resource and costume objects.
 */
using UnityEngine;

public class MonsterResourceData
{
    public GameObject MonsterPrefab;
    public GameObject MonsterResource;
    public GameObject MonsterCostume;
}
