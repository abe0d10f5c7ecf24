/*
 * Drains a fixed amount from each configured pool on every Apply call, each holder with its own
 * Consumption, and skips holders without an active, non-empty pool.
 */
using UnityEngine;

public class ResourceBurner : MonoBehaviour, IResourcePoolModifier
{
    public Color DebugColor;

    [System.Serializable]
    public class ResourceConsumption
    {
        public GameObject ResourceHolder;
        /// <summary>
        /// The amount passed to the pool's Out on every Apply.
        /// </summary>
        public float Consumption;
    }

    public ResourceConsumption[] Resources;

    public void Apply()
    {
        if (Resources != null)
        {
            for (int i = 0; i < Resources.Length; i++)
            {
                IResourcePool pool = Resources[i].ResourceHolder.GetComponent<IResourcePool>();
                if (pool != null && pool.IsActive && !pool.IsEmpty)
                {
                    pool.Out(Resources[i].Consumption);

                }
            }
        }
    }

}
