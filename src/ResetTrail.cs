using System;
using UnityEngine;

public class ResetTrail : MonoBehaviour
{
    private TrailRenderer r;

    private float oldTime;

    private void Awake()
    {
        this.r = base.GetComponent<TrailRenderer>();
        if (this.r == null)
        {
            // Removes only this component when there is no trail to manage.
            global::UnityEngine.Object.Destroy(this);
            return;
        }
        this.oldTime = this.r.time;
    }

    private void OnEnable()
    {
        if (this.r == null)
        {
            return;
        }
        // A negative time clears the existing trail so it doesn't streak from the old position.
        this.r.time = -1f;
        // Restores the length a moment later, once the object has moved to its new place.
        base.Invoke("Reset", 0.01f);
    }

    private void Reset()
    {
        this.r.time = this.oldTime;
    }
}
