/*
 * When a "Player" collider enters, turns around, runs, and is destroyed seven seconds later.
 */
using UnityEngine;

public class EnemyRun : MonoBehaviour {
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            transform.localRotation = new Quaternion(0, 180, 0, 0);
            GetComponent<Animator>().SetTrigger("Run");
            Destroy(gameObject, 7);
        }
    }
}
