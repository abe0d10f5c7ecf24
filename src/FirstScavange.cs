/*
 * Grants a one-time 75 XP reward tagged Adventurer or Settler, whichever is chosen first, and
 * hides itself on later Starts once the choice is saved.
 */
using UnityEngine;

public class FirstScavange : MonoBehaviour
{
    /// <summary>
    /// Static, so only one choice counts per run, even across instances.
    /// </summary>
    private static bool HasSelected;

    private void Start()
    {
        if (PlayerPrefs.GetInt("FirstScavangeDone", 0) == 1)
        {
            gameObject.SetActive(false);
        }
    }

    public void Scavenge()
    {
        if (!HasSelected)
        {
            XP.Instance.AddExp(75, "Adventurer", null, "white");
            HasSelected = true;
            PlayerPrefs.SetInt("FirstScavangeDone", 1);
        }
    }

    public void Settle()
    {
        if (!HasSelected)
        {
            XP.Instance.AddExp(75, "Settler", null, "white");
            HasSelected = true;
            PlayerPrefs.SetInt("FirstScavangeDone", 1);
        }
    }
}
