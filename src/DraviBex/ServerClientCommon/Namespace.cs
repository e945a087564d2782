// The maker's client-server namespace: the raid tile names it in a using directive only.
namespace DraviBex.ServerClientCommon
{
}
