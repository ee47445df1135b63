using UnityEngine;

namespace BriteFen
{
    public class LHLookAt : MonoBehaviour
    {
        private Transform lookAtObject;
        // Use this for initialization
        private void Start()
        {
            // Start expects an object named EndPoint to exist; later lookups fall back to Enemy.
            lookAtObject = GameObject.Find ("EndPoint").transform; // Find the object we want to point at.
        }

        // Update is called once per frame
        public void Update()
        {
            // A destroyed target tests false here, so the pointer retargets once the goal is gone.
            if (lookAtObject)
            {
                transform.LookAt(lookAtObject);
            }
            else
            {
                SetTarget();
            }
        }

        /// <summary>
        /// EndPoint wins over Enemy; if neither exists the target stays empty and the search
        /// repeats next frame.
        /// </summary>
        private void SetTarget()
        {
            if (GameObject.Find("EndPoint"))
            {
                lookAtObject = GameObject.Find("EndPoint").transform;
            }
            else if (GameObject.Find("Enemy"))
            {
                lookAtObject = GameObject.Find("Enemy").transform;
            }
        }
    }
}
