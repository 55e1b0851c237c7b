/*
 * Shows the signed-in customer's local card requests: the constructor fills header labels from
 * Login and starts RefreshData, which wraps GetCustomerListCard in a loading dialog. That method
 * posts the customer id with the stored bearer token to the CustomerListCard endpoint, stores the
 * parsed list in a static field, and either binds it to the list view or hides the list and shows
 * a no-requests message.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrabeTia.Model;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia.View.CardLocal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Request : ContentPage
    {
        public static int CardTypeID = 0;
        public static int ReplayState = 0;
        /// <summary>
        /// Header labels come from the signed-in session.
        /// </summary>
        public Request()
        {
            InitializeComponent();
            Name.Text = BrabeTia.View.User.Login.CustomerName;
            Branch.Text = BrabeTia.View.User.Login.BranchName;
            AccountNum.Text = BrabeTia.View.User.Login.AccountNumc.ToString();
            // RefreshData is async void and not awaited, so the HideLoading below runs as soon as
            // RefreshData first yields, not after the list arrives.
            UserDialogs.Instance.ShowLoading("جاري تحميل الطلبات ");
          RefreshData();
            UserDialogs.Instance.HideLoading();
        }

        public static List<CustomerList> ItemsCusomer;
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
        private async Task GetCustomerListCard()
        {

            HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", BrabeTia.Model.Setting.accesstoken);

            // The request body is a CustomerList with only id set, sent as JSON.
            CustomerList customer = new CustomerList();

            customer.id = BrabeTia.View.User.Login.CustomerID;
            var uri = new Uri(BrabeTia.Model.Setting.Url + "/CustomerListCard");

            var content = new StringContent(JsonConvert.SerializeObject(customer), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(uri, content);
            // The status code is not checked; the body is parsed directly, and a failure here
            // surfaces in RefreshData's catch.
            ItemsCusomer = JsonConvert.DeserializeObject<List<CustomerList>>(await response.Content.ReadAsStringAsync());
            // An empty result hides the list view and its frame and shows labUser with the message
            // instead.
            if (ItemsCusomer.Count != 0)
            {
                ListViewItem.ItemsSource = ItemsCusomer;

            }
            else
            {
                ListViewItem.IsEnabled = false;
                labUser.Text = "لا يوجد لديك طلبات";
                ListViewItem.IsVisible = false;
                FrameList.IsVisible = false;
                labUser.IsVisible = true;
            }
        }
        private void backBotton_Clicked(object sender, EventArgs e)
        {
            // The page is expected to be shown modally, so closing pops the modal stack.
            Navigation.PopModalAsync();
        }
    }
}
