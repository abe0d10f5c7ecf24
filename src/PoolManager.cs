using UnityEngine;

public class PoolManager : MonoBehaviour {


	public static PoolManager Instance;

	public ObjectPool BulletPool;//To set inspector,public is ok;
	public ObjectPool EnemyPool;

	// Use this for initialization
	void Awake () {
		// The last instance to wake replaces any earlier one.
		Instance=this;
	}

}
