// The maker's namespace for the Windows 10 build: the daily rewards name it in a using directive only.
namespace DraviBex.Win10
{
}
