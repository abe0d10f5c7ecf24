/*
 * Moves resources between this object's own pool and linked pools. Start caches the pool
 * components of the linked objects, and Apply then passes each input pool with Input to the own
 * pool's ApplyIn, and each output pool with Output to ApplyOut.
 */
using UnityEngine;

[RequireComponent(typeof(ResourcePool))]
public class ResourceInOut : MonoBehaviour, IResourceInOut {

    IResourcePool pool;
 
    /// <summary>
    /// Alias for Input, the amount used for each input pool.
    /// </summary>
    public float RequiredResources
    {
        get { return Input; }
        set { Input = value; }
    }


    public float Input;
    public float Output;

    public GameObject[] InResourcePool;
    public GameObject[] OutResourcePool;

    IResourcePool[] InPool;
    IResourcePool[] OutPool;

    /// <summary>
    /// Relies on Start having filled InPool and OutPool; an unset source array leaves its cache
    /// null.
    /// </summary>
    public void Apply()
    {
        for (int i = 0; i < InPool.Length; i++)
        {
            pool.ApplyIn(InPool[i],Input);
        }

        for (int i = 0; i < OutPool.Length; i++)
        {
            pool.ApplyOut(OutPool[i], Output);
        }

    }
	// Use this for initialization
    void Start()
    {
        pool = GetComponent<IResourcePool>();
        if (InResourcePool != null)
        {
            InPool = new IResourcePool[InResourcePool.Length];
            for (int i = 0; i < InResourcePool.Length; i++)
            {
                InPool[i] = InResourcePool[i].GetComponent<IResourcePool>();
            }
        }
        if (OutResourcePool != null)
        {
            OutPool = new IResourcePool[OutResourcePool.Length];
            for (int i = 0; i < OutPool.Length; i++)
            {
                OutPool[i] = OutResourcePool[i].GetComponent<IResourcePool>();
            }
        }
    }

    
}
