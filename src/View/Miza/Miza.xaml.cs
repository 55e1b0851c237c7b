/*
 * Gates two actions, subscribing and topping up, behind a chain of awaited server checks, and
 * opens a third page directly. Each tap handler first tests connectivity, then runs the shared
 * CardCheck service checks, then a Model.Miza check. It reads each result from Login's static
 * fields rather than from return values. A failed step shows an alert and stops, and only a full
 * pass pushes the matching modal page; the _istappedMiza flag, shared by both handlers, keeps it
 * to one alert at a time.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrabeTia.View.Master;
using BrabeTia.View.Request;
using BrabeTia.Model;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using BrabeTia.View.User;

namespace BrabeTia.View.Miza
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Miza : ContentPage
    {
        /// <summary>
        /// Static, so these values are shared by every Miza instance and any code that reads them,
        /// not held per page.
        /// </summary>
        public static int MizaSubscribeID;
        public static string PhoneNumber;
        /// <summary>
        /// The target pages are built once with this page, and the same instances are pushed on
        /// every successful tap, so any state they keep carries over between openings.
        /// </summary>
        MizaTopUp MizaTopUp = new MizaTopUp();
        MizaNewSubscribe MizaNewSubscribe = new MizaNewSubscribe();
        /// <summary>
        /// Constructed with 10, the same value both handlers pass to CheckService.
        /// </summary>
        Request.Request Request = new Request.Request(10);
        /// <summary>
        /// Set true before an alert is awaited and false after it closes; a tap that reaches any
        /// alert branch while it is true returns without doing anything.
        /// </summary>
        bool _istappedMiza;
        public Miza()
        {
            InitializeComponent();
        }
        async void MizaNewSubscribe_Tapped(object sender, EventArgs e)
        {
            if (NetworkCheck.IsInternet())
            {
                // The checks report through Login's static fields (error, errCh, CardIsActive),
                // not return values. Each field must be read right after its awaited call, before
                // the next check overwrites it.
                await CardCheck.CheckService(10);
                // After the service-stopped alert, error is reset to the string "null" so a later
                // tap does not read this stale code.
                if (Login.error == "1MG")
                {
                    if (_istappedMiza)
                        return;
                    _istappedMiza = true;
                    await DisplayAlert("", "هذه الخدمة متوقفة حاليا", "موافق");
                    Login.error = "null";
                    _istappedMiza = false;
                    return;
                }

                // Differs from the top-up handler's call only in the second argument, 1 here and 2
                // there.
                await CardCheck.CheckServiceIFActive(10, 1, 2, Login.BranchID);
                // errCh 0 and 2 show the same generic error. Any other value goes on to the
                // CardIsActive test.
                if (Login.errCh == 0)
                {
                    if (_istappedMiza)
                        return;
                    _istappedMiza = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    _istappedMiza = false;
                    return;
                }
                if (Login.errCh == 2)
                {
                    if (_istappedMiza)
                        return;
                    _istappedMiza = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    _istappedMiza = false;
                    return;
                }
                // Reached only when errCh is neither 0 nor 2; the errCh branches above leave errCh
                // as it is after their alert.
                if (!Login.CardIsActive)
                {
                    if (_istappedMiza)
                        return;
                    _istappedMiza = true;
                    await DisplayAlert("", "الخدمة متوقفة حاليا", "موافق");
                    _istappedMiza = false;
                    return;
                }

                // On M-2 the already-subscribed alert shows, on M-3 the pending-request alert, and
                // on OK the subscribe page opens; any other value falls through and the tap ends
                // with no message.
                await Model.Miza.MizaCheck(Login.CustomerID);
                if (Login.error == "M-2")
                {
                    if (_istappedMiza)
                        return;
                    _istappedMiza = true;
                    await DisplayAlert("", "لقد قمت بالإشتراك في محفظة ميزا مسبقا", "موافق");
                    Login.error = "null";
                    _istappedMiza = false;
                    return;
                }
                if (Login.error == "M-3")
                {
                    if (_istappedMiza)
                        return;
                    _istappedMiza = true;
                    await DisplayAlert("", "يوجد لديك طلب الاشتراك ميزا مسبقاً أرجو الإنتظار حتى يتم النظر فيه", "موافق");
                    Login.error = "null";
                    _istappedMiza = false;
                    return;
                }
                if (Login.error == "OK")
                {
                    try
                    {
                        // Any exception from pushing the page is caught and ignored, so the user
                        // stays on this page with no message.
                        await Navigation.PushModalAsync(MizaNewSubscribe);
                    }
                    catch { }
                }
            }
            else
            {
                // The offline alert also honours the flag, so repeated taps without a connection
                // show it only once at a time.
                if (_istappedMiza)
                    return;
                _istappedMiza = true;
                await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                _istappedMiza = false;
            }
        }
        /// <summary>
        /// Same sequence as the subscribe handler, but the last part has two steps: the wallet
        /// check must leave error at OK, then the top-up check must leave it at OK1 before
        /// MizaTopUp is pushed.
        /// </summary>
        async void MizaTopUp_Tapped(object sender, EventArgs e)
        {
            if (NetworkCheck.IsInternet())
            {
                await CardCheck.CheckService(10);
                if (Login.error == "1MG")
                {
                    if (_istappedMiza)
                        return;
                    _istappedMiza = true;
                    await DisplayAlert("", "هذه الخدمة متوقفة حاليا", "موافق");
                    Login.error = "null";
                    _istappedMiza = false;
                    return;
                }

                await CardCheck.CheckServiceIFActive(10, 2, 2, Login.BranchID);
                if (Login.errCh == 0)
                {
                    if (_istappedMiza)
                        return;
                    _istappedMiza = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    _istappedMiza = false;
                    return;
                }
                if (Login.errCh == 2)
                {
                    if (_istappedMiza)
                        return;
                    _istappedMiza = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    _istappedMiza = false;
                    return;
                }
                if (!Login.CardIsActive)
                {
                    if (_istappedMiza)
                        return;
                    _istappedMiza = true;
                    await DisplayAlert("", "الخدمة متوقفة حاليا", "موافق");
                    _istappedMiza = false;
                    return;
                }

                await Model.Miza.MizaCheckIfHadWallet(Login.CustomerID);
                // On M-3T the alert asks the user to subscribe to the wallet before requesting a
                // top-up, and the tap ends.
                if (Login.error == "M-3T")
                {
                    if (_istappedMiza)
                        return;
                    _istappedMiza = true;
                    await DisplayAlert("", "يرجى طلب إشتراك في محفظة ميزا قبل طلب الشحن", "موافق");
                    Login.error = "null";
                    _istappedMiza = false;
                    return;
                }

                if (Login.error == "OK")
                {
                    // Runs only after the wallet check left error at OK, and it overwrites error,
                    // so the next tests see only this call's result.
                    await Model.Miza.MizaTopUp_Check(Login.CustomerID);
                    // M-2T shows the pending-request alert; a value other than M-2T or OK1 ends
                    // the tap with no message.
                    if (Login.error == "M-2T")
                    {
                        if (_istappedMiza)
                            return;
                        _istappedMiza = true;
                        await DisplayAlert("", "لديك طلب مسبقا قيد الإنتظار", "موافق");
                        Login.error = "null";
                        _istappedMiza = false;
                        return;
                    }

                    if (Login.error == "OK1")
                    {
                        try
                        {
                            await Navigation.PushModalAsync(MizaTopUp);
                        }
                        catch { }
                    }
                }
            }
            else
            {
                if (_istappedMiza)
                    return;
                _istappedMiza = true;
                await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                _istappedMiza = false;
            }
        }
        /// <summary>
        /// Unlike the other two handlers, this one runs no connectivity or service checks and does
        /// not await the push, so it returns as soon as navigation starts.
        /// </summary>
        private void MizaRequest_Tapped(object sender, EventArgs e)
        {
            try
            {
                Navigation.PushModalAsync(Request);
            }
            catch { }
        }
    }
}
