/*
 * Holds request bodies posted as JSON. Local carries a customer, card type, amount and card
 * number, and Localrecharge adds an issuance ID and a branch.
 */
using Newtonsoft.Json;

namespace BrabeTia.Model
{
    /// <summary>
    /// With default serializer settings, members left unset are still written as null, so
    /// CardCheck's calls that fill only CustomerID and cardNo also send null CardTypeID and amount.
    /// </summary>
    public class Local
    {
        [JsonProperty("CustomerID")]
        public int? CustomerID { get; set; }
        [JsonProperty("CardTypeID")]
        public int? CardTypeID { get; set; }
        [JsonProperty("amount")]
        public int? amount { get; set; }
        [JsonProperty("cardNo")]
        public string cardNo { get; set; }
    }
    /// <summary>
    /// All numeric members are nullable, so any that are left unset serialize as null rather than
    /// 0.
    /// </summary>
    public class Localrecharge
    {
        [JsonProperty("CustomerID")]
        public int? CustomerID { get; set; }
        [JsonProperty("CardTypeID")]
        public int? CardTypeID { get; set; }
        [JsonProperty("amount")]
        public int? amount { get; set; }
        [JsonProperty("CardIssuanceID")]
        public int? CardIssuanceID { get; set; }
        [JsonProperty("BranchID")]
        public int? BranchID { get; set; }
        [JsonProperty("cardNo")]
        public string cardNo { get; set; }
    }
}
