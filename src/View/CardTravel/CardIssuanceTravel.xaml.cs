using Rg.Plugins.Popup.Services;
using System;
using BrabeTia.Model;
using BrabeTia.View.Master;
using BrabeTia.View.User;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia.View.CardTravel
{
    /// <summary>
    /// صفحة طلب اصدار البطاقة السياحية
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardIssuanceTravel : ContentPage
    {
        /// <summary>
        /// Set while an alert or the agreement popup is being awaited, so a second tap in that
        /// window returns without showing anything.
        /// </summary>
        private bool _istapped;

        public CardIssuanceTravel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// هذه الحدث يسند الى زر المتسخدم بالضغط عليه يحول المستخدم 
        /// الى بداية عملية تقديم الطلب
        /// </summary>
        [Obsolete]
        private async void Button_Clicked(object sender, EventArgs e)
        {           
            try
            {              
                // The accepted range is 1 to 10000 inclusive. Empty, non-numeric or decimal text
                // makes int.Parse throw, which lands in the catch below, as does a null Text.
                if (int.Parse(Amount.Text) <= 0 || int.Parse(Amount.Text) > 10000)
                {
                    if (_istapped) return; _istapped = true;
                    await DisplayAlert("", "قيمة الشحن يجب الا تتعد 10000 دينار", "موافق");
                    _istapped = false;
                }
                else
                {
                    if (Model.NetworkCheck.IsInternet())
                    {
                        // The amount is parsed as an int, so only whole values reach the request;
                        // for example "250" becomes 250m.
                        var travel = new Model.TravelL
                        {
                            CustomerID = User.Login.CustomerID,
                            amount = int.Parse(Amount.Text),

                        };
                        var msg = "يجب قراءة والموافقة على الأتفاقية تعتبر هذه الأتفاقية عقد قانوني بينك وبين المصرف" 
                            + Environment.NewLine + "يجب أن يكون حسابك  بالدينار الليبي" 
                            + " مفعل ورصيدك كافي لخصم عمولة الأصدار والشحن 120 دينار ." 
                            + Environment.NewLine + "لايتم الموافقة في حالة وجود تكرار المعاملة مع بنك آخر ." 
                            + Environment.NewLine + "الاستلام البطاقة شخصياً وارفاق أثبات شخصي عند الاستلام في الفرع الذي به حسابك";
                        if (_istapped) return; _istapped = true;
                        // This page submits nothing itself. The request and the terms text are
                        // handed to Agreement.
                        await PopupNavigation.PushAsync( new Agreement(travel, msg));
                        _istapped = false;                      
                    }
                    else
                    {
                        if (_istapped) return; _istapped = true;
                        await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                        _istapped = false;
                    }
                }              
            }
            catch (Exception)
            {
                // Also reached if the network check or the popup push throws, which shows the same
                // input message.
                if (_istapped) return; _istapped = true;
                await DisplayAlert("", " يرجى التأكد من ادخال القيمة", "موافق");
                _istapped = false;
            }     
        }
        /// <summary>
        /// هذا الحدث يسند إلى زر الرجوع
        /// </summary>
        private void backBotton_Clicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }
        /// <summary>
        /// هذه الحدث يسند إلى زر الرئيسية 
        /// </summary>
        [Obsolete]
        private void homeBotton_Clicked(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new Master.Home());
        }        
    }
}
