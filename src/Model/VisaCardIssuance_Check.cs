/*
 * Holds one record's fields as plain properties; the three leading IDs are non-nullable and read 0
 * when unset, while every later value-type field is nullable.
 */
using System;

namespace BrabeTia.Model
{
    public class VisaCardIssuance_Check
    {

        public Int32 CardIssuanceID { get; set; }
        public Int32 CustomerID { get; set; }
        public Int32 CardTypeID { get; set; }
        /// <summary>
        /// RequestDate is a DateTime? here, while TravelRe stores it as a string.
        /// </summary>
        public DateTime? RequestDate { get; set; }
        public Decimal? amount { get; set; }
        public DateTime? oldDates { get; set; }

        public String reqcode { get; set; }
        public Int32? seq { get; set; }
        public Int32? changeRec { get; set; }
        public String cardNo { get; set; }
        public Int32? yearOrder { get; set; }
        public Int32? yearValue { get; set; }
        public Int32? SpecifiedID { get; set; }
        public String Note { get; set; }
        public Int32? Flag { get; set; }

        public Int32? ReplaySatus { get; set; }
    }
}
