/*
 * Sets the page's card image from the card type passed in, then runs one check sequence in each of
 * three tap handlers (activate, pause, stop) before opening a modal page. Each handler checks
 * connectivity and clears Login.error. It then awaits a card-existence call chosen by card type,
 * followed by CardManagementCheck, and reads the outcome from the static Login.error and Login.OK
 * strings those calls leave behind. The static CardTypeID and ServiceKindID are shared by all
 * instances and stay set after a handler returns. The _istapped flag keeps repeated taps from
 * stacking alerts or pushes while one is awaited.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrabeTia.View.User;

namespace BrabeTia.View.CardManagement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardManagement : ContentPage
    {
        public static string CardName;
        public static string VER_NUM;
        /// <summary>
        /// Set just before a modal page is pushed: 1 for activation, 3 for pause, 2 for stop.
        /// </summary>
        public static int ServiceKindID;
        /// <summary>
        /// Static, so creating another CardManagement page overwrites the type seen by every
        /// existing instance.
        /// </summary>
        public static int CardTypeID;
        public static int ReasonID;
        /// <summary>
        /// Per-instance guard: set true before an awaited alert or push and false after it, so a
        /// tap arriving meanwhile returns at once.
        /// </summary>
        bool _istapped = false;

        public CardManagement(int CardType)
        {
            InitializeComponent();

            CardTypeID = CardType;
            // Types other than 1, 2 and 9 leave ImgCardM.Source as it was after
            // InitializeComponent.
            if (CardTypeID == 1) { ImgCardM.Source = "CardMTravel.png"; }
            if (CardTypeID == 2) { ImgCardM.Source = "CardMLocal.png"; }
            if (CardTypeID == 9) { ImgCardM.Source = "CardMTadawl.png"; }
        }

        /// <summary>
        /// Checks, in order: internet, a card-existence call for types 2, 9 and 1, then
        /// CardManagementCheck; each failing check shows an alert and returns, so later checks
        /// never run.
        /// </summary>
        private async void ActivationCard_Tapped(object sender, EventArgs e)
        {
            if (Model.NetworkCheck.IsInternet())
            {
                // Cleared so a code left by an earlier call cannot match the string tests below,
                // which read Login.error after each awaited call.
                Login.error = "";

                // Each card type uses its own existence call, but all three report a missing card
                // the same way, as "CM-3". For example, type 9 with TadawulCheckIfHadCard setting
                // "CM-3" shows the no-card alert and returns before CardManagementCheck.
                if (CardTypeID == 2)
                {
                    await Model.CardSetting.CardIssuanceBYCustomerID(Login.CustomerID, CardTypeID);
                    if (Login.error == "CM-3")
                    {
                        // If an alert is already open, this tap ends here without showing a second
                        // one.
                        if (_istapped) return; else _istapped = true;
                        await DisplayAlert("", "لا يمكنك إجراء هذه العملية ... لأنه ليس لديك بطاقة", "موافق");
                        // Reset to the text "null", not to a null reference, once the alert is
                        // dismissed.
                        Login.error = "null";
                        _istapped = false;
                        return;
                    }
                }

                if (CardTypeID == 9)
                {
                    await Model.CardSetting.TadawulCheckIfHadCard(Login.CustomerID);
                    if (Login.error == "CM-3")
                    {
                        if (_istapped) return; else _istapped = true;
                        await DisplayAlert("", "لا يمكنك إجراء هذه العملية ... لأنه ليس لديك بطاقة", "موافق");
                        Login.error = "null";
                        _istapped = false;
                        return;
                    }
                }

                if (CardTypeID == 1)
                {
                    await Model.CardSetting.CardVisaCheck(Login.CustomerID, CardTypeID);
                    if (Login.error == "CM-3")
                    {
                        if (_istapped) return; else _istapped = true;
                        await DisplayAlert("", "لا يمكنك إجراء هذه العملية ... لأنه ليس لديك بطاقة", "موافق");
                        Login.error = "null";
                        _istapped = false;
                        return;
                    }
                }

                // Runs for every card type, including ones outside 1, 2 and 9 that skipped the
                // existence checks above.
                await Model.CardSetting.CardManagementCheck(CardTypeID);
                // "-2T" shows the alert saying a request is already pending or under processing.
                if (Login.error == "-2T")
                {
                    if (_istapped) return; else _istapped = true;
                    await DisplayAlert("", "لديك طلب مسبقا قيد الإنتظار او تحت الإجراء", "موافق");
                    Login.error = "null";
                    _istapped = false;
                    return;
                }

                // "error" is the generic failure code and shows the operation-failed alert.
                if (Login.error == "error")
                {
                    if (_istapped) return; else _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    Login.error = "null";
                    _istapped = false;
                    return;
                }

                // Navigation happens only when Login.OK equals "OK"; any other value ends the
                // handler without a message. This handler does not reset Login.OK before the
                // checks.
                if (Login.OK == "OK")
                {
                    ServiceKindID = 1;
                    // Unlike the pause and stop handlers, this push is not wrapped in the
                    // _istapped guard.
                    await Navigation.PushModalAsync(new ActivationCard(CardTypeID));
                }

            }
            else
            {
                // Offline path: only the no-connection alert is shown, and no service call is
                // made.
                if (_istapped) return; else _istapped = true;
                await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                _istapped = false;
            }
        }

        /// <summary>
        /// Same check sequence as activation; only ServiceKindID (3) and the pushed page differ.
        /// </summary>
        private async void PauseCard_Tapped(object sender, EventArgs e)
        {
            if (Model.NetworkCheck.IsInternet())
            {
                // Cleared for the same reason as in the activation handler, before any call can
                // set a code.
                Login.error = "";

                if (CardTypeID == 2)
                {
                    await Model.CardSetting.CardIssuanceBYCustomerID(Login.CustomerID, CardTypeID);
                    if (Login.error == "CM-3")
                    {
                        if (_istapped) return; else _istapped = true;
                        await DisplayAlert("", "لا يمكنك إجراء هذه العملية ... لأنه ليس لديك بطاقة", "موافق");
                        Login.error = "null";
                        _istapped = false;
                        return;
                    }
                }

                if (CardTypeID == 9)
                {
                    await Model.CardSetting.TadawulCheckIfHadCard(Login.CustomerID);
                    if (Login.error == "CM-3")
                    {
                        if (_istapped) return; else _istapped = true;
                        await DisplayAlert("", "لا يمكنك إجراء هذه العملية ... لأنه ليس لديك بطاقة", "موافق");
                        Login.error = "null";
                        _istapped = false;
                        return;
                    }
                }

                if (CardTypeID == 1)
                {
                    await Model.CardSetting.CardVisaCheck(Login.CustomerID, CardTypeID);
                    if (Login.error == "CM-3")
                    {
                        if (_istapped) return; else _istapped = true;
                        await DisplayAlert("", "لا يمكنك إجراء هذه العملية ... لأنه ليس لديك بطاقة", "موافق");
                        Login.error = "null";
                        _istapped = false;
                        return;
                    }
                }

                await Model.CardSetting.CardManagementCheck(CardTypeID);
                // Reached only if the type-specific check did not set "CM-3".
                if (Login.error == "-2T")
                {
                    if (_istapped) return; else _istapped = true;
                    await DisplayAlert("", "لديك طلب مسبقا قيد الإنتظار او تحت الإجراء", "موافق");
                    Login.error = "null";
                    _istapped = false;
                    return;
                }

                if (Login.error == "error")
                {
                    if (_istapped) return; else _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    Login.error = "null";
                    _istapped = false;
                    return;
                }

                // A success that reaches here with _istapped already true skips the push, though
                // ServiceKindID has already been set to 3.
                if (Login.OK == "OK")
                {
                    ServiceKindID = 3;

                    // Guards the push so a second tap cannot open a second PauseCard while the
                    // first push is awaited.
                    if (_istapped) return; else _istapped = true;
                    await Navigation.PushModalAsync(new PauseCard(CardTypeID));
                    // Released after the push completes, so the handler can run again later.
                    _istapped = false;
                }

            }
            else
            {
                if (_istapped) return; else _istapped = true;
                await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                _istapped = false;
            }
        }

        /// <summary>
        /// Same check sequence again, ending with ServiceKindID 2 and a StopCard modal.
        /// </summary>
        private async void StopCard_Tapped(object sender, EventArgs e)
        {
            if (Model.NetworkCheck.IsInternet())
            {
                Login.error = "";

                if (CardTypeID == 2)
                {
                    // For type 2, a "CM-3" result from this call means no issued card, and the
                    // handler stops before the pending-request check.
                    await Model.CardSetting.CardIssuanceBYCustomerID(Login.CustomerID, CardTypeID);
                    if (Login.error == "CM-3")
                    {
                        if (_istapped) return; else _istapped = true;
                        await DisplayAlert("", "لا يمكنك إجراء هذه العملية ... لأنه ليس لديك بطاقة", "موافق");
                        Login.error = "null";
                        _istapped = false;
                        return;
                    }
                }

                if (CardTypeID == 9)
                {
                    await Model.CardSetting.TadawulCheckIfHadCard(Login.CustomerID);
                    if (Login.error == "CM-3")
                    {
                        if (_istapped) return; else _istapped = true;
                        await DisplayAlert("", "لا يمكنك إجراء هذه العملية ... لأنه ليس لديك بطاقة", "موافق");
                        Login.error = "null";
                        _istapped = false;
                        return;
                    }
                }

                if (CardTypeID == 1)
                {
                    await Model.CardSetting.CardVisaCheck(Login.CustomerID, CardTypeID);
                    if (Login.error == "CM-3")
                    {
                        if (_istapped) return; else _istapped = true;
                        await DisplayAlert("", "لا يمكنك إجراء هذه العملية ... لأنه ليس لديك بطاقة", "موافق");
                        Login.error = "null";
                        _istapped = false;
                        return;
                    }
                }

                await Model.CardSetting.CardManagementCheck(CardTypeID);
                // A pending request blocks stopping just as it blocks activation and pause.
                if (Login.error == "-2T")
                {
                    if (_istapped) return; else _istapped = true;
                    await DisplayAlert("", "لديك طلب مسبقا قيد الإنتظار او تحت الإجراء", "موافق");
                    Login.error = "null";
                    _istapped = false;
                    return;
                }

                if (Login.error == "error")
                {
                    if (_istapped) return; else _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    Login.error = "null";
                    _istapped = false;
                    return;
                }

                // Login.OK is compared only after both error codes have been ruled out.
                if (Login.OK == "OK")
                {
                    ServiceKindID = 2;

                    if (_istapped) return; else _istapped = true;
                    // The guard set on the line above stays true until this push finishes,
                    // mirroring the pause handler.
                    await Navigation.PushModalAsync(new StopCard(CardTypeID));
                    _istapped = false;
                }

            }
            else
            {
                // When offline, nothing else in the handler runs, and Login.error is left
                // untouched.
                if (_istapped) return; else _istapped = true;
                await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                _istapped = false;
            }
        }
    }
}
