/*
 * Declares an empty model class that holds no data and has no behavior.
 */
namespace Velranex.Core.Models.User
{
    public class UserDoctorPatientRelationship
    {
    }
}
