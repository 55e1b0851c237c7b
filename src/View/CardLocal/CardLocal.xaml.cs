/*
 * Handles the taps on a card menu page. Each card action first checks the network connection, then
 * runs one or more Model checks that report their results through static fields on View.User.Login
 * (errCh, CardIsActive, error and OK). The matching page is pushed only when none of those fields
 * signals a problem. The target pages are built once as fields, each given the argument 2, and the
 * same instances are pushed on every tap. A single _istapped flag is shared by all handlers so
 * that only one alert shows at a time.
 */
using System;
using BrabeTia.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia.View.CardLocal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardLocal : ContentPage
    {
        public CardLocal()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Set while an alert is awaited and cleared after it closes. The Model calls run before
        /// this flag is tested, so a second tap still makes its network requests and then returns
        /// silently if an alert from another tap is still open.
        /// </summary>
        private bool _istapped = false;
        /// <summary>
        /// Created together with this page and reused on every successful issuance tap, so the same
        /// page instance, with whatever state it holds, is shown each time.
        /// </summary>
        CardIssuanceLocal CardIssuanceLocal = new CardIssuanceLocal();
        /// <summary>
        /// Issuance flow: network check, then service status, then CardIssuanceCheck. The issuance
        /// page opens only when error is neither "-2G" nor "error" and OK equals "OK". If none of
        /// these conditions match, the tap ends without any alert or navigation.
        /// </summary>
        private async void newLocalCard_Tapped(object sender, EventArgs e)
        {
            if (NetworkCheck.IsInternet())
            {
                //تفقد الخدمات
                View.User.Login.errCh = 0;
                // errCh is reset to 0 just above, so a check that leaves it at 0 counts as a
                // failure, as does 2. Only other values go on to the CardIsActive test. The second
                // argument is 1 here, 2 for recharge and 3 for replacement; the other arguments
                // are the same in each handler.
                await Model.CardCheck.CheckServiceIFActive(2, 1,2,View.User.Login.BranchID);
                if (View.User.Login.errCh == 0)
                {
                    if (_istapped) { return; }
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    // After the alert, errCh is set to -1. Neither failure branch tests for -1, so
                    // that value is not treated as a failure.
                    View.User.Login.errCh = -1;
                    _istapped = false;
                    return;
                }
                else if (View.User.Login.errCh == 2)
                {
                    if (_istapped) { return; }
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    View.User.Login.errCh = -1;
                    _istapped = false;
                    return;
                }
                else if (View.User.Login.CardIsActive == false)
                {
                    if (_istapped) { return; }
                    _istapped = true;
                    await DisplayAlert("", "الخدمة متوقفة حاليا", "موافق");
                    _istapped = false;
                    return;
                }
            }
            else
            {
                if (_istapped) { return; }
                _istapped = true;
                await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                _istapped = false;
                return;
            }

            // Reached only when errCh is neither 0 nor 2 and CardIsActive is true. Every other
            // path has already returned above.
            await Model.CardLocal.CardIssuanceCheck(View.User.Login.CustomerID, 2);
            if (View.User.Login.error == "-2G")
            {
                if (_istapped) { return; }
                _istapped = true;
                await DisplayAlert("", "لقد قمت مسبقا بالإشتراك في هذه الخدمة" , "موافق");
                // error is set to the text "null", which is not a null reference. None of the
                // codes this page compares against equals "null".
                View.User.Login.error = "null";
                _istapped = false;
            }
            else if (View.User.Login.error == "error")
            {
                if (_istapped) { return; }
                _istapped = true;
                await DisplayAlert("", "خطاء في العملية" , "موافق");
                View.User.Login.error = "null";
                _istapped = false;
            }
            else if (View.User.Login.OK == "OK")
            {
                try
                {
                    // Any exception thrown by the push is swallowed, and the tap ends quietly.
                    await Navigation.PushModalAsync(CardIssuanceLocal);
                }
                catch { }
            }
        }

        RechargeCardLocal RechargeCardLocal = new RechargeCardLocal();
        /// <summary>
        /// Recharge flow: after the service checks, two Model checks run in order.
        /// RechargeCardCheck rejects the tap with "-2T". CardIssuanceBYCustomerID then rejects it
        /// with "-3" (the issue-first alert) or "-4" (an issuance request is still pending). Only
        /// when neither sets a handled code and OK is "OK" does the recharge page open.
        /// </summary>
        private async void rechargeLocalCard_Tapped(object sender, EventArgs e)
        {
            if (NetworkCheck.IsInternet())
            {
                //تفقد الخدمات
                View.User.Login.errCh = 0;
                await Model.CardCheck.CheckServiceIFActive(2, 2,2, View.User.Login.BranchID);
                if (View.User.Login.errCh == 0)
                {
                    if (_istapped) { return; }
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    View.User.Login.errCh = -1;
                    _istapped = false;
                    return;
                }
                else if (View.User.Login.errCh == 2)
                {
                    if (_istapped) { return; }
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    View.User.Login.errCh = -1;
                    _istapped = false;
                    return;
                }
                else if (View.User.Login.CardIsActive == false)
                {
                    if (_istapped) { return; }
                    _istapped = true;
                    await DisplayAlert("", "الخدمة متوقفة حاليا", "موافق");
                    _istapped = false;
                    return;
                }
            }
            else
            {
                if (_istapped) { return; }
                _istapped = true;
                await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                _istapped = false;
                return;
            }
            await Model.CardLocal.RechargeCardCheck(View.User.Login.CustomerID, 2);
            if (View.User.Login.error == "-2T")
            {
                if (_istapped) { return; }
                _istapped = true;
                await DisplayAlert("", "لديك طلب مسبقا قيد الإنتظار او تحت الإجراء", "موافق");
                // error is reset to "0" here and to "null" elsewhere. Neither value matches any
                // code tested in this file.
                View.User.Login.error = "0";
                _istapped = false;
                return;
            }
            // Runs only when the recharge check did not return "-2T". Its result overwrites or
            // keeps error, which the branches below then read.
            await Model.CardLocal.CardIssuanceBYCustomerID(View.User.Login.CustomerID, 2);
            if (View.User.Login.error == "-3")
            {
                if (_istapped) { return; }
                _istapped = true;
                await DisplayAlert("", "يرجى طلب إصدار البطاقة أولاً", "موافق");
                View.User.Login.error = "null";
                _istapped = false;
            }
            else if (View.User.Login.error == "-4")
            {
                if (_istapped) { return; }
                _istapped = true;
                await DisplayAlert("", "لديك طلب إصدار مسبقا قيد الإنتظار او تحت الإجراء " , "موافق");
                View.User.Login.error = "null";
                _istapped = false;
            }
            else if (View.User.Login.error == "error")
            {
                if (_istapped) { return; }
                _istapped = true;
                await DisplayAlert("", "خطاء في العملية" , "موافق");
                View.User.Login.error = "null";
                _istapped = false;
            }
            else if (View.User.Login.OK == "OK")
            {
                try
                {
                    await Navigation.PushModalAsync(RechargeCardLocal);
                }
                catch { }
            }
        }
        /// <summary>
        /// Built once with the argument 2, the same value the other handlers pass to the Model
        /// checks. It is pushed without any network or service check.
        /// </summary>
        private View.Request.Request Request = new View.Request.Request(2);

        private async void Request_Tapped(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(Request);
            }
            catch { }
        }
        private Replacement.Replacement Replacement = new Replacement.Replacement(2);
        /// <summary>
        /// Replacement flow: everything runs inside the network branch. After the service checks,
        /// two more Model calls must pass. CheckIfYouHaveItCheck fails with "-4" when there is no
        /// existing card. CheckHaveRequest fails with "-2T" when a request is already pending. In
        /// this handler, errCh is left as the check set it after a failed service check.
        /// </summary>
        private async void lostLocalCard_Tapped(object sender, EventArgs e)
        {
            // Clears any code left by an earlier flow, such as "-4" from recharge. If the Model
            // calls below leave error unchanged, this reset keeps a stale code from tripping the
            // "-4" or "-2T" tests.
            View.User.Login.error = "0";
            if (NetworkCheck.IsInternet())
            {
                // تفقد الخدمات
                View.User.Login.errCh = 0;
                await Model.CardCheck.CheckServiceIFActive(2, 3,2, View.User.Login.BranchID);
                if (View.User.Login.errCh == 0)
                {
                    if (_istapped) { return; }
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    _istapped = false;
                    return;
                }
                else if (View.User.Login.errCh == 2)
                {
                    if (_istapped) { return; }
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    _istapped = false;
                    return;
                }
                else if (View.User.Login.CardIsActive == false)
                {
                    if (_istapped) { return; }
                    _istapped = true;
                    await DisplayAlert("", "الخدمة متوقفة حاليا", "موافق");
                    _istapped = false;
                    return;
                }
                // تفقد ما اذا كان لديك في بطاقة محلي من الاساس
                await Model.Replacement.CheckIfYouHaveItCheck(View.User.Login.CustomerID, 2);
                // A "-4" here means the customer has no card to replace. The pending-request check
                // is then skipped.
                if (View.User.Login.error == "-4")
                {
                    if (_istapped) { return; }
                    _istapped = true;
                    await DisplayAlert("", "لا يمكنك طلب إصدار بطاقة بديلة لأنه ليس لديك بطاقة مسبقا !", "موافق");
                    View.User.Login.error = "null";
                    _istapped = false;
                    return;
                }
                // تفقد ما اذا كان لديك طلب مسبقا
                await Model.Replacement.CheckHaveRequest(View.User.Login.CustomerID, 2);
                if (View.User.Login.error == "-2T")
                {
                    if (_istapped) { return; }
                    _istapped = true;
                    await DisplayAlert("", "لديك طلب مسبقا قيد الإنتظار او تحت الإجراء", "موافق");
                    View.User.Login.error = "null";
                    _istapped = false;
                    return;
                }
                try
                {
                    // The page is opened only after all four checks pass. Any exception from the
                    // push is ignored.
                    await Navigation.PushModalAsync(Replacement);
                }
                catch { }
            }
            else
            {
                if (_istapped) { return; }
                _istapped = true;
                await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                _istapped = false;
            }

        }

        /// <summary>
        /// Like Request, this page is built once with the argument 2 and opened directly without
        /// any check.
        /// </summary>
        private CardManagement.CardManagement CardManagement = new CardManagement.CardManagement(2);
        private async void CardManagement_Tapped(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(CardManagement);
            }
            catch { }
        }
        private void backBotton_Clicked(object sender, EventArgs e)
        {
            // The pop is not awaited. The handler returns before the page is removed, and any
            // exception from the pop is not observed here.
            Navigation.PopModalAsync();
        }
        [Obsolete]
        private async void homeBotton_Clicked(object sender, EventArgs e)
        {
            // A new Home page is created on every tap and pushed on top of the current modal
            // stack. This page stays underneath it rather than being removed.
            await Navigation.PushModalAsync(new BrabeTia.View.Master.Home());
        }
    }
}
