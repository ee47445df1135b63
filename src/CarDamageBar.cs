/*
 * Drains a health slider by the car's speed whenever its trigger touches a collider not tagged
 * "Player", with a short cooldown between hits. Once the slider reaches zero, it freezes the car's
 * rigidbody and starts the GameManager's level-failed coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class CarDamageBar : MonoBehaviour {
    GameManager GM;
    bool CanDamage;
    public Rigidbody Car;
    public Slider DamageSlider;

	// Use this for initialization
	void Start () {
        CanDamage = true;
        GM = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    void OnTriggerEnter(Collider col)
    {
        print("Collision" + col.gameObject.name);
        
        if ((col.gameObject.tag != "Player") && CanDamage)
        {
            print("Collision InCond");
            // Damage equals the current speed, so a hit at 12 units per second lowers the slider
            // by 12.
            DamageSlider.value -= Car.velocity.magnitude;
            CanDamage = false;
            // The 0.1 second cooldown stops one contact from being counted several times in a row.
            StartCoroutine(DamageBool());
        }
        // Checking for FreezeAll first means LevelFailed starts only once, even if more triggers
        // fire after the car is frozen.
        if (DamageSlider.value <= 0 && Car.constraints != RigidbodyConstraints.FreezeAll)
        {
            Car.constraints = RigidbodyConstraints.FreezeAll;
            StartCoroutine(GM.LevelFailed(4));
        }
    }

    IEnumerator DamageBool()
    {
        
        yield return new WaitForSeconds(0.1f);
        CanDamage = true;
    }
    
}
