using UnityEngine;

public class PopulationRBController : MonoBehaviour
{
  ResourceBurner rb;

  public ResourcePool RP;

  public float Consumption = 0.1f;

	// Use this for initialization
	void Start ()
	{
	  rb = GetComponent<ResourceBurner>();
	}
	
	// Update is called once per frame
	void Update () {
		//update this consumption

    for (int i = 0; i < rb.Resources.Length; i++)
    {
      // Consumption grows with population: with 0.1 per person and 50 people, each resource burns
      // 5.
      rb.Resources[i].Consumption = Consumption * RP.Content;
    }

  }
}
