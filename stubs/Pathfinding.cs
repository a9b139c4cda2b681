// Stand-in for the A* Pathfinding asset: with no obstacles here, an agent moves in a straight line.
using UnityEngine;

namespace Pathfinding
{
    public class AIDestinationSetter : MonoBehaviour
    {
        public Transform target;
    }

    public class AIPath : MonoBehaviour
    {
        public float maxSpeed = 1f;

        void Update()
        {
            var target = GetComponent<AIDestinationSetter>().target;
            if (!target)
                return;
            var way = target.position - transform.position;
            var step = maxSpeed * Time.deltaTime;
            transform.position = way.magnitude <= step ? target.position : transform.position + way * (step / way.magnitude);
        }
    }
}
