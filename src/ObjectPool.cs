using UnityEngine;

/// <summary>
/// A pool of reusable objects, assigned to PoolManager in the inspector; nothing draws from it.
/// </summary>
public class ObjectPool : MonoBehaviour {
}
