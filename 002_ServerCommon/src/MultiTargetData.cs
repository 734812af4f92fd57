/*
 * Pairs one target GameObject with its float Distance value.
 */
using UnityEngine;

public class MultiTargetData
{
    public GameObject TargetObject;
    public float Distance;
}
