/*
 * Tweens the main camera to Location while turning it toward lookAt, and saves the previous pose
 * so ZoomOut can tween back. isZoomed is static, so one zoom blocks ZoomIn on every instance until
 * ZoomOut.
 */
using DG.Tweening;
using UnityEngine;

public class ZoomTo : MonoBehaviour
{
  public static bool isZoomed = false;
  public Transform Location;
  public Transform lookAt;

  private Vector3 oldPos;
  private Vector3 rotation;
  public void ZoomIn ()
  {
    if (isZoomed) {
      return;
    }

    var cam = Camera.main;

    oldPos = cam.transform.position;
    rotation = cam.transform.eulerAngles;
    // The 0.2 s delay makes the look-at begin as the 0.2 s move ends.
    cam.transform.DOLookAt(lookAt.position, 0.2f).SetDelay(0.2f);
    cam.transform.DOMove (Location.position, 0.2f);
    isZoomed = true;
  }

  public void ZoomOut ()
  {
    if (!isZoomed) {
      return;
    }

    var cam = Camera.main;
    cam.transform.DORotate(rotation, 0.2f);
    cam.transform.DOMove (oldPos, 0.2f);
    isZoomed = false;
  }
}
