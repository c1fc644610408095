using System;
using UnityEngine;

/// <summary>
/// One run of decoration in a LayoutDecProperty's "Middle" node: along which axis it grows, how its pieces are
/// laid out (LayoutDecProperty.ComputXAxisSort / ComputeSortPut), and the pieces, children of this node.
/// </summary>
public class MiddleProperty : MonoBehaviour
{
    public enum DirectionType
    {
        XAxis,
        YAxis,
    }

    public enum LayoutType
    {
        // FixedObj repeated at its size, fillObj stretched over the rest.
        Fixed,
        // ChangeObj repeated, the rest a stretched ChangeObj within min..max, else fillObj.
        Change,
        // One ChangeObj stretched within min..max, fillObj over the rest.
        OnlyChange,
        // FixedObj and ChangeObj in turn.
        Across,
        // fillObj stretched over the whole run.
        Fill,
        // FixedObj repeated between two half fills.
        TwoEdgeFill,
    }

    [Serializable]
    public class LayoutStruct
    {
        // What the run leaves free at its end.
        public float top;
        public GameObject FixedObj;
        public GameObject ChangeObj;
        public GameObject fillObj;
        public float fixedSize;
        public float fixedSpace;
        public float changSize;
        public float changSpace;
        public float min;
        public float max;
        public bool isLimiteMax;
        public bool isFixedFirst;
        public bool isChangeFirst;
    }

    public DirectionType direction = DirectionType.YAxis;
    public LayoutType layoutType = LayoutType.Fill;
    public LayoutStruct layoutStruct = new LayoutStruct();
}
