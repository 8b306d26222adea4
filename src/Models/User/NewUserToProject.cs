/*
 * Declares the NewUserToProject model type in the user models namespace.
 */
namespace Velranex.Core.Models.User
{
    public class NewUserToProject
    {
    }
}
