using UnityEngine;

// On a thing placed in the scene: its row in the scene object list.
public class SceneObjectRecordUIItem : MonoBehaviour
{
    /// <summary>
    /// Lets the material tab get from a selected transform back to its thing.
    /// </summary>
    public ObjectListItem objectListItem;
}
