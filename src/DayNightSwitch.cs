/*
 * Listens to the Sun on the same object: at dusk it activates the EnableOnDusk objects and
 * deactivates the EnableOnDawn ones, and at dawn it does the reverse. Either array may be null and
 * is then skipped.
 */
using UnityEngine;

public class DayNightSwitch : MonoBehaviour
{
  //depending on the IN/OUT in sun script. It'll enable the items in dusk/down array.

  public GameObject[] EnableOnDusk;
  public GameObject[] EnableOnDawn;

  void Start()
  {
    // Requires a Sun component on this GameObject, fetched once for each subscription.
    GetComponent<Sun>().OnDawn += OnDawn;
    GetComponent<Sun>().OnDusk += OnDusk;
  }

  void OnDusk()
  {
    if (EnableOnDusk != null)
    {
      for (int i = 0; i < EnableOnDusk.Length; i++)
      {
        EnableOnDusk[i].SetActive(true);
      }
    }

    if (EnableOnDawn != null)
    {
      for (int i = 0; i < EnableOnDawn.Length; i++)
      {
        EnableOnDawn[i].SetActive(false);
      }
    }

  }

  void OnDawn()
  {
    if (EnableOnDusk != null)
    {
      for (int i = 0; i < EnableOnDusk.Length; i++)
      {
        EnableOnDusk[i].SetActive(false);
      }
    }

    if (EnableOnDawn != null)
    {
      for (int i = 0; i < EnableOnDawn.Length; i++)
      {
        EnableOnDawn[i].SetActive(true);
      }
    }
  }

}
