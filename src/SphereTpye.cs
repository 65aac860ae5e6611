/*
 * Holds a ball type's material, jump count, gravity direction and mass.
 */
using UnityEngine;

public struct SphereTpye
{
    public Material material;
    public int jumpCount;
    public int gravityDir;
    public int mass;
}
