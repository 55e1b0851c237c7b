/*
 * Lets the user start a new MoneyGram entry or open a request page. A tap on the new-entry control
 * runs a chain of checks: connectivity, service status and then a per-customer check. Each check
 * reports its result through static fields on Login instead of a return value. The new-entry page
 * opens modally only when every check passes. Each failure shows one alert.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrabeTia.Model;
using BrabeTia.View.User;
using BrabeTia.View.Request;
using BrabeTia.View.MoneyGram;
using Rg.Plugins.Popup.Extensions;

namespace BrabeTia.View.MoneyGram
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoneyGram : ContentPage
    {
        /// <summary>
        /// Set while an alert is awaited, so a tap during that time returns instead of stacking a
        /// second alert. It is cleared once the alert closes.
        /// </summary>
        private bool _istapped;

        /// <summary>
        /// Built once with the page; each successful tap pushes this same instance again.
        /// </summary>
        MoneyGramNew MoneyGramNew = new MoneyGramNew();
        /// <summary>
        /// Built with 8, the same number passed to the service checks below.
        /// </summary>
        Request.Request Request = new Request.Request(8);
        public MoneyGram()
        {
            InitializeComponent();
        }

        async void MoneyGramNew_Tapped(object sender, EventArgs e)
        {
            if (NetworkCheck.IsInternet())
            {
                // CheckService writes its outcome to Login.error, and "1MG" selects the
                // stopped-service alert.
                await CardCheck.CheckService(8);
                if (Login.error == "1MG")
                {
                    if (_istapped)
                        return;
                    _istapped = true;                                                                     
                    await DisplayAlert("", "هذه الخدمة متوقفة حاليا", "موافق");
                    // Clears the static error so the next tap does not see this result again.
                    Login.error = "null";
                    _istapped = false;
                }
                else
                {
                    // The result comes back in Login.errCh and Login.CardIsActive. An errCh of 0
                    // or 2 gives the same error alert, and any other value moves on to the
                    // card-active test.
                    await CardCheck.CheckServiceIFActive(8, 1, 2, Login.BranchID);
                    if (Login.errCh == 0)
                    {
                        if (_istapped)
                            return;
                        _istapped = true;
                        await DisplayAlert("", "خطاء في العملية", "موافق");
                        _istapped = false;

                    }
                    else if (Login.errCh == 2)
                    {
                        if (_istapped)
                            return;
                        _istapped = true;
                        await DisplayAlert("", "خطاء في العملية", "موافق");
                        _istapped = false;

                    }
                    else if (!Login.CardIsActive)
                    {
                        if (_istapped)
                            return;
                        _istapped = true;
                        await DisplayAlert("", "الخدمة متوقفة حاليا", "موافق");
                        _istapped = false;

                    }
                    else
                    {
                        // Login.error "-2MG" means a pending request exists. Otherwise the page
                        // opens only when Login.OK is "OK", and any other result does nothing.
                        await BrabeTia.Model.MoneyGram.MoneyGramCheck(Login.CustomerID);
                        if (Login.error == "-2MG")
                        {
                            if (_istapped)
                                return;
                            _istapped = true;                            
                            await DisplayAlert("", "يوجد لديك طلب قيد الإنتظار", "موافق");
                            Login.error = "null";
                            _istapped = false;
                        }
                        else if (Login.OK == "OK")
                        {                            
                            // Navigation errors are swallowed, leaving the user on this page with
                            // no message.
                            try
                            {                              
                                await Navigation.PushModalAsync(MoneyGramNew);
                            }
                            catch { }
                        }
                    }
                }
            }
            else
            {
                if (_istapped)
                    return;
                _istapped = true;
              
                await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                _istapped = false;
            }
        }


        /// <summary>
        /// Opens the request page without any connectivity or service checks.
        /// </summary>
        async void MoneyGramRequest_Tapped(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(Request);
            }
            catch
            { }
        }

    }
}
