using UnityEngine;
using UnityStandardAssets.Utility;

/// <summary>
/// The level's buttons. backFromGame tells the main menu to open mode selection at once.
/// </summary>
public class UIController : MonoBehaviour {
    public static bool backFromGame;
    public GameObject PlayerParent;
    public GameObject GameCamera;

    /// <summary>
    /// The player gets into car: the on-foot player is hidden and the camera follows car.
    /// </summary>
    public void CarEnterBtnPressed(GameObject car)
    {
        PlayerParent.SetActive(false);
        GameCamera.GetComponent<SmoothFollow>().target = car.transform;
    }

    public void HomeBtnPressed()
    {
        backFromGame = true;
        Time.timeScale = 1f;
        Application.LoadLevelAsync(1);
    }

    /// <summary>
    /// The objective panel stops time when it shows: its button hides it and lets time run again.
    /// </summary>
    public void ObjectiveBtnPressed(GameObject panel)
    {
        panel.SetActive(false);
        Time.timeScale = 1f;
    }
}
