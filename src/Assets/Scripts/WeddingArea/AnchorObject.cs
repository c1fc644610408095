/*
 * Holds a position, Euler rotation and scale that can be read from a Transform, written back to
 * one, or copied from another anchor; a new anchor is at the origin with no turn and unit scale.
 */
using UnityEngine;

/// <summary>
/// Where an area stands in the hall: world position, rotation (Euler angles) and scale.
/// </summary>
public class AnchorObject
{
    public Vector3 position { get; set; }
    public Vector3 rotation { get; set; }
    public Vector3 scale { get; set; }

    public AnchorObject()
    {
        position = Vector3.zero;
        rotation = Vector3.zero;
        scale = Vector3.one;
    }

    public void FromObject(Transform trans)
    {
        position = trans.position;
        // Position and rotation are world values but scale is local, so under a scaled parent
        // ToObject gives back the same local scale, not the same world size.
        rotation = trans.eulerAngles;
        scale = trans.localScale;
    }

    public void ToObject(Transform trans)
    {
        trans.position = position;
        trans.rotation = Quaternion.Euler(rotation);
        trans.localScale = scale;
    }

    public void FromAnchor(AnchorObject anchor)
    {
        position = anchor.position;
        rotation = anchor.rotation;
        scale = anchor.scale;
    }
}
