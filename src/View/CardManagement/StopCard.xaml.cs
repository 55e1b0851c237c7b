/*
 * Builds a page for requesting a stop on a card of a given type. The constructor stores the card
 * type and service kind in static CardManagement fields, then starts fetching the stop reasons and
 * the card name from the server and picks an image. On submit, the button handler checks the
 * connection and the selected reason, runs CardSetting.CardManagementCheck, sends an SMS
 * verification and, when Login.OK comes back as "OK", opens the SMSVerification popup. State
 * passes through static fields on CardManagement and View.User.Login, so each call must finish
 * before the values it sets are read.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using BrabeTia.Model;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia.View.CardManagement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StopCard : ContentPage
    {
        /// <summary>
        /// Shared across instances and replaced only when the server returns a non-empty list, so a
        /// failed or empty fetch keeps the previous list.
        /// </summary>
        public static List<ReasonCardSelect> ReasonCardSelects;


        /// <summary>
        /// Guards alerts and the popup so that a second tap while one is being awaited returns at
        /// once instead of stacking dialogs.
        /// </summary>
        bool _istapped = false;
        public StopCard(int CardTypeID)
        {
            InitializeComponent();
            PhoneNo.Text = View.User.Login.Phonec;
            // The button handler reads these static values later; ServiceKindID 2 is what gets
            // passed to the SMS call.
            CardManagement.CardTypeID = CardTypeID;
            CardManagement.ServiceKindID = 2;
            // Both methods are async void, so the constructor carries on before the reasons or the
            // card name arrive, and the picker is filled afterwards.
            GetReasons(CardTypeID);
            GetCardTypeSelect(CardTypeID);
            // Card types other than 1, 2 and 9 leave ImgCardM.Source unchanged.
            if (CardTypeID == 1)
            {
                ImgCardM.Source = "CardStopMTravel.png";
            }
            if (CardTypeID == 2)
            {
                ImgCardM.Source = "CardStopMLocal.png";
            }
            if (CardTypeID == 9)
            {
                ImgCardM.Source = "CardStopMTadawl.png";
            }
            // This runs before the reasons have loaded, when the picker may still have no items.
            ReasonID.SelectedIndex = 0;
        }
        public async void GetCardTypeSelect(int CardTypeID)
        {
            if (NetworkCheck.IsInternet())
            {
                await CardSetting.CardTypeSelect(CardTypeID);
                // Reads the name that CardTypeSelect stored in CardManagement, so it must come
                // after the awaited call.
                CardName.Text = CardManagement.CardName;
            }
            else
            {
                if (_istapped) return;
                _istapped = true;
                await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                _istapped = false;
            }
        }
        public async void GetReasons(int CardTypeID)
        {
            if (NetworkCheck.IsInternet())
            {

                var uri = new Uri(Setting.Url + "/ReasonToStopCard");
                try
                {
                    var httpClient = new HttpClient
                    {
                        DefaultRequestHeaders =
                        {
                            Authorization =
                                new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Setting.accesstoken)
                        },
                        BaseAddress = uri
                    };
                    // The request body is a ReasonCardSelect that carries only CardTypeID.
                    var content = new StringContent(JsonConvert.SerializeObject(new ReasonCardSelect()
                    { CardTypeID =  CardTypeID}), Encoding.UTF8, "application/json");

                    var response = await httpClient.PostAsync(httpClient.BaseAddress, content);
                    if (response.IsSuccessStatusCode == true)
                    {
                        var result = await response.Content.ReadAsStringAsync();
                        // A body of exactly "1" is not parsed, and an empty list leaves the picker
                        // as it was.
                        if (result != "1")
                        {
                            var reasons =
                                JsonConvert.DeserializeObject<List<ReasonCardSelect>>(result);
                            if (reasons.Count != 0)
                            {
                                ReasonCardSelects = reasons;
                                ReasonID.ItemsSource = ReasonCardSelects;
                            }

                        }
                    }
                }

                catch (Exception)
                {
                    // Any exception, whether from the request or from parsing, resets Login.errCh
                    // to 0 and shows an error alert.
                    View.User.Login.errCh = 0;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                }
            }

            else
            {
                await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
            }



        }
        [Obsolete]
        async void Button_Clicked(object sender, EventArgs e)
        {
            if (NetworkCheck.IsInternet())
            {
                if (ReasonID.SelectedIndex == -1)
                {
                    if (_istapped) return;
                    _istapped = true;
                    await DisplayAlert("", "يرجى اختيار سبب الإيقاف", "موافق");
                    _istapped = false;
                    return;
                }

                // Cleared first so that a value left over from an earlier attempt cannot be
                // mistaken for the result of this check.
                View.User.Login.error = "";
                await CardSetting.CardManagementCheck(CardManagement.CardTypeID);
                if (View.User.Login.error == "-2T")
                {
                    if (_istapped) return;
                    _istapped = true;
                    await DisplayAlert("", "لديك طلب مسبقا قيد الإنتظار او تحت الإجراء", "موافق");
                    View.User.Login.error = "null";
                    _istapped = false;
                    return;
                }
                if (View.User.Login.error == "error")
                {
                    if (_istapped) return;
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    View.User.Login.error = "null";
                    _istapped = false;
                    return;
                }

                View.User.Login.OK = ""; // a failed SMS call leaves it unset, so no popup opens on an old code
                await CardSetting.SendSMSVerificationCard(View.User.Login.Phonec, CardManagement.ServiceKindID);
                // Strips quote characters from the stored verification number; the
                // null-conditional operator keeps a missing value null.
                CardManagement.VER_NUM = CardManagement.VER_NUM?.Replace("\"", "");
                // The SelectedIndex check above ensures an item is selected, so the cast has a
                // value to work on.
                CardManagement.ReasonID = (ReasonID.SelectedItem as ReasonCardSelect).ReasonToStopCardID;
                if (View.User.Login.OK == "OK")
                {
                    if (_istapped) return;
                    _istapped = true;

                    // Reached only when the SMS call set OK to "OK" after it was cleared above.
                    await PopupNavigation.PushAsync(new SMSVerification(), true);

                    _istapped = false;
                }
            }
            else
            {
                if (_istapped) return;
                _istapped = true;
                await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                _istapped = false;
            }
        }
    }
}
