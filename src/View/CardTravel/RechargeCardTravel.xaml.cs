/*
 * Validates a travel-card recharge amount and the card's last digits, checks connectivity and a
 * 10000 cap on the combined recharge total, then builds a Model.TravelRe request and passes it
 * with agreement text to a popup. The static RechargeAmount is read only after RechargeVisaCheck
 * is awaited, and the issuance ID is read from RechargeCardLocal only after
 * CardIssuanceBYCustomerID is awaited, so that order matters. The _istapped flag stops a second
 * tap from stacking alerts or popups while one is awaited.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;

namespace BrabeTia.View.CardTravel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RechargeCardTravel : ContentPage
    {
        /// <summary>
        /// Added to the entered amount and compared against the 10000 cap; it is public static and
        /// shared across the app.
        /// </summary>
        public static decimal RechargeAmount;
        /// <summary>
        /// Set while an alert or popup is awaited; a tap arriving meanwhile returns at once.
        /// </summary>
        bool _istapped = false;
        public RechargeCardTravel()
        {
            InitializeComponent();

        }
        [Obsolete]
        private async void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(Amount.Text))
                {
                    if (_istapped) return; _istapped = true; await DisplayAlert("", "يرجى ادخال القيمة", "موافق"); _istapped = false; return;
                }
                if (string.IsNullOrEmpty(cardNo.Text))
                {
                    if (_istapped) return; _istapped = true; await DisplayAlert("", "يرجى ادخال أخر أربعة أرقام", "موافق"); _istapped = false; return;
                }
                if(Model.NetworkCheck.IsInternet())
                {
                    await Model.CardVisaFamilyTravel.RechargeVisaCheck(View.User.Login.CustomerID, 1);
                    // With RechargeAmount 9500 and an entry of 600, the sum 10100 exceeds 10000
                    // and the alert shows 500. A non-numeric entry makes int.Parse throw, which
                    // falls to the catch block.
                    if ((RechargeAmount + int.Parse(Amount.Text)) > 10000)
                    {
                        if (_istapped) return; _istapped = true; await DisplayAlert("", " لا يمكنك شحن البطاقة بقيمة تتعدى " + (10000 - RechargeAmount).ToString(), "موافق"); _istapped = false; return;
                    }
                    await Model.CardLocal.CardIssuanceBYCustomerID(View.User.Login.CustomerID, 1);
                    var TravelRe = new Model.TravelRe
                    {
                        CustomerID = View.User.Login.CustomerID,
                        CardIssuanceID= View.CardLocal.RechargeCardLocal.CardIssuanceID,
                        CardTypeID=1,
                        amount = int.Parse(Amount.Text),
                        cardNo= cardNo.Text,
                        BranchID= View.User.Login.BranchID,
                        Phone=View.User.Login.Phonec,

                    };
                    string textAgree = "يجب قراءة والموافقة على الأتفاقية تعتبر هذه الأتفاقية عقد قانوني بينك وبين المصرف" + Environment.NewLine + "يجب أن يكون حسابك  بالدينار الليبي مفعل ورصيدك كافي لخصم عمولة الشحن 20 دينار ." + Environment.NewLine+"لايتم الموافقة في حالة وجود تكرار المعاملة مع بنك آخر .";
                    // The popup receives the request and agreement text; the flag resets once the
                    // push completes.
                    if (_istapped) return; _istapped = true; await PopupNavigation.PushAsync(new View.User.Agreement(TravelRe,textAgree));
                    _istapped = false;

                }
                else
                {
                    if (_istapped) return; _istapped = true; await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                    _istapped = false;
                }
            }
            catch (Exception ex)
            {
                // Any failure above, including parsing or a failed network call, ends here with
                // one generic alert.
                if (_istapped) return; _istapped = true; await DisplayAlert("", "حدث خطأ يرجى التأكد من ادخال الحقول", "موافق"); _istapped = false;
            }
        }

        private void backBotton_Clicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        [Obsolete]
        private void homeBotton_Clicked(object sender, EventArgs e)
        {
            // Opens Home as a new modal page rather than popping back.
            Navigation.PushModalAsync(new View.Master.Home());
        }
    }
}
