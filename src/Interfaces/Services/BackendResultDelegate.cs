/*
 * An asynchronous callback that receives one BackendResult and returns a Task.
 */
using System.Threading.Tasks;
using Velranex.Core.Models.General;

namespace Velranex.Core.Interfaces.Services
{
    public delegate Task BackendResultDelegate(BackendResult result);
}
