using UnityEngine;
using UnityEngine.Events;

// Sent by the 3D properties panel when it moves, turns or scales the selected thing.
public class ChangeTranformEvent : UnityEvent<Transform>
{
}
