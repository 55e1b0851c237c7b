/*
 * Holds a request row with the same keys as CustomerList, except that it drops Title and ImagePath
 * and adds ReceiveDate. Every field is nullable, so partial JSON rows deserialize without error.
 */
using Newtonsoft.Json;
using System;

namespace BrabeTia.Model
{
    public class CustomerList_ByCardTypID
    {
        [JsonProperty("id")]
        public int? id { get; set; }
        [JsonProperty("CardTypeID")]
        public int? CardTypeID { get; set; }
        [JsonProperty("operation")]
        public int? operation { get; set; }
        [JsonProperty("CardTypeName")]
        public string CardTypeName { get; set; }
        [JsonProperty("RequestID")]
        public string RequestID { get; set; }
        [JsonProperty("RequestDate")]
        public DateTime? RequestDate { get; set; }
        /// <summary>
        /// ReceiveDate is parsed as a DateTime?; a null or missing key leaves it null, while an
        /// unparsable string fails the whole row.
        /// </summary>
        [JsonProperty("ReceiveDate")]
        public DateTime? ReceiveDate { get; set; }
        [JsonProperty("RequestTitle")]
        public string RequestTitle { get; set; }
        [JsonProperty("ReplayStateDesc")]
        public string ReplayStateDesc { get; set; }
        [JsonProperty("ReplayState")]
        public int? ReplayState { get; set; }
        [JsonProperty("amount")]
        public int? amount { get; set; }
    }
}
