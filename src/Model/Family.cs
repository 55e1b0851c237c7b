/*
 * Holds a family-card record read from JSON, with request data (IDs, code, date, amount, card)
 * followed by the holder's personal details. Unlike CardIssuancetBYCustomerID, every field here is
 * nullable or a string, so a row with nulls in any key still deserializes. There is no BranchID
 * member, so a BranchID key in the JSON is ignored under Json.NET's default handling of unknown
 * members.
 */
using Newtonsoft.Json;
using System;

namespace BrabeTia.Model
{
    /// <summary>
    /// The IDs are int?, so a customer or card type that is absent from the JSON reads as null
    /// rather than 0.
    /// </summary>
    public class Family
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
        /// RequestDate stays a string, while receiveDate below is parsed as a DateTime?, so the two
        /// dates on one row come back in different forms.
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
        /// An unparsable date string under this key fails deserialization of the whole row.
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
        /// familyCount is a short?, so values beyond the 16-bit signed range cannot be read.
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
        /// The key keeps the ReplaySatus spelling used throughout these shapes, so a response that
        /// spells it otherwise would leave this null.
        /// </summary>
        [JsonProperty("ReplaySatus")]
        public int? ReplaySatus { get; set; }
    }
}
