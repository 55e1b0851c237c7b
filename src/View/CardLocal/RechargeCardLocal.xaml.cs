/*
 * Handles a recharge form for a local card. On a button tap it checks the amount and last-digits
 * fields and the network connection, then hands a Localrecharge request to an Agreement popup. A
 * single _istapped flag guards every alert and popup branch, so repeated taps while one is open
 * are ignored. Back pops this modal page, and home pushes a new Home page modally.
 */
using System;
using Rg.Plugins.Popup.Services;
using BrabeTia.View.User;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia.View.CardLocal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RechargeCardLocal : ContentPage
    {
        /// <summary>
        /// Static, so its value is shared by all instances and is read only when the request is
        /// built; nothing in this class assigns it, so it stays 0 unless set elsewhere.
        /// </summary>
        public static int CardIssuanceID;
        /// <summary>
        /// True while an alert or the popup push is awaited; each branch returns early when it is
        /// set, so a second tap does nothing until the first dialog finishes.
        /// </summary>
        private bool _istapped;
        public RechargeCardLocal()
        {
            InitializeComponent();

        }




        [Obsolete]
        async void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The checks run in order, and only the first failing one shows an alert.
                if (Amount.Text == null || Amount.Text.Length == 0)
                {
                    if (_istapped)
                    {
                        return;
                    }
                    _istapped = true;
                    await DisplayAlert("", "يرجى ادخال القيمة", "موافق");
                    _istapped = false;
                }
                else if ((int.Parse(Amount.Text) <= 0 || int.Parse(Amount.Text) > 2000))
                {
                    // Reached when the amount parses but lies outside 1 to 2000; for example, "0"
                    // or "2500" lands here, while "2000" passes.
                    if (_istapped)
                    {
                        return;
                    }
                    _istapped = true;
                    await DisplayAlert("", "قيمة الشحن يجب الا تتعد 2000 دينار", "موافق");
                    _istapped = false;
                }
                else if (cardNo.Text == null || cardNo.Text.Length == 0)
                {
                    if (_istapped)
                    {
                        return;
                    }
                    _istapped = true;
                    await DisplayAlert("", "يرجى ادخال أخر أربعة أرقام", "موافق");
                    _istapped = false;
                }
                else
                {
                    if (Model.NetworkCheck.IsInternet())
                    {

                        // Amount is parsed again here; the earlier check guarantees it lies in 1
                        // to 2000.
                        var data = new Model.Localrecharge()
                        {
                            CustomerID = Login.CustomerID,
                            CardIssuanceID = CardIssuanceID,
                            amount = int.Parse(Amount.Text),
                            cardNo = cardNo.Text,
                            BranchID = Login.BranchID
                        };

                        if (_istapped)
                        {
                            return;
                        }
                        _istapped = true;
                        // The request is handed to the popup rather than sent from this page; the
                        // flag clears once the push completes.
                        await PopupNavigation.PushAsync(new Agreement(data));
                        _istapped = false;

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

            }
            catch (Exception w)
            {
                // Amount text that is not numeric or is too large, such as "12a" or "99999999999",
                // makes int.Parse throw and ends here with a generic field-check alert.
                if (_istapped)
                {
                    return;
                }
                _istapped = true;
                await DisplayAlert("", " يرجى التأكد من ادخال الحقول", "موافق");
                _istapped = false;
            }

        }

        private void backBotton_Clicked(object sender, EventArgs e)
        {
            // The call is not awaited, so the handler returns before the pop completes.
            Navigation.PopModalAsync();
        }

        [Obsolete]
        private void homeBotton_Clicked(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new Master.Home());
        }

    }
}
