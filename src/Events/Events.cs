// The maker's namespace Events: the create-game screen names it in a using, and nothing in it is used.
namespace Events
{
}
