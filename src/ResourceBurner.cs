using UnityEngine;

/// <summary>
/// Takes a fixed amount from each listed pool every Apply, skipping pools that are inactive or
/// empty.
/// </summary>
public class ResourceBurner : MonoBehaviour, IResourcePoolModifier
{
    public Color DebugColor;

    [System.Serializable]
    public class ResourceConsumption
    {
        /// <summary>
        /// Has to carry an IResourcePool component, or the entry is skipped.
        /// </summary>
        public GameObject ResourceHolder;
        public float Consumption;
    }

    private IResourcePool generator;
    public ResourceConsumption[] Resources;

    public void Apply()
    {
        float Out = 0;
        if (Resources != null)
        {
            for (int i = 0; i < Resources.Length; i++)
            {
                generator = Resources[i].ResourceHolder.GetComponent<IResourcePool>();
                if (generator != null && generator.IsActive && !generator.IsEmpty)
                {
                    // Each pool is drawn separately, so one empty pool does not stop the others.
                    Out = generator.Out(Resources[i].Consumption);

                }
            }
        }
    }

}
