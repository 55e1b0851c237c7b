/*
 * Asks the middleware, for one customer, for gift card, local card, Tadawul card and MIZA records.
 * Each method posts a JSON body carrying only CustomerID to Setting.Url plus its own path, with
 * Setting.accesstoken as a bearer token. It then deserializes the reply into a list kept in a
 * static field. The local, Tadawul and MIZA checks turn that list into a 0/1 flag on the home
 * page, while the gift card check writes Login.OK or Login.error. Exceptions inside the try become
 * Login.error = "error", and the methods share no state, so they can run in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using BrabeTia.View.User;
using Newtonsoft.Json;
using ZenriliaMa3ak_HomePage = BrabeTia.View.ZenriliaMa3ak.ZenriliaMa3ak;

namespace BrabeTia.Model
{
    /************************** 
    ZenriliaMa3ak Components API calls

    -Calling APIs from Middleware-
    1. CkeckZenriliaMa3ak API
    2. MizaCheckMa3ak API
    3. TadawulCheck API
    4. LocalCheck WebAPI
     */

    class ZenriliaMa3ak
    {
        //for Wahameda
        public static List<GiftCard> GiftCardCheck;
        //for Local
        public static List<LocalCard> LocalCardCheck;
        //for Tadawul
        public static List<TadawulCard> TadawulCardCheck;
        //for MIZA
        public static List<MizaSubscribe> MizaCheck;

        /// <summary>
        /// Only the first returned record decides the outcome. Amount 3000 sets Login.error to
        /// "-2G", any other value, including null, sets Login.OK to "OK", and an empty list also
        /// gives "OK". Unlike the other checks, GiftCardCheck is replaced even when the list is
        /// empty.
        /// </summary>
        public static async Task CkeckZenriliaMa3ak(int CustomerID)
        {
            // The Uri is built before the try block, so a malformed Setting.Url throws to the
            // caller instead of setting Login.error.
            Uri uri = new Uri(Setting.Url + "/CkeckZenriliaMa3ak");
            try
            {
                // A new HttpClient is created and disposed on every call; BaseAddress holds the
                // full endpoint, and the POST below targets it directly.
                using (HttpClient oHttpClient = new HttpClient
                {
                    DefaultRequestHeaders =
                {
                Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken),
                 },
                    BaseAddress = uri
                })
                {
                    // call post method with task
                    StringContent content = new StringContent(JsonConvert.SerializeObject(new GiftCard() { CustomerID = CustomerID }), Encoding.UTF8, "application/json");
                    // A non-success status skips all handling, so the static list and the Login
                    // fields keep whatever earlier calls left in them.
                    HttpResponseMessage response = await oHttpClient.PostAsync(oHttpClient.BaseAddress, content);
                    //get response in case sucess
                    if (response.IsSuccessStatusCode)
                    {
                        string res = await response.Content.ReadAsStringAsync();

                        // A body of exactly "1" is treated as carrying no records: nothing is
                        // deserialized and no state changes.
                        if (res != "1")
                        {
                            // If the body is the JSON literal null, this stores null and the Count
                            // check throws, which the catch turns into Login.error = "error".
                            GiftCardCheck = JsonConvert.DeserializeObject<List<GiftCard>>(res);

                            if (GiftCardCheck.Count != 0)
                            {
                                // Amount is int?, so a null Amount compares unequal to 3000.
                                // Example: first record Amount 3000 gives "-2G"; Amount 1500 gives
                                // "OK".
                                if (GiftCardCheck[0].Amount == 3000)
                                    Login.error = "-2G";//Exist Card
                                else
                                    Login.OK = "OK";
                            }
                            else
                            {
                                Login.OK = "OK";
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, whether network, HTTP or JSON parsing, is reduced to this single
                // marker, and the exception itself is discarded.
                Login.error = "error";
            }
        }//Finish CkeckZenriliaMa3ak

        /// <summary>
        /// Sets ZenriliaMa3ak_HomePage.HasLocalCard to 1 when the reply holds at least one record
        /// and to 0 for an empty list. LocalCardCheck is only replaced when records came back.
        /// </summary>
        public static async Task LocalCheck(int CustomerID)
        {
            Uri uri = new Uri(Setting.Url + "/LocalCheck");
            try
            {
                using (HttpClient oHttpClient = new HttpClient
                {
                    DefaultRequestHeaders =
                {
                Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken),
                 },
                    BaseAddress = uri
                })
                {
                    // call post method with task
                    StringContent content = new StringContent(JsonConvert.SerializeObject(new LocalCard() { CustomerID = CustomerID }), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await oHttpClient.PostAsync(oHttpClient.BaseAddress, content);
                    //get response in case sucess
                    if (response.IsSuccessStatusCode)
                    {
                        string res = await response.Content.ReadAsStringAsync();

                        if (res != "1")
                        {
                            var records = JsonConvert.DeserializeObject<List<LocalCard>>(res);

                            if (records.Count != 0)
                            {
                                LocalCardCheck = records;
                                if (LocalCardCheck.Count > 0)
                                {
                                    ZenriliaMa3ak_HomePage.HasLocalCard = 1;
                                }
                                else
                                {
                                    ZenriliaMa3ak_HomePage.HasLocalCard = 0;
                                }
                            }
                            else
                            {
                                // Empty list: the flag is cleared, but LocalCardCheck still holds
                                // whatever an earlier call stored.
                                ZenriliaMa3ak_HomePage.HasLocalCard = 0;
                            }
                        }
                    }//End Response Sucess
                }
            }// End Try
            catch (Exception e)
            {
                // All four checks write this same Login.error marker, so a caller cannot tell from
                // it which check failed.
                Login.error = "error";
            }
        }//End LocalCheck

        #region Tadawul Check Card
        /// <summary>
        /// Same flow as LocalCheck against the TadawulCheck path. One or more records set
        /// HasTadawulCard to 1, an empty list sets it to 0, and a "1" body or non-success status
        /// leaves it unchanged.
        /// </summary>
        public static async Task TadawulCheck(int CustomerID)
        {
            Uri uri = new Uri(Setting.Url + "/TadawulCheck");
            try
            {
                using (HttpClient oHttpClient = new HttpClient
                {
                    DefaultRequestHeaders =
                {
                Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken),
                 },
                    BaseAddress = uri
                })
                {
                    // call post method with task
                    StringContent content = new StringContent(JsonConvert.SerializeObject(new TadawulCard() { CustomerID = CustomerID }), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await oHttpClient.PostAsync(oHttpClient.BaseAddress, content);
                    //get response in case sucess
                    if (response.IsSuccessStatusCode)
                    {
                        string res = await response.Content.ReadAsStringAsync();

                        if (res != "1")
                        {
                            var records = JsonConvert.DeserializeObject<List<TadawulCard>>(res);

                            if (records.Count != 0)
                            {
                                TadawulCardCheck = records;
                                if (TadawulCardCheck.Count > 0)
                                {
                                    ZenriliaMa3ak_HomePage.HasTadawulCard = 1;
                                }
                                else
                                {
                                    ZenriliaMa3ak_HomePage.HasTadawulCard = 0;
                                }
                            }
                            else
                            {
                                // TadawulCardCheck is not cleared here, so it can still hold
                                // records from an earlier call.
                                ZenriliaMa3ak_HomePage.HasTadawulCard = 0;
                            }
                        }
                    }//End Response Sucess
                }
            }// End Try
            catch (Exception e)
            {
                Login.error = "error";
            }
        }//End TadawulCheck
        #endregion

        /// <summary>
        /// Posts a MizaSubscribe carrying only CustomerID. Returned records set HasMizaWallet to 1
        /// and replace MizaCheck; an empty list sets the flag to 0 without touching MizaCheck.
        /// </summary>
        public static async Task MizaCheckMa3ak(int CustomerID)
        {
            Uri uri = new Uri(Setting.Url + "/MizaCheckMa3ak");
            try
            {
                using (HttpClient oHttpClient = new HttpClient
                {
                    DefaultRequestHeaders =
                {
                Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken),
                 },
                    BaseAddress = uri
                })
                {
                    // call post method with task
                    StringContent content = new StringContent(JsonConvert.SerializeObject(new MizaSubscribe() { CustomerID = CustomerID }), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await oHttpClient.PostAsync(oHttpClient.BaseAddress, content);
                    //get response in case sucess
                    if (response.IsSuccessStatusCode)
                    {
                        string res = await response.Content.ReadAsStringAsync();

                        if (res != "1")
                        {
                            // The reply must be a JSON array of MizaSubscribe objects; any other
                            // JSON shape throws and ends in Login.error = "error".
                            var records = JsonConvert.DeserializeObject<List<MizaSubscribe>>(res);

                            if (records.Count != 0)
                            {
                                MizaCheck = records;
                                if (MizaCheck.Count > 0)
                                {
                                    ZenriliaMa3ak_HomePage.HasMizaWallet = 1;
                                }
                                else
                                {
                                    ZenriliaMa3ak_HomePage.HasMizaWallet = 0;
                                }
                            }
                            else
                            {
                                ZenriliaMa3ak_HomePage.HasMizaWallet = 0;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A failure here leaves HasMizaWallet at its previous value.
                Login.error = "error";
            }
        }//End MizaCheckMa3ak
    }
}
