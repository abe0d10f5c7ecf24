/*
 * Fades UI canvas groups over several frames with coroutines. DoFade sets the shared inTransition
 * flag and starts Fade, which fades the outgoing group to invisible and disables it, then enables
 * the incoming group and fades it in, clearing the flag at the end. Either group may be null. With
 * both null, the flag stays set. Each fade works out its alpha step once, from the frame time when
 * that fade begins.
 */
using UnityEngine;
using System.Collections;

public class FadeManager : MonoBehaviour {
    public static FadeManager instance;
    public bool inTransition;

    public class FadeParameters {
        public CanvasGroup from;
        public CanvasGroup to;

        public FadeParameters(CanvasGroup _from, CanvasGroup _to) {
            this.from = _from;
            this.to = _to;
        }
    }

    public void Awake() {
        FadeManager.instance = this;
    }

    public void DoFade(CanvasGroup from, CanvasGroup to) {
        this.inTransition = true;
        // The string form of StartCoroutine passes only one argument, so both groups travel inside
        // a FadeParameters.
        this.StartCoroutine("Fade", new FadeParameters(from, to));
    }

    private IEnumerator Fade(FadeParameters parameters) {
        CanvasGroup from = parameters.from;
        CanvasGroup to = parameters.to;

        if (from != null) {
            yield return StartCoroutine(this.FadeOut(from));

            if (to != null) {
                yield return StartCoroutine(this.FadeIn(to));
            }

            this.inTransition = false;
        }
        else if (to != null) {
            yield return StartCoroutine(this.FadeIn(to));
            this.inTransition = false;
        }

        yield return null;
    }

    private IEnumerator FadeOut(CanvasGroup target) {
        target.gameObject.SetActive(true);
        target.alpha = 1;

        // The step comes from the first frame's unscaled delta, so a fade lasts about 0.3 s only
        // while frame times stay steady. At 60 fps the step is about 0.056, which takes about 18
        // frames to go from 1 to below 0.01.
        var speed = Time.unscaledDeltaTime / .3f;


        while (target.alpha >= .01f) {
            target.alpha -= speed;

            yield return new WaitForEndOfFrame();
        }

        target.gameObject.SetActive(false);
        // Alpha is set back to 1 after the group is disabled, so it is opaque the next time it is
        // shown.
        target.alpha = 1;

        yield return new WaitForEndOfFrame();
    }

    private IEnumerator FadeIn(CanvasGroup target) {
        target.alpha = 0;
        target.gameObject.SetActive(true);

        var speed = Time.unscaledDeltaTime / .3f;


        while (target.alpha <= .99f) {
            target.alpha += speed;

            yield return new WaitForEndOfFrame();
        }

        target.alpha = 1;
        yield return new WaitForEndOfFrame();
        // Every completed fade-in also clears WeaponDealer.instance's own inTransition flag.
        WeaponDealer.instance.inTransition = false;
    }
}
