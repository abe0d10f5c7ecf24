using System;
using UnityEngine;

/// <summary>
/// Keeps the actor at full health by refilling it after every hit.
/// </summary>
public class GodmodeHealth : MonoBehaviour
{
    private Actor actor;

    private void Start()
    {
        this.actor = base.GetComponent<Actor>();
        // Without an Actor the script stays inert.
        if (this.actor != null)
        {
            this.actor.OnHit += new Action(this.Actor_OnHit);
        }
    }

    private void Actor_OnHit()
    {
        this.actor.CurrentHealth = this.actor.MaxHealth;
    }
}
