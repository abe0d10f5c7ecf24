/*
 * Exposes TickSchedular's static Scalar as an instance property, so reads and writes pass straight
 * through.
 */
using UnityEngine;

public class TickSchedularScalar : MonoBehaviour
{
    public float Scalar
    {
        get
        {
            return TickSchedular.Scalar;
        }
        set
        {
            TickSchedular.Scalar = value;
        }
    }
}
