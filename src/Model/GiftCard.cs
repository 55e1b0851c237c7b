/*
 * Carries one gift card issuance record as settable properties, every one of which can be null. A
 * GiftCard built with only CustomerID set serializes the rest as null, and that is the request
 * body the gift card check sends.
 */
using System;

namespace BrabeTia.Model
{
    public  class GiftCard
    {
        public int? Gift_CardIssuanceID { get; set; }
        public int? CustomerID { get; set; }
        public string reqcode { get; set; }
        public int? CardTypeID { get; set; }
        public DateTime? RequestDate { get; set; }
        public string cardNo { get; set; }
        /// <summary>
        /// The gift card check compares the first returned record's value here with 3000.
        /// </summary>
        public int? Amount { get; set; }
        public string FirstGuarantyName { get; set; }
        public string FirstGuarantyAccountNumber { get; set; }
        public string Employer { get; set; }
        public string City { get; set; }
        public string Region { get; set; }
        public string NearestPoint { get; set; }
        public int? ReplayStatus { get; set; }
        public int? BranchID { get; set; }
        public string Name { get; set; }
        public string NID { get; set; }
        public string Phone { get; set; }
        public string AccountNum { get; set; }
        public int? IssueCardTypeID { get; set; }

    }
}
