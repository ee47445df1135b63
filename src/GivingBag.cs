/*
 * Plays a one-time timed intro when the scene starts. After 3 seconds the cars appear, and 2.6
 * seconds later this object turns toward TempObj. Three seconds after that the fade, player and
 * enemies are switched on. After 1.5 more seconds the intro's parent is hidden, the objective
 * panel is shown, and game time is frozen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GivingBag : MonoBehaviour
{
    public GameObject Cars, TempObj, ObjectivePanel, FadeObj, PlayerParent, EnemiesParent;
    void Start()
    {
        StartCoroutine(StartGame());
    }

    IEnumerator StartGame()
    {
        yield return new WaitForSeconds(3f);
        Cars.SetActive(true);
        yield return new WaitForSeconds(2.6f);
        transform.LookAt(TempObj.transform);
         yield return new WaitForSeconds(3f);
        FadeObj.SetActive(true);
        PlayerParent.SetActive(true);
        EnemiesParent.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        // This also disables this object, but the coroutine still runs to its end because no yield
        // follows.
        transform.parent.gameObject.SetActive(false);
        ObjectivePanel.SetActive(true);
        Time.timeScale = 0;
    }
}
