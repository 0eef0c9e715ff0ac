using UnityEngine;

/// <summary>
/// Per-wheel contact data; only fields are shown, so any meaning beyond the field names comes from
/// code that fills them.
/// </summary>
public class WheelContact
{
    public bool grounded;
    public Collider col;
    public Vector3 point;
    public Vector3 normal;
    public Vector3 relativeVelocity;
    public float distance;
    public float surfaceFriction;
    public int surfaceType;
}
