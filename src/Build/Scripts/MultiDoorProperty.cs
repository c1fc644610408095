using UnityEngine;

/// <summary>
/// A door in a wall opening: a single door, a door of two leaves, or a row of doorNum leaves (two-leaf doors,
/// and a single door for an odd leaf). Each door's "Top" child is the wall above it, up to Height.
/// </summary>
public class MultiDoorProperty : MonoBehaviour
{
    public enum DoorType
    {
        SingleDoor,
        DualDoor,
        MultiDoor,
    }

    // The wall's height.
    public float Height = 3f;
    // The single door's height, and the two-leaf door's.
    public float doorHeight = 3f;
    public float doorHeight_1 = 3f;
    // The leaves of a multi door.
    public int doorNum = 1;
    public DoorType doorType = DoorType.SingleDoor;
    public float singleWidth = 1.5f;
    public float twoDoorWidth = 3f;
    public DoorProperty singleDoor;
    public DoorProperty twoDoor;

    /// <summary>
    /// Lays the doors out for doorType: which door shows, where, how high, each leaf turned as it opens.
    /// </summary>
    public void CreateMultiDoorData()
    {
        // The loop runs backwards because DestroyImmediate removes a child at once. Clones from an
        // earlier call are cleared so repeated calls don't stack doors; singleDoor and twoDoor
        // keep their names and survive.
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            if (transform.GetChild(i).name.EndsWith("(Clone)"))
            {
                DestroyImmediate(transform.GetChild(i).gameObject);
            }
        }
        switch (doorType)
        {
            case DoorType.SingleDoor:
                twoDoor.gameObject.SetActive(false);
                singleDoor.gameObject.SetActive(true);
                SetDoor(singleDoor, 0f, doorHeight);
                break;
            case DoorType.DualDoor:
                singleDoor.gameObject.SetActive(false);
                twoDoor.gameObject.SetActive(true);
                SetDoor(twoDoor, 0f, doorHeight_1);
                break;
            case DoorType.MultiDoor:
                // x starts at the left edge. Example: doorNum 3, singleWidth 1.5, twoDoorWidth 3
                // give x = -2.25. One two-leaf door sits at -0.75, x becomes 0.75, and the single
                // door sits at 1.5, active because 3 is odd.
                float x = -singleWidth * doorNum * 0.5f;
                twoDoor.gameObject.SetActive(doorNum > 1);
                // doorNum / 2 is integer division. The first pair reuses twoDoor and each further
                // pair is a clone.
                for (int i = 0; i < doorNum / 2; i++)
                {
                    DoorProperty door = i == 0 ? twoDoor : Instantiate(twoDoor, transform);
                    SetDoor(door, x + twoDoorWidth * 0.5f, doorHeight_1);
                    x += twoDoorWidth;
                }
                singleDoor.gameObject.SetActive(doorNum % 2 == 1);
                SetDoor(singleDoor, x + singleWidth * 0.5f, doorHeight);
                break;
        }
    }

    void SetDoor(DoorProperty door, float x, float height)
    {
        door.transform.localPosition = new Vector3(x, 0f, 0f);
        door.transform.localScale = new Vector3(door.isMirror ? -1f : 1f, 1f, 1f);
        SetLeaf(door.openDoorObj, door.openDoorType, height);
        SetLeaf(door.openDoorObj_1, door.openDoorType_1, height);
        Transform top = door.transform.Find("Top");
        if (top != null)
        {
            top.localPosition = new Vector3(0f, height, 0f);
            // Top fills the wall from the door's height up to Height. A door taller than the wall
            // gives scale 0.
            top.localScale = new Vector3(1f, Mathf.Max(Height - height, 0f), 1f);
        }
    }

    static void SetLeaf(GameObject leaf, DoorProperty.OpenDoorType openType, float height)
    {
        if (leaf == null)
        {
            return;
        }
        // Open types other than the two 90° ones leave the leaf at 0°.
        float angle = openType == DoorProperty.OpenDoorType.Door_Minus90 ? -90f : openType == DoorProperty.OpenDoorType.Door_Plus90 ? 90f : 0f;
        leaf.transform.localRotation = Quaternion.Euler(0f, angle, 0f);
        leaf.transform.localScale = new Vector3(1f, height, 1f);
    }
}
