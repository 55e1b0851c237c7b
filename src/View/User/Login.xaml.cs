/*
 * Signs a user in from a page with a numeric user-number field and a password field, then fills
 * static customer fields for other pages to read. The click handler first fetches a bearer token,
 * then posts the credentials, and reads the outcome from the shared `err` code that the login
 * request sets. Depending on the returned verification and flag values, it either opens a
 * password-reset page modally or replaces the app's main page. Helper code wires the
 * forgot-password link and makes the hardware back button close the app.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using BrabeTia.Model;
using BrabeTia.View.Master;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XF.Material.Forms.UI;

namespace BrabeTia.View.User
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Login : ContentPage
    {
        /// <summary>
        /// Guards navigation against double taps: set before a page push and cleared after it, so a
        /// second tap arriving in between returns early.
        /// </summary>
        bool _istapped;

        //User Info
        public static int CustomerID;
        public static int BranchID;
        public static int AccountNumc;
        public static string CustomerName;
        public static string BranchName;
        public static string EnNamec;
        public static string Emailc;
        public static string NIDc;
        public static string regNumc;
        public static string POBc;
        public static int familyCountc;
        public static string IDCardNumberc;
        public static string socialStatusc;
        public static string motherNamec;
        public static string Phonec;
        public static string addressc;
        public static string DObc;
        public static string PassportNumc;
        public static string OldPassword;
        /// <summary>
        /// Flag and verification values from the login response; together they choose between the
        /// reset page and the main page.
        /// </summary>
        int Flag;
        int verfiedc;
        string exceptionMessage;
        /// <summary>
        /// Outcome of GetLogin: 100 on success, 1 when the server body is "1", 2 for a non-success
        /// HTTP status. Any other outcome leaves the 0 that the click handler sets.
        /// </summary>
        int err;
        public static int errCh;
        public static string error;

        public static string OK;
        public static int CardCheck;
        public static bool CardIsActive;



        /// <summary>
        /// The whole deserialized list from the login response; the scalar fields below are copied
        /// from its first element.
        /// </summary>
        public static List<UserClass> CustomerInfo;

        public Login()
        {
            InitializeComponent();

            // Attaches the tap handler to the forgot-password label once, when the page is built.
            LabForgetPassClick();

            UserName.Text = "";
            Password.Text = "";

        }

        private async void Login_Clicked(object sender, EventArgs e)
        {
            try
            {
                int userno;
                // The user number must parse as a 32-bit integer. For example, "0912345678" passes
                // because leading zeros are allowed, but anything above 2147483647 or containing
                // letters falls through to the input alert.
                if (Int32.TryParse(UserName.Text, out userno))
                {




                    if (NetworkCheck.IsInternet())
                    {
                        err = 0;
                        UserDialogs.Instance.ShowLoading("جاري تسجيل الدخول");

                        // Must finish before GetLogin, because GetLogin sends Setting.accesstoken
                        // as its bearer header.
                        await Getaccesstoken();

                        await GetLogin();

                        // err is still 0 when GetLogin threw (a parse failure included, since 100
                        // is set only after all fields are read) or the server returned an empty
                        // list.
                        if (err == 0)
                        {
                            UserDialogs.Instance.HideLoading();
                            await DisplayAlert("", "خطاء في العملية", "موافق");
                            return;
                        }
                        if (err == 2)
                        {
                            UserDialogs.Instance.HideLoading();
                            await DisplayAlert("", "خطاء في العملية", "موافق");
                            return;
                        }


                        if (err == 1)
                        {
                            UserDialogs.Instance.HideLoading();
                            await DisplayAlert("", "يرجى التأكد من  رقم الهاتف او كلمة السر", "موافق");
                            return;
                        }
                        else
                        {

                            // Either an unverified account or any flag other than 4 sends the user
                            // to the reset page.
                            if (verfiedc == 0 || Flag != 4)
                            {
                                UserDialogs.Instance.HideLoading();

                                // Keeps the typed password in a static field before the reset page
                                // opens.
                                OldPassword = Password.Text;
                                if (_istapped) return;

                                _istapped = true;
                                await Navigation.PushModalAsync(new ResetPassword());
                                _istapped = false;

                            }

                            else
                            {
                                if (Flag == 4)
                                {
                                    UserDialogs.Instance.HideLoading();
                                    if (_istapped) return;

                                    _istapped = true;
                                    // Replacing MainPage rather than pushing drops the login page
                                    // from the navigation stack.
                                    Application.Current.MainPage = new MasterDetailPage1();
                                    _istapped = false;
                                }
                                else
                                {
                                    UserDialogs.Instance.HideLoading();
                                    await DisplayAlert("", "يرجى استكمال الاشتراك في البوابة", "موافق");

                                }
                            }
                        }

                    }
                    else
                    {
                        UserDialogs.Instance.HideLoading();
                        await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                    }


                }
                else
                {
                    await DisplayAlert("", "يرجى ادخال رقم الهاتف بطريقة صحيحة", "موافق");
                }


            }
            catch (Exception ex)
            {
                // Any exception, including one from a failed dialog or navigation, ends in the
                // same generic alert.
                await DisplayAlert("", "خطاء في العملية", "موافق");
            }
        }

        /// <summary>
        /// Posts the user number and password as a UserClass to the LoginV2 endpoint. It reports
        /// the outcome only through err and the static fields, never by throwing.
        /// </summary>
        async Task GetLogin()
        {
            Uri uri = new Uri(Setting.Url + "/LoginV2");
            try
            {
                var client = new HttpClient { DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken) }, BaseAddress = uri };

                var credentials = new UserClass
                {
                    PassportNum = Password.Text,
                    EMAIL = UserName.Text
                };

                var json = JsonConvert.SerializeObject(credentials);

                var content = new StringContent(json, Encoding.UTF8, "application/json");

                var response = await client.PostAsync(client.BaseAddress, content);


                if (response.IsSuccessStatusCode)
                {
                    string jsonString = await response.Content.ReadAsStringAsync();

                    // The server answers with the bare text "1" to reject the credentials; any
                    // other body is treated as a JSON array of users.
                    if (jsonString != "1")
                    {
                        var user = JsonConvert.DeserializeObject<List<UserClass>>(jsonString);


                        if (user.Count != 0)
                        {

                            CustomerInfo = user;


                            CustomerID = user[0].ID;
                            // Values are converted through ToString and int.Parse, so a null or
                            // non-numeric value throws here, and the catch below leaves err at 0.
                            BranchID = int.Parse(user[0].BranchID.ToString());

                            CustomerName = user[0].Name;
                            BranchName = user[0].branch;
                            Flag = int.Parse(user[0].Flag.ToString());
                            verfiedc = int.Parse(user[0].verfied.ToString());
                            OldPassword = Password.Text;





                            //User Info
                            AccountNumc = int.Parse(user[0].AccountNum.ToString());
                            EnNamec = user[0].EnName;
                            Emailc = user[0].EMAIL;
                            NIDc = user[0].NID;
                            regNumc = user[0].regNum;
                            POBc = user[0].POB;
                            DObc = user[0].DOb;
                            PassportNumc = user[0].PassportNum;

                            // A missing family count is stored as 0 rather than parsed.
                            if (user[0].familyCount == null)
                            {
                                familyCountc = 0;
                            }
                            else
                            {
                                familyCountc = int.Parse(user[0].familyCount.ToString());
                            }

                            IDCardNumberc = user[0].IDCardNumber;
                            socialStatusc = user[0].socialStatus;
                            motherNamec = user[0].motherName;
                            Phonec = user[0].Phone;
                            addressc = user[0].address;


                            err = 100;
                            return;

                        }
                    }
                    else
                    {
                        err = 1;
                        return;
                    }
                }
                else
                {
                    err = 2;
                }

            }
            catch (Exception ms)
            {
                // Swallowing the exception leaves err unchanged, which the caller reads as a
                // failure.
                exceptionMessage = ms.Message;
            }





        }

        /// <summary>
        /// Fetches a token with a GET that carries API credentials in the query string, and stores
        /// the deserialized value's string form in Setting.accesstoken.
        /// </summary>
        async Task Getaccesstoken()
        {
            Uri uri = new Uri(Setting.UrlToken);
            try
            {
                var client = new HttpClient();

                var results = await client.GetStringAsync(uri.ToString() + "?username=YOUR_API_USERNAME&password=YOUR_API_PASSWORD");
                var MisadexAccessToken = JsonConvert.DeserializeObject(results);
                Setting.accesstoken = MisadexAccessToken.ToString();
            }
            catch (Exception ms)
            {
                // On failure the previous Setting.accesstoken stays in place, and the login
                // request goes out with it.
                exceptionMessage = ms.Message;
            }


        }

        void LabForgetPassClick()
        {
            ForgetPasswrd.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    if (NetworkCheck.IsInternet())
                    {
                        if (_istapped) return;

                        _istapped = true;
                        // The push is not awaited, so the flag is cleared as soon as the push
                        // starts rather than when the page closes.
                        Navigation.PushModalAsync(new ForgetPassword());
                        _istapped = false;
                    }
                    else
                    {
                        DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                    }

                })
            });
        }




        /// <summary>
        /// Asks the platform service to close the app. Returning true tells Xamarin.Forms the press
        /// is handled, so no default back navigation runs.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            DependencyService.Get<IAndroidMethods>().CloseApp();

            return true;
        }




    }


}
