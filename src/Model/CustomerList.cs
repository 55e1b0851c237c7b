/*
 * Holds one row of a customer request list read from JSON. Every data field is nullable, so
 * missing or null keys leave null rather than failing. ImagePath is the only member that is not
 * plain JSON data.
 */
using Newtonsoft.Json;
using System;
using Xamarin.Forms;

namespace BrabeTia.Model
{
    public class CustomerList
    {
        [JsonProperty("id")]
        public int? id { get; set; }
        [JsonProperty("CardTypeID")]
        public int? CardTypeID { get; set; }
        [JsonProperty("CardTypeName")]
        public string CardTypeName { get; set; }
        [JsonProperty("RequestID")]
        public string RequestID { get; set; }
        [JsonProperty("RequestDate")]
        public DateTime? RequestDate { get; set; }
        [JsonProperty("RequestTitle")]
        public string RequestTitle { get; set; }
        [JsonProperty("ReplayStateDesc")]
        public string ReplayStateDesc { get; set; }
        [JsonProperty("ReplayState")]
        public int? ReplayState { get; set; }
        /// <summary>
        /// amount is an int? here, unlike the decimal amounts in the card issuance shapes.
        /// </summary>
        [JsonProperty("amount")]
        public int? amount { get; set; }
        [JsonProperty("operation")]
        public int? operation { get; set; }
        [JsonProperty("Title")]
        public string Title { get; set; }
        /// <summary>
        /// ImagePath has no JsonProperty and holds a Xamarin.Forms ImageSource, so its value is a
        /// display object rather than a plain value from the server.
        /// </summary>
        public ImageSource ImagePath { get; set; }
    }
}
