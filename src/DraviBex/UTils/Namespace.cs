// The maker's utility namespace: the files name it in a using directive only.
namespace DraviBex.UTils
{
}
