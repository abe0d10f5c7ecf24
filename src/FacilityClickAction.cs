/// <summary>
/// Handler for a click on a facility (ShowFacilityUI.OnFacilityClick).
/// </summary>
public delegate void FacilityClickAction(FacilityController facility);
