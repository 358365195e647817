/*
 * Holds a Transform in a settable property so it can be sent on a bus.
 */
using UnityEngine;

public class BasicTransform
{
    public Transform transform { get; set; }
}
