// Stand-in for Standard Assets' SmoothFollow, not its code: it moves its object after target.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class SmoothFollow : MonoBehaviour
    {
        public Transform target;

        void Update()
        {
            if (target) transform.position = target.position;
        }
    }
}
