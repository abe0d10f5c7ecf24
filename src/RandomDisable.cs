/*
 * On Start, keeps the object active about half the time and deactivates it otherwise.
 */
using UnityEngine;

public class RandomDisable : MonoBehaviour
{
    private void Start()
    {
        gameObject.SetActive(UnityEngine.Random.value > 0.5f);
    }
}
