/*
 * Static pause switch outside any scene object: Pause sets Time.timeScale to 0, freezing
 * Time.deltaTime and WaitForSeconds, and Unpause restores 1; each then raises its own event.
 */
using UnityEngine;

public class PauseManager
{
    public delegate void GamePaused();
    public static event GamePaused OnGamePaused;

    public delegate void GameUnpaused();
    public static event GameUnpaused OnGameUnpaused;

	public static void Pause()
    {
        Time.timeScale = 0f;
        NotifyAboutPaused();
    }

    static void NotifyAboutPaused()
    {
        if(OnGamePaused != null)
        {
            OnGamePaused();
        }
    }

    public static void Unpause()
    {
        Time.timeScale = 1f;
        NotifyAboutUnpaused();
    }

    static void NotifyAboutUnpaused()
    {
        if(OnGameUnpaused != null)
        {
            OnGameUnpaused();
        }
    }
}
