/*
 * Fills a text template with parameters, with or without an explicit CultureInfo.
 */
using System.Globalization;

namespace Velranex.Core.Interfaces.Services
{
    public interface ITextTemplateService
    {
        string InterpolateText(string template, params object[] parameters);
        string InterpolateText(CultureInfo culture, string template, params object[] parameters);
    }
}
