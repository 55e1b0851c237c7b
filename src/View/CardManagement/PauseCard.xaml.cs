/*
 * A page for requesting a card pause. The constructor records the card type and service kind 3 in
 * static `CardManagement` fields. It then starts two loads that are not awaited: stop reasons come
 * from a POST to `ReasonToStopCard` and go into the picker, and the card name comes through
 * `CardSetting.CardTypeSelect`. On tap, the button checks that a reason is chosen and runs
 * `CardSetting.CardManagementCheck`, which reports back through `Login.error`. It then requests an
 * SMS code and opens the `SMSVerification` popup only when `Login.OK` is "OK". `_istapped` keeps a
 * second alert or popup from opening while one is still awaited.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using BrabeTia.Model;
using BrabeTia.View.CardManagement;
using BrabeTia.View.User;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia.View.CardManagement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PauseCard : ContentPage
    {

        public PauseCard(int CardTypeID)
        {
            InitializeComponent();
            // This is the same `Login.Phonec` number that the button later passes to
            // `SendSMSVerificationCard`.
            PhoneNo.Text = Login.Phonec;
            CardManagement.CardTypeID = CardTypeID;
            CardManagement.ServiceKindID = 3;
            // Both loaders are `async void` and are not awaited, so the constructor returns first
            // and the picker and card name fill in later.
            GetReasons(CardTypeID);
            GetCardTypeSelect(CardTypeID);
            

            // Card types other than 1, 2 and 9 keep whatever image the XAML gives `ImgCardM`.
            if (CardTypeID == 1)
            {
                ImgCardM.Source = "CardPauseMTravel.png";
            }
            if (CardTypeID == 2)
            {
                ImgCardM.Source = "CardPauseMLocal.png";
            }
            if (CardTypeID == 9)
            {
                ImgCardM.Source = "CardPauseMTadawl.png";
            }
        }
        /// <summary>
        /// This field is static, so a list loaded by an earlier `PauseCard` stays here until a
        /// later non-empty response replaces it.
        /// </summary>
        public static List<ReasonCardSelect> ReasonCardSelects;
        private bool _istapped;

        public async void GetCardTypeSelect(int CardTypeID)
        {
            if (NetworkCheck.IsInternet() == true)
            {
                await CardSetting.CardTypeSelect(CardTypeID);
                // `CardName` is read from the static field only after the awaited call has had the
                // chance to set it.
                CardName.Text = CardManagement.CardName;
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
        public async void GetReasons(int CardTypeID)
        {
            if (NetworkCheck.IsInternet() == true)
            {
                
                
                Uri URI = new Uri(Setting.Url + "/ReasonToStopCard");
                try
                {
                    
                    
                    var client = new HttpClient();
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken);
                    client.BaseAddress = URI;
                    // The body is a `ReasonCardSelect` with only `CardTypeID` assigned, for
                    // example 2; the other properties are serialized with their defaults.
                    var content = new StringContent(JsonConvert.SerializeObject(new ReasonCardSelect { CardTypeID = CardTypeID }), Encoding.UTF8, "application/json");
                    var httpResponse = await client.PostAsync(client.BaseAddress, content);


                    if (httpResponse.IsSuccessStatusCode)
                    {
                        var result = await httpResponse.Content.ReadAsStringAsync();
                        // A body of exactly "1" is not parsed as a list, and the picker is left
                        // unchanged.
                        if (result != "1")
                        {
                            List<ReasonCardSelect> _ReasonCardSelects = JsonConvert.DeserializeObject<List<ReasonCardSelect>>(result);
                            // An empty list leaves both the static field and the picker as they
                            // were.
                            if (_ReasonCardSelects.Count != 0)
                            {
                                ReasonCardSelects = _ReasonCardSelects;
                                ReasonID.ItemsSource = ReasonCardSelects;
                            }


                        }
                    }


                }
                catch (Exception)
                {
                    // Any failure here resets Login.errCh and is shown; the picker stays empty.
                    Login.errCh = 0;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                }
            }
            else
            {
                await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
            }
        }

        [Obsolete]
        private async void Button_Clicked(object sender, EventArgs e)
        {
            if (NetworkCheck.IsInternet() == true)
            {
                // An index of -1 means no reason is chosen; this check is also what makes the
                // `SelectedItem` cast below non-null.
                if (ReasonID.SelectedIndex == -1)
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "يرجى اختيار سبب الإيقاف", "موافق");
                    _istapped = false;
                    return;
                }
                // The error is cleared first, so a value left over from an earlier call is not
                // mistaken for this check's result.
                Login.error = "";
                await CardSetting.CardManagementCheck(CardManagement.CardTypeID);
                if (Login.error == "-2T")
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "لديك طلب مسبقا قيد الإنتظار او تحت الإجراء", "موافق");
                    // After the alert the error is set to the string "null", not to a null
                    // reference.
                    Login.error = "null";
                    _istapped = false;
                    return;
                }
                if (Login.error == "error")
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    Login.error = "null";
                    _istapped = false;
                    return;
                }
                Login.OK = ""; // a failed SMS call leaves it unset, so no popup opens on an old code
                await CardSetting.SendSMSVerificationCard(Login.Phonec, CardManagement.ServiceKindID);
                // Quote characters are removed, so a value of "\"1234\"" becomes 1234; `?.` keeps
                // a null value null.
                CardManagement.VER_NUM = CardManagement.VER_NUM?.Replace("\"", "");
                // The chosen reason's ID is stored in static state before the popup opens.
                CardManagement.ReasonID = (ReasonID.SelectedItem as ReasonCardSelect).ReasonToStopCardID;

                // Only the exact string "OK" opens the popup; any other value ends the tap
                // silently.
                if (Login.OK == "OK")
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await PopupNavigation.PushAsync(new SMSVerification(), true);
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
    }
}
