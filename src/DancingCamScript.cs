/*
 * Five seconds after start, switches this object's SmoothFollow target to NewTarget, then shows
 * TextPanel one second later.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Utility;

public class DancingCamScript : MonoBehaviour {

    public Transform NewTarget;
    public GameObject TextPanel;
	void Start () {
        StartCoroutine(Changeviews());
	}

    IEnumerator Changeviews()
    {
        yield return new WaitForSeconds(5f);
        GetComponent<SmoothFollow>().target = NewTarget;
        yield return new WaitForSeconds(1f);
        TextPanel.SetActive(true);
    }


}
