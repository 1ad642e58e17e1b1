using System;

/// <summary>
/// A serialisable Vector3 for snapshot JSON (touch_params).
/// </summary>
[Serializable]
public struct vector3
{
    public float x;
    public float y;
    public float z;
}
