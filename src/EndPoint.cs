/*
 * When the player enters this trigger, hides the player's first child, stops its Animator, freezes
 * its Rigidbody, disables this collider so it fires once, then starts GameManager's LevelComplete
 * coroutine with 2f.
 */
using UnityEngine;

public class EndPoint : MonoBehaviour {
	GeneratePrisoners GPrisoner;
	GameObject Player;
	int LevelNumber;
	// Use this for initialization
	void Start () {
		Player = GameObject.FindGameObjectWithTag ("Player");

		GPrisoner = FindObjectOfType<GeneratePrisoners>();

	}

	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter(Collider col)
	{if(col.tag=="Player")
		{
			Player.transform.GetChild (0).gameObject.SetActive (false);
			Player.GetComponent<Animator> ().enabled = false;
			Player.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;
			gameObject.GetComponent<Collider>().enabled=false;
			GameObject.Find ("GameManager").GetComponent<GameManager> ().StartCoroutine ("LevelComplete",2f);
		}
	}
}
