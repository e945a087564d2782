// Stand-in for UnityEngine.AI.NavMeshAgent: the game only finds it and switches it off, so it holds nothing more.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
    }
}
