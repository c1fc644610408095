using UnityEngine;

/// <summary>
/// One door of a MultiDoorProperty (a single door, or a door of two leaves): how its leaves stand and whether it
/// opens the other way round. MultiDoorProperty.CreateMultiDoorData applies them.
/// </summary>
public class DoorProperty : MonoBehaviour
{
    public enum OpenDoorType
    {
        Close,
        Door_Minus90,
        Door_Plus90,
    }

    // The leaf (its pivot at the hinge) and how it stands; _1 is the second leaf of a two-leaf door.
    public OpenDoorType openDoorType = OpenDoorType.Close;
    public OpenDoorType openDoorType_1 = OpenDoorType.Close;
    public GameObject openDoorObj;
    public GameObject openDoorObj_1;
    // The hinge on the other side.
    public bool isMirror;
}
