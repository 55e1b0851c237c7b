/*
 * Calls three POST endpoints under Setting.Url to check a customer's Tadawul status, and reports
 * each outcome through the static Login.OK and Login.error fields rather than a return value. Each
 * method sends a JSON body with only CustomerID filled, using the bearer token from
 * Setting.accesstoken, and reads the reply as text. A reply of exactly "1" or a non-success status
 * leaves both fields untouched, and any exception sets Login.error to "error". Only the card check
 * keeps data: it stores the returned records and passes the first issuance ID to the view. The
 * other classes are the JSON shapes that are sent and received.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using BrabeTia.View.User;
using BrabeTia.View.Tadawul;

namespace BrabeTia.Model
{
    class Tadawul
    {
        /// <summary>
        /// Only TadawulCheckIfHadCard fills this, and only on a non-empty reply. It stays null
        /// until then, and it keeps the previous list when a later check finds nothing or fails.
        /// </summary>
        public static List<TadawulCheckIfHadCard> TadawulCheckHadCard;
        /// <summary>
        /// An empty record list is the clear case: no records sets Login.OK to "OK", and any record
        /// sets Login.error to "-2T". Callers read Login after awaiting this. Neither field is
        /// cleared here, so an earlier value survives when the reply is "1" or the status is not
        /// successful.
        /// </summary>
        public static async Task TadawulCheck(int CustomerID)
        {

            
            var uri = new Uri(Setting.Url + "/TadawulCheck");
            try
            {
                // A new client is built on each call with the token as it stands now. BaseAddress
                // is also the full POST target, because PostAsync is given client.BaseAddress.
                var client = new HttpClient
                {
                    DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken) },
                    BaseAddress = uri
                };
                // Only CustomerID is set. Newtonsoft still writes every other property by default,
                // so TadawulIssuanceID goes out as 0 and the nullable fields go out as null.
                var request = new Tadawul_Check
                {
                    CustomerID = CustomerID,

                };
                var json = JsonConvert.SerializeObject(request);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                var response = await client.PostAsync(client.BaseAddress, content);
                if (response.IsSuccessStatusCode)
                {
                    var JsonResult = await response.Content.ReadAsStringAsync();

                    // A body of exactly "1" is skipped and no status is written. Any other text
                    // must be a JSON array or null; anything else makes the deserializer throw,
                    // and the catch then reports "error".
                    if (JsonResult != "1")
                    {
                        var records = JsonConvert.DeserializeObject<List<Tadawul_Check>>(JsonResult);
                        if (records == null || records.Count == 0)
                        {
                            Login.OK = "OK";
                        }
                        else
                        {
                            Login.error = "-2T";
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Every failure lands here, from the network call through JSON parsing. The
                // exception object is dropped and only the marker string is kept.
                Login.error = "error";
            }



        }
        /// <summary>
        /// This works in the opposite sense to TadawulCheck: records mean success. It posts to the
        /// TadawulCheckIfHadWallet endpoint and deserializes the reply into the class that shares
        /// this method's name.
        /// </summary>
        public static async Task TadawulCheckIfHadCard(int CustomerID)
        {

            
            var uri = new Uri(Setting.Url + "/TadawulCheckIfHadWallet");
            try
            {
                var client = new HttpClient
                {
                    DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken) },
                    BaseAddress = uri
                };
                // Because the name follows new, it resolves to the TadawulCheckIfHadCard class,
                // not to this method.
                var request = new TadawulCheckIfHadCard
                {
                    CustomerID = CustomerID,

                };
                var json = JsonConvert.SerializeObject(request);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                var response = await client.PostAsync(client.BaseAddress, content);
                if (response.IsSuccessStatusCode)
                {
                    var JsonResult = await response.Content.ReadAsStringAsync();

                    if (JsonResult != "1")
                    {
                        var records = JsonConvert.DeserializeObject<List<TadawulCheckIfHadCard>>(JsonResult);
                        if (records != null && records.Count != 0)
                        {
                            // The whole list is kept, but only the first record's
                            // TadawulIssuanceID is copied to the view. For example, with two
                            // records whose IDs are 7 and 9, the view gets 7.
                            TadawulCheckHadCard=records;
                            BrabeTia.View.Tadawul.Tadawul.TadawulIssuanceID = TadawulCheckHadCard[0].TadawulIssuanceID;
                            Login.OK = "OK";

                        }
                        else
                        {
                            // A null or empty list sets "-3". The stored list and the view's ID
                            // keep whatever an earlier call left.
                            Login.error = "-3";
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
        /// Sends the same request shape as the card check, but to TadawulRechargeCheck, and reads
        /// the records as TadawulRecharge_Check. An empty list sets Login.OK to "OK1", which
        /// differs from the "OK" written by the other checks. Any record sets "-2T", as
        /// TadawulCheck does.
        /// </summary>
        public static async Task TadawulRecharge_Check(int CustomerID)
        {

            var uri = new Uri(Setting.Url + "/TadawulRechargeCheck");
            try
            {
                var client = new HttpClient
                {
                    DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken) },
                    BaseAddress = uri
                };
                // The body reuses the TadawulCheckIfHadCard shape, and only CustomerID carries a
                // value.
                var request = new TadawulCheckIfHadCard
                {
                    CustomerID = CustomerID,

                };
                var json = JsonConvert.SerializeObject(request);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                var response = await client.PostAsync(client.BaseAddress, content);
                if (response.IsSuccessStatusCode)
                {
                    var JsonResult = await response.Content.ReadAsStringAsync();

                    if (JsonResult != "1")
                    {
                        var records = JsonConvert.DeserializeObject<List<TadawulRecharge_Check>>(JsonResult);

                        if (records == null || records.Count == 0)
                        {
                            Login.OK = "OK1";
                        }
                        else
                        {
                            Login.error = "-2T";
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

    /// <summary>
    /// Serves as both the request body and the reply record for TadawulCheck. Tadawul_New,
    /// Tadawul_Recharge and TadawulCheckIfHadCard declare the same twelve properties.
    /// </summary>
    public class Tadawul_Check
    {
        /// <summary>
        /// This property is not nullable, so it is written as 0 when unset and read as 0 when a
        /// reply omits it.
        /// </summary>
        public int TadawulIssuanceID { get; set; }
        public int? CustomerID { get; set; }
        public int? BranchID { get; set; }
        public int? Seq { get; set; }
        public string RequestCode { get; set; }
        public int? YearOrder { get; set; }
        public string PAN_No { get; set; }
        public decimal? amount { get; set; }
        public DateTime? RequestDate { get; set; }
        public int? takeAction { get; set; }
        public int? ReplayStatus { get; set; }
        public int? Flag { get; set; }

    }

    public class Tadawul_New
    {
        public int TadawulIssuanceID { get; set; }
        public int? CustomerID { get; set; }
        public int? BranchID { get; set; }
        public int? Seq { get; set; }
        public string RequestCode { get; set; }
        public int? YearOrder { get; set; }
        public string PAN_No { get; set; }
        public decimal? amount { get; set; }
        public DateTime? RequestDate { get; set; }
        public int? takeAction { get; set; }
        public int? ReplayStatus { get; set; }
        public int? Flag { get; set; }


    }
    public class Tadawul_Recharge
    {
        public int TadawulIssuanceID { get; set; }
        public int? CustomerID { get; set; }
        public int? BranchID { get; set; }
        public int? Seq { get; set; }
        public string RequestCode { get; set; }
        public int? YearOrder { get; set; }
        public string PAN_No { get; set; }
        public decimal? amount { get; set; }
        public DateTime? RequestDate { get; set; }
        public int? takeAction { get; set; }
        public int? ReplayStatus { get; set; }
        public int? Flag { get; set; }

    }

    public class TadawulCheckIfHadCard
    {
        public int TadawulIssuanceID { get; set; }
        public int? CustomerID { get; set; }
        public int? BranchID { get; set; }
        public int? Seq { get; set; }
        public string RequestCode { get; set; }
        public int? YearOrder { get; set; }
        public string PAN_No { get; set; }
        public decimal? amount { get; set; }
        public DateTime? RequestDate { get; set; }
        public int? takeAction { get; set; }
        public int? ReplayStatus { get; set; }
        public int? Flag { get; set; }

    }

    /// <summary>
    /// Reply record for TadawulRecharge_Check. It holds personal identity and contact details plus
    /// the request reference, amount and reply status, instead of the issuance fields found in the
    /// other shapes.
    /// </summary>
    public class TadawulRecharge_Check
    {


        public int ID { get; set; }
        public string Name { get; set; }
        public string motherName { get; set; }
        //تاريخ الميلاد
        public string DOb { get; set; }
        public string NID { get; set; }
        //افراد العائلة
        public Int16? familyCount { get; set; }
        //الحالة
        public String socialStatus { get; set; }
        //مكان الميلاد
        public string POB { get; set; }
        //نوع المرسل M or F  الجنس
        public string gender { get; set; }
        // نوع وثيقة الهوية
        public string IDCardNumber { get; set; }
        //رقم تسجيل المعيل
        public string regNum { get; set; }
        //رقم الجوال
        public string Phone { get; set; }
        //رقم الحساب
        public string AccountNum { get; set; }
        public string EnName { get; set; }
        //رقم الجواز
        public string PassportNum { get; set; }
        //العنوان
        public string address { get; set; }
        /// <summary>
        /// This is a DateTime? here, while TravelL keeps its RequestDate as a string.
        /// </summary>
        public DateTime? RequestDate { get; set; }
        // مرجع العملية
        public string RequestCode { get; set; }
        public decimal? amount { get; set; }
        /// <summary>
        /// Unlike Seq in the other shapes, this name is lower case. Newtonsoft matches property
        /// names case-insensitively when reading, so a "Seq" field in the reply still fills it.
        /// </summary>
        public int? seq { get; set; }
        public int? ReplayStatus { get; set; }



    }
}
