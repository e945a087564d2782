// Stand-in for UnityEngine.NetworkPlayer of the engine's legacy networking: the game only declares a field of it.
namespace UnityEngine
{
    public struct NetworkPlayer
    {
    }
}
