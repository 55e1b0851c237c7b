/*
 * Holds the JSON shapes for the Miza subscribe, wallet and top-up checks. MizaSubscribe,
 * MizaMizaTopUp and MizaSubscribe_Check declare the same nineteen properties under the same keys,
 * so a payload reads identically into any of them. MizaSubscribe_Check, MizaCheckIfHadWallet and
 * MizaTopUp_Check each serve as both the request body and the response row type of the matching
 * call in Miza.
 */
using Newtonsoft.Json;
using System;

namespace BrabeTia.Model
{
    /// <summary>
    /// MizaSubscribeID is a plain int, so a missing key leaves 0 and a JSON null makes
    /// deserialization throw; every other member accepts null.
    /// </summary>
    public class MizaSubscribe
    {
        [JsonProperty("MizaSubscribeID")]
        public int MizaSubscribeID { get; set; }
        [JsonProperty("CustomerID")]
        public int? CustomerID { get; set; }
        [JsonProperty("BranchID")]
        public int? BranchID { get; set; }
        [JsonProperty("Seq")]
        public int? Seq { get; set; }
        [JsonProperty("RequestCode")]
        public string RequestCode { get; set; }
        [JsonProperty("YearOrder")]
        public int? YearOrder { get; set; }
        /// <summary>
        /// Amount is a decimal?, so fractional values are kept exactly rather than rounded as with
        /// a floating type.
        /// </summary>
        [JsonProperty("Amount")]
        public decimal? Amount { get; set; }
        /// <summary>
        /// RequestDate is parsed with Json.NET's date handling, so an unreadable date string fails
        /// the whole object.
        /// </summary>
        [JsonProperty("RequestDate")]
        public DateTime? RequestDate { get; set; }
        [JsonProperty("takeAction")]
        public int? takeAction { get; set; }
        [JsonProperty("Flag")]
        public int? Flag { get; set; }
        [JsonProperty("PhoneNumber")]
        public string PhoneNumber { get; set; }
        [JsonProperty("City")]
        public string City { get; set; }
        [JsonProperty("Address")]
        public string Address { get; set; }
        [JsonProperty("ReplyStatus")]
        public int? ReplyStatus { get; set; }
        [JsonProperty("CreatedBy")]
        public int? CreatedBy { get; set; }
        [JsonProperty("Name")]
        public string Name { get; set; }
        [JsonProperty("NID")]
        public string NID { get; set; }
        [JsonProperty("EnName")]
        public string EnName { get; set; }
        [JsonProperty("EMAIL")]
        public string EMAIL { get; set; }
    }
    /// <summary>
    /// Its members match MizaSubscribe exactly; it carries MizaSubscribeID and no top-up ID of its
    /// own.
    /// </summary>
    public class MizaMizaTopUp
    {
        [JsonProperty("MizaSubscribeID")]
        public int MizaSubscribeID { get; set; }
        [JsonProperty("CustomerID")]
        public int? CustomerID { get; set; }
        [JsonProperty("BranchID")]
        public int? BranchID { get; set; }
        [JsonProperty("Seq")]
        public int? Seq { get; set; }
        [JsonProperty("RequestCode")]
        public string RequestCode { get; set; }
        [JsonProperty("YearOrder")]
        public int? YearOrder { get; set; }
        [JsonProperty("Amount")]
        public decimal? Amount { get; set; }
        [JsonProperty("RequestDate")]
        public DateTime? RequestDate { get; set; }
        [JsonProperty("takeAction")]
        public int? takeAction { get; set; }
        [JsonProperty("Flag")]
        public int? Flag { get; set; }
        [JsonProperty("PhoneNumber")]
        public string PhoneNumber { get; set; }
        [JsonProperty("City")]
        public string City { get; set; }
        [JsonProperty("Address")]
        public string Address { get; set; }
        [JsonProperty("ReplyStatus")]
        public int? ReplyStatus { get; set; }
        [JsonProperty("CreatedBy")]
        public int? CreatedBy { get; set; }
        [JsonProperty("Name")]
        public string Name { get; set; }
        [JsonProperty("NID")]
        public string NID { get; set; }
        [JsonProperty("EnName")]
        public string EnName { get; set; }
        [JsonProperty("EMAIL")]
        public string EMAIL { get; set; }
    }
    /// <summary>
    /// As a request body, only CustomerID is set, so the rest go out as 0 or null.
    /// </summary>
    public class MizaSubscribe_Check
    {
        [JsonProperty("MizaSubscribeID")]
        public int MizaSubscribeID { get; set; }
        [JsonProperty("CustomerID")]
        public int? CustomerID { get; set; }
        [JsonProperty("BranchID")]
        public int? BranchID { get; set; }
        [JsonProperty("Seq")]
        public int? Seq { get; set; }
        [JsonProperty("RequestCode")]
        public string RequestCode { get; set; }
        [JsonProperty("YearOrder")]
        public int? YearOrder { get; set; }
        [JsonProperty("Amount")]
        public decimal? Amount { get; set; }
        [JsonProperty("RequestDate")]
        public DateTime? RequestDate { get; set; }
        [JsonProperty("takeAction")]
        public int? takeAction { get; set; }
        [JsonProperty("Flag")]
        public int? Flag { get; set; }
        [JsonProperty("PhoneNumber")]
        public string PhoneNumber { get; set; }
        [JsonProperty("City")]
        public string City { get; set; }
        [JsonProperty("Address")]
        public string Address { get; set; }
        /// <summary>
        /// Miza.MizaCheck reads this from the first row only: 2 becomes "M-2", and any other value,
        /// or null, becomes "M-3".
        /// </summary>
        [JsonProperty("ReplyStatus")]
        public int? ReplyStatus { get; set; }
        [JsonProperty("CreatedBy")]
        public int? CreatedBy { get; set; }
        [JsonProperty("Name")]
        public string Name { get; set; }
        [JsonProperty("NID")]
        public string NID { get; set; }
        [JsonProperty("EnName")]
        public string EnName { get; set; }
        [JsonProperty("EMAIL")]
        public string EMAIL { get; set; }
    }

    /// <summary>
    /// Has no JsonProperty attributes, so Json.NET matches keys to property names, ignoring case on
    /// reading. It has no Name, NID, EnName or EMAIL members, so those keys are skipped.
    /// </summary>
    public class MizaCheckIfHadWallet
    {
        /// <summary>
        /// Copied into View.Miza.Miza.MizaSubscribeID on success; a missing key gives 0.
        /// </summary>
        public int MizaSubscribeID { get; set; }
        public int? CustomerID { get; set; }
        /// <summary>
        /// Copied into View.Miza.Miza.PhoneNumber on success, and may be null.
        /// </summary>
        public string PhoneNumber { get; set; }
        public int? BranchID { get; set; }
        public string City { get; set; }
        public string Address { get; set; }
        public decimal? Amount { get; set; }
        public string RequestCode { get; set; }
        public int? Seq { get; set; }
        public DateTime? RequestDate { get; set; }
        public int? YearOrder { get; set; }
        public int? ReplyStatus { get; set; }
        public int? takeAction { get; set; }
        public int? CreatedBy { get; set; }
        public int? Flag { get; set; }

    }

    /// <summary>
    /// Miza.MizaTopUp_Check only counts the rows returned, so none of these fields is read back
    /// there.
    /// </summary>
    public class MizaTopUp_Check
    {
        /// <summary>
        /// CustomerID is the only member the request sets, and as a plain int it cannot be null in
        /// a response.
        /// </summary>
        [JsonProperty("CustomerID")]
        public int CustomerID { get; set; }
        [JsonProperty("Name")]
        public string Name { get; set; }
        [JsonProperty("NID")]
        public string NID { get; set; }
        [JsonProperty("AccountNum")]
        public string AccountNum { get; set; }
        [JsonProperty("EnName")]
        public string EnName { get; set; }
        [JsonProperty("address")]
        public string address { get; set; }
        [JsonProperty("RequestDate")]
        public DateTime? RequestDate { get; set; }
        [JsonProperty("RequestCode")]
        public string RequestCode { get; set; }
        [JsonProperty("Amount")]
        public decimal? Amount { get; set; }
        [JsonProperty("Seq")]
        public int? Seq { get; set; }
        [JsonProperty("ReplyStatus")]
        public int? ReplyStatus { get; set; }
        [JsonProperty("EMAIL")]
        public string EMAIL { get; set; }
        [JsonProperty("BranchID")]
        public int? BranchID { get; set; }
        /// <summary>
        /// MizaTopUpID is a plain int, so a request, which never sets it, sends 0.
        /// </summary>
        [JsonProperty("MizaTopUpID")]
        public int MizaTopUpID { get; set; }
        /// <summary>
        /// MizaSubscribeID is nullable here, unlike the non-nullable int in the subscribe shapes.
        /// </summary>
        [JsonProperty("MizaSubscribeID")]
        public int? MizaSubscribeID { get; set; }
        [JsonProperty("YearOrder")]
        public int? YearOrder { get; set; }
        [JsonProperty("PhoneNumber")]
        public string PhoneNumber { get; set; }
    }
}
