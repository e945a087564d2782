// The maker's namespace Com.DraviBex: the daily rewards name it in a using directive only.
namespace Com.DraviBex
{
}
