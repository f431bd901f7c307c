// Stand-in for splineMove of SWS (Simple Waypoint System), the waypoint mover: while enabled it moves its
// object along its waypoints at its speed, round and round; Stop() ends that.
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public Vector3[] waypoints = new Vector3[0];
        public float speed = 2;
        int next;
        bool stopped;

        public void Stop()
        {
            stopped = true;
        }

        void Update()
        {
            if (stopped || waypoints.Length == 0)
                return;
            Vector3 way = waypoints[next] - transform.position;
            float step = speed * Time.deltaTime;
            if (way.magnitude <= step)
            {
                transform.position = waypoints[next];
                next = (next + 1) % waypoints.Length;
            }
            else
                transform.position = transform.position + way * (step / way.magnitude);
        }
    }
}
