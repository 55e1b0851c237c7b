using Acr.UserDialogs;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using BrabeTia.View.User;

namespace BrabeTia.Model
{
    /// <summary>
    /// Static helpers that post a request to the backend and report the outcome through static
    /// fields on Login rather than return values, so callers must read Login.errCh, Login.error or
    /// Login.CardCheck after awaiting.
    /// </summary>
    internal class CardCheck
    {
        /// <summary>
        /// Holds the last non-empty list from CheckServiceIFActive; it keeps its previous value
        /// when a call fails or returns nothing.
        /// </summary>
        public static List<CheckService> CheckServices;
        /// <summary>
        /// Holds the last non-empty list from CheckService; it is not cleared on failure or on an
        /// empty reply.
        /// </summary>
        public static List<Check_Service> Check_Services;

        /// <summary>
        /// Sets Login.errCh to 100 with Login.CardIsActive from the first row, 2 on an empty list,
        /// or 0 on any exception; a non-success status or a body of "1" leaves errCh unchanged.
        /// </summary>
        public static async Task CheckServiceIFActive(int ServiceNO, int ServiceKind, int ServicePlatform, int BranchID)
        {
            var uri = new Uri(Setting.Url + "/CheckServiceIFActive");
            try
            {
                // A new HttpClient is built per call with the current Setting.accesstoken, so a
                // refreshed token is picked up on the next call.
                HttpClient client = new HttpClient
                {
                    DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken) }
                    ,
                    BaseAddress = uri,
                };
                CheckService checkService = new CheckService
                {
                    ServiceNO = ServiceNO,
                    ServiceKind = ServiceKind,
                    ServicePlatform = ServicePlatform,
                    BranchID = BranchID,
                };

                var json = JsonConvert.SerializeObject(checkService);
                HttpContent content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = await client.PostAsync(client.BaseAddress, content);

                if (response.IsSuccessStatusCode)
                {
                    var resul = await response.Content.ReadAsStringAsync();
                    // A body of exactly "1" is treated as a non-list reply and is not parsed as
                    // JSON.
                    if (resul != "1")
                    {
                        var ReadCardCheckService = JsonConvert.DeserializeObject<List<CheckService>>(resul);
                        if (ReadCardCheckService.Count != 0)
                        {
                            CheckServices = ReadCardCheckService;
                            // Only the first row decides CardIsActive, so the order of the
                            // returned list matters.
                            Login.CardIsActive = ReadCardCheckService[0].IsActive;
                            Login.errCh = 100;
                        }
                        else
                        { Login.errCh = 2; }
                    }
                }
            }
            catch (Exception)
            {
                Login.errCh = 0;
            }
        }

        /// <summary>
        /// Failures surface only through Login.error ("1MG" for an empty list, "error" for an
        /// exception); success sets no flag, so Login.error keeps whatever it held before.
        /// </summary>
        public static async Task CheckService(int CardType)
        {
            var uri = new Uri(Setting.Url + "/CheckService");
            try
            {
                HttpClient client = new HttpClient
                {
                    DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken) }
                    ,
                    BaseAddress = uri,
                };
                Check_Service cardIssuanceCheck = new Check_Service
                {
                    ID = CardType,
                };

                var json = JsonConvert.SerializeObject(cardIssuanceCheck);
                HttpContent content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = await client.PostAsync(client.BaseAddress, content);

                if (response.IsSuccessStatusCode)
                {
                    var resul = await response.Content.ReadAsStringAsync();
                    if (resul != "1")
                    {
                        var ReadCardCheckService = JsonConvert.DeserializeObject<List<Check_Service>>(resul);
                        if (ReadCardCheckService.Count != 0)
                        {
                            Check_Services = ReadCardCheckService;
                        }
                        else
                        { Login.error = "1MG"; }
                    }
                }
            }
            catch (Exception)
            {
                Login.error = "error";
            }
        }




        /// <summary>
        /// Expects the body to be a bare integer; a non-numeric body makes int.Parse throw, and
        /// like any other exception sets Login.errCh to 0, leaving Login.CardCheck unchanged.
        /// </summary>
        public static async Task CardIssuanceCheck(string cards)
        {
            var uri = new Uri(Setting.Url + "/CardFamilyTravelCheck");
            try
            {
                HttpClient client = new HttpClient
                {
                    DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken) }
                    ,
                    BaseAddress = uri,
                };
                // Login.CustomerID is read at call time, so it must be set before this runs.
                Local cardIssuanceCheck = new Local
                {
                    CustomerID = Login.CustomerID,
                    cardNo = cards,
                };

                var json = JsonConvert.SerializeObject(cardIssuanceCheck);
                HttpContent content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = await client.PostAsync(client.BaseAddress, content);

                if (response.IsSuccessStatusCode)
                {
                    var resul = await response.Content.ReadAsStringAsync();
                    // errCh becomes 100 only after the parse succeeds, so 100 always comes with a
                    // fresh CardCheck.
                    Login.CardCheck = int.Parse(resul);
                    Login.errCh = 100;
                }
                else
                {
                    Login.errCh = 2;
                }
            }
            catch (Exception)
            {
                Login.errCh = 0;
            }
        }
        /// <summary>
        /// Sets errCh to 100 with CardCheck from the first row, 1 when the body is "1", 2 on a
        /// non-success status, or 0 on any exception; an empty list leaves errCh unchanged.
        /// </summary>
        public static async Task RechargeCardCheck(string cards)
        {
            var uri = new Uri(Setting.Url + "/RechargeFamilyTravelCheck");
            try
            {
                HttpClient client = new HttpClient
                {
                    DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken) }
                    ,
                    BaseAddress = uri,
                };
                Local cardIssuanceCheck = new Local
                {
                    CustomerID = Login.CustomerID,
                    cardNo = cards,
                };

                var json = JsonConvert.SerializeObject(cardIssuanceCheck);
                HttpContent content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = await client.PostAsync(client.BaseAddress, content);

                if (response.IsSuccessStatusCode)
                {
                    var resul = await response.Content.ReadAsStringAsync();
                    if(resul != "1")
                    {
                        var rechCheck = JsonConvert.DeserializeObject<List<checkCard>>(resul);
                        if (rechCheck.Count != 0)
                        {
                            // CardTypeState is converted through ToString and int.Parse, so a null
                            // or non-integer value throws into the catch.
                            Login.CardCheck = int.Parse(rechCheck[0].CardTypeState.ToString());
                            Login.errCh = 100;

                        }
                    }
                    else
                    {
                        Login.errCh = 1;
                    }
                }
                else
                {
                    Login.errCh = 2;
                }
            }
            catch (Exception)
            {
                Login.errCh = 0;
            }
        }

    }
}
