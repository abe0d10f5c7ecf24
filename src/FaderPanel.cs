/*
 * Keeps one full-screen fader alive across scene loads and fades its CanvasGroup. FadeOut raises
 * alpha to 1 to cover the screen, and FadeIn lowers it to 0. Both fades block input while the
 * tween runs, and OnDone unblocks it after the optional callback has run.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class FaderPanel : MonoBehaviour {


    private static FaderPanel instance;

    public static FaderPanel Instance
    {
        get
        {
            return instance;
        }
    }

    public bool FadeInOnStart;

    public float Duration = 1.0f;
    public float Delay;

    private CanvasGroup CG;

    Image img;


    void Awake()
    {
        img = GetComponent<Image>();
        // Only the first panel becomes the instance and survives scene loads; any later copy
        // destroys itself without fading.
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }

        if (FadeInOnStart)
        {

            // FadeIn can run here before CG is assigned below, which is why both fades fetch CG
            // themselves when it is null.
            FadeIn();
        }
        CG = GetComponent<CanvasGroup>();
    }

    public void FadeOut(TweenCallback callback = null)
    {
        if(CG==null){
            CG = GetComponent<CanvasGroup>();
        }
        CG.blocksRaycasts = true;
        CG.interactable = true;
        DOTween.To(
            () => CG.alpha,
                   x => CG.alpha = x,
                   1,
                   Duration
            ).SetDelay(Delay).OnComplete(() => { if (callback != null) { callback(); }  OnDone(); });
    }


    public void FadeIn(TweenCallback callback = null)
    {

        if (CG == null)
        {
            CG = GetComponent<CanvasGroup>();
        }

        CG.blocksRaycasts = true;
        CG.interactable = true;

        GetComponent<CanvasGroup>().blocksRaycasts = true;
        DOTween.To(
            () => CG.alpha,
                   x => CG.alpha = x,
                   0,
                   Duration
            ).SetDelay(Delay).OnComplete(() => { if (callback != null) { callback(); } OnDone(); });
        
    }

    void OnDone()
    {
        CG.blocksRaycasts = false;
        CG.interactable = false;
    }
}
