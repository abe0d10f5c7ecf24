/*
 * Caches the global profile and progress data at Start and exposes four facility references for
 * assignment in the inspector.
 */
using UnityEngine;

public class SavedDataSetter : MonoBehaviour {

    GlobalGameManager gb;
    PlayerProfile pp;
    ProgressData pd;

    public FacilityController RadioTower, PowerGenerator, FoodProcessor, WaterFilter;

	// Use this for initialization
	void Start () {
        pp = GlobalGameManager.PProfile;
        pd = GlobalGameManager.PData;
    }
}
