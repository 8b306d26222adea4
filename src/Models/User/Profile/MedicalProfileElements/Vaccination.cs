/*
 * Declares the Vaccination element type for medical profiles.
 */
namespace Velranex.Core.Models.User.Profile.MedicalProfileElements
{
    public class Vaccination
    {
    }
}
