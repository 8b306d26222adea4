/*
 * Base adds a Name to EntityBase; the named lookup types derive from it.
 */
using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Core.Models.Bases
{
    public class Base : EntityBase
    {
        public string Name { get; set; }
    }
}
