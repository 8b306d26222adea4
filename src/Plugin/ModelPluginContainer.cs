/*
 * Keeps model plugins grouped by the model type they extend: registration appends to the list
 * stored under typeof(TPluginableModel), and a query casts that list back to
 * IModelPlugin<TPluginableModel>.
 */
using Velranex.Core.Interfaces.Plugin;
using Velranex.Core.Models.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velranex.Core.Implementations.Plugin
{
    public class ModelPluginContainer : IModelPluginContainer
    {
        /// <summary>
        /// The lists hold object so that one dictionary can store plugins for every model type.
        /// </summary>
        private readonly Dictionary<Type, List<object>> registeredModelPlugins = new Dictionary<Type, List<object>>();

        /// <summary>
        /// Returns null, not an empty list, when nothing is registered for the type, and builds a
        /// new list on each call.
        /// </summary>
        public IReadOnlyList<IModelPlugin<TPluginableModel>> QueryModelPlugin<TPluginableModel>() where TPluginableModel : IPluginableModel
            => registeredModelPlugins.TryGetValue(typeof(TPluginableModel), out var plugins) ?
                plugins.Cast<IModelPlugin<TPluginableModel>>().ToList() : null;

        public void RegisterModelPlugin<TPluginableModel>(IModelPlugin<TPluginableModel> servicePlugin) where TPluginableModel : IPluginableModel
        {
            if (servicePlugin == null)
            {
                throw new ArgumentException("serviceplugin must be a type of IModelPlugin");
            }
            if (registeredModelPlugins.TryGetValue(typeof(TPluginableModel), out var plugins))
            {
                plugins.Add(servicePlugin);
            }
            else
                registeredModelPlugins.Add(typeof(TPluginableModel), new List<object> { servicePlugin });
        }
    }
}
