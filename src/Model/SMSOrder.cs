/*
 * Talks to the bank's API for the SMS-banking subscription. Two checks post the customer ID to
 * different endpoints through the shared Check, and SendSMSVerification asks for a code for a
 * phone number. Results reach callers only through the static Login.OK and Login.error strings,
 * and through View.SMSOrder.SMSOrder.VER_NUM for the code, so callers read those after awaiting.
 * Each call builds its own HttpClient with the bearer token from Setting.accesstoken. Nothing here
 * clears a flag, so a value from an earlier call stays.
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
    /// Checks and the verification code of the SMS-banking subscription; "OK_02" in Login.OK
    /// means the customer is subscribed already or has a pending subscription.
    /// </summary>
    class SMSOrder
    {
        public static async Task SMSOrderCheckIFThere(int CustomerID)
        {
            await Check("/SMSOrderCheckIFThere", CustomerID);
        }

        public static async Task SMSOrderOnlyOne(int CustomerID)
        {
            await Check("/SMSOrderOnlyOne", CustomerID);
        }

        /// <summary>
        /// Only a reply that decodes to a non-empty list sets Login.OK, to "OK_02". An empty list,
        /// a null decode, a body of "1" or a failing status leave both flags untouched. Only an
        /// exception sets Login.error.
        /// </summary>
        static async Task Check(string path, int CustomerID)
        {
            var url = new Uri(Setting.Url + path);
            try
            {
                var httpClient = new HttpClient { DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken) }, BaseAddress = url };
                // Only CustomerID is filled in; the other fields are sent with their defaults:
                // null, or 0 for ID.
                var content = new StringContent(JsonConvert.SerializeObject(new SMSOrder_SelectDataInfo { CustomerID = CustomerID }), Encoding.UTF8, "application/json");

                var response = await httpClient.PostAsync(httpClient.BaseAddress, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = await response.Content.ReadAsStringAsync();
                    if (result != "1")
                    {
                        var orders = JsonConvert.DeserializeObject<List<SMSOrder_SelectDataInfo>>(result);
                        if (orders != null && orders.Count != 0)
                        {
                            Login.OK = "OK_02";
                        }
                    }
                }
            }
            catch (Exception)
            {
                Login.error = "error";
            }
        }

        /// <summary>
        /// On success the reply body is the verification code itself and goes to VER_NUM. A body of
        /// "1" counts as failure.
        /// </summary>
        public static async Task SendSMSVerification(string phone)
        {
            var uri = new Uri(Setting.Url + "/SendSMSVerification");
            try
            {
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken);
                client.BaseAddress = uri;

                var content = new StringContent(JsonConvert.SerializeObject(new SMSOrder_SelectDataInfo { Phone = phone }), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(client.BaseAddress, content);

                // A failing status sets neither flag, while a body of "1" or an exception sets
                // Login.error to "error".
                if (response.IsSuccessStatusCode)
                {
                    var req = await response.Content.ReadAsStringAsync();
                    if (req != "1")
                    {
                        Login.OK = "OK";
                        BrabeTia.View.SMSOrder.SMSOrder.VER_NUM = req;
                    }
                    else
                    {
                        Login.error = "error";
                    }
                }
            }
            catch (Exception)
            {
                Login.error = "error";
            }
        }
    }

    public class SMSOrder_SelectDataInfo
    {
        public int ID { get; set; }
        public int? CustomerID { get; set; }
        public string OtherPhone { get; set; }
        public string Phone { get; set; }
        public int? BranchID { get; set; }
        public DateTime? RequestDate { get; set; }
        public int? ReplyStatus { get; set; }
    }
}
