/*
 * Lets the logged-in user request a family card recharge. The page shows the family count from
 * User.Login. When the button is pressed, it checks that the count and the typed card digits are
 * filled in and that the device is online. It then builds a FamilyRe request and opens it, with
 * the agreement terms, in a popup. Back and home buttons leave the page modally.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia.View.CardFamily
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RechargeCardFamily : ContentPage
    {
        public RechargeCardFamily()
        {
            InitializeComponent();
            // The count is read from User.Login.familyCountc once, when the page is built, not
            // when the button is pressed.
            FamilyCount.Text = User.Login.familyCountc.ToString() ;
        }

        [Obsolete]
        private async void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Each failed check shows an alert and returns, so the popup opens only when both
                // fields have text and the network check passes.
                if (FamilyCount.Text == null || FamilyCount.Text.Length == 0)
                {
                    await DisplayAlert("", "يجب ادخال عدد افراد الاسرة من الموقع الالكتروني", "موافق");
                    return;
                }
                if (cardNo.Text == null || cardNo.Text.Length == 0)
                {
                    await DisplayAlert("", "يرجى ادخال أخر أربعة أرقام", "موافق");
                    return;
                }
                if (Model.NetworkCheck.IsInternet())
                {
                    // Only the customer ID and the typed card number go into the request; the
                    // family count shown on the page is not included.
                    Model.FamilyRe FamilyRe = new Model.FamilyRe()
                    {
                        CustomerID = User.Login.CustomerID,
                        cardNo = cardNo.Text
                    };
                    string message = "يجب قراءة والموافقة على الأتفاقية تعتبر هذه الأتفاقية عقد قانوني بينك وبين المصرف" + Environment.NewLine +
                                      "يجب أن تكون من ارباب الاسر حتى يمكنك الحصول على بطاقة العائلة ." + Environment.NewLine +
                                      "يجب أن يكون حسابك  بالدينار الليبي مفعل ورصيدك كافي لخصم عمولة  ." + Environment.NewLine +
                                      "لايتم الموافقة في حالة وجود تكرار المعاملة مع بنك آخر ." + Environment.NewLine +
                                      "شحن البطاقة بكامل مخصص الاسرة .";
                    // The request and terms are handed to User.Agreement, shown as an animated
                    // popup; this handler does nothing after pushing it.
                    await PopupNavigation.PushAsync(new User.Agreement(FamilyRe, message), true);
                }
                else
                {
                    await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                    return;
                }
            }
            catch (Exception)
            {   }
        }

        private void backBotton_Clicked(object sender, EventArgs e)
        {
            // The returned task is not awaited.
            Navigation.PopModalAsync();
        }
        [Obsolete]
        private void homeBotton_Clicked(object sender, EventArgs e)
        {
            // Pushes Home as a new modal on top of this page rather than popping back.
            Navigation.PushModalAsync(new Master.Home());
        }
    }

}
