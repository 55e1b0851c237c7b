/*
 * Holds one local card issuance record as settable properties. CardIssuanceID, CustomerID and
 * CardTypeID are plain ints, so a LocalCard created with only CustomerID still serializes the
 * other two as 0, while every other property goes out as null.
 */
using System;

namespace BrabeTia.Model
{
    public class LocalCard
    {
        public int CardIssuanceID { get; set; }
        public int CustomerID { get; set; }
        public int CardTypeID { get; set; }
        public DateTime? RequestDate { get; set; }
        /// <summary>
        /// Decimal here, unlike the int Amount on the gift card classes.
        /// </summary>
        public decimal? amount { get; set; }
        public DateTime? oldDates { get; set; }
        public string reqcode { get; set; }
        public int? seq { get; set; }
        public int? ReplaySatus { get; set; }
        public int? changeRec { get; set; }
        public string cardNo { get; set; }
        public int? yearOrder { get; set; }
        public int? yearValue { get; set; }
        public int? SpecifiedID { get; set; }
        public string Note { get; set; }
        public int? Flag { get; set; }
        public DateTime? responseDate { get; set; }
        public int? takeaction { get; set; }
        public DateTime? removedate { get; set; }
        public int? iscurrent { get; set; }
        public DateTime? ReceiveDate { get; set; }
        public int? CreatedBy { get; set; }
        public int? VIP { get; set; }
        public int? Platform { get; set; }


    }
}
