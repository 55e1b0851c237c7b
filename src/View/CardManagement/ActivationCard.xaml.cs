/*
 * Starts activation of a card: the constructor stores the card type and service kind 1 in shared
 * CardManagement state, shows the user's phone, loads the card name when online and picks an image
 * for types 1, 2 and 9. The button checks for an existing request through CardSetting, then asks
 * for an SMS code and opens the SMSVerification popup when User.Login.OK comes back as "OK".
 * Results pass through static fields on User.Login and CardManagement, so each await must finish
 * before its field is read. The _istapped flag stops a second alert or popup opening while one is
 * shown.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using BrabeTia.Model;
using BrabeTia.View.Master;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia.View.CardManagement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivationCard : ContentPage
    {
        public static List<ReasonCardSelect> ReasonCardSelects;
        /// <summary>
        /// Set while an alert or popup is awaited; any handler that finds it true returns at once,
        /// so repeated taps do not stack dialogs.
        /// </summary>
        bool _istapped;
        
        public ActivationCard(int CardTypeID)
        {
            
            InitializeComponent();
            PhoneNo.Text =  User.Login.Phonec;
            CardManagement.CardTypeID = CardTypeID;
            CardManagement.ServiceKindID = 1;            
            // This is async void, so the constructor does not wait and CardName is filled in after
            // the page is built.
            GetCardTypeSelect(CardTypeID);

            // For any ID other than 1, 2 or 9 the constructor sets no image.
            if (CardTypeID == 1)
            {
                ImgCardM.Source = "CardActiveMTravel.png";
            }

            if (CardTypeID == 2)
            {
                ImgCardM.Source = "CardActiveMLocal.png";
            }

            if (CardTypeID == 9)
            {
                ImgCardM.Source = "CardActiveMTadawl.png";
            }
        }

        public async void GetCardTypeSelect(int CardTypeID)
        {
            if (NetworkCheck.IsInternet())
            {
                await CardSetting.CardTypeSelect(CardTypeID);
                // CardTypeSelect leaves the name in CardManagement.CardName, which is read only
                // after the await finishes.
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

        [Obsolete]
        private async void Button_Clicked(object sender, EventArgs e)
        {
            if (NetworkCheck.IsInternet())
            {
                User.Login.error = "";
                await CardSetting.CardManagementCheck(CardManagement.CardTypeID);
                // "-2T" from CardManagementCheck means a request is already pending, "error" that
                // the check failed; the error is reset so a later check does not see it again.
                if(User.Login.error == "-2T")
                {
                    if (_istapped)
                        return;
                    _istapped = true;

                    await DisplayAlert("", "لديك طلب مسبقا قيد الإنتظار او تحت الإجراء" , "موافق");

                    User.Login.error = "null";

                    _istapped = false;

                    return;
                }
                if (User.Login.error == "error")
                {
                    if (_istapped)
                        return;
                    _istapped = true;

                    await DisplayAlert("", "خطاء في العملية", "موافق");

                    User.Login.error = "null";

                    _istapped = false;

                    return;
                }

                User.Login.OK = ""; // a failed SMS call leaves it unset, so no popup opens on an old code
                await CardSetting.SendSMSVerificationCard(User.Login.Phonec, CardManagement.ServiceKindID);

                // Strips double quotes from the stored verification number; the null-conditional
                // leaves a null value as null.
                CardManagement.VER_NUM = CardManagement.VER_NUM?.Replace("\"", "");
                CardManagement.ReasonID = 0;

                if (User.Login.OK == "OK")
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await PopupNavigation.PushAsync(new SMSVerification());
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
