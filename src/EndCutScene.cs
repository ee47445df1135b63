/*
 * Hides the game UI, moves itself to PlaceOfGenerate and deactivates the player's parent object.
 * After seven seconds it restores the UI, activates ToGenerate and calls UIController's car-enter
 * handler with this object.
 */
using UnityEngine;
using System.Collections;

public class EndCutScene : MonoBehaviour {

    public Transform PlaceOfGenerate;
    public GameObject ToGenerate,GameUI;

    void Start()
    {
        GameUI.SetActive(false);
        transform.position = PlaceOfGenerate.position;
        // Needs an object tagged "Player" that has a parent.
        GameObject.FindGameObjectWithTag("Player").transform.parent.gameObject.SetActive(false);

        StartCoroutine(WaitForEnd(7));

    }

    IEnumerator WaitForEnd(float WaitTime)
    {
        yield return new WaitForSeconds(WaitTime);
        GameUI.SetActive(true);
        ToGenerate.SetActive(true);

        FindObjectOfType<UIController>().CarEnterBtnPressed(gameObject);

    }
}
