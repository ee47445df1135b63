/*
 * When the player enters the trigger, shows a description image in place of the game UI. After 4
 * seconds it restores the UI, shows the caution text, enables the car collider and enemy, and
 * deactivates itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MobileScript : MonoBehaviour
{
    public GameObject MobileDescImage, CarCollider, EnemyRat, GameUI,CautionText;
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            MobileDescImage.SetActive(true);
            GameUI.SetActive(false);
            StartCoroutine(WaitTillEnd());
        }

    }

     IEnumerator WaitTillEnd()
   {
       yield return new WaitForSeconds(4f);
        GameUI.SetActive(true);
            CautionText.SetActive(true);
            CarCollider.SetActive(true);
            EnemyRat.SetActive(true);
        MobileDescImage.SetActive(false);   
        gameObject.SetActive(false);
   }
}
