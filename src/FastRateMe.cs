/*
 * Counts Starts across all instances in a static field and asks for an app review on the fourth,
 * unless the opt-out preference equals 1.
 */
using UnityEngine;

public class FastRateMe : MonoBehaviour
{
    private const string kDontShow = "np-dont-show";

    private static int count;

    private void Start()
    {
        if (PlayerPrefs.GetInt(kDontShow, 0) == 1)
        {
            return;
        }
        count++;
        if (count == 4)
        {
            NPBinding.Utility.RateMyApp.AskForReviewNow();
            count = 0;
        }
    }
}
