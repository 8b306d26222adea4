using System.Collections.Generic;
using Velranex.Core.Models.Interfaces;

namespace Velranex.Core.Interfaces.Plugin
{
    /// <summary>
    /// Holds the plugins registered for each pluginable model type.
    /// </summary>
    public interface IModelPluginContainer
    {
        IReadOnlyList<IModelPlugin<TPluginableModel>> QueryModelPlugin<TPluginableModel>() where TPluginableModel : IPluginableModel;
        void RegisterModelPlugin<TPluginableModel>(IModelPlugin<TPluginableModel> servicePlugin) where TPluginableModel : IPluginableModel;
    }
}
