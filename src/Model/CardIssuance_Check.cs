/*
 * Holds two Json.NET data shapes for card issuance records. CardIssuance_Check keeps most fields
 * nullable. CardIssuancetBYCustomerID adds personal and account details and keeps more of its
 * fields non-nullable. Every JsonProperty key matches its property name exactly, so renaming a
 * property in C# keeps the wire name only while the attribute is left as it is.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrabeTia.Model
{
    /// <summary>
    /// Only the three int IDs are non-nullable. If one of them is missing from the JSON it stays 0,
    /// and a JSON null for one of them makes Json.NET throw during deserialization.
    /// </summary>
    public class CardIssuance_Check
    {
        [JsonProperty("CardIssuanceID")]
        public int CardIssuanceID { get; set; }
        [JsonProperty("CustomerID")]
        public int CustomerID { get; set; }
        [JsonProperty("CardTypeID")]
        public int CardTypeID { get; set; }
        /// <summary>
        /// Here RequestDate is parsed into a DateTime?, so a string Json.NET cannot read as a date
        /// fails the whole object. CardIssuancetBYCustomerID keeps the same key as raw text.
        /// </summary>
        [JsonProperty("RequestDate")]
        public DateTime? RequestDate { get; set; }
        [JsonProperty("amount")]
        public decimal? amount { get; set; }
        [JsonProperty("oldDates")]
        public DateTime? oldDates { get; set; }
        [JsonProperty("reqcode")]
        public string reqcode { get; set; }
        [JsonProperty("seq")]
        public int? seq { get; set; }
        [JsonProperty("changeRec")]
        public int? changeRec { get; set; }
        [JsonProperty("cardNo")]
        public string cardNo { get; set; }
        [JsonProperty("yearOrder")]
        public int? yearOrder { get; set; }
        [JsonProperty("yearValue")]
        public int? yearValue { get; set; }
        [JsonProperty("SpecifiedID")]
        public int? SpecifiedID { get; set; }
        [JsonProperty("Note")]
        public string Note { get; set; }
        [JsonProperty("Flag")]
        public int? Flag { get; set; }
        /// <summary>
        /// The key is spelled ReplaySatus in the attribute, and serialization writes that spelling,
        /// so changing it alters what the backend receives.
        /// </summary>
        [JsonProperty("ReplaySatus")]
        public int? ReplaySatus { get; set; }
    }

    /// <summary>
    /// amount and ReplaySatus are non-nullable here, so a JSON null in either makes deserialization
    /// throw instead of yielding null.
    /// </summary>
    public class CardIssuancetBYCustomerID
    {
        [JsonProperty("CardIssuanceID")]
        public int CardIssuanceID { get; set; }
        [JsonProperty("CustomerID")]
        public int CustomerID { get; set; }
        [JsonProperty("reqcode")]
        public string reqcode { get; set; }
        [JsonProperty("CardTypeID")]
        public int CardTypeID { get; set; }
        /// <summary>
        /// The date is kept as a plain string with no parsing, so its format is whatever the server
        /// sends.
        /// </summary>
        [JsonProperty("RequestDate")]
        public string RequestDate { get; set; }
        [JsonProperty("amount")]
        public decimal amount { get; set; }
        [JsonProperty("CardName")]
        public string CardName { get; set; }
        [JsonProperty("cardNo")]
        public string cardNo { get; set; }
        [JsonProperty("Replay")]
        public string Replay { get; set; }
        /// <summary>
        /// receiveDate is an int? here, while Family uses DateTime? for the same key, so a
        /// non-numeric value under this key fails to deserialize.
        /// </summary>
        [JsonProperty("receiveDate")]
        public int? receiveDate { get; set; }
        [JsonProperty("Name")]
        public string Name { get; set; }
        [JsonProperty("motherName")]
        public string motherName { get; set; }
        [JsonProperty("DOb")]
        public string DOb { get; set; }
        [JsonProperty("NID")]
        public string NID { get; set; }
        /// <summary>
        /// familyCount is a short?, so a number outside -32768 to 32767 makes deserialization fail.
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
        [JsonProperty("ReplaySatus")]
        public int ReplaySatus { get; set; }
        [JsonProperty("BranchID")]
        public int? BranchID { get; set; }
    }

}
