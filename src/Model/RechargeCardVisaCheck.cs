/*
 * Bundles two integer flags, an optional integer and a decimal amount as plain settable
 * properties.
 */
using System;

namespace BrabeTia.Model
{
    public class RechargeCardVisaCheck
    {
        public Int32 chkIssuance { get; set; }
        public Int32 chkRecharge { get; set; }

        public Int32? CardTypeState { get; set; }
        public Decimal RechargeAmount { get; set; }
        
    }
}
