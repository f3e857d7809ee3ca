// Stand-in for the path movers of the SWS package (not the package): minimalMove moves its object
// at speed units a second along its path, here its forward direction; splineMove is only named by
// the inspector classes in carStop.
using UnityEngine;

namespace SWS
{
    public class minimalMove : MonoBehaviour
    {
        public float speed;

        public void ChangeSpeed(float value)
        {
            speed = value;
        }

        void Update()
        {
            transform.Translate(0, 0, speed * Time.deltaTime);
        }
    }

    public class splineMove : MonoBehaviour { }
}
