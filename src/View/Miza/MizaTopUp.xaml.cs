/*
 * Validates a top-up amount typed on the page, then builds a top-up request from the login and
 * wallet data and opens an agreement popup that receives the request. Checks run in order: empty
 * amount, lower bound, upper bound, then connectivity. Each alert or popup is awaited behind a
 * shared tap flag so repeated taps cannot stack dialogs.
 */
using Rg.Plugins.Popup.Services;
using System;
using BrabeTia.Model;
using BrabeTia.View.User;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BrabeTia.View.Miza
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MizaTopUp : ContentPage
    {
        /// <summary>
        /// True while an alert or popup from Button_Clicked is being awaited; any tap in that time
        /// returns at once.
        /// </summary>
        bool _istapped = false;
        public MizaTopUp()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // The phone number comes from Miza, set by the wallet check before this page opens, and
            // the entry is read-only, so the submitted number is always the one loaded here.
            PhoneNumber.Text = Miza.PhoneNumber;
        }

        [Obsolete]
        async void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                // An empty amount is rejected before any parsing.
                if (Amount.Text == null || Amount.Text.Length == 0)
                {
                    if (_istapped == true) { return; }
                    _istapped = true;
                    await DisplayAlert("", "يرجى ادخال قيمة الشحن", "موافق");
                    _istapped = false;
                    return;
                }
                // Bounds are inclusive: 50 and 5000 pass, 49 and 5001 are rejected with the same
                // message.
                if (int.Parse(Amount.Text) < 50)
                {
                    if (_istapped == true) { return; }
                    _istapped = true;
                    await DisplayAlert("", "يجب ان تكون القيمه اكبر من 50 وألا تتجاوز القيمة 5000 دينار", "موافق");
                    _istapped = false;
                    return;
                }
                // A non-numeric or int-overflowing value makes int.Parse throw, which lands in the
                // catch block below.
                if (int.Parse(Amount.Text) > 5000)
                {
                    if (_istapped == true) { return; }
                    _istapped = true;
                    await DisplayAlert("", "يجب ان تكون القيمه اكبر من 50 وألا تتجاوز القيمة 5000 دينار", "موافق");
                    _istapped = false;
                    return;
                }
                if (NetworkCheck.IsInternet())
                {
                    // Customer fields come from Login and the subscription ID from Miza; the
                    // amount is parsed again from the already validated text.
                    MizaMizaTopUp topUp = new MizaMizaTopUp()
                    {
                        BranchID = Login.BranchID,
                        CustomerID = Login.CustomerID,
                        Name = Login.CustomerName,
                        PhoneNumber = PhoneNumber.Text,
                        Amount = int.Parse(Amount.Text),
                        MizaSubscribeID = Miza.MizaSubscribeID
                    };
                    // This text is handed with the request to the Agreement popup.
                    String Nammdah = "بناء على البيانات الواردة في هذا النموذج تم العمل على تكوين المحفظة الإلكترونية "+Environment.NewLine+
                        "الخاصة بكم من خلال رقم الهاتف صاحب هذا الحساب من العمل على شبكة نقاط البيع"+Environment.NewLine+
                        " التابعة لشركة ميزا للخدمات المالية الإلكترونية والتي يتم من خلالها قبول المدفوعات الإلكترونية "+Environment.NewLine
                        +"ويتم تقديم العديد من الخدمات وفق سياسات الاستخدام المعتمدة من قبل مزود الخدمة . ";
                    if (_istapped == true) { return; }
                    _istapped = true;
                    await PopupNavigation.PushAsync(new Agreement(topUp, Nammdah));
                    _istapped = false;
                    return;
                }
                // Reached only when there is no internet connection.
                if (_istapped == true) { return; }
                _istapped = true;
                await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                _istapped = false;
            }
            catch (Exception e2)
            {
                // The catch reuses the tap guard, so an error during a tap shows one generic
                // message.
                if (_istapped == true) { return; }
                _istapped = true;
                await DisplayAlert("", "حدث خطأ يرجى التأكد من ادخال الحقول", "موافق");
                _istapped = false;
            }
        }
    }
}
