/*
 * Shows a family-card issuance page whose count field is filled from login data. The submit
 * handler needs a non-empty count and an internet connection, then opens a User.Agreement popup
 * with a Model.Family holding the customer ID and the terms text.
 */
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia.View.CardFamily
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CardIssuanceFamily : ContentPage
	{
		

		public CardIssuanceFamily ()
		{
			InitializeComponent ();
          

            // Must come after InitializeComponent, which creates the FamilyCount element.
            FamilyCount.Text = User.Login.familyCountc.ToString();
            


        }








       [Obsolete]
        private async void Button_Clicked(object sender, EventArgs e)
        {
            if (FamilyCount.Text.Length == 0 || FamilyCount.Text == null)
            {

                // This alert says the family member count must be entered on the website.
                // Returning here skips the network check and the popup.
                await DisplayAlert("", "يجب ادخال عدد افراد الاسرة من الموقع الالكتروني", "موافق");
                return;
            }
            if (Model.NetworkCheck.IsInternet())
            {
                // Only CustomerID is set; the agreement popup gets this object with the terms.
                Model.Family family = new Model.Family
                {
                    CustomerID = User.Login.CustomerID,


                };

                // Each condition of the terms goes on its own line, joined with
                // Environment.NewLine.
                string message = "يجب قراءة والموافقة على الأتفاقية تعتبر هذه الأتفاقية عقد قانوني بينك وبين المصرف" + Environment.NewLine
                   + "يجب أن تكون من ارباب الاسر حتى يمكنك الحصول على بطاقة العائلة ." + Environment.NewLine
                   + "يجب أن يكون حسابك  بالدينار الليبي مفعل ورصيدك كافي لخصم عمولة الأصدار والشحن 77 دينار ." + Environment.NewLine
                   + "يجب أن يكون لديك حساب بعملة الدولار مخصص للارباب الاسر واستكملت اجراءات شراء العملة ." + Environment.NewLine
                   + "لايتم الموافقة في حالة وجود تكرار المعاملة مع بنك آخر ." + Environment.NewLine
                   + "الاستلام البطاقة شخصياً وارفاق أثبات شخصي عند الاستلام في الفرع الذي به حسابك ." + Environment.NewLine
                   + "شحن البطاقة بكامل مخصص الاسرة .";

                await PopupNavigation.Instance.PushAsync(new User.Agreement(family, message), true);
            }
            else
            {
                await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
            }

        }

        private void backBotton_Clicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

       [Obsolete]
        private void homeBotton_Clicked(object sender, EventArgs e)
        {
            // Pushes Home as a new modal on top rather than popping this page.
            Navigation.PushModalAsync( new Master.Home());
        }
    }
}
