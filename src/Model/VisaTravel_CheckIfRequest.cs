/*
 * Holds one record's fields as plain properties; only ID is non-nullable, so the other numbers and
 * dates stay null until they are set.
 */
using System;

namespace BrabeTia.Model
{
    public class VisaTravel_CheckIfRequest
    {


        public Int32 ID { get; set; }
        public Int32? CustomerID { get; set; }
        public DateTime? RequestDate { get; set; }
        public Int32? CardTypeID { get; set; }
        public Int32? CardIssuanceID { get; set; }
        /// <summary>
        /// Amount is a whole-number Int32?, unlike the decimal amounts in the other models.
        /// </summary>
        public Int32? Amount { get; set; }
        public String cardNo { get; set; }
        public String reqcode { get; set; }
        public Int32? seq { get; set; }




        public Int32? ReplayStatus { get; set; }


        public DateTime? oldDates { get; set; }
        public Int32? ok_count { get; set; }
        public Int32? year_value { get; set; }
    }
}
