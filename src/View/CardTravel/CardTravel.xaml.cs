/*
 * Menu page for travel-card services. Each checked tap handler runs a chain of tests and, if all
 * pass, pushes that service's page modally. The tests are static Model calls that report back by
 * writing static fields on View.User.Login (errCh, CardIsActive, error, OK). The handlers reset
 * those fields before a call and read them after it, so the call-then-read order matters. A single
 * _istapped flag is shared by the three checked handlers. The request and card-management taps
 * skip every test, and the back and home buttons pop or push modal pages.
 */
using System;
using BrabeTia.Model;
using BrabeTia.View.Replacement;
using BrabeTia.View.CardManagement;
using BrabeTia.View.Request;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia.View.CardTravel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardTravel : ContentPage
    {
        /// <summary>
        /// True while an alert from one of the checked handlers is waiting to be dismissed. During
        /// that time, any tap that would show another alert returns at once, which also skips the
        /// rest of that handler's steps.
        /// </summary>
        bool _istapped;

        /// <summary>
        /// These target pages are built once, together with this page, and the same instance is
        /// pushed on every tap, so any state they keep carries over between visits.
        /// </summary>
        CardIssuanceTravel CardIssuanceTravel = new CardIssuanceTravel();
        RechargeCardTravel RechargeCardTravel = new RechargeCardTravel();
        Replacement.Replacement Replacement = new Replacement.Replacement(1);
        Request.Request Request = new Request.Request(1);
        CardManagement.CardManagement CardManagement = new CardManagement.CardManagement(1);
        public CardTravel()
        {
            InitializeComponent();
        }

        private async void NewVisaCard_Tapped(object sender, EventArgs e)
        {
            // With no connection, the handler only shows the no-internet alert and stops; no Model
            // check is called.
            if (Model.NetworkCheck.IsInternet())
            {
                // errCh is reset to 0 first. If the check leaves it untouched, the handler treats
                // it as a failure below instead of reading a value left by an earlier tap.
                View.User.Login.errCh = 0;
                // A null NIDc blocks the service with the nationality-only alert before any server
                // check is made.
                if (View.User.Login.NIDc == null)
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "هذه الخدمة متوفرة لحاملي الجنسية الليبية فقط", "موافق");
                    _istapped = false;
                    return;
                }

                // Only the second argument differs between the three checked forms here (1, 2 and
                // 3). The result comes back through Login.errCh and Login.CardIsActive, not a
                // return value.
                await CardCheck.CheckServiceIFActive(1, 1, 2, View.User.Login.BranchID);

                // errCh 0 (still the reset value) and errCh 2 both end in the same operation-error
                // alert. Any other value falls through to the CardIsActive test, where false shows
                // the service-stopped alert.
                if (View.User.Login.errCh == 0)
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    _istapped = false;
                    return;
                }
                else if (View.User.Login.errCh == 2)
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    _istapped = false;
                    return;
                }
                else if (View.User.Login.CardIsActive == false)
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
                return;
            }


            // Reached only when errCh is neither 0 nor 2 and CardIsActive is true. The outcome is
            // read from Login.error and Login.OK.
            await CardVisaFamilyTravel.CardVisaCheck(View.User.Login.CustomerID, 1);
            // Per its alert, "-2T" means a request is already pending or in progress.
            if (View.User.Login.error == "-2T")
            {
                if (_istapped)
                    return;
                _istapped = true;
                await DisplayAlert("", "لديك طلب مسبقا قيد الإنتظار او تحت الإجراء", "موافق");
                // error is set to the string "null", not to null. That way a later comparison
                // against "-2T" does not match this old code unless a check writes it again.
                View.User.Login.error = "null";
                _istapped = false;
                return;
            }

            else if (View.User.Login.OK == "OK")
            {
                try
                {
                    // Reached only when error is not "-2T" and OK equals "OK"; in every other case
                    // the handler ends without showing anything. Any exception from the push is
                    // caught and dropped.
                    await Navigation.PushModalAsync(CardIssuanceTravel, true);
                }
                catch
                {

                }

            }
        }

        /// <summary>
        /// Uses the same connection, nationality and service-status gate as the new-card handler,
        /// then two more Model checks before the recharge page opens.
        /// </summary>
        private async void rechargeVisaCard_Tapped(object sender, EventArgs e)
        {
            if (Model.NetworkCheck.IsInternet())
            {
                View.User.Login.errCh = 0;
                if (View.User.Login.NIDc == null)
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "هذه الخدمة متوفرة لحاملي الجنسية الليبية فقط", "موافق");
                    _istapped = false;
                    return;
                }


                await CardCheck.CheckServiceIFActive(1, 2, 2, View.User.Login.BranchID);
                if (View.User.Login.errCh == 0)
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    // Unlike the new-card handler, both failure branches here set errCh to -1
                    // after the alert.
                    View.User.Login.errCh = -1;
                    _istapped = false;
                    return;
                }
                else if (View.User.Login.errCh == 2)
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    View.User.Login.errCh = -1;
                    _istapped = false;
                    return;
                }
                else if (View.User.Login.CardIsActive == false)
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

                return;
            }
            // Both "-4T" (no card held yet) and "-3TT" (yearly recharge limit reached) are read
            // after this check. They are tested before the pending-request check, so the user sees
            // these reasons first.
            await CardVisaFamilyTravel.RechargeVisaCheck(View.User.Login.CustomerID, 1);
            if (View.User.Login.error == "-4T")
            {
                if (_istapped)
                    return;
                _istapped = true;
                await DisplayAlert("", "لا يمكنك طلب شحن بطاقة لأنه ليس لديك بطاقة مسبقا !", "موافق");
                View.User.Login.error = "null";
                _istapped = false;
                return;
            }
            else if (View.User.Login.error == "-3TT")
            {
                if (_istapped)
                    return;
                _istapped = true;
                await DisplayAlert("", "لقد قمت بإستنفاذ الحد الأقصى لشحن البطاقة خلال هذه السنة ", "موافق");
                View.User.Login.error = "null";
                _istapped = false;
                return;
            }
            // Runs only once both recharge codes are ruled out. Its outcome is read from
            // Login.error ("-2T" for a pending request) and Login.OK, and the page opens only when
            // OK is "OK".
            await CardVisaFamilyTravel.TravelCheckIfRequest(View.User.Login.CustomerID);
            if (View.User.Login.error == "-2T")
            {
                if (_istapped)
                    return;
                _istapped = true;
                await DisplayAlert("", "لديك طلب مسبقا قيد الإنتظار او تحت الإجراء", "موافق");
                View.User.Login.error = "null";
                _istapped = false;
                return;
            }
            else if (View.User.Login.OK == "OK")
            {
                try
                {
                    await Navigation.PushModalAsync(RechargeCardTravel, true);
                }
                catch
                {

                }

            }
        }

        /// <summary>
        /// The replacement flow orders its tests differently from the other two: the nationality
        /// test comes last, after the service, card-held and existing-request checks.
        /// </summary>
        private async void VisalostCard_Tapped(object sender, EventArgs e)
        {
            // error is cleared to "0" at the start, so a code left by an earlier handler cannot
            // match the tests below.
            View.User.Login.error = "0";
            if (Model.NetworkCheck.IsInternet())
            {
                View.User.Login.errCh = 0;
                await CardCheck.CheckServiceIFActive(1, 3, 2, View.User.Login.BranchID);
                if (View.User.Login.errCh == 0)
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    View.User.Login.errCh = -1;
                    _istapped = false;
                    return;
                }
                else if (View.User.Login.errCh == 2)
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    View.User.Login.errCh = -1;
                    _istapped = false;
                    return;
                }
                else if (View.User.Login.CardIsActive == false)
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

                return;
            }
            // The recharge check is reused here only for its "-4T" result, meaning no card is
            // held; no other value of Login.error is tested after it.
            await CardVisaFamilyTravel.RechargeVisaCheck(View.User.Login.CustomerID, 1);
            if (View.User.Login.error == "-4T")
            {
                if (_istapped)
                    return;
                _istapped = true;
                await DisplayAlert("", "لا يمكنك طلب إصدار بطاقة بديلة لأنه ليس لديك بطاقة مسبقا !", "موافق");
                View.User.Login.error = "null";
                _istapped = false;
                return;
            }
            // Per its alert, "-2T" after this check means a replacement card was already
            // requested.
            await Model.Replacement.CheckHaveRequest(View.User.Login.CustomerID, 1);
            if (View.User.Login.error == "-2T")
            {
                if (_istapped)
                    return;
                _istapped = true;
                await DisplayAlert("", "لقد قمت بطلب بطاقة مسبقا !", "موافق");
                View.User.Login.error = "null";
                _istapped = false;
                return;
            }
            else if (View.User.Login.NIDc == null)
            {
                // Because the nationality test sits here, a user without NIDc still goes through
                // all three server checks before being turned away.
                if (_istapped)
                    return;
                _istapped = true;
                await DisplayAlert("", "هذه الخدمة متوفرة لحاملي الجنسية الليبية فقط", "موافق");
                _istapped = false;
                return;
            }

            else
            {
                try
                {
                    // The replacement page opens whenever none of the earlier tests stopped the
                    // handler. Unlike the other two flows, Login.OK is not consulted.
                    await Navigation.PushModalAsync(Replacement, true);
                }
                catch
                {

                }


            }

        }

        /// <summary>
        /// Opens the request page with no connection, service or nationality checks, and without
        /// the _istapped guard. Exceptions from the push are dropped.
        /// </summary>
        private async void requestCard_Tapped(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(Request, true);

            }
            catch
            {

            }
        }

        /// <summary>
        /// Works like the request tap but for the card-management page: no checks are made and push
        /// exceptions are dropped.
        /// </summary>
        private async void CardManagement_Tapped(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(CardManagement, true);

            }
            catch
            {

            }
        }


        void backBotton_Clicked(object sender, EventArgs e)
        {
            // The returned task is not awaited, so the handler returns before the pop completes.
            Navigation.PopModalAsync();
        }

        /// <summary>
        /// Unlike the field-held targets, a new Home page is built on each tap and pushed on top of
        /// the current modal stack.
        /// </summary>
        [Obsolete]
        async void homeBotton_Clicked(object sender, EventArgs e)
        {
              await Navigation.PushModalAsync(new Master.Home(),true);
        }
    }
}
