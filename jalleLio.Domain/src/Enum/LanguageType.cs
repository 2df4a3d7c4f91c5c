/*
 * Byte-backed enum with English as 0; each Description gives the language name in its own script.
 */
using System;
using System.ComponentModel;

namespace jalleLio.Domain.Enum
{
    public enum LanguageType : byte
    {
        [Description("English")]
        English,

        [Description("தமிழ்")]
        Tamil,

        [Description("हिन्दी")]
        Hindi,

        [Description("తెలుగు")]
        Telugu,
    }
}
