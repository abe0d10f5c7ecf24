/*
 * Base for add-ons that a facility upgrades, downgrades and switches.
 */
using UnityEngine;

public abstract class ExternalFacility : MonoBehaviour
{
    public abstract void Upgrade();

    public abstract void Downgrade();

    public abstract void SetFacilityActivity(bool active);
}
