/*
 * Collects a card or wallet choice, a top-up amount and guarantor and address details, then opens
 * an Agreement popup carrying either a new-card request or a recharge request. The three radio
 * handlers set IssueCardTypeID, show or hide the number field and lock the yes/no card radios from
 * flags on ZenriliaMa3ak. Button_Clicked validates the input, checks connectivity, runs two
 * service checks that report through Login.error, and then builds the request. A radio handler
 * must run before the button, because IssueCardTypeID is only set there. The _istapped flag keeps
 * alerts and popups from stacking on repeated taps.
 */
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using System;
using BrabeTia.Model;
using BrabeTia.View.User;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia.View.ZenriliaMa3ak
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZenriliaMa3akCreate : ContentPage
    {
        /// <summary>
        /// Stays 0 until a radio is checked; local sets 2, Tadawul 9 and Miza 10, and the value is
        /// copied unchanged into whichever request gets built.
        /// </summary>
        int IssueCardTypeID;
        public ZenriliaMa3akCreate()
        {
            InitializeComponent();
            // Matches what RadioLocal_CheckedChanged does, so the page opens with the local-card
            // flag applied. Whichever radio is enabled is also the one checked, so the user cannot
            // switch between them; the choice comes from the flag alone.
            if (ZenriliaMa3ak.HasLocalCard==0)
            {
                NoCard.IsEnabled = true;
                NoCard.IsChecked = true;
                YasCard.IsEnabled = false;
            }
            else
            {
                NoCard.IsChecked = false;
                NoCard.IsEnabled = false;
                YasCard.IsEnabled = true;
                YasCard.IsChecked = true;
            }
        }
        /// <summary>
        /// For a local card the field asks for the card number and accepts at most 4 characters.
        /// </summary>
        private void RadioLocal_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // CheckedChanged fires on the radio that is unchecked as well as the one that becomes
            // checked, so this return lets only the newly selected option change the page.
            if (!e.Value) return;
            cardNoLabel.Text = "رقم البطاقة";
            cardNoLabel.IsVisible = true;
            cardNoPhone.IsVisible = true;
            cardNoPhone.MaxLength = 4;
            // The check below sets NoCard.IsEnabled again, so this line has no lasting effect.
            NoCard.IsEnabled = false;
            IssueCardTypeID = 2;
            if (ZenriliaMa3ak.HasLocalCard == 0)
            {
                NoCard.IsEnabled = true;
                NoCard.IsChecked = true;
                YasCard.IsEnabled = false;
            }
            else
            {
                NoCard.IsChecked = false;
                NoCard.IsEnabled = false;
                YasCard.IsEnabled = true;
                YasCard.IsChecked = true;
            }
        }

        /// <summary>
        /// Tadawul hides the number field, clears it so no number typed for another method is sent
        /// as cardNo, and sets type ID 9.
        /// </summary>
        private void RadioTadawl_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (!e.Value) return;
            cardNoLabel.IsVisible = false;
            cardNoPhone.IsVisible = false;
            cardNoPhone.Text = "";
            IssueCardTypeID = 9;
            if (ZenriliaMa3ak.HasTadawulCard==0)
            {
                NoCard.IsEnabled = true;
                NoCard.IsChecked = true;
                YasCard.IsEnabled = false;
            }
            else
            {
                NoCard.IsChecked = false;
                NoCard.IsEnabled = false;
                YasCard.IsEnabled = true;
                YasCard.IsChecked = true;
            }
        }

        /// <summary>
        /// For the Miza wallet the same field is relabelled for a mobile number and limited to 10
        /// characters, which the length check in Button_Clicked relies on.
        /// </summary>
        private void RadioMiza_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (!e.Value) return;
            cardNoLabel.Text = "رقم الموبايل";
            cardNoLabel.IsVisible = true;
            cardNoPhone.IsVisible = true;
            cardNoPhone.MaxLength = 10;
            IssueCardTypeID = 10;
            if (ZenriliaMa3ak.HasMizaWallet == 0)
            {
                NoCard.IsEnabled = true;
                NoCard.IsChecked = true;
                YasCard.IsEnabled = false;
            }
            else
            {
                NoCard.IsChecked = false;
                NoCard.IsEnabled = false;
                YasCard.IsEnabled = true;
                YasCard.IsChecked = true;
            }
        }
        /// <summary>
        /// Set before each awaited alert or popup and cleared after it. A tap that arrives while
        /// one is still showing returns without doing anything.
        /// </summary>
        bool _istapped = false;
        [Obsolete]
        private async void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                // A null national ID stops submission with the nationality alert before any other
                // check runs.
                if (Login.NIDc == null)
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "هذه الخدمة متوفرة لحاملي الجنسية الليبية فقط", "موافق");
                    _istapped = false;
                    return;
                }
                if (Amount.Text == null || Amount.Text.Length == 0)
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "يرجى ادخال قيمة الشحن", "موافق");
                    _istapped = false;
                    return;
                }
                // The 10-digit check runs only while the label shows the mobile caption and
                // Tadawul is not selected, which in practice means Miza. For example, "09123" has
                // length 5 and is rejected. The 4-character local card number is not
                // length-checked here.
                if (RadioTadawl.IsChecked == false && cardNoPhone.Text.Length != 10 && cardNoLabel.Text == "رقم الموبايل")
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "رقم الموبايل يجب ان يتكون من 10 ارقام", "موافق");
                    _istapped = false;
                    return;
                }
                // int.Parse throws on non-numeric text, which ends in the catch alert. Both limits
                // are inclusive: 1000 and 3000 pass, while 999 and 3001 are rejected.
                if (int.Parse(Amount.Text) < 1000)
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "يجب ان تكون القيمه اكبر من 1000 وألا تتجاوز القيمة 3000 دينار", "موافق");
                    _istapped = false;
                    return;
                }
                if (int.Parse(Amount.Text) > 3000)
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "يجب ان تكون القيمه اكبر من 1000 وألا تتجاوز القيمة 3000 دينار", "موافق");
                    _istapped = false;
                    return;
                }
                // The service checks and the popup run only with a connection. Otherwise the
                // no-internet alert is shown.
                if (NetworkCheck.IsInternet())
                {
                        // CheckService and CkeckZenriliaMa3ak report back through the shared
                        // Login.error field, not a return value. Each handled code is reset to
                        // "null" so it cannot trigger again on the next tap.
                        await CardCheck.CheckService(7);
                        if (Login.error == "1MG")
                        {
                            if (_istapped)
                                return;
                            _istapped = true;
                            await DisplayAlert("", "هذه الخدمة متوقفة حاليا", "موافق");
                            Login.error = "null";
                            _istapped = false;
                            return;
                        }
                        // Runs only after the service check has not returned "1MG". Its "-2G"
                        // result blocks a customer from subscribing a second time.
                        await Model.ZenriliaMa3ak.CkeckZenriliaMa3ak(Login.CustomerID);
                        if (Login.error == "-2G")
                        {
                            if (_istapped)
                                return;
                            _istapped = true;
                            await DisplayAlert("", "لقد قمت مسبقا بالإشتراك في هذه الخدمة", "موافق");
                            Login.error = "null";
                            _istapped = false;
                            return;
                        }
                        // && binds tighter than ||, so this reads (cardNoPhone == null && Miza
                        // unchecked) || (Miza checked && HasMizaWallet == 0). Miza with no wallet
                        // builds a new GiftCard, and Miza with a wallet goes to the recharge
                        // branch. For local or Tadawul, the first branch is taken only when the
                        // cardNoPhone control itself is null.
                        if (cardNoPhone == null && RadioMiza.IsChecked == false || (RadioMiza.IsChecked == true && ZenriliaMa3ak.HasMizaWallet == 0))
                        {
                            GiftCard giftCard = new GiftCard
                            {
                                CustomerID = Login.CustomerID,
                                IssueCardTypeID = IssueCardTypeID,
                                cardNo = cardNoPhone.Text,
                                Amount = int.Parse(Amount.Text),
                                FirstGuarantyName = FirstGuarantyName.Text,
                                FirstGuarantyAccountNumber = FirstGuarantyAccountNumber.Text,
                                Employer = Employer.Text,
                                City = City.Text,
                                Region = Region.Text,
                                NearestPoint = NearestPoint.Text
                            };
                            // The guard is tested after the request is built, so a repeated tap
                            // still creates the object but does not push a second popup.
                            if (_istapped)
                                return;
                            _istapped = true;
                            // The flag clears once PushAsync completes, which is when the popup is
                            // shown, not when it is dismissed.
                            await PopupNavigation.PushAsync(new Agreement(giftCard, " "));
                            _istapped = false;
                        }
                        else
                        {
                            // Carries the same fields as GiftCard. Only the request type differs,
                            // and that lets Agreement tell a recharge from a new issuance.
                            GiftCardRecharge giftCardRecharge = new GiftCardRecharge
                            {
                                CustomerID = Login.CustomerID,
                                IssueCardTypeID = IssueCardTypeID,
                                cardNo = cardNoPhone.Text,
                                Amount = int.Parse(Amount.Text),
                                FirstGuarantyName = FirstGuarantyName.Text,
                                FirstGuarantyAccountNumber = FirstGuarantyAccountNumber.Text,
                                Employer = Employer.Text,
                                City = City.Text,
                                Region = Region.Text,
                                NearestPoint = NearestPoint.Text
                            };
                            if (_istapped)
                                return;
                            _istapped = true;
                            await PopupNavigation.PushAsync(new Agreement(giftCardRecharge, " "));
                            _istapped = false;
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
            catch (Exception ex)
            {
                // Any exception lands here, including a FormatException from int.Parse or a null
                // Text on a field read above, and shows the generic "check the fields" alert.
                if (_istapped)
                    return;
                _istapped = true;
                await DisplayAlert("", " يرجى التأكد من ادخال الحقول", "موافق");
                _istapped = false;
            }
        }
    }
}
