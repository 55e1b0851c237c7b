/*
 * Posts a customer ID and card type ID as JSON to three service endpoints under Setting.Url,
 * sending the bearer token from Setting.accesstoken, and reports each outcome through static
 * fields instead of return values. Each method writes an error code into Login.error or "OK" into
 * Login.OK and keeps the deserialized reply list in a static field here, so a caller awaits the
 * method and then reads those fields. A reply body of exactly "1" or a non-success status changes
 * nothing, and earlier values stay in place. Any exception sets Login.error to "error".
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using BrabeTia.View.User;
using Xamarin.Forms;

namespace BrabeTia.Model
{
    class CardLocal
    {
      /// <summary>
      /// Holds the list from the latest CardIssuanceCheck reply other than "1"; being static, it is
      /// shared by every caller.
      /// </summary>
      public static List<CardIssuance_Check> CardeCheck;
        /// <summary>
        /// A non-empty reply list sets Login.error to "-2G" and an empty one sets Login.OK to "OK";
        /// neither branch clears the other field.
        /// </summary>
        public async static Task CardIssuanceCheck(int CustomerID,int CardTypeID)
        {
            var url = new Uri(Setting.Url + "/CardIssuanceCheck");


            try
            {


                // BaseAddress is the full endpoint URI, so PostAsync below posts straight to it; a
                // new client is built on every call.
                var httpClient = new HttpClient { DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken) }, BaseAddress = url };
                CardIssuance_Check model = new CardIssuance_Check
                {
                    CustomerID = CustomerID, CardTypeID= CardTypeID
                };

                var content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

                var response = await httpClient.PostAsync(httpClient.BaseAddress, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = await response.Content.ReadAsStringAsync();

                    // A plain "1" is handled as a reply without a list: no field is written, so
                    // callers still see whatever an earlier call left.
                    if (result == "1")
                    {

                    }
                    else
                    {
                        // A body of "null" deserializes to null, so the Count check throws and
                        // control reaches the catch below.
                        CardeCheck = JsonConvert.DeserializeObject<List<CardIssuance_Check>>(result);
                        if (CardeCheck.Count!=0)
                        {
                            Login.error = "-2G";
                            

                        }
               
                    else
                    {
                            Login.OK = "OK";
                        }
                    }


                }
            }

            catch (Exception)
            {
                // Network, serialization and parsing failures all end up as this single code.
                Login.error = "error";
            }

        }




      
        
        
        public static  List<CardIssuance_Check> RechargeCheck;
        /// <summary>
        /// Follows the same flow as CardIssuanceCheck against "/RechargeCardCheck", but a non-empty
        /// list sets "-2T".
        /// </summary>
        public async static Task RechargeCardCheck(int CustomerID, int CardTypeID)
        {
            var url = new Uri(Setting.Url + "/RechargeCardCheck");


            try
            {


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

                    if (result == "1")
                    {

                    }
                    else
                    {
                        RechargeCheck = JsonConvert.DeserializeObject<List<CardIssuance_Check>>(result);
                        if (RechargeCheck.Count != 0)
                        {
                            Login.error = "-2T";


                        }

                        else
                        {
                            Login.OK = "OK";
                        }
                    }


                }
            }

            catch (Exception)
            {
                Login.error = "error";
            }

        }


        public static List<CardIssuancetBYCustomerID> CardIssuanceBYID;
        /// <summary>
        /// Stores the reply list, then picks a record whose ReplaySatus is 2 and hands its
        /// CardIssuanceID to RechargeCardLocal.
        /// </summary>
        public async static Task CardIssuanceBYCustomerID(int CustomerID,int CardTypeID)
        {
            var url = new Uri(Setting.Url + "/CardIssuanceBYCustomerID");


            try
            {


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

                    if (result == "1")
                    {

                    }
                    else
                    {
                        var Data = JsonConvert.DeserializeObject<List<CardIssuancetBYCustomerID>>(result);

                        CardIssuanceBYID = Data;
                        // An empty list sets "-3" and returns before the ReplaySatus test is
                        // reached.
                        if (CardIssuanceBYID.Count==0)
                        {

                            Login.error = "-3";
                            return;
                        }


                    // Records exist but none has ReplaySatus 2; for example, statuses [1, 3] give
                    // "-4", while [1, 2, 2] pass and the first 2 is used.
                    if (Data.FindAll(x => x.ReplaySatus == 2).Count == 0)
                    {
                            Login.error = "-4";

                            return;
                        }

            
                        // The ID comes from the first record with ReplaySatus 2, in the order the
                        // service returned them.
                        View.CardLocal.RechargeCardLocal.CardIssuanceID = CardIssuanceBYID.Find(x => x.ReplaySatus == 2).CardIssuanceID;
                    
                    

                        // Login.OK is set only after the CardIssuanceID has been stored.
                        Login.OK = "OK";
                   
                        }


                }
            }

            catch (Exception)
            {
                Login.error = "error";
            }

        }
    }
}
