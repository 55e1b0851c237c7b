/*
 * Lets a signed-in user change their password. Reset_Clicked checks the entry fields against each
 * other, against Login.OldPassword, and against a length and character-mix rule. If a network
 * check passes, it calls GetReset to post the new password to the server. GetReset reports back
 * only through the shared fields err and Flag, which it clears first, so the handler reads them
 * only after awaiting it. On success the app's main page is replaced with a new Login page.
 */
using System;
using System.Linq;
using System.Net.Http;

using BrabeTia.Model;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia.View.User
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResetPassword : ContentPage
    {
        /// <summary>
        /// Set while an alert from Reset_Clicked is open; each branch returns early when it is set,
        /// so extra taps are dropped instead of stacking alerts.
        /// </summary>
        private bool _istapped;
        /// <summary>
        /// err becomes 2 when the server returns a non-success status, and Flag becomes 1 only when
        /// the response body is exactly "1".
        /// </summary>
        private int err, Flag;

        public ResetPassword()
        {
            InitializeComponent();
        }
        async void Reset_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The checks run in this order, and the first one that fails shows its alert and
                // stops, so a mismatched confirmation is reported before a wrong current password.
                if (ConfirmnewPassword.Text != NewPassword.Text)
                {
                    if (_istapped) return;
                    _istapped = true;
                    await DisplayAlert("", "كلمة المرور غير مطابقة", "موافق");
                    _istapped = false;
                    return;
                }
                if (OldPassword.Text != Login.OldPassword)
                {
                    if (_istapped) return;
                    _istapped = true;
                    await DisplayAlert("", "كلمة المرورالحالية غير صحيحة", "موافق");
                    _istapped = false;
                    return;
                }
                if (OldPassword.Text == NewPassword.Text)
                {
                    if (_istapped) return;
                    _istapped = true;
                    await DisplayAlert("", "كلمة المرور الجديد يجب ان تختلف عن الحالية", "موافق");
                    _istapped = false;
                    return;
                }
                // Null text counts as length 0, so an empty field is caught here before the All
                // calls below would run on it.
                if ((NewPassword.Text ?? "").Length < 6)
                {
                    if (_istapped) return;
                    _istapped = true;
                    await DisplayAlert("", "كلمة المرور يجب ان تكون اطول من خمسة خانات وتحتوي على حروف وارقام", "موافق");
                    _istapped = false;
                    return;
                }
                // All is true only when every character matches, so "123456" and "abcdef" are
                // rejected while "abc123" passes; strings with symbols also pass.
                bool isnum = NewPassword.Text.All(char.IsDigit);
                bool isalpha = NewPassword.Text.All(char.IsLetter);
                if (isnum || isalpha)
                {
                    if (_istapped) return;
                    _istapped = true;
                    await DisplayAlert("", "كلمة المرور يجب ان تكون اطول من خمسة خانات وتحتوي على حروف وارقام", "موافق");
                    _istapped = false;
                    return;
                }

                if (Model.NetworkCheck.IsInternet())
                {
                    // err and Flag are read only after this await, since GetReset sets them.
                    await GetReset();
                    if (err == 2)
                    {
                        if (_istapped) return;
                        _istapped = true;
                        await DisplayAlert("", "يرجى التحقق من الاتصال بالانترنت", "موافق");
                        _istapped = false;
                        return;
                    }
                    else
                    {
                        if (Flag == 1)
                        {
                            if (_istapped) return;
                            _istapped = true;
                            await DisplayAlert("", "تم تغيير كلمة المرور بنجاح", "موافق");
                            // Replacing MainPage instead of popping the modal drops the whole
                            // navigation stack and sends the user back to sign in.
                            Application.Current.MainPage = new Login();
                            _istapped = false;
                        }
                        else
                        {
                            if (_istapped) return;
                            _istapped = true;
                            await DisplayAlert("", "خطاء في العملية", "موافق");
                            _istapped = false;
                        }
                    }

                }
                else
                {
                    if (_istapped) return;
                    _istapped = true;
                    await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                    _istapped = false;
                    return;
                }
            }
            catch (Exception) { await DisplayAlert("", "يرجى التحقق من الاتصال بالانترنت", "موافق"); }
        }
        private async System.Threading.Tasks.Task GetReset()
        {
            err = 0;
            Flag = 0;
            using (HttpClient client = new HttpClient())
            {
                // Each call builds its own client and sends Setting.accesstoken as a Bearer token.
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Setting.accesstoken);
                UserClass user = new UserClass();
                user.ID = Login.CustomerID;
                // The new password is sent in the PassportNum field of UserClass, with
                // Login.CustomerID as ID.
                user.PassportNum = NewPassword.Text;
                var uri = new Uri(Setting.Url + "/ChangePassword");
                var content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(user), System.Text.Encoding.UTF8, "application/json");
                var httpResponse = await client.PostAsync(uri, content).ConfigureAwait(false);
                // A success status whose body is anything other than "1" leaves both fields at 0,
                // which the caller reports as a generic failure rather than a connection problem.
                if (httpResponse.IsSuccessStatusCode == true)
                {
                    var jsonString = await httpResponse.Content.ReadAsStringAsync();
                    if (jsonString == "1")
                    {
                        Flag = 1;
                    }

                }
                else
                {
                    err = 2;
                }
            }

        }

        private void backBotton_Clicked(object sender, EventArgs e)
        {
            // Closes this modal page; the returned task is not awaited.
            Navigation.PopModalAsync();
        }
    }
}
