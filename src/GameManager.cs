using UnityEngine;
using System.Collections;

/// <summary>
/// Ends the level: LevelComplete unlocks the next level and shows the complete panel, LevelFailed
/// shows the failed panel.
/// </summary>
public class GameManager : MonoBehaviour {
    public int LevelNumber;
    public GameObject LevelCompletePanel, LevelFailedPanel;

    /// <summary>
    /// The pref named by the saved MODE holds the highest unlocked level, as MainMenu reads it; it
    /// is raised to the next level, never lowered.
    /// </summary>
    public IEnumerator LevelComplete(float delay)
    {
        yield return new WaitForSeconds(delay);
        string mode = PlayerPrefs.GetString("MODE", "EASY");
        if (PlayerPrefs.GetInt(mode, 1) < LevelNumber + 1)
        {
            PlayerPrefs.SetInt(mode, LevelNumber + 1);
        }
        LevelCompletePanel.SetActive(true);
    }

    public IEnumerator LevelFailed(int delay)
    {
        yield return new WaitForSeconds(delay);
        LevelFailedPanel.SetActive(true);
    }
}
