/*
 * A form page that prefills customer details from the shared User.Login state and, on submit,
 * validates the amount and phone, checks connectivity, then runs a service check and a
 * prior-subscription check in that order. Each failed step shows one alert and stops. Only when
 * all pass is a MizaSubscribe built from the form and login and handed to an Agreement popup. The
 * two remote checks report back through the shared User.Login.error string, and the _istapped flag
 * keeps a single alert or popup open at a time.
 */
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia.View.Miza
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MizaNewSubscribe : ContentPage
    {
        /// <summary>
        /// Set while an alert or popup is being awaited; a tap that reaches a guard meanwhile
        /// returns silently, and the flag is cleared once the await finishes.
        /// </summary>
        bool _istapped;
        /// <summary>
        /// Prefills five fields from the stored login; City and Amount start empty for the user to
        /// fill.
        /// </summary>
        public MizaNewSubscribe()
        {
            InitializeComponent();
            EnName.Text = User.Login.EnNamec;
            PhoneNumber.Text = User.Login.Phonec;
            NID.Text = User.Login.NIDc;
            EMAIL.Text = User.Login.Emailc;
            Address.Text = User.Login.addressc;
        }

        /// <summary>
        /// Fires for both checking and unchecking; only the checking restores the stored phone,
        /// so selecting the other button leaves the phone to its own handler.
        /// </summary>
        private void RadioNCustomer_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (!e.Value) return;
            PhoneNumber.Text = User.Login.Phonec;
            PhoneNumber.IsReadOnly = true;
        }

        /// <summary>
        /// Unchecking is ignored; checking clears the phone and makes it editable, so the user must
        /// type a new number.
        /// </summary>
        private void RadioNOther_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (!e.Value) return;
            PhoneNumber.Text = "";
            PhoneNumber.IsReadOnly = false;
        }

        [Obsolete]
        private async void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The empty check comes first so that int.Parse below never sees null or empty
                // text.
                if (Amount.Text == null || Amount.Text.Length == 0)
                {
                    if (_istapped) return; _istapped = true;

                    await DisplayAlert("", "يرجى ادخال قيمة الشحن", "موافق");
                    _istapped = false;
                    return;
                }
                // Exactly 10 characters are required, but digits are not checked here; a null
                // phone text throws and ends in the catch alert.
                if (PhoneNumber.Text.Length != 10)
                {
                    if (_istapped) return; _istapped = true;

                    await DisplayAlert("", "رقم الموبايل يجب ان يتكون من 10 ارقام", "موافق");
                    _istapped = false;
                    return;
                }
                // Amount must lie in 50..5000 inclusive: "49" and "5001" are rejected, "50" and
                // "5000" pass, and text such as "abc" makes int.Parse throw, which is reported by
                // the catch block.
                if (int.Parse(Amount.Text) < 50)
                {
                    if (_istapped) return; _istapped = true;

                    await DisplayAlert("", "يجب ان تكون القيمه اكبر من 50 وألا تتجاوز القيمة 5000 دينار", "موافق");
                    _istapped = false;
                    return;
                }
                if (int.Parse(Amount.Text) > 5000)
                {
                    if (_istapped) return; _istapped = true;

                    await DisplayAlert("", "يجب ان تكون القيمه اكبر من 50 وألا تتجاوز القيمة 5000 دينار", "موافق");
                    _istapped = false;
                    return;
                }
                else
                {
                    if (Model.NetworkCheck.IsInternet())
                    {
                        // Results are read only through User.Login.error, so each comparison must
                        // come after its await.
                        await Model.CardCheck.CheckService(10);
                        if (View.User.Login.error == "1MG")
                        { if (_istapped) return; _istapped = true;

                            await DisplayAlert("", "هذه الخدمة متوقفة حاليا", "موافق");
                            View.User.Login.error = "null";
                            _istapped = false;
                            return;
                        }
                        // Codes other than "M-3" and "M-2" fall through to building the
                        // subscription and are not reset here.
                        await Model.Miza.MizaCheck(User.Login.CustomerID); 
                        if (View.User.Login.error == "M-3")
                        { if (_istapped) return; _istapped = true;

                            await DisplayAlert("", "يوجد لديك طلب الاشتراك ميزا مسبقاً أرجو الإنتظار حتى يتم النظر فيه ", "موافق");
                            View.User.Login.error = "null";
                            _istapped = false;
                            return;
                        }
                        if (View.User.Login.error == "M-2")
                        { if (_istapped) return; _istapped = true;

                            await DisplayAlert("", "لقد قمت بالإشتراك في محفظة ميزا مسبقا", "موافق");
                            View.User.Login.error = "null";
                            _istapped = false;
                            return;
                        }
                        else
                        {
                            // Name and IDs come from the login and the rest from the form; Amount
                            // is parsed again from the already validated text.
                            BrabeTia.Model.MizaSubscribe subscription = new BrabeTia.Model.MizaSubscribe()
                            {
                                BranchID = User.Login.BranchID,
                                CustomerID = User.Login.CustomerID,
                                Name = User.Login.CustomerName,

                                EnName = EnName.Text,
                                NID = NID.Text,
                                EMAIL = EMAIL.Text,

                                PhoneNumber = PhoneNumber.Text,
                                City = City.Text,
                                Address = Address.Text,
                                Amount = int.Parse(Amount.Text),
                            
                                CreatedBy = 0
                            };

                            if (_istapped) return; _istapped = true;

                            // The flag stays set until the push completes, so repeated taps
                            // meanwhile do not open a second agreement.
                            await PopupNavigation.PushAsync(new View.User.Agreement(subscription, " "));
                            _istapped = false;
                        }
                    }
                    else
                    {
                        if (_istapped) return; _istapped = true;

                        await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                        _istapped = false;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception above, including parse failures and errors thrown by the awaited
                // checks, ends here with one generic alert.
                if (_istapped) return; _istapped = true;

                await DisplayAlert("", "حدث خطأ يرجى التأكد من ادخال الحقول", "موافق");
                _istapped = false;
            }
        }

    }
}
