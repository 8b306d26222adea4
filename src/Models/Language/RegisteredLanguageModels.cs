/*
 * Shared, mutable list of language model types, starting with CoreLanguageModel only.
 */
using System;
using System.Collections.Generic;

namespace Velranex.Core.Models.Language
{
    public static class RegisteredLanguageModels
    {
        public static List<Type> RegisteredModels { get; } = new() { typeof(CoreLanguageModel) };
    }
}
