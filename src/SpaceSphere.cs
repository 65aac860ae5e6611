/*
 * Pairs a virtual space copy with its blocked flag and type.
 */
using UnityEngine;

public struct SpaceSphere
{
    public GameObject sphere;
    public bool isInCollision;
    public int sphereType;
}
