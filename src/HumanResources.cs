/*
 * Tracks a staff count clamped to 0..Max, and Start re-clamps the inspector value, so a serialized
 * Count of 9 with Max 5 becomes 5.
 */
using UnityEngine;

public class HumanResources : MonoBehaviour
{
    public int Assigned
    {
        get { return Count; }
        set { Count = Mathf.Clamp(value, 0, Max); }
    }

    public bool IsFull()
    {
        return Count == Max;
    }

    public bool HasResources
    {
        get { return Count > 0; }
    }

    public int Count;
    public int Required = 1;
    public int Max = 5;

    void Start()
    {
        Assigned = Count;
    }


    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position + new Vector3(0, 0.5f, 0), "HR-Icon.png");
    }
}
