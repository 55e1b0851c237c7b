/*
 * Holds a gift card recharge record with the same property names and types as GiftCard, so one
 * JSON shape maps onto either class. Every property is nullable and starts null.
 */
using System;

namespace BrabeTia.Model
{
    public class GiftCardRecharge
    {
        public int? Gift_CardIssuanceID { get; set; }
        public int? CustomerID { get; set; }
        public string reqcode { get; set; }
        public int? CardTypeID { get; set; }
        public DateTime? RequestDate { get; set; }
        public string cardNo { get; set; }
        /// <summary>
        /// A whole-number amount, unlike the decimal amount on LocalCard.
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
