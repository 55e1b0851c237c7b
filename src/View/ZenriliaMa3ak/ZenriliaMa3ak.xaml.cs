/*
 * Handles taps on a page that gates a service behind a chain of checks: connectivity, a null NIDc,
 * service status, activity status and prior subscription. Any failed check shows an alert and ends
 * the handler. Only when every check passes do three further awaited checks run, followed by a
 * modal page. The checks pass results back through static fields on View.User.Login, which each
 * awaited Model call sets and this code then reads, so each read must follow its call. A second
 * handler shows a Request page modally.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia.View.ZenriliaMa3ak
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
  
    public partial class ZenriliaMa3ak : ContentPage
    {
        public static int HasLocalCard = 0;
        public static int HasTadawulCard = 0;
        public static int HasMizaWallet = 0;
        /// <summary>
        /// Set just before each alert and cleared after it, so a tap arriving while an alert is
        /// open returns without showing another; it is consulted only right before an alert, so the
        /// awaited checks of an overlapping tap still run.
        /// </summary>
        bool _istapped= false;             
        /// <summary>
        /// Created once with the page and reused for every push.
        /// </summary>
        ZenriliaMa3akCreate ZenriliaMa3akCreate = new ZenriliaMa3akCreate();
        /// <summary>
        /// Constructed with 7, the same number this page passes as the service argument to the
        /// CardCheck calls.
        /// </summary>
        BrabeTia.View.Request.Request Request = new BrabeTia.View.Request.Request(7);
        public ZenriliaMa3ak()
        {
            InitializeComponent();
        }
        private async void ZenriliaMa3ak_Tapped(object sender, EventArgs e)
        {
            // When offline, control goes to the else branch at the end, which only shows an alert.
            if (Model.NetworkCheck.IsInternet())
            {
                if (View.User.Login.NIDc == null)
                {
                    if (this._istapped)
                    {
                        return;
                    }
                    this._istapped = true;
                     await DisplayAlert("", "هذه الخدمة متوفرة لحاملي الجنسية الليبية فقط", "موافق");
                    this._istapped = false;
                    return;
                }
                // Login.error is read only after this awaited call, which is expected to have set
                // it.
                await Model.CardCheck.CheckService(7);

                if (View.User.Login.error == "1MG")
                {
                    if (this._istapped)
                    {
                        return;
                    }
                    this._istapped = true;
                    await DisplayAlert("", "هذه الخدمة متوقفة حاليا", "موافق");
                    // Resets error to the string "null", not a null reference, so a later tap does
                    // not see the old "1MG" code.
                    View.User.Login.error = "null";
                    this._istapped = false;
                    return;
                }
                // This call feeds errCh and CardIsActive, which are read below.
                await BrabeTia.Model.CardCheck.CheckServiceIFActive(7, 1, 2, View.User.Login.BranchID);
                // errCh 0 and 2 show the same message; CardIsActive is read only for any other
                // value.
                if (View.User.Login.errCh == 0)
                {
                    if (this._istapped)
                    {
                        return;
                    }
                    this._istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    this._istapped = false;
                    return;
                }
                else if (View.User.Login.errCh == 2)
                {
                    if (this._istapped)
                    {
                        return;
                    }
                    this._istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    this._istapped = false;
                    return;
                }
                else if (!View.User.Login.CardIsActive)
                {
                    if (this._istapped)
                    {
                        return;
                    }
                    this._istapped = true;
                    await DisplayAlert("", "الخدمة متوقفة حاليا", "موافق");
                    this._istapped = false;
                    return;
                }
                // If error is not "-2G" and OK is not "OK", the handler ends with no alert and no
                // navigation.
                await BrabeTia.Model.ZenriliaMa3ak.CkeckZenriliaMa3ak(View.User.Login.CustomerID);
                if (View.User.Login.error == "-2G")
                {
                    if (this._istapped)
                    {
                        return;
                    }
                    this._istapped = true;
                    await DisplayAlert("", "لقد قمت مسبقا بالإشتراك في هذه الخدمة", "موافق");
                    // Same reset as after "1MG", so the "-2G" code does not carry over to the next
                    // tap.
                    View.User.Login.error = "null";
                    this._istapped = false;
                    return;
                }
                else if (View.User.Login.OK == "OK")
                {
                    // The three checks are awaited one after another, so all have completed before
                    // the modal page is pushed.
                    await BrabeTia.Model.ZenriliaMa3ak.LocalCheck(View.User.Login.CustomerID);
                    await BrabeTia.Model.ZenriliaMa3ak.TadawulCheck(View.User.Login.CustomerID);
                    await BrabeTia.Model.ZenriliaMa3ak.MizaCheckMa3ak(View.User.Login.CustomerID);
                    try
                    {
                        // The same ZenriliaMa3akCreate instance is pushed on every successful tap,
                        // and any exception from pushing is discarded.
                        await this.Navigation.PushModalAsync(ZenriliaMa3akCreate);
                    }
                    catch
                    {

                    }
                }
            }
            else
            {
                if (this._istapped)
                {
                    return;
                }
                this._istapped = true;
                await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                this._istapped = false;
            }
        }

        /// <summary>
        /// Unlike the other handler, this runs no network check or tap guard, and any exception
        /// from pushing is discarded.
        /// </summary>
        private async void ZenriliaMa3akRequest_Tapped(object sender, EventArgs e)
        {
            try
            {
                await this.Navigation.PushModalAsync(Request);
            }
            catch
            {

            }
        }
    }
}
