/*
 * Popup page that confirms a card request with a verification code. The entered code must equal
 * CardManagement.VER_NUM before the accept button is enabled and before anything is sent. On
 * accept, it checks connectivity, posts a JSON card request built from static values on Login and
 * CardManagement, and reads the result through Login.OK and Login.error. A success replaces the
 * app's main page and closes the popup; every failure shows an alert and leaves the popup open.
 * The _istapped flag is shared by every alert path.
 */
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

using BrabeTia.Model;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia.View.CardManagement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SMSVerification : PopupPage
    {
        
        bool _istapped; //this variable is used to not allow taped more than one time 

       

        /// <summary>
        /// Builds the page and shows the phone number stored on Login, so the user can see where
        /// the code was sent.
        /// </summary>
        public SMSVerification()
        {
            InitializeComponent();
           
            Phone.Text = BrabeTia.View.User.Login.Phonec;
        }
        [Obsolete]
        async void Agreement_Clicked(object sender, EventArgs e)
        {
            if (NetworkCheck.IsInternet())
            {
                // Repeats the check from secretNumber_TextChanged, so a tap cannot submit a code
                // that does not match.
                if (CardManagement.VER_NUM != secretNumber.Text)
                {
                    // While an alert is being awaited, _istapped is true, so further taps return
                    // here instead of stacking more alerts.
                    if (_istapped)
                    {
                        return;
                    }
                    _istapped = true;
                   await    DisplayAlert("", "رقم تأكيد الهوية غير صحيح", "موافق");
                    _istapped = false;
                    return;

                }
                var uri = new Uri(Setting.Url+ "/CardManagementInsert");//This url is for sending the card request to the server
                View.User.Login.OK = "";//still "OK" from the SMS step; only a saved request sets it again
                try
                {
                    // A new client is created on each tap, and its BaseAddress is the full
                    // endpoint, so the post below goes straight to that URI.
                    var client = new System.Net.Http.HttpClient
                    {

                        DefaultRequestHeaders =
                                  {
                                      Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken)
                                  },
                        BaseAddress = uri
                    };


                    // The request body is built only from static state set on earlier pages;
                    // nothing is read from this page's inputs.
                    var json = Newtonsoft.Json.JsonConvert.SerializeObject(new CardsManagementInfo

                    {
                        ID = View.User.Login.CustomerID,
                        BranchID = View.User.Login.BranchID,
                        CardTypeID=CardManagement.CardTypeID,

                        ServiceKind =CardManagement.ServiceKindID,
                        ReasonID = CardManagement.ReasonID


                    });
                    StringContent contentj = new StringContent(json, Encoding.UTF8, "application/json");


                    System.Net.Http.HttpResponseMessage resj = await client.PostAsync(client.BaseAddress, contentj);
                   
                    // A non-success status sets neither flag, so OK stays empty and the failure
                    // alert below is shown.
                    if (resj.IsSuccessStatusCode)
                    {
                        if (await resj.Content.ReadAsStringAsync() == "1")//the server returns 1 when the request was saved
                        {
                            View.User.Login.OK = "OK";
                        }
                        else
                        {
                            View.User.Login.error = "error";//this variable is used to check if the connection to server done correctly or it fail to conntct
                        }

                    }


                }
                catch (Exception q)
                {

                    // Any exception from building, sending or reading the request lands here, and
                    // OK stays empty.
                    View.User.Login.error = "error";
                }

              
                // Only an exact "OK" means success; a reply other than "1", a non-success status
                // and an exception all take the else branch.
                if (View.User.Login.OK == "OK")
                {
                    if (_istapped)
                    {
                        return;
                    }
                    _istapped = true;
                   await  DisplayAlert("", "تم إرسال  الطلب بنجاح", "موافق");
                  
                     // The main page is replaced before the popup is popped, so the user lands on
                     // the master-detail page.
                     Application.Current.MainPage = new View.Master.MasterDetailPage1();
                    _istapped = false;
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true); // to hide this popup page
                }
                else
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
        async void NoAgreement_Clicked(object sender, EventArgs e)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);// to hide this popup page

        }

        /// <summary>
        /// Runs on every keystroke and enables the accept button only while the text exactly equals
        /// the expected code.
        /// </summary>
        private void secretNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (secretNumber.Text == CardManagement.VER_NUM)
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
