/*
 * Declares the EesztOrganizationAndUnit element type for user profiles.
 */
namespace Velranex.Core.Models.User.Profile.EesztElements
{
    public class EesztOrganizationAndUnit
    {
    }
}
