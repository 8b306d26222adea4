/*
 * Declares the PartnerProfile type among the user profile models.
 */
namespace Velranex.Core.Models.User.Profile
{
    public class PartnerProfile
    {
    }
}
