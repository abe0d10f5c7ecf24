/*
 * Each time the object is enabled, fades every direct child that has a CanvasGroup from
 * transparent to opaque, staggering each child's start.
 */
using DG.Tweening;
using UnityEngine;

public class FadeAllChildrenIn : MonoBehaviour
{
    public float DelayMultiplier = 1f;

    public float Duration = 0.2f;

    public Ease Easing;

    private void OnEnable()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            var group = transform.GetChild(i).GetComponent<CanvasGroup>();
            // The delay is the index over the child count, so with four children index 2 waits 0.5
            // times DelayMultiplier; children without a CanvasGroup still use up a slot.
            float delay = (float)i / transform.childCount;
            Debug.Log(delay);
            delay *= DelayMultiplier;
            if (group == null)
            {
                continue;
            }
            group.alpha = 0f;
            DOTween.To(() => group.alpha, opacity => group.alpha = opacity, 1f, Duration).SetDelay(delay).SetEase(Easing);
        }
    }
}
