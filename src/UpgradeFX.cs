/*
 * Subscribes to the IUpgradeFX events on the same object and plays every listed particle system
 * whenever a visual upgrade is raised.
 */
using UnityEngine;

public class UpgradeFX : MonoBehaviour
{
  IUpgradeFX fc;

  public AudioClip UpgradeSFX;

  public ParticleSystem[] Particles;

	// Use this for initialization
	void Start ()
	{
    fc = GetComponent<IUpgradeFX>();

    fc.OnVisualUpgrade += OnVisuals;
    fc.OnUpgrade += OnNormalUpgrade;
  }

  private void OnNormalUpgrade()
  {
  }

  private void OnVisuals()
  {
    for (int i = 0; i < Particles.Length; i++)
    {
      Particles[i].Play();
    }

  }
}
