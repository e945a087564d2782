// Stand-in for UnityEngine.AI.NavMeshAgent: no navigation mesh; the agent moves its transform straight towards its
// destination at its speed each frame, facing the way it goes, until it arrives.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        private Vector3 _destination;
        private bool _hasPath;

        public float speed { get; set; } = 3.5f;

        public bool SetDestination(Vector3 target)
        {
            _destination = target;
            _hasPath = true;
            return true;
        }

        private void Update()
        {
            if (!_hasPath)
            {
                return;
            }
            Vector3 way = _destination - transform.position;
            float step = speed * Time.deltaTime;
            if (way.magnitude <= step)
            {
                transform.position = _destination;
                _hasPath = false;
                return;
            }
            transform.position += way.normalized * step;
            Vector3 flat = new Vector3(way.x, 0f, way.z);
            if (flat.sqrMagnitude > 0f)
            {
                transform.rotation = Quaternion.LookRotation(flat);
            }
        }
    }
}
