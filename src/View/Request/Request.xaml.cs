/*
 * Shows the logged-in customer's requests for one card type in a list page. The constructor stores
 * the card type, starts a refresh and sizes the list frame to the screen. RefreshData wraps
 * GetCustomerListCard in a loading dialog. That method posts the customer ID and card type as JSON
 * with a bearer token, reads back a customer list, and either binds it, narrowed to the card type,
 * or swaps the list for a "no requests" label. The two buttons pop this modal page or push the
 * home page modally.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using BrabeTia.Model;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BrabeTia.View.Request
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Request : ContentPage
    {
        public static int CardTypeID;
        public static int ReplayState;
        public static List<CustomerList> ItemsCusomer;
        public static List<CustomerList_ByCardTypID> ItemsCustomer;
        /// <summary>
        /// Card type given to the constructor; it is sent in the request body and used again to
        /// filter the returned rows.
        /// </summary>
        int cardType;

        public Request(int CardType)
        {
            InitializeComponent();
            cardType = CardType;
            UserDialogs.Instance.ShowLoading("جاري تحميل الطلبات ");
            RefreshData();
            UserDialogs.Instance.HideLoading();
            // Screen height in device-independent units, less 350 for the rest of the page; e.g.
            // 2400 pixels at density 3 gives 800, so the frame asks for 450.
            var height = DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density;
            height -= 350;
            
            FrameList.HeightRequest = height;
        }
        /// <summary>
        /// A failure of the awaited call, such as a lost connection, is caught here: the list keeps
        /// whatever it showed before and the loading dialog is hidden.
        /// </summary>
        public async void RefreshData()
        {
            UserDialogs.Instance.ShowLoading(" جاري تحديث القائمة ");
            try
            {
                await GetCustomerListCard();
            }
            catch (Exception) { }
            UserDialogs.Instance.HideLoading();

        }
        async System.Threading.Tasks.Task GetCustomerListCard()
        {
            // Setting.Url supplies the server base; the endpoint name is appended directly, so the
            // base must not end with a slash.
            Uri uri = new Uri(Setting.Url + "/CustomerListByCardTypID");

            HttpClient client = new HttpClient
            {
                DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken) },
                BaseAddress = uri
            };
            // The body carries only the customer ID from the login and the card type; the token
            // from Setting authorizes it.
            StringContent content = new StringContent(JsonConvert.SerializeObject(new CardIssuance_Check { CustomerID = User.Login.CustomerID, CardTypeID = cardType }), System.Text.Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(client.BaseAddress, content);
            // A non-success status leaves the list and label as they were and shows no message.
            if (response.IsSuccessStatusCode)
            {
                List<CustomerList_ByCardTypID> customers = JsonConvert.DeserializeObject<List<CustomerList_ByCardTypID>>(
                        await response.Content.ReadAsStringAsync());

                if (customers.Count != 0)
                {
                    // The full list is bound first; the checks below replace it only for types 1,
                    // 2, 3, 7, 8, 9, 10 and 15, so any other type shows every returned row.
                    ListViewItem.ItemsSource = customers;
                    if (cardType == 1)
                    {

                        ListViewItem.ItemsSource = customers.Where(x => x.CardTypeID.Value == 1);
                    }
                    if (cardType == 2)
                    {
                        ListViewItem.ItemsSource = customers.Where(x => x.CardTypeID.Value == 2);
                    }
                    if (cardType == 3)
                    {
                        ListViewItem.ItemsSource = customers.Where(x => x.CardTypeID.Value == 3);
                    }
                    if (cardType == 7)
                    {
                        ListViewItem.ItemsSource = customers.Where(x => x.CardTypeID.Value == 7);
                    }
                    if (cardType == 8)
                    {
                        ListViewItem.ItemsSource = customers.Where(x => x.CardTypeID.Value == 8);
                    }
                    if (cardType == 9)
                    {
                        ListViewItem.ItemsSource = customers.Where(x => x.CardTypeID.Value == 9);
                    }
                    if (cardType == 10)
                    {
                        ListViewItem.ItemsSource = customers.Where(x => x.CardTypeID.Value == 10);
                    }
                    if (cardType == 15)
                    {
                        ListViewItem.ItemsSource = customers.Where(x => x.CardTypeID.Value == 15);
                    }
                }
                else
                {
                    // With zero rows the list and its frame are hidden and disabled, and the label
                    // takes their place.
                    ListViewItem.IsEnabled = false;
                    labUser.Text = "لا يوجد لديك طلبات";
                    ListViewItem.IsVisible = false;
                    FrameList.IsVisible = false;
                    labUser.IsVisible = true;
                }

            }
        }
        /// <summary>
        /// Pops this page off the modal stack, returning to whatever pushed it.
        /// </summary>
        void backBotton_Clicked(object sender, EventArgs e)
        { Navigation.PopModalAsync(); }
        /// <summary>
        /// Pushes a new home page on top of this one instead of popping back to an existing one.
        /// </summary>
        [Obsolete]
        void homeBotton_Clicked(object sender, EventArgs e) { Navigation.PushModalAsync(new Master.Home()); }
    }
}
