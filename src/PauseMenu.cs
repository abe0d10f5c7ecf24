/*
 * Toggles a pause panel and freezes or restores scaled game time by setting Time.timeScale to 0 or
 * 1.
 */
using UnityEngine;
using DG.Tweening;


public class PauseMenu : MonoBehaviour {

    public GameObject pausePanel;
    public GameObject pauseButton;
    public void OnPause()
    {
        pausePanel.SetActive(true);
        pauseButton.SetActive(false);
        Time.timeScale = 0;
    }

    public void ExitPause()
    {
        Time.timeScale = 1;
        pausePanel.SetActive(false);
        pauseButton.SetActive(true);
    }
}
