/*
 * Home page that starts two server requests from its constructor, one for notices and one for the
 * signed-in customer's cards, and keeps both results in static lists that outlive the page
 * instance. The first notice can force an update: when it is active and names a version other than
 * the installed one, the page shows its text, opens the store listing and closes the app. Each
 * tile handler pushes a modal page behind one shared busy flag. The hardware back button opens the
 * login page instead of leaving.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using BrabeTia.Model;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia.View.Master
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Home : ContentPage 
    {
        /// <summary>
        /// Neither call is awaited, so the constructor returns before any request finishes. Both
        /// requests run at the same time, and their results reach the static fields later.
        /// </summary>
        [Obsolete]
        public Home()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);



            ApiMessage();
            RefreshData();

        }
        /// <summary>
        /// These fields are static, so every Home instance shares the same values and they keep
        /// them after the page closes.
        /// </summary>
        public static int CardTypeID;
        public static int ReplayState;
        /// <summary>
        /// Stays null until a GetCustomerListCard call succeeds.
        /// </summary>
        public static List<CustomerList> ItemsCusomer;
        public static List<Model.Message> ItemsMessage;

        public static List<ReasonCardSelect> ItemsReason;
        /// <summary>
        /// All tile handlers share this one flag. While any modal push is in progress, a second tap
        /// on any tile is ignored.
        /// </summary>
        bool _istapped;

        bool canClick = true;

        [Obsolete]
        public async void ApiMessage()
        {
            try
            {
                // The notices must be loaded before they are indexed. Items 0 and 1 are both read;
                // a failed load or a missing item ends the check, and Home stays without a notice.
                await GetApiMessage();
                // Only the version strings are compared, so any mismatch, older or newer, passes
                // this check.
                var appVersion = VersionTracking.CurrentVersion;

                // For example, notice 0 with id 1, flag 1 and VersionName "2.1" on an installed
                // "2.0" shows the alert, opens the store and closes the app.
                if (ItemsMessage[0].id == 1 && ItemsMessage[0].flag == 1 && ItemsMessage[0].VersionName != appVersion)
                {
                    await DisplayAlert("", ItemsMessage[0].message, "موافق");
                    // DisplayAlert is awaited, so the store opens only after the user dismisses
                    // the alert.
                    Device.OpenUri(new Uri("market://details?id=com.wahabank.brabetia"));
                    DependencyService.Get<IAndroidMethods>().CloseApp();
                    // Returning here skips notice 1, which is shown only when no forced update
                    // happened.
                    return;

                }
                if (ItemsMessage[1].flag == 1)
                {
                    await DisplayAlert("", ItemsMessage[1].message, "موافق");
                }
            }
            catch (Exception)
            {
            }
        }
        private async Task GetApiMessage()
        {
            // Each request builds its own client and reads Setting.accesstoken when it runs, so it
            // uses whatever token is current at that moment.
            HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken);
            Message message = new Message();

            Uri methodUri = new Uri(Setting.Url + "/ApiMessage");

            // The body is a newly created Message, so the request sends no caller-specific data.
            var content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(message), Encoding.UTF8, "application/json");

            var response = await client.PostAsync(methodUri, content);


            // The response status is not checked. Any body is parsed, and a body that is not a
            // JSON list makes deserialization throw into ApiMessage's catch.
            var jsonString = await response.Content.ReadAsStringAsync();

            ItemsMessage = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Message>>(jsonString);
            return;

        }
        /// <summary>
        /// Can be called again to reload the card list. If it fails, ItemsCusomer keeps its
        /// previous value.
        /// </summary>
        public async void RefreshData()
        {
            try
            {
                await GetCustomerListCard();
            }
            catch (Exception)
            {
            }

        }
        private async Task GetCustomerListCard()
        {
            HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken);
          

            CustomerList customerList = new CustomerList();
            // The customer comes from User.Login.CustomerID, so login must have set it before this
            // page is built.
            customerList.id = User.Login.CustomerID;

            Uri methodUri = new Uri(Setting.Url + "/CustomerListCard");

            var content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(customerList), Encoding.UTF8, "application/json");

            var response = await client.PostAsync(methodUri, content);


            var jsonString = await response.Content.ReadAsStringAsync();

            // Replaces the static list as a whole instead of merging into it.
            ItemsCusomer = Newtonsoft.Json.JsonConvert.DeserializeObject<List<CustomerList>>(jsonString);
            return;

        }
        /// <summary>
        /// The flag is cleared once the modal page has been pushed, not when it closes. Another tap
        /// works again after the pushed page is dismissed.
        /// </summary>
        private async void family_Tapped(object sender, EventArgs e)
        {
            if (_istapped == true)
            {
                return;
            }
            _istapped = true;
           
            await Navigation.PushModalAsync(new View.CardFamily.CardFamily());

            _istapped = false;
        }
        private async void Local_Tapped(object sender, EventArgs e)
        {
            if (_istapped == true)
            {
                return;
            }
            _istapped = true;

            await Navigation.PushModalAsync(new View.CardLocal.CardLocal());

            _istapped = false;
        }
        private async void Travel_Tapped(object sender, EventArgs e)
        {
            if (_istapped == true)
            {
                return;
            }
            _istapped = true;

            await Navigation.PushModalAsync(new View.CardTravel.CardTravel());

            _istapped = false;
        }
        private async void Miza_Tapped(object sender, EventArgs e)
        {
            if (_istapped == true)
            {
                return;
            }
            _istapped = true;

            await Navigation.PushModalAsync(new View.Miza.Miza());

            _istapped = false;
        }
        private async void Tadawul_Tapped(object sender, EventArgs e)
        {
            if (_istapped == true)
            {
                return;
            }
            _istapped = true;

            await Navigation.PushModalAsync(new View.Tadawul.Tadawul());

            _istapped = false;
        }
        private async void MoneyGram_Tapped(object sender, EventArgs e)
        {
            if (_istapped == true)
            {
                return;
            }
            _istapped = true;

            await Navigation.PushModalAsync(new View.MoneyGram.MoneyGram());

            _istapped = false;
        }
        private async void ZenriliaMa3ak_Tapped(object sender, EventArgs e)
        {
            if (_istapped == true)
            {
                return;
            }
            _istapped = true;

            await Navigation.PushModalAsync(new View.ZenriliaMa3ak.ZenriliaMa3ak());

            _istapped = false;
        }
        private async void SMSOrder_Tapped(object sender, EventArgs e)
        {
            if (_istapped == true)
            {
                return;
            }
            _istapped = true;

            await Navigation.PushModalAsync(new View.SMSOrder.SMSHome());

            _istapped = false;
        }
        private async void Support_Tapped(object sender, EventArgs e)
        {
            if (_istapped == true)
            {
                return;
            }
            _istapped = true;

            await Navigation.PushModalAsync(new View.Support.Support());

            _istapped = false;
        }
        private async void ATMLocations_Tapped(object sender, EventArgs e)
        {
            if (_istapped == true)
            {
                return;
            }
            _istapped = true;

            await Navigation.PushModalAsync(new View.ATMLocations.ATMLocations());

            _istapped = false;
        }
        private  void backBotton_Clicked(object sender, EventArgs e)
        {
            // PopModalAsync is not awaited, so the handler returns before the pop finishes.
            Navigation.PopModalAsync();
        }
        private void closeBotton_Clicked(object sender, EventArgs e)
        {
            // Closing goes through the platform service that DependencyService registers for
            // IAndroidMethods, the same one the forced-update path uses.
            DependencyService.Get<IAndroidMethods>().CloseApp();
        }



        /// <summary>
        /// Returning true marks the back press as handled, so the default back navigation never
        /// runs. Login is pushed modally on top of Home instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Navigation.PushModalAsync(new User.Login());


            return true;
        }

    }

}
