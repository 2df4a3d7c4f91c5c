/*
 * Byte-backed enum numbered 0 to 2; Rent's Description text is Rent/Lease, not its member name.
 */
using System;
using System.ComponentModel;

namespace jalleLio.Domain.Enum
{
    public enum AdType : byte
    {
        [Description("Sell")]
        Sell,
       
        [Description("Buy")]
        Buy,
      
        [Description("Rent/Lease")]
        Rent,
       
    }
}
