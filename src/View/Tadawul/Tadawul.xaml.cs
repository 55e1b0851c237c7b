/*
 * Code-behind for a Xamarin.Forms page whose tap handlers open card-service pages as modals, some
 * of them only after a chain of awaited server checks. The checks return nothing directly; each
 * handler reads its outcome from static fields on User.Login (error, OK, errCh, CardIsActive)
 * after the await, so the order of calls and the reset of those fields before them matter. A
 * failed check shows one alert and ends the handler. The shared _istapped flag keeps a second
 * alert from stacking while one is open.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using BrabeTia.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia.View.Tadawul
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Tadawul : ContentPage
    {
        public static int TadawulIssuanceID;
        /// <summary>
        /// True while an alert is awaiting dismissal; any handler that reaches an alert path while
        /// it is set returns without showing anything.
        /// </summary>
        bool _istapped;
        /// <summary>
        /// The target pages are built once with this page and reused on every tap, so a page keeps
        /// its state between pushes.
        /// </summary>
        Tadawul_Insert Tadawul_Insert = new Tadawul_Insert();
        TadawulRecharge TadawulRecharge = new TadawulRecharge();
        Replacement.Replacement Replacement = new Replacement.Replacement(9);
        Request.Request Request = new Request.Request(9);
        CardManagement.CardManagement CardManagement = new CardManagement.CardManagement(9);

        public Tadawul()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Flow: network check, CheckService, CheckServiceIFActive with operation 1, then
        /// TadawulCheck; the insert page opens only when OK ends up as "OK".
        /// </summary>
        private async void TadawulNew_Tapped(object sender, EventArgs e)
        {
            // Reset the shared result fields first so a value left by an earlier call cannot
            // decide this run.
            User.Login.error = "0";
            User.Login.OK = "0";
            if (NetworkCheck.IsInternet())
            {
                await CardCheck.CheckService(9);
                // "1MG" is the error code CheckService leaves in User.Login.error for this path;
                // it is set to "null" after the alert so later reads do not see it again.
                if (User.Login.error == "1MG")
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "هذه الخدمة متوقفة حاليا", "موافق");
                    User.Login.error = "null";
                    _istapped = false;
                    return;
                }

                // The second argument differs per handler (1 new, 2 recharge, 3 lost); the result
                // comes back in errCh and CardIsActive.
                await CardCheck.CheckServiceIFActive(9, 1, 2, User.Login.BranchID);
                if (User.Login.errCh == 0)
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    _istapped = false;
                    return;
                }
                // errCh 2 takes the same alert path as errCh 0; only other values continue.
                if (User.Login.errCh == 2)
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    _istapped = false;
                    return;
                }
                if (!User.Login.CardIsActive)
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "الخدمة متوقفة حاليا", "موافق");
                    _istapped = false;
                    return;
                }
                // Leaves "-2T" in error to block the request; otherwise the navigation below
                // depends on OK.
                await Model.Tadawul.TadawulCheck(User.Login.CustomerID);
                if (User.Login.error == "-2T")
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "لقد قمت بطلب بطاقة مسبقا", "موافق");
                    User.Login.error = "null";
                    _istapped = false;
                    return;
                }
                // If OK is neither "OK" nor an error code above, the handler ends silently with no
                // page pushed.
                if (User.Login.OK == "OK")
                {
                    try
                    {
                        // Exceptions from PushModalAsync are discarded because an exception
                        // escaping an async void handler would be raised on the UI thread.
                        await Navigation.PushModalAsync(Tadawul_Insert);
                    }
                    catch
                    {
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
        /// Same gate sequence as a new request but with operation 2, plus a card-exists check
        /// before the pending-request check; proceeds only when OK becomes "OK1".
        /// </summary>
        private async void TadawulRecharge_Tapped(object sender, EventArgs e)
        {
            User.Login.error = "0";
            User.Login.OK = "0";
            if (NetworkCheck.IsInternet())
            {
               await CardCheck.CheckService(9);
                if (User.Login.error == "1MG")
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "هذه الخدمة متوقفة حاليا", "موافق");
                    User.Login.error = "null";
                    _istapped = false;
                    return;
                }


                await CardCheck.CheckServiceIFActive(9, 2, 2, User.Login.BranchID);
                if (User.Login.errCh == 0)
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    _istapped = false;
                    return;
                }
                if (User.Login.errCh == 2)
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    _istapped = false;
                    return;
                }
                if (!User.Login.CardIsActive)
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "الخدمة متوقفة حاليا", "موافق");
                    _istapped = false;
                    return;
                }
                // "-3" here means no issued card is recorded, so recharge is refused before the
                // pending-request check runs.
                await Model.Tadawul.TadawulCheckIfHadCard(User.Login.CustomerID);
                if(User.Login.error == "-3")
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "يرجى طلب إصدار البطاقة أولاً", "موافق");
                    User.Login.error = "null";
                    _istapped = false;
                    return;
                }
                // Must run after TadawulCheckIfHadCard because both report through
                // User.Login.error, and this call's "-2T" must not be confused with the earlier
                // "-3".
                await Model.Tadawul.TadawulRecharge_Check(User.Login.CustomerID);
                if (User.Login.error == "-2T")
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "لديك طلب مسبقا قيد الإنتظار او تحت الإجراء ", "موافق");
                    User.Login.error = "null";
                    _istapped = false;
                    return;
                }
                if (User.Login.OK == "OK1")
                {
                    try
                    {
                        await Navigation.PushModalAsync(TadawulRecharge);
                    }
                    catch
                    {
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
        /// Unlike the other two gated handlers, this one skips CheckService and does not reset OK;
        /// the request checks sit after the if/else, so every failing branch must return
        /// explicitly.
        /// </summary>
        private async void TadawulLost_Tapped(object sender, EventArgs e)
        {
            User.Login.error = "0";
            if (NetworkCheck.IsInternet())
            {
                // Preset to 0 so that if CheckServiceIFActive does not write errCh, the handler
                // takes the error path instead of reusing a stale value.
                User.Login.errCh = 0;


                await CardCheck.CheckServiceIFActive(9, 3, 2, User.Login.BranchID);
                if (User.Login.errCh == 0)
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    // Moved to -1 after the alert so neither failure branch matches the value on a
                    // later read.
                    User.Login.errCh = -1;
                    _istapped = false;
                    return;
                }
                if (User.Login.errCh == 2)
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية ", "موافق");
                    User.Login.errCh = -1;
                    _istapped = false;
                    return;
                }
                if (!User.Login.CardIsActive)
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "الخدمة متوقفة حاليا", "موافق");
                    _istapped = false;
                    return;
                }
            }
            else
            {
                if (_istapped)
                    return;
                _istapped = true;
                await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                _istapped = false;
                // This return is needed because the code after the if/else would otherwise run the
                // request checks while offline.
                return;
            }
            // The 9 is passed as in the page constructors; "-2T" from this call blocks the
            // replacement page.
            await BrabeTia.Model.Replacement.CheckHaveRequest(User.Login.CustomerID, 9);
            if (User.Login.error == "-2T")
            {
                if (_istapped)
                    return;
                _istapped = true;
                await DisplayAlert("", "لديك طلب مسبقا قيد الإنتظار او تحت الإجراء", "موافق");
                User.Login.error = "null";
                _istapped = false;
                return;
            }
            // "-4" means the customer has no existing card to replace; only past both checks is
            // the Replacement page pushed.
            await BrabeTia.Model.Replacement.CheckIfYouHaveItCheck(User.Login.CustomerID, 9);
            if (User.Login.error == "-4")
            {
                if (_istapped)
                    return;
                _istapped = true;
                await DisplayAlert("", "لا يمكنك طلب إصدار بطاقة بديلة لأنه ليس لديك بطاقة مسبقا !", "موافق");
                User.Login.error = "null";
                _istapped = false;
                return;
            }
            try { await Navigation.PushModalAsync(Replacement); } catch { }
        }
        /// <summary>
        /// Opens the Request page directly, with no network or service checks.
        /// </summary>
        private async void TadawulRequest_Tapped(object sender, EventArgs e)
        {
            try { await Navigation.PushModalAsync(Request); } catch { }
        }
        /// <summary>
        /// Opens the CardManagement page directly, with no network or service checks.
        /// </summary>
        private async void CardManagement_Tapped(object sender, EventArgs e)
        {
            try { await Navigation.PushModalAsync(CardManagement); } catch { }
        }
    }
}
