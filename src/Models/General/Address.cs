/*
 * Declares the Address model type in the general models namespace.
 */
namespace Velranex.Core.Models.General
{
    public class Address
    {
    }
}
