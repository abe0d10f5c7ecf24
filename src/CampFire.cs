/*
 * Fades this object's Light to the intensity it had at Start when dusk comes, and to zero at dawn,
 * each over two seconds, turning the ToEnable objects on or off to match.
 */
using DG.Tweening;
using UnityEngine;

public class CampFire : MonoBehaviour
{
  public GameObject[] ToEnable;
  private Light fireLight;
  private float LightIntensity;
  private void Start()
  {
    fireLight = GetComponent<Light>();
    LightIntensity = fireLight.intensity;

    // Sun.Instance is first read 0.1 s after Start, when SetCB subscribes to its dawn and dusk
    // events.
    Invoke("SetCB", 0.1f);
  }

  void SetCB()
  {
    Sun.Instance.OnDawn += OnDawn;
    Sun.Instance.OnDusk += OnDusk;
  }

  void OnDusk()
  {
    fireLight.DOIntensity(LightIntensity, 2);
    for (int i = 0; i < ToEnable.Length; i++)
    {
      ToEnable[i].SetActive(true);
    }
  }

  void OnDawn()
  {
    fireLight.DOIntensity(0, 2);
    for (int i = 0; i < ToEnable.Length; i++)
    {
      ToEnable[i].SetActive(false);
    }
  }
}
