/*
 * Fills placeholders in a template with SmartFormat's Smart.Format; the overload with a culture
 * lets that culture drive number and date formatting.
 */
using Velranex.Core.Interfaces.Services;
using SmartFormat;
using System.Globalization;

namespace Velranex.Core.Implementations.Services
{
    public class TextTemplateService : ITextTemplateService
    {
        public string InterpolateText(string template, params object[] parameters)
        {
            return Smart.Format(template, parameters);
        }

        public string InterpolateText(CultureInfo culture, string template, params object[] parameters)
        {
            return Smart.Format(culture, template, parameters);
        }
    }
}
