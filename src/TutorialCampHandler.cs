/*
 * Runs a paged tutorial: Init hides listed objects, sets the tick scalar to zero, shows the first
 * page and subscribes to next and facility-click events. Next advances pages, and past the last
 * one restores the scalar, unsubscribes and awards 50 xp.
 */
using UnityEngine;

public class TutorialCampHandler : MonoBehaviour {

	public GameObject[] DisableOnInit;

	public GameObject[] PageOrder;

	int CurrentPage=0;


	public void Next()
	{
		// On the last page, Next ends the tutorial instead of advancing.
		if(CurrentPage!=PageOrder.Length-1)
		{			
			PageOrder[CurrentPage].SetActive(false);
			PageOrder[++CurrentPage].SetActive(true);
		}
		else
		{			
			TickSchedular.Scalar=1f;
			PageOrder[CurrentPage].SetActive(false);

			Transform helpPanel=PageOrder[CurrentPage].transform.FindChild("HelpPannel");
			if(helpPanel!=null)
			{
				helpPanel.gameObject.SetActive(false);
			}
			ShowFacilityUI.OnFacilityClick-=OnFacilityClick;
			TutorialNextOnClick.OnNext-=Next;
			XP.Instance.AddExp(50,"xp",null,"white");		
		}
	}

	public void Init()
	{	
		foreach(GameObject go in DisableOnInit)
		{
			go.SetActive(false);
		}
		TickSchedular.Scalar=0f;
		PageOrder[0].SetActive(true);		
		ShowFacilityUI.OnFacilityClick+=OnFacilityClick;
		TutorialNextOnClick.OnNext+=Next;		
	}

	void OnFacilityClick (FacilityController facility)
	{
		Debug.Log(facility.name);
		// Pages with a NameChecker advance only when the clicked facility's name matches, while
		// other pages advance on any click.
		if(PageOrder[CurrentPage].GetComponent<NameChecker>()!=null)
		{
			if(PageOrder[CurrentPage].GetComponent<NameChecker>().Name==facility.name)
			{
				Next();			
			}
		}
		else
		{
			Next();
		}
	}
}
