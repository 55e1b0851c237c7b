/*
 * Asks the bank's API, before a lost-card replacement, whether the customer holds a card of the
 * given type and whether a replacement request is already pending. Both checks post the same
 * customer and card-type body through Check, which gives the decoded list or null. Each check
 * keeps that list in a static field, and the next call overwrites it. Outcomes reach callers only
 * through the static Login.error and Login.OK strings. Nothing here resets those strings, so a
 * value from an earlier check stays until it is cleared elsewhere.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using BrabeTia.View.User;

namespace BrabeTia.Model
{
    /// <summary>
    /// Checks made before a lost-card replacement; results come back through Login.error and
    /// Login.OK, as in CardLocal.
    /// </summary>
    class Replacement
    {
        public static List<CardIssuance_Check> HaveCard;
        public static async Task CheckIfYouHaveItCheck(int CustomerID, int CardTypeID)
        {
            // The list is kept even when it is empty. Null (a failed call or a body of "1") sets
            // no flag here.
            HaveCard = await Check("/ReplacementCheckIfHaveCard", CustomerID, CardTypeID);
            // An empty list means the customer has no card of this type to replace.
            if (HaveCard != null && HaveCard.Count == 0)
            {
                Login.error = "-4";
            }
        }

        public static List<CardIssuance_Check> HaveRequest;
        public static async Task CheckHaveRequest(int CustomerID, int CardTypeID)
        {
            HaveRequest = await Check("/ReplacementCheck", CustomerID, CardTypeID);
            // With null, neither flag is set, so the caller sees only what Check may have left in
            // Login.error.
            if (HaveRequest != null)
            {
                if (HaveRequest.Count != 0)
                {
                    Login.error = "-2T";
                }
                else
                {
                    Login.OK = "OK";
                }
            }
        }

        static async Task<List<CardIssuance_Check>> Check(string path, int CustomerID, int CardTypeID)
        {
            // The path is appended as it is, so it must bring its own leading slash.
            var url = new Uri(Setting.Url + path);
            try
            {
                // Each call builds a new client with whatever token Setting.accesstoken holds at
                // that moment, and posts to the base address itself, which is the full endpoint
                // URL.
                var httpClient = new HttpClient { DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken) }, BaseAddress = url };
                CardIssuance_Check model = new CardIssuance_Check
                {
                    CustomerID = CustomerID,
                    CardTypeID = CardTypeID
                };

                var content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

                var response = await httpClient.PostAsync(httpClient.BaseAddress, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = await response.Content.ReadAsStringAsync();
                    // A body of exactly "1" is not decoded and leads to null, like a failed status
                    // code.
                    if (result != "1")
                    {
                        return JsonConvert.DeserializeObject<List<CardIssuance_Check>>(result);
                    }
                }
            }
            catch (Exception)
            {
                // Any exception, from the network or from JSON decoding, ends here: it gives null
                // and sets Login.error to "error".
                Login.error = "error";
            }
            return null;
        }
    }

    /// <summary>
    /// A replacement reason; the picker shows it, and the page compares it, by its text.
    /// </summary>
    public class ReasonSelect
    {
        public int ID { get; set; }
        public string Reason { get; set; }
        public int? CardTypeId { get; set; }

        public override string ToString()
        {
            return Reason;
        }
    }

    public class ReplacementCard
    {
        public int CardTypeID { get; set; }
        public int? BranchID { get; set; }
        public int CustomerID { get; set; }
        public int RequestKindID { get; set; }
        public int ReasonWhyID { get; set; }
        public string CardNo { get; set; }
        public string Note { get; set; }
    }

    public class Replacement_CardIssuance
    {
        public int CustomerID { get; set; }
        public int CardType { get; set; }
    }
}
