/*
 * Byte-backed enum with Unknown as 0, so an unset DeviceType value reads as Unknown.
 */
using System;
using System.ComponentModel;

namespace jalleLio.Domain.Enum
{
    public enum DeviceType : byte
    {
        [Description("Unknown")]
        Unknown,
        [Description("Android")]
        Android,
        [Description("iOS")]
        iOS,
    }
}
