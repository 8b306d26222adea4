/*
 * Holds a site base address string together with an IConfiguration instance.
 */
using Microsoft.Extensions.Configuration;
using System;

namespace Velranex.Core.Implementations.Helpers
{
    public class ClinSysConfiguration
    {
        public String SiteBaseAddress { get; set; }
        public IConfiguration Configuration { get; set; }
    }

}
