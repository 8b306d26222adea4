/*
 * Declares the ComputedModel base class for general models.
 */
namespace Velranex.Core.Models.General.BaseClasses
{
    public class ComputedModel
    {
    }
}
