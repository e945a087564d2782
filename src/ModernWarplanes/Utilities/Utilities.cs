// The maker's namespace ModernWarplanes.Utilities: the hangar's slider menu names it in a using, and nothing in it is used.
namespace ModernWarplanes.Utilities
{
}
