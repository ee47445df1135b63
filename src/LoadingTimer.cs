using UnityEngine;
using System.Collections;

/// <summary>
/// The loading screen: iterator counts its runs, and the main menu loads a few seconds later.
/// </summary>
public class LoadingTimer : MonoBehaviour {
    public static int iterator;

    void Start () {
        iterator++;
        StartCoroutine(LoadMenu());
    }

    IEnumerator LoadMenu()
    {
        yield return new WaitForSeconds(3f);
        Application.LoadLevelAsync(1);
    }
}
