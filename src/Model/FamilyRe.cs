/*
 * Declares the same keys and types as Family, member for member, so one JSON row reads identically
 * into either class. All fields are nullable ints, dates or strings, so nulls or missing keys
 * never make deserialization throw on type grounds. The dates are mixed: RequestDate is kept as
 * text and receiveDate is parsed, and there is no BranchID member.
 */
using Newtonsoft.Json;
using System;

namespace BrabeTia.Model
{
    /// <summary>
    /// Because nothing here is non-nullable, a caller must check for null before using
    /// CardIssuanceID, CustomerID or CardTypeID as numbers.
    /// </summary>
    public class FamilyRe
    {
        [JsonProperty("CardIssuanceID")]
        public int? CardIssuanceID { get; set; }
        [JsonProperty("CustomerID")]
        public int? CustomerID { get; set; }
        [JsonProperty("reqcode")]
        public string reqcode { get; set; }
        [JsonProperty("CardTypeID")]
        public int? CardTypeID { get; set; }
        /// <summary>
        /// RequestDate is raw text with no date parsing applied.
        /// </summary>
        [JsonProperty("RequestDate")]
        public string RequestDate { get; set; }
        [JsonProperty("amount")]
        public decimal? amount { get; set; }
        [JsonProperty("CardName")]
        public string CardName { get; set; }
        [JsonProperty("cardNo")]
        public string cardNo { get; set; }
        [JsonProperty("Replay")]
        public string Replay { get; set; }
        /// <summary>
        /// receiveDate is parsed into a DateTime?, so a bad date string fails the row while a null
        /// stays null.
        /// </summary>
        [JsonProperty("receiveDate")]
        public DateTime? receiveDate { get; set; }
        [JsonProperty("Name")]
        public string Name { get; set; }
        [JsonProperty("motherName")]
        public string motherName { get; set; }
        [JsonProperty("DOb")]
        public string DOb { get; set; }
        [JsonProperty("NID")]
        public string NID { get; set; }
        /// <summary>
        /// familyCount fits only 16-bit signed values.
        /// </summary>
        [JsonProperty("familyCount")]
        public short? familyCount { get; set; }
        [JsonProperty("socialStatus")]
        public string socialStatus { get; set; }
        [JsonProperty("POB")]
        public string POB { get; set; }
        [JsonProperty("gender")]
        public string gender { get; set; }
        [JsonProperty("IDCardNumber")]
        public string IDCardNumber { get; set; }
        [JsonProperty("regNum")]
        public string regNum { get; set; }
        [JsonProperty("Phone")]
        public string Phone { get; set; }
        [JsonProperty("AccountNum")]
        public string AccountNum { get; set; }
        [JsonProperty("EnName")]
        public string EnName { get; set; }
        [JsonProperty("PassportNum")]
        public string PassportNum { get; set; }
        [JsonProperty("address")]
        public string address { get; set; }
        /// <summary>
        /// ReplaySatus is nullable here, whereas CardIssuancetBYCustomerID uses a plain int for the
        /// same key.
        /// </summary>
        [JsonProperty("ReplaySatus")]
        public int? ReplaySatus { get; set; }
    }
}
