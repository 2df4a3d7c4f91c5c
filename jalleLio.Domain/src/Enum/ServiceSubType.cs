using System;
using System.ComponentModel;

namespace jalleLio.Domain.Enum
{
    /// <summary>
    /// Values repeat across groups, so only the parent service type tells which sub-type is meant.
    /// </summary>
    public enum ServiceSubType : byte
    {
        //For Common Request

        [Description("Common")]
        Common = 0,

        //For Bill Payment

        //For EB & WaterTax

        [Description("Postpaid Bills")]
        PostPaid = 1,  

        [Description("Landline Bills")]
        LandLine = 2, 

        //For Recharge

        [Description("Mobile")]
        Mobile = 1,
        
        [Description("DTH")]
        DTH = 2, 
        
        [Description("Datacard")]
        Datacard = 3,

        //For Instant Pay

        [Description("New Plan")]
        NewPlan = 1,

        // Other spellings that pages and view models use, with the numbers of the members they
        // name.
        Landline = LandLine,
        New_Plan = NewPlan,
        Upgrade_Plan = UpgradePlan,

        [Description("Upgrade Plan")]
        UpgradePlan = 2
    }
}
