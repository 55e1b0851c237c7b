/*
 * Handles a password reset request. Reset_Clicked checks that the phone, NIDTxt and account number
 * fields are filled and that NetworkCheck reports a connection, then awaits GetResetToPhone.
 * GetResetToPhone posts the three values as JSON to the resetToPhone endpoint and records the
 * outcome in Flag. Reset_Clicked reads Flag after that await to pick an alert, and on success
 * replaces the main page with the login page. All branches share _istapped, so a tap that arrives
 * while an alert is awaited returns without showing another one.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using BrabeTia.Model;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia.View.User
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgetPassword : ContentPage
    {
        /// <summary>
        /// Outcome of the last GetResetToPhone call: 1 means the password was sent, 0 means the
        /// data was rejected, 3 means a non-success HTTP status. Each call starts it at 0.
        /// </summary>
        private int Flag;
        /// <summary>
        /// Set just before an alert is awaited and cleared after it closes; while it is true, every
        /// alert branch returns early instead of stacking a second dialog.
        /// </summary>
        bool _istapped = false;
        public ForgetPassword()
        {
            InitializeComponent();
        }

        private async void Reset_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Fields are checked in the order phone, NIDTxt, account number, and only the
                // first missing one is reported; null and empty both count as missing, but
                // whitespace passes.
                if (PhoneTxt.Text == "" || PhoneTxt.Text == null)
                {
                    if (_istapped == true)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "يرجى ادخال رقم الهاتف النقال", "موافق");
                    _istapped = false;
                    return;
                }
                else if (NIDTxt.Text == "" || NIDTxt.Text == null)
                {
                    if (_istapped == true)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "يرجى ادخال الرقم الوطني", "موافق");
                    _istapped = false;
                    return;
                }
                else if (AccountNumTxt.Text == "" || AccountNumTxt.Text == null)
                {
                    if (_istapped == true)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "يرجى ادخال رقم الحساب", "موافق");
                    _istapped = false;
                    return;
                }
                else
                {
                    // The request is sent only when this check passes; otherwise the no-connection
                    // alert is shown and nothing is posted.
                    if (NetworkCheck.IsInternet())
                    {
                        await GetResetToPhone();
                        // GetResetToPhone has finished by this point, so Flag holds this call's
                        // result; a Flag value other than 0, 1 or 3 falls through with no alert.
                        if (Flag == 3)
                        {
                            if (_istapped == true)
                                return;
                            _istapped = true;
                            await DisplayAlert("", "يرجى التحقق من الاتصال بالانترنت", "موافق");
                            _istapped = false;

                            return;
                        }
                        else if (Flag == 0)
                        {
                            if (_istapped == true)
                                return;
                            _istapped = true;
                            await DisplayAlert("", "البيانات غير صحيحة", "موافق");
                            _istapped = false;

                            return;
                        }
                        else if (Flag == 1)
                        {
                            if (_istapped == true)
                                return;
                            _istapped = true;
                            await DisplayAlert("", "تم ارسال كلمة المرور الى رقم هاتفك", "موافق");
                            // The guard is cleared only after the login page is shown, so taps
                            // during navigation are ignored.
                            Application.Current.MainPage = new Login();
                            _istapped = false;
                            return;
                        }
                      
                    }
                    else
                    {
                        if (_istapped == true)
                            return;
                        _istapped = true;
                        await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                        _istapped = false;
                        return;
                    }
                   
                    
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown in the handler, including one from the HTTP call, ends in
                // the same alert as a non-success status, and _istapped is not checked here.
                await DisplayAlert("", "يرجى التحقق من الاتصال بالانترنت", "موافق");
            }
        }
        /// <summary>
        /// Builds the request from the three text fields and maps the server reply onto Flag.
        /// </summary>
        private async Task GetResetToPhone()
        {
            // Starting at 0 means a success status with an unrecognised body is reported as
            // rejected data.
            Flag = 0;
            HttpClient client = new HttpClient();
            CustomerSelectBYphone customerSelectBYphone = new CustomerSelectBYphone();
            customerSelectBYphone.Phone = PhoneTxt.Text;
            customerSelectBYphone.NID = NIDTxt.Text;
            customerSelectBYphone.AccountNum = AccountNumTxt.Text;
            // The fields are read before this await; because of ConfigureAwait(false), the code
            // after it may run off the UI thread, and it touches only the response and Flag.
            HttpResponseMessage response = await client.PostAsync(
                new Uri(BrabeTia.Model.Setting.Url + "/resetToPhone"), new StringContent(JsonConvert.SerializeObject(customerSelectBYphone), Encoding.UTF8, "application/json")).ConfigureAwait(false);
         
          
          
            if (response.IsSuccessStatusCode)
            {

                var json = await response.Content.ReadAsStringAsync();
                // The body is compared as exact text, and any other reply leaves Flag 0.
                if (json == "1")
                {
                    Flag = 1;
                }
                else if (json == "0")
                {
                    Flag = 0;
                }
                
                    
               
             

            }
            else
            {
                // The caller shows status 3 as a connection problem, not as rejected data.
                Flag = 3;
            }
        }
        private void backBotton_Clicked(object sender, EventArgs e)
        {
            // The returned task is not awaited, so the handler returns before the page is removed.
            Navigation.PopModalAsync();
        }
    }
}
