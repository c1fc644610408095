using System;
using UnityEngine;

/// <summary>
/// A secondary ceiling tile of a MultiSkyProperty; length and width along the top view's X and Z.
/// </summary>
[Serializable]
public class SecondaryCeil
{
    public GameObject CeilingObj;
    public float CeilLength;
    public float CeilWidth;
}
