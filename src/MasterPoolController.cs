/*
 * Only holds a boolean UnityEvent field, OnSwitch; no code here raises it.
 */
using UnityEngine;
using UnityEngine.Events;

public class MasterPoolController : MonoBehaviour {

    public UnityEvent<bool> OnSwitch;
}
