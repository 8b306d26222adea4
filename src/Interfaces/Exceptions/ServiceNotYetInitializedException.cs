/*
 * An exception whose message always states that the service is not yet initialized.
 */
using System;

namespace Velranex.Core.Interfaces.Exceptions
{
    public class ServiceNotYetInitializedException : Exception
    {
        public ServiceNotYetInitializedException() : base("The service is not yet initialized.") { }
    }
}
