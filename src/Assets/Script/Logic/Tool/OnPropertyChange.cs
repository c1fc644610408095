/*
 * A UnityEvent carrying the Transform whose properties the 2D property panel changed.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnPropertyChange : UnityEvent<Transform>
{
}
