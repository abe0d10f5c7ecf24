/*
 * Opens a facility's UI panel on click, bound to that facility's UIContext, and raises a static
 * event with its FacilityController.
 */
using UnityEngine;
using Slash.Unity.DataBind.Core.Presentation;

public class ShowFacilityUI : MonoBehaviour {

    /// <summary>
    /// Static, so it is shared by every instance: opening one facility's panel closes whichever
    /// panel was opened last.
    /// </summary>
    private static GameObject LastUI;
    public GameObject UI;

    public static event FacilityClickAction OnFacilityClick;

    FacilityController fc;

	// Use this for initialization
    void Start()
    {
        fc = GetComponent<FacilityController>();
    }

    public void OnClick()
    {
        if (LastUI != null)
            LastUI.SetActive(false);
        UI.GetComponent<ContextHolder>().Context = fc.UIContext;
        UI.SetActive(true);
        LastUI = UI;
        if (OnFacilityClick != null)
        {
            Debug.Log("Subscribers :" + OnFacilityClick.GetInvocationList().Length);
            OnFacilityClick(fc);
            Debug.Log(fc.name);
            
        }
    }
}
