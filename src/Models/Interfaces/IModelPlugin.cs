/*
 * Plugin interface typed by a model that implements IPluginableModel.
 */
namespace Velranex.Core.Models.Interfaces
{
    public interface IModelPlugin<TPluginableModel> where TPluginableModel : IPluginableModel
    {
    }
}
