using Acr.UserDialogs;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using BrabeTia.View;
using BrabeTia.Multi_language;
using BrabeTia.ViewModel;
using Xamarin.Forms;
using BrabeTia.View.User;
using Xamarin.Essentials;

namespace BrabeTia.Model
{
    class MoneyGram
    { public static List<MoneyGram_Check> MoneyGramChecks;
        
        public static async Task MoneyGramCheck(int CustomerID)
        {
            Uri requestUri = new Uri(Setting.Url + "/MoneyGramCheck");
            try
            {
                HttpClient client = new HttpClient { DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken) }, BaseAddress = requestUri };
                var uC = new MoneyGram_Check();
                uC.CustomerID = CustomerID;
                var json = JsonConvert.SerializeObject(uC);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                var result = await client.PostAsync(client.BaseAddress, content);
                // A non-success status sets nothing.
                if (result.IsSuccessStatusCode)
                {
                    string resultContent = await result.Content.ReadAsStringAsync();
                    // A body of exactly "1" is passed over, so neither Login.OK nor Login.error is
                    // set here and the caller's existing values stand.
                    if (resultContent != "1")
                    {
                        List<MoneyGram_Check> P = JsonConvert.DeserializeObject<List<MoneyGram_Check>>(resultContent);
                        // An empty list or a JSON "null" body means no check records, so login may
                        // proceed; any records set "-2MG".
                        if (P == null || P.Count == 0)
                        { Login.OK = "OK"; return; }
                        Login.error = "-2MG";
                    }
                }
            }
            catch (Exception) { Login.error = "error"; }
        }
    }
}
