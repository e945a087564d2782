// Replacement for UnityDI's ContainerHolder: the one container that the game registers its services in.
namespace UnityDI
{
    public static class ContainerHolder
    {
        public static readonly Container Container = new Container();
    }
}
