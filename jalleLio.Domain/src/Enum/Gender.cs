/*
 * Byte-backed enum numbered 0 to 2 whose Description texts add a trailing period to each name.
 */
using System;
using System.ComponentModel;

namespace jalleLio.Domain.Enum
{
    public enum Gender : byte
    {
        [Description("Mr.")]
        Mr,

        [Description("Mrs.")]
        Mrs,

        [Description("Miss.")]
        Miss,
    }
}
