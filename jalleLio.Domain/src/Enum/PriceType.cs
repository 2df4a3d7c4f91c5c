/*
 * Byte-backed enum numbered 0 to 2; Default is 0, so an unset PriceType value means Default.
 */
using System;
using System.ComponentModel;

namespace jalleLio.Domain.Enum
{
    public enum PriceType : byte
    {
        [Description("Default")]
        Default,

        [Description("Price Negotiable")]
        PriceNegotiable,

        [Description("Call on Price")]
        CallOnPrice,
    }
}
