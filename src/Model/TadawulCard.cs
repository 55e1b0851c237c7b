/*
 * Holds one Tadawul card issuance record. TadawulIssuanceID is the only non-nullable property, so
 * it serializes as 0 when unset, and every other property may be null.
 */
using System;

namespace BrabeTia.Model
{
    public class TadawulCard
    {
        public int TadawulIssuanceID { get; set; }
        public int? CustomerID { get; set; }
        public int? BranchID { get; set; }
        public int? Seq { get; set; }
        public string RequestCode { get; set; }
        public int? YearOrder { get; set; }
        public string PAN_No { get; set; }
        public decimal? amount { get; set; }
        public DateTime? RequestDate { get; set; }
        public int? takeAction { get; set; }
        public int? ReplayStatus { get; set; }
        public DateTime? responseDate { get; set; }
        public int? Flag { get; set; }
        public int? CreatedBy { get; set; }
    }
}
