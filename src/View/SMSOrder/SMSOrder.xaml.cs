/*
 * Code-behind for the SMS subscription page, which fills the customer's NID, phone and passport
 * fields from static values on Login. The button handler runs server checks through CardCheck and
 * Model.SMSOrder, reading each result from static Login fields rather than from return values. It
 * stops with an alert at the first failing check, then builds the target phone, requests a
 * verification code and opens the SMSVerification popup. The checkbox and radio handlers control
 * the optional second number and its operator prefix, which the button handler reads through
 * OperatorID.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrabeTia.Model;
using Newtonsoft.Json;
using BrabeTia.View.User;

namespace BrabeTia.View.SMSOrder
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SMSOrder : ContentPage
    {
        /// <summary>
        /// Static, so a value here is shared by every instance of the page.
        /// </summary>
        public static string VER_NUM;
        public static string OtherPhones; 
        public static string phone;
        /// <summary>
        /// Stays null until one of the radio handlers fires, and the button handler then falls back
        /// to "091".
        /// </summary>
        string OperatorID;
        /// <summary>
        /// Set while an alert or popup is being awaited, so a tap that reaches a guard meanwhile
        /// returns silently instead of stacking dialogs.
        /// </summary>
        bool _istapped;


        public SMSOrder ()
		{
            InitializeComponent();
            NID.Text = Login.NIDc;
            Phone.Text = Login.Phonec;
            PassportNum.Text = Login.PassportNumc;
        }

        [Obsolete]
        async void Button_Clicked(object sender, EventArgs e)
        {
                if (NetworkCheck.IsInternet())
                {
                    // The result of CheckService(11) arrives in Login.error, and the value "1MG"
                    // stops the flow.
                    await CardCheck.CheckService(11);
                    if (Login.error == "1MG")
                    {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "هذه الخدمة متوقفة حاليا", "موافق");
                        // Resets the shared flag to the text "null" so the next tap does not see
                        // this stale "1MG".
                        Login.error = "null";
                    _istapped = false;
                    
                    return;
                }

                    // Its outcome lands in Login.errCh and Login.CardIsActive. An errCh of 0 or 2
                    // and an inactive card each end the handler with an alert.
                    await CardCheck.CheckServiceIFActive(11, 1, 2, Login.BranchID);
                    if (Login.errCh == 0)
                    {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    
                    _istapped = false;
                    return;
                    }
                    if (Login.errCh == 2)
                    {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
    
                    _istapped = false;
                    return;
                    }

                    if (Login.CardIsActive == false)
                    {
                    if (_istapped)
                        return;

                    _istapped = true;
                    await DisplayAlert("", "الخدمة متوقفة حاليا", "موافق");
                    _istapped = false;
                    return;
                }

                    // Two separate lookups report a result of "OK_02" through Login.OK, and either
                    // one ends the flow.
                    await Model.SMSOrder.SMSOrderCheckIFThere(Login.CustomerID);
                    if (Login.OK == "OK_02")
                    {
                    if (_istapped)
                        return;

                    _istapped = true;
                    await DisplayAlert("", "لقد قمت مسبقا بالإشتراك بخدمة SMS", "موافق");
                        Login.OK = "null";
                    _istapped = false;
                    return;
                    }


                    await Model.SMSOrder.SMSOrderOnlyOne(Login.CustomerID);
                    if (Login.OK == "OK_02")
                    {
                    if (_istapped)
                        return;

                    _istapped = true;
                    await DisplayAlert("", "لقد قمت مسبقا بالإشتراك بخدمة SMS", "موافق");
                        Login.OK = "null";
                    _istapped = false;
                    return;
                    }

            if (OperatorID == null)
                {
                    OperatorID = "091";
                }
                // For example, operator "092" with "1234567" typed gives "0921234567". Empty or
                // null text uses the primary Phone field instead.
                if (OtherPhone.Text != "" && OtherPhone.Text != null)
                {
                    phone = OperatorID + OtherPhone.Text;
                }
                else
                {
                    phone = Phone.Text;
                }

                Login.OK = ""; // a failed SMS call leaves it unset, so no popup opens on an old code
                await Model.SMSOrder.SendSMSVerification(phone);

                // Strips double quotes, so a quoted value such as "\"4821\"" becomes 4821. The ?.
                // operator leaves a null VER_NUM null.
                VER_NUM = VER_NUM?.Replace("\"", "");

                if (Login.OK == "OK")

                {
                    if (_istapped)
                        return;

                    _istapped = true;
                    // The popup receives the same phone string the code was sent to.
                    await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(new SMSVerification(phone), true);
                    _istapped = false;
                }
                
            }
            else
            {
                // Runs when NetworkCheck reports no connection, so no server call is made.
                if (_istapped)
                    return;
                _istapped = true;
                await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                
                _istapped = false;
            }
        }



        
        private void CB_OtherPhone_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (CB_OtherPhone.IsChecked == true)
            {
                OtherPhone.IsEnabled = true;
                RB_OtherPhone091.IsEnabled = true;
                RB_OtherPhone092.IsEnabled = true;
                RB_OtherPhone094.IsEnabled = true;
                OtherPhone.BorderColor = Color.FromHex("#267bcb");
                OtherPhone.BackgroundColor = Color.FromHex("#FFFFFFFF");
                F_OtherPhone.BorderColor = Color.FromHex("#267bcb");
            }

            // Unchecking clears OtherPhone.Text, so the button handler falls back to the primary
            // phone. It also greys out the other-number controls.
            if (CB_OtherPhone.IsChecked == false)
            {
                OtherPhone.IsEnabled = false;
                OtherPhone.Text = "";
                RB_OtherPhone091.IsEnabled = false;
                RB_OtherPhone092.IsEnabled = false;
                RB_OtherPhone094.IsEnabled = false;
                OtherPhone.BorderColor = Color.FromHex("#c7c7c7");
                OtherPhone.BackgroundColor = Color.FromHex("#F0F0F0");
                F_OtherPhone.BorderColor = Color.FromHex("#c7c7c7");
            }
            
        }

        /// <summary>
        /// Each radio handler overwrites OperatorID with its prefix, and the value is only read
        /// when the button is tapped.
        /// </summary>
        private void RB_OtherPhone091_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            OperatorID = "091";
        }

        private void RB_OtherPhone092_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            OperatorID = "092";
        }

        private void RB_OtherPhone094_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            OperatorID = "094";
        }
    }
   
}
