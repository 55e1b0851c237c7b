/*
 * Runs three backend checks for the Miza flows. Each posts a JSON object with only CustomerID set,
 * using the bearer token from Setting, and reports the result as a string code in Login.error
 * instead of returning it, so callers await the call and then read Login.error. A body of exactly
 * "1" or a non-success status leaves Login.error as it was. Lists that are read back are kept in
 * static fields.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using BrabeTia.View.Miza;
using BrabeTia.View.User;

namespace BrabeTia.Model
{
    internal class Miza
    {
        /// <summary>
        /// Keeps the last non-empty MizaCheck result; it is null until one arrives and is not
        /// cleared by later empty or failed calls.
        /// </summary>
        public static List<MizaSubscribe_Check> MizaSubscribeCheck;
        public static List<MizaCheckIfHadWallet> MizaCheckHadWallet;

        /// <summary>
        /// Sets Login.error from the first row's ReplyStatus: 2 gives "M-2", and any other value,
        /// including null, gives "M-3". An empty list "[]" gives "OK", and any exception gives
        /// "error".
        /// </summary>
        public static async Task MizaCheck(int CustomerID)
        {
            var uri = new Uri(Setting.Url + "/MizaCheck");
            try
            {
                HttpClient client = new HttpClient
                {
                    DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken) }
                    ,
                    BaseAddress = uri,
                };
                // Json.NET still writes the unset members, MizaSubscribeID as 0 and the nullable
                // ones as null.
                MizaSubscribe_Check check = new MizaSubscribe_Check
                {
                    CustomerID = CustomerID,
                };

                var json = JsonConvert.SerializeObject(check);
                HttpContent content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = await client.PostAsync(client.BaseAddress, content);

                if (response.IsSuccessStatusCode)
                {
                    var resul = await response.Content.ReadAsStringAsync();
                    if (resul != "1")
                    {
                        var ReadMizaCardCheckService = JsonConvert.DeserializeObject<List<MizaSubscribe_Check>>(resul);
                        // A body of "null" deserializes to a null list, so Count throws and the
                        // catch sets "error".
                        if (ReadMizaCardCheckService.Count != 0)
                        {
                            MizaSubscribeCheck = ReadMizaCardCheckService;
                            if (MizaSubscribeCheck[0].ReplyStatus == 2)
                            {
                                Login.error = "M-2";
                            }
                            else
                            {
                                Login.error = "M-3";
                            }

                        }
                        else
                        { Login.error = "OK"; }
                    }
                }
            }
            catch (Exception)
            {
                Login.error = "error";
            }
        }



        /// <summary>
        /// Stores the first row's MizaSubscribeID and PhoneNumber in View.Miza.Miza and sets "OK"
        /// when a list comes back; an empty or null list gives "M-3T".
        /// </summary>
        public static async Task MizaCheckIfHadWallet(int CustomerID)
        {
            var uri = new Uri(Setting.Url + "/MizaCheckIfHadWallet");
            try
            {
                HttpClient client = new HttpClient
                {
                    DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken) }
                    ,
                    BaseAddress = uri,
                };
                MizaCheckIfHadWallet Wallet = new MizaCheckIfHadWallet
                {
                    CustomerID = CustomerID,
                };

                var json = JsonConvert.SerializeObject(Wallet);
                HttpContent content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = await client.PostAsync(client.BaseAddress, content);

                if (response.IsSuccessStatusCode)
                {
                    var resul = await response.Content.ReadAsStringAsync();
                    if (resul != "1")
                    {
                        var CheckHadWallet = JsonConvert.DeserializeObject<List<MizaCheckIfHadWallet>>(resul);
                        // The null test sends a "null" body to "M-3T" instead of the catch block.
                        if (CheckHadWallet != null && CheckHadWallet.Count != 0)
                        {
                            MizaCheckHadWallet = CheckHadWallet;
                            // These View.Miza.Miza values change only on this success path, so
                            // after any other outcome they keep earlier values.
                            View.Miza.Miza.MizaSubscribeID = MizaCheckHadWallet[0].MizaSubscribeID;
                            View.Miza.Miza.PhoneNumber = MizaCheckHadWallet[0].PhoneNumber;

                            Login.error = "OK";
                        }
                        else
                        { Login.error = "M-3T"; }
                    }
                }
            }
            catch (Exception)
            {
                Login.error = "error";
            }
        }


        /// <summary>
        /// Reads the list the opposite way from the other checks: an empty list gives "OK1", and
        /// any rows give "M-2T".
        /// </summary>
        public static async Task MizaTopUp_Check(int CustomerID)
        {
            var uri = new Uri(Setting.Url + "/MizaTopUpCheck");


            try
            {
                HttpClient client = new HttpClient
                {
                    DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken) }
                    ,
                    BaseAddress = uri,
                };
                MizaTopUp_Check check = new MizaTopUp_Check
                {
                    CustomerID = CustomerID,
                };

                var json = JsonConvert.SerializeObject(check);
                HttpContent content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = await client.PostAsync(client.BaseAddress, content);

                if (response.IsSuccessStatusCode)
                {
                    var resul = await response.Content.ReadAsStringAsync();
                    if (resul != "1")
                    {
                        var ReadCardCheckService = JsonConvert.DeserializeObject<List<MizaTopUp_Check>>(resul);
                        // Only the row count is used; the contents of the returned rows are never
                        // read.
                        if (ReadCardCheckService.Count == 0)
                        {
                            Login.error = "OK1";
                        }
                        else
                        { Login.error = "M-2T"; }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception, including a body that is not JSON, gives "error".
                Login.error = "error";
            }
        }

    }
}
