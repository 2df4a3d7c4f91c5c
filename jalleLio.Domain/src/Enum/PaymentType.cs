/*
 * Byte-backed enum with two members: Cash is 0 and Credit is 1.
 */
using System;
using System.ComponentModel;

namespace jalleLio.Domain.Enum
{
    public enum PaymentType : byte
    {
        [Description("Cash")]
        Cash,

        [Description("Credit")]
        Credit,
    }   
}
