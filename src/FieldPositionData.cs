/*
 * Holds a Unity world position paired with a name, both set once by the constructor and publicly
 * writable afterwards.
 */
using UnityEngine;

public class FieldPositionData
{
    public Vector3 PositionVec;

    public string PositionName;

    public FieldPositionData(Vector3 PositionVec, string PositionName)
    {
        this.PositionVec = PositionVec;
        this.PositionName = PositionName;
    }
}
