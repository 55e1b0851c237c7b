/*
 * Sends card-service requests to the backend at Setting.Url and reports the results through shared
 * static state. Each static method creates its own HttpClient, adds Setting.accesstoken as a
 * bearer token, posts a small JSON object to one path and, on a success status, reads the reply as
 * text. A reply of exactly "1" is not parsed; any other reply is read as a JSON list of one of the
 * row types declared at the end of the file. Results go to Login.error, Login.OK, Login.errCh,
 * this class's static lists and fields on the CardManagement view, not to return values. Nothing
 * here clears Login.error or Login.OK, so a value left by an earlier call stays visible unless the
 * caller resets it.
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
    class CardSetting
    {

        /// <summary>
        /// Set by CardVisaCheck to the non-empty list it parses, replacing the earlier list; an
        /// empty reply leaves the previous list in place.
        /// </summary>
        public static List<CardIssuancetBYCustomerID> CardIssuancetBYCustomerIDs;
        /// <summary>
        /// Asks /CardIssuanceBYCustomerID for issuance rows for the customer and card type. An
        /// empty list sets Login.error to "CM-3" and a non-empty list sets Login.OK to "OK". A "1"
        /// reply or a non-success status sets nothing. Any exception sets Login.error to "error",
        /// including the NullReferenceException raised when the reply parses to null.
        /// </summary>
        public static async Task CardIssuanceBYCustomerID(int CustomerID,int CardTypeID)
        {
            // The Uri is built outside the try block, so a malformed Setting.Url throws to the
            // caller instead of setting Login.error.
            var uri = new Uri(Setting.Url + "/CardIssuanceBYCustomerID");
            try
            {

                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer",Setting.accesstoken);
                // BaseAddress holds the full endpoint and is passed to PostAsync as the target, so
                // the path is not combined with anything else.
                client.BaseAddress = uri;

                // CardIssuance_Check is the shared request body for the customer and card-type
                // checks in this document.
                var _post = new CardIssuance_Check { CustomerID = CustomerID,CardTypeID= CardTypeID };

                var content = new StringContent(JsonConvert.SerializeObject(_post), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(client.BaseAddress, content);

                if (response.IsSuccessStatusCode)
                {

                    var req = await response.Content.ReadAsStringAsync();
                    // A body of exactly "1" skips parsing and leaves every status field as it was.
                    if (req != "1")
                    {
                        List<CardIssuancetBYCustomerID> CardIssuancetBYCustomerInfs = JsonConvert.DeserializeObject<List<CardIssuancetBYCustomerID>>(req);
                        if (CardIssuancetBYCustomerInfs.Count == 0)
                        {
                            Login.error = "CM-3";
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

        
        /// <summary>
        /// Posts to the same /CardVisaCheck path as CardVisaFamilyTravel.CardVisaCheck but reads
        /// the answer the other way round. Here, a first row with CardIssuanceID 0 sets "CM-3" and
        /// any other ID sets Login.OK, while the travel version flags a non-zero ID with "-2T".
        /// Only the first row is examined, so rows with IDs 0 then 7 give "CM-3". An empty list
        /// sets no status.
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
                        List<CardIssuancetBYCustomerID> CardIssuance = JsonConvert.DeserializeObject<List<CardIssuancetBYCustomerID>>(req);
                        if (CardIssuance.Count != 0)
                        {
                            CardIssuancetBYCustomerIDs = CardIssuance;
                            // Indexing [0] relies on the Count check above; the list is stored in
                            // the shared field before this test, whatever the outcome.
                            if (CardIssuancetBYCustomerIDs[0].CardIssuanceID == 0)
                            {
                                Login.error = "CM-3";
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


        /// <summary>
        /// Posts only the customer ID to /TadawulCheckIfHadWallet. Unlike the other checks it tests
        /// the parsed list for null, so a reply that parses to null gives "CM-3" instead of
        /// "error". A non-empty list sets Login.OK.
        /// </summary>
        public static async Task TadawulCheckIfHadCard(int CustomerID)
        {
            var uri = new Uri(Setting.Url + "/TadawulCheckIfHadWallet");
            try
            {
               
                    HttpClient client = new HttpClient();
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken);
                    client.BaseAddress = uri;

                    var _post = new TadawulCheckIfHadCard { CustomerID = CustomerID };

                    var content = new StringContent(JsonConvert.SerializeObject(_post), Encoding.UTF8, "application/json");
                    var response = await client.PostAsync(client.BaseAddress, content);

                    if (response.IsSuccessStatusCode)
                    {

                        var req = await response.Content.ReadAsStringAsync();
                        if (req != "1")
                        {
                        List<TadawulCheckIfHadCard> TadawulCheckIfHadCardInfs = JsonConvert.DeserializeObject<List<TadawulCheckIfHadCard>>(req);
                        if (TadawulCheckIfHadCardInfs == null || TadawulCheckIfHadCardInfs.Count == 0)
                            {
                                Login.error = "CM-3";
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


        /// <summary>
        /// Takes the customer from Login.CustomerID rather than a parameter, so Login must already
        /// hold the signed-in customer. A non-empty reply list sets Login.error to "-2T". An empty
        /// list sets neither status, and Login.OK is never set here. An exception also zeroes
        /// Login.errCh.
        /// </summary>
        public static async Task CardManagementCheck(int CardTypeID)
        {
            var uri = new Uri(Setting.Url + "/CardManagementCheck");
            try
            {
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken);
                client.BaseAddress = uri;

                var _post = new CardManagement { CustomerID = Login.CustomerID, CardTypeID = CardTypeID };

                var content = new StringContent(JsonConvert.SerializeObject(_post), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(client.BaseAddress, content);

                if (response.IsSuccessStatusCode)
                {

                    var req = await response.Content.ReadAsStringAsync();
                    if (req != "1")
                    {
                        List<CardManagement> CardManagements = JsonConvert.DeserializeObject<List<CardManagement>>(req);
                        if (CardManagements.Count != 0)
                        {
                            Login.error = "-2T";
                        }

                    }
                }
            }
            catch (Exception e)
            {
                Login.errCh = 0;
                Login.error = "error";
            }
        }

        /// <summary>
        /// Posts the card type to /ReasonToStopCard and parses the reply as ReasonCardSelect rows.
        /// An exception here only sets Login.errCh to 0 and leaves Login.error as it was.
        /// </summary>
        public static async Task ReasonToStopCard(int CardTypeID)
        {
            var uri = new Uri(Setting.Url + "/ReasonToStopCard");
            try
            {
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken);
                client.BaseAddress = uri;

                var _post = new ReasonCardSelect { CardTypeID = CardTypeID };

                var content = new StringContent(JsonConvert.SerializeObject(_post), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(client.BaseAddress, content);

                if (response.IsSuccessStatusCode)
                {

                    var req = await response.Content.ReadAsStringAsync();
                    if (req != "1")
                    {
                        List<ReasonCardSelect> ReasonCardSelect = JsonConvert.DeserializeObject<List<ReasonCardSelect>>(req);
                        var i = ReasonCardSelect.Count;
                    }
                }
            }
            catch (Exception e)
            {
                Login.errCh = 0;
            }
        }

        public static List<ReasonCardSelect> ReasonCardSelects;
        /// <summary>
        /// Posts the card type as ID to /CardTypeSelect and copies the first row's Name into the
        /// CardManagement view's CardName. An empty list leaves CardName unchanged, and an
        /// exception only zeroes Login.errCh.
        /// </summary>
        public static async Task CardTypeSelect(int CardTypeID)
        {
            var uri = new Uri(Setting.Url + "/CardTypeSelect");
            try
            {
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken);
                client.BaseAddress = uri;

                var _post = new CardTypesSelect { ID = CardTypeID };

                var content = new StringContent(JsonConvert.SerializeObject(_post), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(client.BaseAddress, content);

                if (response.IsSuccessStatusCode)
                {

                    var req = await response.Content.ReadAsStringAsync();
                    if (req != "1")
                    {
                        List<CardTypesSelect> CardTypesSelect = JsonConvert.DeserializeObject<List<CardTypesSelect>>(req);
                        if (CardTypesSelect.Count != 0)
                        {
                            // The name is fully qualified because inside BrabeTia.Model the simple
                            // name CardManagement binds to the row class declared in this file.
                            BrabeTia.View.CardManagement.CardManagement.CardName = CardTypesSelect[0].Name;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Login.errCh = 0;
            }
        }
        public static List<CardTypesSelect> CardTypesSelects;


        /// <summary>
        /// Posts Login.CustomerID as the ID to /CardManagementInfo and parses the reply as
        /// CardsManagementInfo rows. An exception only zeroes Login.errCh.
        /// </summary>
        public static async Task CardManagementInfo()
        {
            var uri = new Uri(Setting.Url + "/CardManagementInfo");
            try
            {
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken);
                client.BaseAddress = uri;

                var _post = new CardsManagementInfo { ID = Login.CustomerID };

                var content = new StringContent(JsonConvert.SerializeObject(_post), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(client.BaseAddress, content);

                if (response.IsSuccessStatusCode)
                {

                    var req = await response.Content.ReadAsStringAsync();
                    if (req != "1")
                    {
                        List<CardsManagementInfo> CardsManagementInfoa = JsonConvert.DeserializeObject<List<CardsManagementInfo>>(req);
                        var i = CardsManagementInfoa.Count;
                    }
                }
            }
            catch (Exception e)
            {
                Login.errCh = 0;
            }
        }

        public static List<CardsManagementInfo> CardsManagementInfos;

        


        /// <summary>
        /// Asks /SendSMSVerificationCard to send a code to the phone for the given service kind.
        /// Any success body other than "1" is taken as the verification value, stored in the view's
        /// VER_NUM, and Login.OK is set. A body of "1" or an exception sets Login.error to "error".
        /// A non-success status sets nothing.
        /// </summary>
        public static async Task SendSMSVerificationCard(string phone, int ServiceKind)
        {
            var uri = new Uri(Setting.Url + "/SendSMSVerificationCard");
            try
            {
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken);
                client.BaseAddress = uri;

                // CardsManagementInfo doubles as the request body here, with only Phone and
                // ServiceKind set; ID goes out as 0 and the rest are left unset.
                var _post = new CardsManagementInfo { Phone = phone, ServiceKind = ServiceKind };

                var content = new StringContent(JsonConvert.SerializeObject(_post), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(client.BaseAddress, content);

                if (response.IsSuccessStatusCode)
                {

                    var req = await response.Content.ReadAsStringAsync();
                    if (req != "1")
                    {
                        Login.OK = "OK";
                        // VER_NUM receives the raw reply text, not a parsed value, so any quotes
                        // or whitespace the server sends are kept.
                        BrabeTia.View.CardManagement.CardManagement.VER_NUM = req;
                       

                    }
                    else
                    {
                         Login.error = "error";
                    }

                }
            }
            catch (Exception e)
            {
                Login.error = "error";
            }
        }

    }

    /// <summary>
    /// Row type that CardManagementCheck parses and also sends as its request, where only
    /// CustomerID and CardTypeID are filled in.
    /// </summary>
    public class CardManagement
    {

        public int CardManagementID { get; set; }
        public int? CustomerID { get; set; }
        public int? BranchID { get; set; }
        public int? CardTypeID { get; set; }
        public int? ServiceKind { get; set; }
        public int? ReasonID { get; set; }
        public int? seq { get; set; }
        public string RequestCode { get; set; }
        public int? takeAction { get; set; }
        public int? ReplyStatus { get; set; }
        public int? YearOrder { get; set; }
        public DateTime? RequestDate { get; set; }
        public int? CreatedBy { get; set; }
        public int? Flag { get; set; }
        public int? Platform { get; set; }
        public int? VIP { get; set; }
    }


    /// <summary>
    /// Row type for /ReasonToStopCard; as a request body it carries only CardTypeID.
    /// </summary>
    public class ReasonCardSelect
    {

        public int ReasonToStopCardID { get; set; }
        public int? CardTypeID { get; set; }
        public string ReasonText { get; set; }
        public int? Flag { get; set; }
    }


    /// <summary>
    /// ID carries the card type in the CardTypeSelect request, and Name is read back from the first
    /// returned row.
    /// </summary>
    public class CardTypesSelect
    {

        public int ID { get; set; }
        public string Name { get; set; }
        public int? Flag { get; set; }
    }


    /// <summary>
    /// Serves as the request body of CardManagementInfo (ID as customer) and
    /// SendSMSVerificationCard (Phone and ServiceKind), as well as the reply row type.
    /// </summary>
    public class CardsManagementInfo
    {

        public int ID { get; set; }
        public int? BranchID { get; set; }
        public string Name { get; set; }
        public string NID { get; set; }
        public string AccountNum { get; set; }
        public string Phone { get; set; }
        public int? CardTypeID { get; set; }
        public int? ServiceKind { get; set; }
        public int? ReasonID { get; set; }
    }
}
