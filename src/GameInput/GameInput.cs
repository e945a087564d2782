// The maker's namespace GameInput: the play panel names it in a using, and nothing in it is used.
namespace GameInput
{
}
