/*
 * Fills the form from the logged-in user's stored details. On a button tap it checks the phone
 * length, internet access, whether service 9 is available and whether this customer already has a
 * request, then opens an agreement popup for a new request. The service calls report their status
 * through User.Login.error, which the handler reads and resets to "null" after showing a message.
 * A shared _istapped flag stops repeated taps from stacking alerts or popups while one is awaited.
 */
using System;
using BrabeTia.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using Acr.UserDialogs;

namespace BrabeTia.View.Tadawul
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Tadawul_Insert : ContentPage
    {
        /// <summary>
        /// User.Login must already hold the user's values when this page is built, because the
        /// fields copy them here.
        /// </summary>
        public Tadawul_Insert()
        {
            InitializeComponent();
            DOb.Text = User.Login.DObc;
            PhoneNumber.Text = User.Login.Phonec;
            NID.Text = User.Login.NIDc;
            POB.Text = User.Login.POBc;
            PassportNum.Text = User.Login.PassportNumc;
            Address.Text = User.Login.addressc;
        }
        /// <summary>
        /// Set to true before each awaited alert or popup and cleared afterwards, so a tap that
        /// arrives in between returns without doing anything.
        /// </summary>
        bool _istapped = false;
        [Obsolete]
        private async void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                // If PhoneNumber.Text is null, reading Length throws, and the catch shows the
                // generic error alert.
                if (PhoneNumber.Text.Length != 10)
                {
                    if (_istapped)
                    {
                        return;
                    }
                    else
                    {
                        _istapped = true;
                        await DisplayAlert("", "رقم الموبايل يجب ان يتكون من 10 ارقام", "موافق");
                        _istapped = false;
                        return;
                    }
                }
                if (NetworkCheck.IsInternet())
                {
                    // The result is read from User.Login.error rather than from a return value,
                    // and "1MG" means the service is unavailable.
                    await CardCheck.CheckService(9);
                    if (User.Login.error == "1MG")
                    {
                        if (_istapped)
                        {
                            return;
                        }
                        else
                        {
                            _istapped = true;
                            await DisplayAlert("", "هذه الخدمة متوقفة حاليا", "موافق");
                            // Resetting the code stops it from blocking the next tap after the
                            // alert is closed.
                            User.Login.error = "null";
                            _istapped = false;
                            return;
                        }

                    }
                    await Model.Tadawul.TadawulCheck(User.Login.CustomerID);
                    // "-2T" means the customer already has a request; any other value goes on to a
                    // new request.
                    if (User.Login.error == "-2T")
                    {
                        if (_istapped)
                        {
                            return;
                        }
                        else
                        {
                            _istapped = true;
                            await DisplayAlert("", "لقد قمت بطلب بطاقة مسبقا", "موافق");
                            User.Login.error = "null";
                            _istapped = false;
                            return;
                        }
                    }
                    else
                    {
                        // Only the branch and customer IDs are filled in, and the popup receives
                        // this object along with a single-space string.
                        var request = new Model.Tadawul_New() { BranchID = User.Login.BranchID, CustomerID = User.Login.CustomerID };
                        if (_istapped)
                        {
                            return;
                        }
                        else
                        {
                            _istapped = true;
                            // The flag is cleared only when the PushAsync task completes.
                            await PopupNavigation.PushAsync(new User.Agreement(request, " "));
                            _istapped = false;
                            return;
                        }

                    }
                }
                else
                {
                    if (_istapped)
                    {
                        return;
                    }
                    else
                    {
                        _istapped = true;
                        await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                        _istapped = false;
                        return;
                    }

                }

            }
            catch (Exception ex)
            {
                // Exceptions from the checks or from navigation land here, and while the flag is
                // set they are dropped with no alert.
                if (_istapped)
                {
                    return;
                }
                else
                {
                    _istapped = true;
                    await DisplayAlert("", "حدث خطأ يرجى التأكد من ادخال الحقول", "موافق");
                    _istapped = false;
                    return;
                }

            }
        }
    }
}
