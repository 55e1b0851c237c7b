/*
 * Runs pre-checks for card issuance, recharge and travel requests against the backend at
 * Setting.Url. Each method follows the CardSetting pattern: a new HttpClient with
 * Setting.accesstoken as bearer token, a CardIssuance_Check posted as JSON, a reply of "1"
 * skipped, and otherwise a JSON list whose first row or length decides the outcome. Outcomes go
 * into shared state: a status code in Login.error or "OK" in Login.OK, the parsed list in a static
 * field and, for RechargeVisaCheck, the amount in RechargeCardTravel.RechargeAmount. Exceptions
 * set Login.error to "error". Non-success statuses set nothing.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using BrabeTia.View.CardTravel;
using BrabeTia.View.User;

namespace BrabeTia.Model
{
    class CardVisaFamilyTravel
    {

        public static List<CardIssuance_VisaCheck> CardVisaChecks;
        /// <summary>
        /// A first row with a non-zero CardIssuanceID sets Login.error to "-2T" and a zero ID sets
        /// Login.OK, the reverse of CardSetting.CardVisaCheck on the same path. An empty list sets
        /// no status and keeps the previous CardVisaChecks.
        /// </summary>
        public static async Task CardVisaCheck(int CustomerID, int CardTypeID)
        {
            var uri = new Uri(Setting.Url + "/CardVisaCheck");
            try
            {

                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken);
                client.BaseAddress = uri;

                var _post = new CardIssuance_Check { CustomerID = CustomerID, CardTypeID = CardTypeID };

                var content = new StringContent(JsonConvert.SerializeObject(_post), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(client.BaseAddress, content);

                if (response.IsSuccessStatusCode)
                {

                    var req = await response.Content.ReadAsStringAsync();
                    if (req != "1")
                    {
                        List<CardIssuance_VisaCheck> CardIssuance = JsonConvert.DeserializeObject<List<CardIssuance_VisaCheck>>(req);
                        if (CardIssuance.Count != 0)
                        {
                            CardVisaChecks = CardIssuance;
                            if (CardVisaChecks[0].CardIssuanceID != 0)
                            {
                                Login.error = "-2T";
                                return;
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
                Login.error = "error";
            }
        }
        public static List<RechargeCardVisaCheck> RechargeVisaChecks;
        /// <summary>
        /// Posts to /RechargeVisaChek and checks the first row in a fixed order. chkIssuance equal
        /// to 0 gives "-4T", then a non-zero chkRecharge gives "-3TT", and only a row passing both
        /// sets the amount and Login.OK. For example, chkIssuance 0 with chkRecharge 1 gives "-4T",
        /// because the issuance test returns first.
        /// </summary>
        public static async Task RechargeVisaCheck(int CustomerID, int CardTypeID)
        {
            var uri = new Uri(Setting.Url + "/RechargeVisaChek");
            try
            {

                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken);
                client.BaseAddress = uri;

                var _post = new CardIssuance_Check { CustomerID = CustomerID, CardTypeID = CardTypeID };

                var content = new StringContent(JsonConvert.SerializeObject(_post), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(client.BaseAddress, content);

                if (response.IsSuccessStatusCode)
                {

                    var req = await response.Content.ReadAsStringAsync();
                    if (req != "1")
                    {
                        // This local shares its name with the static field RechargeCardVisaChecks
                        // and hides it inside this method, so that field is untouched and the list
                        // is kept in RechargeVisaChecks.
                        List<RechargeCardVisaCheck> RechargeCardVisaChecks = JsonConvert.DeserializeObject<List<RechargeCardVisaCheck>>(req);
                        if (RechargeCardVisaChecks.Count != 0)
                        {
                            RechargeVisaChecks = RechargeCardVisaChecks;
                            if (RechargeVisaChecks[0].chkIssuance == 0)
                            {
                                Login.error = "-4T";
                                return;
                            }
                            if (RechargeVisaChecks[0].chkRecharge != 0)
                            {
                                Login.error = "-3TT";
                                return;
                            }
                            // The amount is copied only after both checks pass, so a rejected
                            // recharge leaves RechargeCardTravel.RechargeAmount as it was.
                            RechargeCardTravel.RechargeAmount = RechargeVisaChecks[0].RechargeAmount;
                            Login.OK = "OK";

                        }


                    }
                }
            }
            catch (Exception e)
            {
                Login.error = "error";
            }
        }

        public static List<RechargeCardVisaCheck> RechargeCardVisaChecks;
        /// <summary>
        /// Runs the same two first-row checks as RechargeVisaCheck against /RechargeVisaCheck. It
        /// differs in three ways: a missing issuance gives "-4" instead of "-4T", no amount is
        /// copied, and the list is stored in RechargeCardVisaChecks.
        /// </summary>
        public static async Task RechargeCardVisaCheck(int CustomerID, int CardTypeID)
        {
            var uri = new Uri(Setting.Url + "/RechargeVisaCheck");
            try
            {

                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken);
                client.BaseAddress = uri;

                var _post = new CardIssuance_Check { CustomerID = CustomerID, CardTypeID = CardTypeID };

                var content = new StringContent(JsonConvert.SerializeObject(_post), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(client.BaseAddress, content);

                if (response.IsSuccessStatusCode)
                {

                    var req = await response.Content.ReadAsStringAsync();
                    if (req != "1")
                    {
                        List<RechargeCardVisaCheck> RechargeChecks = JsonConvert.DeserializeObject<List<RechargeCardVisaCheck>>(req);
                        if (RechargeChecks.Count != 0)
                        {
                            RechargeCardVisaChecks = RechargeChecks;
                            if (RechargeCardVisaChecks[0].chkIssuance == 0)
                            {
                                Login.error = "-4";
                                return;
                            }
                            if (RechargeCardVisaChecks[0].chkRecharge != 0)
                            {
                                Login.error = "-3TT";
                                return;
                            }
                            Login.OK = "OK";
                        }


                    }
                }
            }
            catch (Exception e)
            {
                Login.error = "error";
            }
        }



        public static List<VisaCardIssuance_Check> VisaIssuanceCheck;
        /// <summary>
        /// Reads the list length the opposite way from the other checks: any returned row sets
        /// Login.error to "-2", and an empty list sets Login.OK. A reply that parses to null sets
        /// neither status and raises no exception.
        /// </summary>
        public static async Task VisaCardIssuanceCheck(int CustomerID, int CardTypeID)
        {
            var uri = new Uri(Setting.Url + "/VisaCardIssuanceCheck");
            try
            {

                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken);
                client.BaseAddress = uri;

                var _post = new CardIssuance_Check { CustomerID = CustomerID, CardTypeID = CardTypeID };

                var content = new StringContent(JsonConvert.SerializeObject(_post), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(client.BaseAddress, content);

                if (response.IsSuccessStatusCode)
                {

                    var req = await response.Content.ReadAsStringAsync();
                    if (req != "1")
                    {
                        List<VisaCardIssuance_Check> VisaCardIssuanceChecks = JsonConvert.DeserializeObject<List<VisaCardIssuance_Check>>(req);
                        if (VisaCardIssuanceChecks != null)
                        {
                            // The field is replaced before the count test, so an empty reply also
                            // overwrites the previous list.
                            VisaIssuanceCheck = VisaCardIssuanceChecks;
                            if (VisaIssuanceCheck.Count != 0)
                            {
                                Login.error = "-2";
                                return;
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
                Login.error = "error";
            }
        }

        public static List<VisaTravel_CheckIfRequest> VisaTravelCheckIfRequest;
        /// <summary>
        /// Sends only CustomerID; CardTypeID is not set on the request body. Any returned row sets
        /// "-2T" and an empty list sets Login.OK.
        /// </summary>
        public static async Task TravelCheckIfRequest(int CustomerID)
        {
            var uri = new Uri(Setting.Url + "/TravelCheckIfRequest");
            try
            {

                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken);
                client.BaseAddress = uri;

                var _post = new CardIssuance_Check { CustomerID = CustomerID };

                var content = new StringContent(JsonConvert.SerializeObject(_post), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(client.BaseAddress, content);

                if (response.IsSuccessStatusCode)
                {

                    var req = await response.Content.ReadAsStringAsync();
                    if (req != "1")
                    {
                        // The reply is parsed straight into the static field, so the field is
                        // overwritten even when the result is null. In that case Count throws and
                        // the catch block sets "error".
                        VisaTravelCheckIfRequest = JsonConvert.DeserializeObject<List<VisaTravel_CheckIfRequest>>(req);
                        if (VisaTravelCheckIfRequest.Count != 0)
                        {
                            Login.error = "-2T";
                            return;
                        }
                        else
                        {
                            Login.OK = "OK";
                        }

                    }
                }
            }
            catch (Exception e)
            {
                Login.error = "error";
            }
        }

    }


    public class checkCard
    {

        public int? chkIssuance { get; set; }
        public int? chkRecharge { get; set; }
        public int? CardTypeState { get; set; }
    }


    /// <summary>
    /// Most members are non-nullable value types, so a JSON null for them makes Newtonsoft
    /// deserialization throw, while a missing member just keeps its default.
    /// </summary>
    public class CheckService
    {

        public int ServiceStatusID { get; set; }
        public int ServiceNO { get; set; }
        public int ServiceKind { get; set; }
        public int ServicePlatform { get; set; }
        public bool IsActive { get; set; }
        public int? BranchID { get; set; }
    }

    /// <summary>
    /// Mirrors CheckService member for member, except that ServiceKind is a string rather than an
    /// int.
    /// </summary>
    public class CheckServiceIFActive
    {
     
    public int ServiceStatusID { get; set; }
    public int ServiceNO { get; set; }
    public string ServiceKind { get; set; }
    public int ServicePlatform { get; set; }
    public bool IsActive { get; set; }
    public int? BranchID { get; set; }

}


    /// <summary>
    /// Only ID is non-nullable, so a null ID fails to parse while null or missing nullable members
    /// are accepted.
    /// </summary>
    public class Check_Service
    {

        public int ID { get; set; }
        public string Name { get; set; }
        public int? Flag { get; set; }
        public int? sort { get; set; }
        public int? workYear { get; set; }
        public int? WorkingYearFlag { get; set; }
    }




}
