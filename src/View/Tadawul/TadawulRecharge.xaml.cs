/*
 * Backs a recharge form page. It prefills customer fields from static members on Login, then on a
 * button tap checks the phone, card number and amount entries, then connectivity, then two remote
 * checks that report through Login.error. Only when all of these pass does it build a
 * Tadawul_Recharge and push an Agreement popup with it. The _istapped flag is shared by every
 * alert and the popup.
 */
using System;
using System.Xml.Serialization;
using BrabeTia.View.User;
using BrabeTia.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Acr.UserDialogs;

namespace BrabeTia.View.Tadawul
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TadawulRecharge : ContentPage
    {

        /// <summary>
        /// Set to true while an alert or the popup is awaited, and cleared afterwards. Any branch
        /// that finds it already true returns at once, so taps made during that await do nothing.
        /// </summary>
        private bool _istapped = false;
        public TadawulRecharge()
        {
            // Must run before the assignments below, because the named entries exist only once the
            // XAML is loaded.
            InitializeComponent();

            // Prefill comes from static Login members; the phone entry set here is the one checked
            // for length on tap.
            DOb.Text = Login.DObc;
            PhoneNumber.Text = Login.Phonec;
            NID.Text = Login.NIDc;
            POB.Text = Login.POBc;
            PassportNum.Text = Login.PassportNumc;
            Address.Text = Login.addressc;
        }
        [Obsolete]
        async void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                // A null phone text throws here and ends in the catch's generic alert. Exactly 10
                // characters are required, so 9 digits alerts and stops.
                if (PhoneNumber.Text.Length != 10)
                {
                    if (_istapped) return; _istapped = true;
                    await DisplayAlert("", "رقم الموبايل يجب ان يتكون من 10 ارقام", "موافق");
                    _istapped = false;
                    return;
                }
                if (PAN_No.Text == null || PAN_No.Text == "")
                {
                    if (_istapped) return; _istapped = true;
                    await DisplayAlert("", "يرجى ادخال رقم البطاقة", "موافق");
                    _istapped = false;
                    return;
                }
                // Only the character count is checked: any 16 characters pass this step.
                if (PAN_No.Text.Length != 16)
                {
                    if (_istapped) return; _istapped = true;
                    await DisplayAlert("", "يرجى ادخال رقم البطاقة كامل", "موافق");
                    _istapped = false;
                    return;
                }
                if (Amount.Text == null || Amount.Text == "")
                {
                    if (_istapped) return; _istapped = true;
                    await DisplayAlert("", "يرجى ادخال القيمة", "موافق");
                    _istapped = false;
                    return;
                }
                // int.Parse throws on text such as "150.5" or "abc", which lands in the catch. The
                // accepted range is 100 to 10000 inclusive: 99 is rejected, while 100 and 10000
                // pass.
                if (int.Parse(Amount.Text) < 100)
                {
                    if (_istapped) return; _istapped = true;
                    await DisplayAlert("", "يجب ان تكون القيمه اكبر من 100 وألا تتجاوز القيمة 10000 دينار", "موافق");
                    _istapped = false;
                    return;
                }
                if (int.Parse(Amount.Text) > 10000)
                {
                    if (_istapped) return; _istapped = true;
                    await DisplayAlert("", "يجب ان تكون القيمه اكبر من 100 وألا تتجاوز القيمة 10000 دينار", "موافق");
                    _istapped = false;
                    return;
                }
                if (NetworkCheck.IsInternet())
                {
                    // Both remote checks report through the static Login.error, which is read
                    // right after each await. After an alert it is set back to the string "null"
                    // so a later tap does not see the old code.
                    await CardCheck.CheckService(9);
                    if (Login.error == "1MG")
                    {
                        if (_istapped) return; _istapped = true;
                        await DisplayAlert("", "هذه الخدمة متوقفة حاليا", "موافق");
                        Login.error = "null";
                        _istapped = false;
                        return;
                    }  
                    await BrabeTia.Model.Tadawul.TadawulCheckIfHadCard(Login.CustomerID);
                    if (Login.error == "-3")
                    {
                        if (_istapped) return; _istapped = true;
                        await DisplayAlert("", "يرجى طلب إصدار البطاقة أولاً", "موافق");
                        Login.error = "null";
                        _istapped = false;
                        return;
                    }
                    
                    // The amount that passed the int checks is parsed again as a decimal, and
                    // TadawulIssuanceID is read from a static on the Tadawul view class.
                    var rechargeinfo = new Tadawul_Recharge()
                    {
                        TadawulIssuanceID = BrabeTia.View.Tadawul.Tadawul.TadawulIssuanceID,
                        CustomerID = Login.CustomerID,
                        BranchID = Login.BranchID,
                        PAN_No = PAN_No.Text,
                        amount = decimal.Parse(Amount.Text),
                    };
                    if (_istapped) return; _istapped = true;
                    // The flag stays set until the push completes, which blocks a second popup
                    // from a double tap.
                    await Navigation.PushPopupAsync(new Agreement(rechargeinfo, " "), true);
                    _istapped = false;
                }
                else
                {
                    if (_istapped) return; _istapped = true;
                    await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                    _istapped = false;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the parsing, the checks or the calls above ends here with a
                // single generic alert.
                if (_istapped) return; _istapped = true;
                await DisplayAlert("", "حدث خطأ يرجى التأكد من ادخال الحقول", "موافق");
                _istapped = false;
            }

        }
    }
}
