/*
 * Core language model whose General strings start as a new CoreGeneralStrings instance.
 */
namespace Velranex.Core.Models.Language
{
    public class CoreLanguageModel : LanguageModelBase
    {
        public CoreGeneralStrings General { get; set; } = new();
    }
}
