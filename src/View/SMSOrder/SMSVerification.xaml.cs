/*
 * Confirms an SMS-service subscription in a popup. The constructor shows the target phone, and the
 * accept button is enabled only while the typed code equals SMSOrder.VER_NUM. Accepting posts the
 * customer's data to the SMSOrderInsert endpoint. Results pass through the shared User.Login.OK
 * and User.Login.error fields, and the _istapped flag keeps alerts from stacking. On success the
 * main page is replaced and the popup closes.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Net.Http;
using System.Text;
using BrabeTia.Model;
using BrabeTia.View.Master;
using BrabeTia.View.User;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia.View.SMSOrder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SMSVerification : PopupPage
    {

        /// <summary>
        /// True while an alert awaits dismissal; any handler that finds it set returns at once, so
        /// repeated taps during an alert do nothing.
        /// </summary>
        bool _istapped;
        public SMSVerification(string phone)
        {

            InitializeComponent();
            Phone.Text = phone;
        }

        [Obsolete]
        private async void Agreement_Clicked(object sender, EventArgs e)
        {
            if (NetworkCheck.IsInternet() == true)
            {

                // The code is checked again on tap, apart from the button state that
                // secretNumber_TextChanged sets.
                if (SMSOrder.VER_NUM != secretNumber.Text)
                {
                    if (_istapped) return;
                    _istapped = true;
                    await DisplayAlert("", "رقم تأكيد الهوية غير صحيح", "موافق");
                    _istapped = false;

                    return;
                }

                Uri uri = new Uri(Setting.Url + "/SMSOrderInsert");
                // Reset before the request so an "OK" left by an earlier attempt cannot trigger
                // the success branch below.
                User.Login.OK = "null";

                try
                {
                    HttpClient client = new HttpClient
                    {
                        DefaultRequestHeaders =
                                        {
                                            Authorization =
                                                        new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Setting.accesstoken)
                                        },
                        BaseAddress = uri
                    };
                    // SMSOrder.phone is sent as OtherPhone and the logged-in user's own phone as
                    // Phone.
                    SMSOrder_SelectDataInfo Info = new SMSOrder_SelectDataInfo()
                    {
                        CustomerID = User.Login.CustomerID,
                        OtherPhone = SMSOrder.phone,
                        Phone = User.Login.Phonec,
                        BranchID = User.Login.BranchID

                    };
                    var stringContent = new StringContent(JsonConvert.SerializeObject(Info), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await client.PostAsync(client.BaseAddress, stringContent);

                    // A non-success status sets neither OK nor error, so no alert appears and the
                    // popup stays open.
                    if (response.IsSuccessStatusCode)
                    {
                        var result = await response.Content.ReadAsStringAsync();

                        // Only a body of exactly "1" counts as success; "0", or "1" with trailing
                        // whitespace, takes the error branch.
                        if (result == "1")
                        {
                            User.Login.OK = "OK";

                        }
                        else
                        {
                            User.Login.error = "error";
                        }
                    }
                }
                catch (Exception )
                {
                    // Any exception from building the client, serializing or posting lands here
                    // and shows the connection alert.
                    User.Login.error = "error";
                    if (_istapped) return;
                    _istapped = true;
                    await DisplayAlert("", "يرجى التحقق من الاتصال بالانترنت", "موافق");
                    _istapped = false;
                }

                if (User.Login.OK == "OK")
                {
                    if (_istapped) return;
                    _istapped = true;
                    await DisplayAlert("", "تم إرسال طلب الإشتراك بخدمة SMS بنجاح", "موافق");
                    // The whole navigation root is replaced with a new MasterDetailPage1, and the
                    // popup is then removed from the separate popup stack.
                    Application.Current.MainPage = new MasterDetailPage1();
                    _istapped = false;

                    await PopupNavigation.Instance.PopAsync(true);

                }



            }
            else
            {
                if (_istapped) return;
                _istapped = true;
                await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                _istapped = false;
            }

        }
        private async void NoAgreement_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }

        private void secretNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The comparison is exact, so a code typed with a leading space keeps the button
            // disabled.
            if (secretNumber.Text == SMSOrder.VER_NUM)
            {
                BtnAccept.IsEnabled = true;
            }
            else
            {
                BtnAccept.IsEnabled = false;
            }
        }
    }
}
