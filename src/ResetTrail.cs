/*
 * Clears a TrailRenderer's old trail on enable by setting its time negative, then restores the
 * original time after 0.01 seconds.
 */
using UnityEngine;

public class ResetTrail : MonoBehaviour
{
    private TrailRenderer trail;

    private float oldTime;

    private void Awake()
    {
        trail = GetComponent<TrailRenderer>();
        if (trail == null)
        {
            // Removes only this component when there is no trail.
            Destroy(this);
            return;
        }
        oldTime = trail.time;
    }

    private void OnEnable()
    {
        // Destroy is deferred, so this check covers an enable that happens before removal.
        if (trail == null)
        {
            return;
        }
        trail.time = -1f;
        Invoke("Reset", 0.01f);
    }

    private void Reset()
    {
        trail.time = oldTime;
    }
}
