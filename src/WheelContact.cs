using UnityEngine;

/// <summary>
/// Per-wheel contact data: whether the wheel is grounded, what it touches and where.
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
