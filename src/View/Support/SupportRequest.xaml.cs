/*
 * Loads the signed-in customer's support tickets for display on this page. When a connection is
 * available, two authenticated JSON POST requests run one after the other: one for ticket history
 * and one for ticket issuance. Each result is kept in a static list. Only the history list is
 * bound to the Tickets view. The _istapped flag is shared by the connection check and the history
 * request, so only one error alert shows at a time.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using BrabeTia.Model;
using BrabeTia.View.User;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia.View.Support
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportRequest : ContentPage
    {
        /// <summary>
        /// Set before awaiting DisplayAlert and cleared after it, so a second failure while an
        /// alert is still open returns without stacking another alert.
        /// </summary>
        private bool _istapped;
        public static List<TicketHistory> TicketHistoryList;
        public static List<TicketIssuance> TicketIssuanceList;
        public SupportRequest()
        {
            InitializeComponent();
            // getTickets is async void, so the constructor does not wait for it and the list fills
            // later.
            getTickets();

            // Dividing pixels by density gives device-independent units; for example 2400 px at
            // density 3 is 800, and subtracting 400 leaves a list height of 400.
            double height = DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density;

            height = height - 400;

            Tickets.HeightRequest = height;
        }


        async void getTickets()
        {
            if (NetworkCheck.IsInternet())
            {
                await GetTicketHistory();
                await GetTicketIssuance();
                // If the history request failed or returned "1", this binds whatever the static
                // field already held, which may be null.
                Tickets.ItemsSource = TicketHistoryList;
            }
            else
            {
                if (_istapped)
                {
                    return;
                }
                _istapped = true;
                await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                _istapped = false;
            }
        }




        private async Task GetTicketHistory()
        {
            var uri = new Uri(Setting.Url + "/TicketHistoryByCustomer");
            try
            {

                HttpClient client = new HttpClient()
                {
                    DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken) },
                    BaseAddress = uri
                };


                // The request body is a TicketHistory with only the customer ID set.
                var content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(new TicketHistory() { customerID = Login.CustomerID }), Encoding.UTF8, "application/json");

                HttpResponseMessage Response = await client.PostAsync(client.BaseAddress, content);
                if (Response.IsSuccessStatusCode)
                {
                    var ResponeValue = await Response.Content.ReadAsStringAsync();

                    // A body of exactly "1" is treated as no data and leaves the previous list in
                    // place.
                    if (ResponeValue != "1")
                    {
                        TicketHistoryList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<TicketHistory>>(ResponeValue);

                    }

                }



            }
            catch (Exception)
            {
                if (_istapped)
                {
                    return;
                }
                _istapped = true;
                await DisplayAlert("", "خطاء في العملية", "موافق");
                _istapped = false;
            }
        }

        private async Task GetTicketIssuance()
        {
            var uri = new Uri(Setting.Url + "/TicketIssuanceByCustomer");
            try
            {
                HttpClient client = new HttpClient()
                {
                    DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken) },
                    BaseAddress = uri
                };

                var content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(new TicketIssuance() { CustomerID = Login.CustomerID }), Encoding.UTF8, "application/json");
                // Unlike the history request, any exception here is swallowed without an alert,
                // and TicketIssuanceList keeps its old value.
                HttpResponseMessage Response = await client.PostAsync(client.BaseAddress, content);
                if (Response.IsSuccessStatusCode)
                {
                    var ResponeValue = await Response.Content.ReadAsStringAsync();

                    if (ResponeValue != "1")
                    {
                        TicketIssuanceList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<TicketIssuance>>(ResponeValue);

                    }

                }
            }
            catch (Exception)
            {
            }
        }
    }
}
