/*
 * Keeps an Actor at full health by setting CurrentHealth back to MaxHealth whenever its OnHit
 * event is raised.
 */
using UnityEngine;

public class GodmodeHealth : MonoBehaviour
{
    private Actor actor;

    private void Start()
    {
        actor = GetComponent<Actor>();
        if (actor != null)
        {
            actor.OnHit += Actor_OnHit;
        }
    }

    private void Actor_OnHit()
    {
        actor.CurrentHealth = actor.MaxHealth;
    }
}
