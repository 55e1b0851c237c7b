/*
 * Runs the family-card menu: three of its taps run a chain of server checks before opening or
 * refusing a service, and the other taps just navigate. The checks in CardCheck,
 * CardVisaFamilyTravel and the Model's Replacement report back by writing static fields on Login
 * (errCh, CardIsActive, CardCheck, error, NIDc). So each handler sets or clears the field it
 * reads, awaits the call, then inspects the field. The _istapped flag is shared by all three
 * checking handlers and stops a second alert from opening while one is already shown. The request,
 * replacement and issuance pages are built once with this page and reused on every push.
 */
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using BrabeTia.Model;
using Acr.UserDialogs;
using Plugin.Connectivity;
using BrabeTia.View.User;

namespace BrabeTia.View.CardFamily
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardFamily : ContentPage
    {       
        /// <summary>
        /// Built once when the page is constructed and given 3, the same value the handlers pass to
        /// the checks; every request tap pushes this one instance.
        /// </summary>
        readonly Request.Request Request = new Request.Request(3);
        readonly Replacement.Replacement Replacement = new Replacement.Replacement(3);


        public CardFamily()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shared by every alert branch in the three checking handlers: set while an alert is
        /// awaited and cleared once it closes. A handler that reaches an alert while the flag is
        /// set returns without showing one. It guards only the alerts, not the network checks that
        /// come before them.
        /// </summary>
        bool _istapped;
        /// <summary>
        /// Runs the checks in a fixed order and stops at the first failure. Each check reports
        /// through static fields on Login, not through return values, so every step must be awaited
        /// before its fields are read. When all checks pass, the issuance page opens.
        /// </summary>
        async void newFmailyCard_Tapped(object sender, EventArgs e)
        {

            // Without a connection none of the checks run, and only the no-connection alert in the
            // else branch is shown.
            if (NetworkCheck.IsInternet())
            {
                // Preset to 0, so if CheckServiceIFActive leaves errCh untouched the result counts
                // as a failure below. Only a value other than 0 and 2 lets the flow go on.
                Login.errCh = 0;
                // The second argument is 1 here, 2 in the recharge handler and 3 in the lost-card
                // handler; the other arguments match.
                await CardCheck.CheckServiceIFActive(3, 1, 2, Login.BranchID);
                if (Login.errCh == 0)
                {
                    if (_istapped)
                    { return; }
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    _istapped = false;
                    return; 
                }
                if (Login.errCh == 2)
                {
                    if (_istapped)
                    { return; }
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    _istapped = false;
                    return; 
                }
                if (Login.CardIsActive == false)
                {
                    if (_istapped)
                    { return; }
                    _istapped = true;
                    await DisplayAlert("", "الخدمة متوقفة حاليا", "موافق");
                    _istapped = false;
                    return; 
                }
                await CardCheck.CheckService(3);
                // Only the exact marker "1MG" stops the flow; any other value in Login.error
                // passes.
                if (Login.error == "1MG")
                {
                    if (_istapped)
                    { return; }
                    _istapped = true;
                    await DisplayAlert("", "هذه الخدمة متوقفة حاليا", "موافق");
                    // Resets the marker to the text "null", not a null reference, so a later tap
                    // does not stop on a stale "1MG".
                    Login.error = "null";
                    _istapped = false;
                    return;
                }
                // errCh is not preset before this call, so it still holds the value from
                // CheckServiceIFActive unless CardIssuanceCheck overwrites it.
                await CardCheck.CardIssuanceCheck("3");
                if (Login.errCh == 0)
                {
                    if (_istapped)
                    { return; }
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    // Set to -1 so that this attempt's failure code, 0 or 2, is not left in the
                    // shared field.
                    Login.errCh = -1;
                    _istapped = false;
                    return; 
                }
                if (Login.errCh == 2)
                {
                    if (_istapped)
                    { return; }
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    Login.errCh = -1;
                    _istapped = false;
                    return; 
                }
                // Login.CardCheck is a field, separate from the CardCheck class used for the
                // calls; a value of 0 refuses the service.
                if (Login.CardCheck == 0)
                {
                    if (_istapped)
                    { return; }
                    _istapped = true;
                    await DisplayAlert("", "الخدمة متوقفة حاليا", "موافق");
                    Login.errCh = -1;
                    _istapped = false;
                    return; 
                }
                // Any exception from pushing the page is swallowed, so a failed navigation leaves
                // the user on this page with no message.
                try
                {
                    await Navigation.PushModalAsync(CardIssuanceFamily);
                }
                catch { }
            }
            else
            {
                if (_istapped)
                { return; }
                _istapped = true;
                await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                _istapped = false;
                return;
            }
        }

        /// <summary>
        /// Created when this page is constructed, since field initializers run before the
        /// constructor body; every successful issuance tap pushes this same instance.
        /// </summary>
        CardIssuanceFamily CardIssuanceFamily = new CardIssuanceFamily();

        /// <summary>
        /// Same sequence as newFmailyCard_Tapped, using RechargeCardCheck for the last check. After
        /// all checks pass it still shows the service-stopped alert and never goes on, so every
        /// path ends in an alert.
        /// </summary>
        async void rechargeFamilyCard_Tapped(object sender, EventArgs e)
        {

            if (NetworkCheck.IsInternet())
            {
                Login.errCh = 0;
                await CardCheck.CheckServiceIFActive(3, 2, 2, Login.BranchID);
                if (Login.errCh == 0)
                {
                    if (_istapped)
                    { return; }
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    _istapped = false;
                    return; 
                }
                if (Login.errCh == 2)
                {
                    if (_istapped)
                    { return; }
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    _istapped = false;
                    return; 
                }
                if (Login.CardIsActive == false)
                {
                    if (_istapped)
                    { return; }
                    _istapped = true;
                    await DisplayAlert("", "الخدمة متوقفة حاليا", "موافق");
                    _istapped = false;
                    return; 
                }
                await CardCheck.CheckService(3);
                if (Login.error == "1MG")
                {
                    if (_istapped)
                    { return; }
                    _istapped = true;
                    await DisplayAlert("", "هذه الخدمة متوقفة حاليا", "موافق");
                    Login.error = "null";
                    _istapped = false;
                    return;
                }
                // This recharge check is the one step that differs from the issuance sequence.
                await CardCheck.RechargeCardCheck("3");
                if (Login.errCh == 0)
                {
                    if (_istapped)
                    { return; }
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    Login.errCh = -1;
                    _istapped = false;
                    return; 
                }
                if (Login.errCh == 2)
                {
                    if (_istapped)
                    { return; }
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    Login.errCh = -1;
                    _istapped = false;
                    return; 
                }
                if (Login.CardCheck == 0)
                {
                    if (_istapped)
                    { return; }
                    _istapped = true;
                    await DisplayAlert("", "الخدمة متوقفة حاليا", "موافق");
                    Login.errCh = -1;
                    _istapped = false;
                    return; 
                }
                if (_istapped)
                { return; }
                _istapped = true;
                await DisplayAlert("", "الخدمة متوقفة حاليا", "موافق");
                _istapped = false;
                return; 
                


            }
            else
            {
                if (_istapped)
                { return; }
                _istapped = true;
                await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                _istapped = false;
                return;
            }
        }

       


        /// <summary>
        /// Opens the request page with no network or service check, unlike the three other menu
        /// taps; push failures are swallowed.
        /// </summary>
        async void request_Tapped(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(Request);
            }
            catch { }
        }

        async void lostFamilyCard_Tapped(object sender, EventArgs e)
        {
            // Cleared to "0" first, so the "-4" and "-2T" markers tested below cannot be left over
            // from an earlier tap.
            Login.error = "0";
            if (NetworkCheck.IsInternet())
            {
                
                Login.errCh = 0;
                await CardCheck.CheckServiceIFActive(3, 3, 2, Login.BranchID);
                if (Login.errCh == 0)
                {
                    if (_istapped)
                    { return; }
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    _istapped = false;
                    return; 
                }
                if (Login.errCh == 2)
                {
                    if (_istapped)
                    { return; }
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    _istapped = false;
                    return; 
                }
                if (Login.CardIsActive == false)
                {
                    if (_istapped)
                    { return; }
                    _istapped = true;
                    await DisplayAlert("", "الخدمة متوقفة حاليا", "موافق");
                    _istapped = false;
                    return; 
                }
                await CardCheck.CheckService(3);
                if (Login.error == "1MG")
                {
                    if (_istapped)
                    { return; }
                    _istapped = true;
                    await DisplayAlert("", "هذه الخدمة متوقفة حاليا", "موافق");
                    Login.error = "null";
                    _istapped = false;
                    return;
                }
                // No issuance or recharge check runs in this handler, so these tests see whatever
                // errCh value the awaited calls above left.
                if (Login.errCh == 0)
                {
                    if (_istapped)
                    { return; }
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    Login.errCh = -1;
                    _istapped = false;
                    return; 
                }
                if (Login.errCh == 2)
                {
                    if (_istapped)
                    { return; }
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    Login.errCh = -1;
                    _istapped = false;
                    return; 
                }

                // Looks up the customer's existing card; the "-4" marker refuses the tap with the
                // no-previous-card alert.
                await CardVisaFamilyTravel.RechargeCardVisaCheck(Login.CustomerID, 3);
                if (Login.error == "-4")
                {
                    if (_istapped)
                    { return; }
                    _istapped = true;
                    await DisplayAlert("", "لا يمكنك طلب إصدار بطاقة بديلة لأنه ليس لديك بطاقة مسبقا !", "موافق");
                    Login.error = "null";
                    _istapped = false;
                    return;
                }

                // Fully qualified to reach the Model type, because inside this class the name
                // Replacement resolves to the page field of the same name.
                await BrabeTia.Model.Replacement.CheckHaveRequest(Login.CustomerID, 3);
                // "-2T" refuses the tap because a request is already pending or in progress.
                if (Login.error == "-2T")
                {
                    if (_istapped)
                    { return; }
                    _istapped = true;
                    await DisplayAlert("", "لديك طلب مسبقا قيد الإنتظار او تحت الإجراء !", "موافق");
                    Login.error = "null";
                    _istapped = false;
                    return;
                }
                // A null Login.NIDc blocks the replacement, on every tap.
                if (Login.NIDc == null)
                {
                    if (_istapped)
                    { return; }
                    _istapped = true;
                    await DisplayAlert("", "هذه الخدمة متوفرة لحاملي الجنسية الليبية فقط", "موافق");
                    _istapped = false;
                    return;
                }

                try
                {
                    // Pushes the Replacement page built with this page, and only after all checks
                    // above have passed.
                    await Navigation.PushModalAsync(Replacement);
                }
                catch { }
            }
            else
            {
                if (_istapped)
                { return; }
                _istapped = true;
                await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                _istapped = false;
                return;
            }
        }

       

        

        /// <summary>
        /// Pops the top modal page without awaiting the returned task.
        /// </summary>
        void backBotton_Clicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }
        [Obsolete]
        void homeBotton_Clicked(object sender, EventArgs e)
        {
            // Pushes a new Home page as a modal on top of this one instead of popping back, so
            // each tap adds another page to the modal stack.
            Navigation.PushModalAsync(new Master.Home());
        }
    }
}
