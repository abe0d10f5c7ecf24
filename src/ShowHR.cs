/*
 * Mirrors this facility's ResourcePool content into the HrCount of a progress context found by
 * tag, and updates it on every resource change.
 */
using UnityEngine;
using Slash.Unity.DataBind.Core.Presentation;

public class ShowHR : MonoBehaviour {
    FacilityController fc;
    ProgressContext pc;

	// Use this for initialization
	void Start () {
      
        // Init is started by name 0.1 s after Start; it subscribes to changes and pushes the
        // current value once.
        Invoke("Init", .1f);
	
	}

    void Init()
    {
        GameObject uiPC = GameObject.FindGameObjectWithTag("UIProgressContext");
        if (uiPC != null)
            pc = (ProgressContext)uiPC.GetComponent<ContextHolder>().Context;
        fc = GetComponent<FacilityController>();
        fc.GetComponent<ResourcePool>().OnResourceChange += OnChange;
        OnChange();
        
    }

    void OnChange()
    {
        // Without the tagged progress context there is nothing to show.
        if (pc != null)
            pc.HrCount = fc.GetComponent<ResourcePool>().Content;
            
            
        
    }
}
