/*
 * Asks the server whether a customer has MoneyGram check records and reports the outcome only
 * through the static fields Login.OK and Login.error, not a return value. The caller must await
 * MoneyGramCheck and then read those fields. The same file declares the request and form data
 * shapes and the branch picker item.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using BrabeTia.View;
using Xamarin.Forms;
using BrabeTia.View.User;
using Xamarin.Essentials;

namespace BrabeTia.Model
{
    class MoneyGram
    { public static List<MoneyGram_Check> MoneyGramChecks;
        
        /// <summary>
        /// Outcomes are as follows: an empty or null list sets Login.OK to "OK"; any returned
        /// record sets Login.error to "-2MG"; any exception sets Login.error to "error". A
        /// non-success status or a body of exactly "1" sets neither field. Neither field is cleared
        /// first, so values from an earlier call stay.
        /// </summary>
        public static async Task MoneyGramCheck(int CustomerID)
        {
            Uri requestUri = new Uri(Setting.Url + "/MoneyGramCheck");
            try
            {
                // BaseAddress holds the full endpoint URI, so the PostAsync below posts straight
                // to it with no relative path.
                HttpClient client = new HttpClient { DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken) }, BaseAddress = requestUri };
                // Only CustomerID is filled in, so the JSON carries MoneyGramID 0 and null
                // ReplyStatus and RequestDate.
                var uC = new MoneyGram_Check();
                uC.CustomerID = CustomerID;
                var json = JsonConvert.SerializeObject(uC);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                var result = await client.PostAsync(client.BaseAddress, content);
                if (result.IsSuccessStatusCode)
                {
                    string resultContent = await result.Content.ReadAsStringAsync();
                    // The literal body "1" is treated as a distinct reply and skips
                    // deserialization.
                    if (resultContent != "1")
                    {
                        List<MoneyGram_Check> P = JsonConvert.DeserializeObject<List<MoneyGram_Check>>(resultContent);
                        if (P == null || P.Count == 0)
                        { Login.OK = "OK"; return; }
                        // For example, a one-element list arrives here and marks the check as
                        // failed.
                        Login.error = "-2MG";
                    }
                }
            }
            catch (Exception) { Login.error = "error"; }
        }
    }

    public class MoneyGram_Check
    {
        public int MoneyGramID { get; set; }
        public int? CustomerID { get; set; }
        public int? ReplyStatus { get; set; }
        public DateTime? RequestDate { get; set; }
    }

    public class MoneyGram_FormInsert
    {
        public int CustomerID { get; set; }
        public int? BranchID { get; set; }
        public string SenderPhone { get; set; }
        public string SenderName { get; set; }
        public string SenderDOB { get; set; }
        public string SenderEnglishName { get; set; }
        public string SenderCountryName { get; set; }
        public string POB { get; set; }
        public DateTime? DOB { get; set; }
        public string Job { get; set; }
        public string sourceOfMoney { get; set; }
        public string ReceiverName { get; set; }
        public string ReceiverPhone { get; set; }
        public bool IdentityKind { get; set; }
        public string IdentityNumber { get; set; }
        public string PurposOfFunds { get; set; }
        public string CountryName { get; set; }
        public string CityName { get; set; }
        public string StreetName { get; set; }
        public int Amount { get; set; }
        public int? ByBranch { get; set; }
    }

    /// <summary>
    /// A branch of the bank; the picker shows it by its name.
    /// </summary>
    public class BranchSelect
    {
        public int id { get; set; }
        public string name { get; set; }

        public override string ToString()
        {
            return name;
        }
    }
}
