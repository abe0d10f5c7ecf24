/*
 * Stores one public name string on a game object, empty by default.
 */
using UnityEngine;

public class NameChecker : MonoBehaviour {

    public string Name = string.Empty;
}
