/*
 * When a collider named "colider" enters, freezes the Rigidbody on its grandparent and starts the
 * manager's level-complete coroutine with 4 seconds.
 */
using UnityEngine;

public class ShowLevelComplete : MonoBehaviour
{
  public   GameManager mgr;
    void OnTriggerEnter(Collider col)
    {
        if(col.name =="colider")
        {
            col.transform.parent.parent.GetComponent< Rigidbody >().constraints = RigidbodyConstraints.FreezeRotation  | RigidbodyConstraints.FreezePosition ;
            StartCoroutine(mgr.LevelComplete(4f));
        }
    }
}
