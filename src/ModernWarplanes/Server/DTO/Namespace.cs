// The maker's namespace of the backend's data types: the billing files name it in a using directive only.
namespace ModernWarplanes.Server.DTO
{
}
