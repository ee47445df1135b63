/*
 * Plays a dialogue by typing each entry of conversationTexts into a text field, one character at a
 * time. The child Next button stays disabled until a line is fully shown. After the last line, the
 * panel is hidden and the player's "Move" animation starts. Then StartGamePlay retargets the
 * cutscene camera and, after a wait, turns on the gameplay objects and ends the cutscene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public class DancingTextPanel : MonoBehaviour {

    public string[] conversationTexts;
    public Text ConversationTextField;
    int iterator;

    public GameObject CutSceneCamera;
    public GameObject CamLastTarget;
    public GameObject Woman;
    public GameObject CutScene;
    public GameObject PlayerForAnims;

    public GameObject CarParent;
    public GameObject MyMap;

    public GameObject FadeObj;
    public GameObject ObjectivePanel;

    IEnumerator StartGamePlay()
    {
        yield return new WaitForSeconds(1f);

        CutSceneCamera.GetComponent<SmoothFollow>().target = CamLastTarget.transform;
        yield return new WaitForSeconds(15f);

        FadeObj.SetActive(true);

        ObjectivePanel.SetActive(true);
        MyMap.SetActive(true);
        CarParent.SetActive(true);
        CutScene.SetActive(false);
        // Time scale zero pauses gameplay when it starts. This must come last, because the
        // WaitForSeconds steps above would stall once time is stopped.
        Time.timeScale = 0;
    }

    void Start()
    {
        iterator = 0;
        // Needs at least one entry; an empty array throws here.
        StartCoroutine(writeText(ConversationTextField, conversationTexts[iterator], 0.1f));
        GetComponentInChildren<Button>().interactable = false;

    }

    public void NextBtnEvent()
    {
        iterator++;
        if (iterator >= conversationTexts.Length)
        {
            
            GetComponent<Image>().enabled = false;
            ConversationTextField.gameObject.SetActive(false);
            transform.GetChild(0).gameObject.SetActive(false);
            PlayerForAnims.GetComponent<Animator>().SetBool("Move", true);

            StartCoroutine(StartGamePlay());
        }
        else
        {
            StartCoroutine(writeText(ConversationTextField, conversationTexts[iterator], 0.1f));
            // Lets the coroutine turn the button back on after the final character of this line.
            GetComponentInChildren<Button>().interactable = false;
        }
    }

    /// <summary>
    /// At speed 0.1, a 20-character line takes about two seconds to appear.
    /// </summary>
    IEnumerator writeText(Text obj, string text, float speed)
    {
        //convert the text in the text array to a string and store it in gradualText to display it gradually
        string gradualText = string.Empty;
        obj.text = "_";
        //play a for loop to convert the string to char array and add it to gradual text
        for (int i = 0; i < text.Length; i++)
        {
            gradualText += text[i];
            obj.text = gradualText;
            yield return new WaitForSeconds(speed);
            // For an empty string the loop never runs, so the button stays disabled.
            if (i == text.Length - 1)
            {
                GetComponentInChildren<Button>().interactable = true;
            }
        }
        obj.text = text;
        
    }
}
