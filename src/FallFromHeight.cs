/*
 * Records the Rigidbody's mass times speed on each collision or trigger entry; trigger entries
 * also print it and the bare speed.
 */
using UnityEngine;
using System.Collections;

public class FallFromHeight : MonoBehaviour {

    private float force;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnCollisionEnter()
    {
        // Example: mass 2 moving at 5 units per second stores 10; each later contact overwrites
        // it.
        force = GetComponent<Rigidbody>().mass * GetComponent<Rigidbody>().velocity.magnitude;
    }

    void OnTriggerEnter(Collider coll)
    {
        force = GetComponent<Rigidbody>().mass * GetComponent<Rigidbody>().velocity.magnitude;
        print("force is " + force);
        print("impacetForce " + Vector3.Magnitude(GetComponent<Rigidbody>().velocity));
    }

    IEnumerator printForce()
    {
        yield return new WaitForSeconds(0f);
    }
}
