/*
 * Drains each listed resource pool by a per-call amount that depends on how many staff the linked
 * HumanResources has assigned.
 */
using UnityEngine;

public class HRResourceBurner : MonoBehaviour, IResourcePoolModifier
{
    public float[] ConsumptionTable;

    public string Label = string.Empty;
    public GameObject[] Resources;
    public HumanResources HR;

    public void Apply()
    {
        // Assigned is clamped into the table's range, so 7 assigned with a 4-entry table reads
        // entry 3; without HR nothing is drained.
        int assign = HR != null ? Mathf.Clamp(HR.Assigned, 0, ConsumptionTable.Length - 1) : 0;
        if (Resources != null)
        {

            for (int i = 0; i < Resources.Length; i++)
            {
                IResourcePool pool = Resources[i].GetComponent<IResourcePool>();
                if (pool != null && pool.IsActive && !pool.IsEmpty && HR != null)
                {
                    pool.Out(ConsumptionTable[assign]);

                }
            }
        }
    }

}
