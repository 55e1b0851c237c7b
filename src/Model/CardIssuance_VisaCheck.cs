/*
 * Holds a single non-nullable integer, which reads 0 until it is set.
 */
using System;

namespace BrabeTia.Model
{
    public class CardIssuance_VisaCheck
    {
        public  Int32 CardIssuanceID { get; set; }

    }
}
