/*
 * Shows the card issuance page. When the network check passes, the button builds a Local request
 * for the logged-in customer and opens an Agreement popup with the agreement text; otherwise it
 * shows a no-connection alert. The back and home buttons pop this modal or push the home page.
 */
using Rg.Plugins.Popup.Services;
using System;
using BrabeTia.Model;
using BrabeTia.View.Master;
using BrabeTia.View.User;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia.View.CardLocal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardIssuanceLocal : ContentPage
    {
        /// <summary>
        /// Set while a popup or alert is being awaited, so repeated taps do nothing until the await
        /// returns.
        /// </summary>
        bool _istapped;
        public CardIssuanceLocal()
        {
            InitializeComponent();
        
        }

       

        [Obsolete]
        async void Button_Clicked(object sender, EventArgs e)
                {
                    if (NetworkCheck.IsInternet())
                    {
                              Local local = new Local() { CustomerID = User.Login.CustomerID }; 
                        string bodyAgreement = "يجب قراءة" + "والموافقة على الأتفاقية تعتبر هذه الأتفاقية عقد قانوني بينك وبين المصرف لشراء البطاقة المحلية" + Environment.NewLine +
                                "يجب أن يكون حسابك مفعل ورصيدك كافي لخصم عمولة الأصدار 50 دينار ليبي ." + Environment.NewLine +
                                                                 "استلام البطاقة شخصياً وارفاق أثبات شخصي عند الاستلام في الفرع الذي به حسابك  .";
                        // A second tap during the awaited popup returns here, so only one
                        // Agreement popup is pushed.
                        if (_istapped) return;
            _istapped = true;
                await PopupNavigation.PushAsync(new Agreement(local, bodyAgreement), true);
                        _istapped = false;
                    }
                    else
                    {
                        if (_istapped) return;
            _istapped = true;
                        await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                        _istapped = false;
                    }
                }

                private void backBotton_Clicked(object sender, EventArgs e)
                {
                    // Not awaited, so the handler returns before the page is removed.
                    Navigation.PopModalAsync();
                }

                [Obsolete]
                private void homeBotton_Clicked(object sender, EventArgs e)
                {
                    // Pushes Home as a new modal on top instead of popping back to it.
                    Navigation.PushModalAsync(new Master.Home());
                }
            }
        }
