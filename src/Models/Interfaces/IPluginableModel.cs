/*
 * Marker interface that IModelPlugin requires of its type parameter.
 */
namespace Velranex.Core.Models.Interfaces
{
    public interface IPluginableModel
    {
    }
}
