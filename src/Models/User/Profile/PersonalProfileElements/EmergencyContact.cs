/*
 * Declares the EmergencyContact element type for personal profiles.
 */
namespace Velranex.Core.Models.User.Profile.PersonalProfileElements
{
    public class EmergencyContact
    {
    }
}
