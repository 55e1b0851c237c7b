/*
 * Lets a customer ask for a replacement of a card, with the page set up for one of several card
 * type codes. The constructor sets the labels, the digit limit and the header image for the given
 * code, then starts loading the reason list from the server through GetReasonSelect. The send
 * button checks the pickers and text entries and checks for a pending request through
 * Model.Replacement, whose results arrive through fields on Login. It then posts the request with
 * ReplacementInsertPost, which reports back through the shared OK and err fields. The _istapped
 * flag keeps at most one alert open across all handlers.
 */
namespace BrabeTia.View.Replacement
{
    using Model;
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Text;
    using System.Threading.Tasks;
    using BrabeTia.View.Master;
    using BrabeTia.View.User;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using XF.Material.Forms.UI;
    using JsonConvert = Newtonsoft.Json.JsonConvert;
    using Plugin.Connectivity;
    using Acr.UserDialogs;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Replacement : ContentPage
    {
        /// <summary>
        /// Card type code set by the constructor. It stays 0 for any code other than 1, 2, 3 or 9,
        /// and that 0 is still sent to the reason lookup and the insert.
        /// </summary>
        int CardTypeID;
        /// <summary>
        /// Result of the last post: 1 is success from ReplacementPost, 2 is an unexpected reply, 3
        /// is a non-success status and 4 is an exception. Button_Clicked resets it to 0 before each
        /// send.
        /// </summary>
        int err;
        string OK = "";
        /// <summary>
        /// One-based request kind, the picker index plus one; for example, index 0 gives 1.
        /// </summary>
        int TypeStop;
        /// <summary>
        /// ID of the chosen ReasonSelect, sent to the server as ReasonWhyID.
        /// </summary>
        int ReasonSelected;
        #region TYPEReason 
        public static List<ReasonSelect> ItemsReason;

        #endregion
        /// <summary>
        /// Static, so the last loaded reason list is shared by every instance of this page.
        /// </summary>
        public static List<ReasonSelect> ReasonSelects;
       
        /// <summary>
        /// While an alert is being awaited, any other attempt to show an alert returns at once, so
        /// repeated taps cannot stack dialogs.
        /// </summary>
        bool _istapped = false;
        /// <summary>
        /// Each recognised code sets the title, the masked prefix label, the number of digits the
        /// user may type (10 for code 9, 4 for the others) and the header image.
        /// </summary>
        public Replacement(int CardType)
        {           
            InitializeComponent();
            if (CardType == 1)
            {
                CardTypeID = 1;
                this.CardTypeTXT.Text = "بطاقة فيزا السياحية";
                CardNoTypeTXT.Text = "639498XXXXXX";
                CardNoTXT.MaxLength = 4;
                ImgLostManu.Source = "VisaCardlost.png";

            }
            if (CardType == 2)
            {
                CardTypeID = 2;
                this.CardTypeTXT.Text = "بطاقة النخلة المحلية";
                CardNoTXT.MaxLength = 4;
                CardNoTypeTXT.Text = "639498XXXXXX";
                ImgLostManu.Source = "localCardLostTitle.png";
                if (ReasonTXT.SelectedIndex == 1 || ReasonTXT.SelectedIndex == 2)
                {
                    CardNoTXT.Text = "0000";
                }
             
            }
            if (CardType == 3)
            {
                CardTypeID = 3;
                this.CardTypeTXT.Text = "مشروع أرباب الاسر";
                CardNoTypeTXT.Text = "445006XXXXXX";
                CardNoTXT.MaxLength = 4;
                ImgLostManu.Source = "familyCardLostTitle.png";

            }
            if (CardType == 9)
            {
                CardTypeID = 9;
                this.CardTypeTXT.Text = "بطاقة تداول";
                CardNoTXT.MaxLength = 10;
                CardNoTypeTXT.Text = "901403XXXXXX";
                ImgLostManu.Source = "TadawulMLost.png";
                if (ReasonTXT.SelectedIndex == 1 || ReasonTXT.SelectedIndex == 2)
                {
                    CardNoTXT.Text = "0000";
                }
            }
            // Defaults the request kind to the first entry, so TypeStop becomes 1 unless the user
            // changes it.
            TypeStopTXT.SelectedIndex = 0;
            // This call is async void and is not awaited, so the constructor returns before the
            // reasons arrive and the reason picker stays empty until the reply binds it.
            GetReasonSelect(CardTypeID);
        }
        /// <summary>
        /// Posts the card type code as JSON to /ReasonSelect with the bearer token and binds the
        /// returned list to the reason picker. A reply of "1" or a failed status leaves the picker
        /// unchanged. An empty list sets Login.error to "error", and an exception sets Login.errCh
        /// to 0 and is otherwise swallowed.
        /// </summary>
        public async void GetReasonSelect(int CardTypeID)
        {

            if (NetworkCheck.IsInternet())
            {
                Uri uri = new Uri(Setting.Url + "/ReasonSelect");



                try
                {
                    // A new HttpClient is made per call. BaseAddress holds the full endpoint, so
                    // PostAsync targets that address directly.
                    HttpClient httpClient = new HttpClient
                    {
                        DefaultRequestHeaders = { Authorization =
                                  new AuthenticationHeaderValue("Bearer", Setting.accesstoken) },
                        BaseAddress = uri
                    };
                    var RQ = new ReasonSelect()
                    {
                        CardTypeId = CardTypeID,
                    };

                    string serialized = JsonConvert.SerializeObject(RQ);

                    StringContent content = new StringContent(serialized, Encoding.UTF8, "application/json");
                    var result = await httpClient.PostAsync(httpClient.BaseAddress, content);
                    if (result.IsSuccessStatusCode)
                    {
                        var re = await result.Content.ReadAsStringAsync();
                        // A body of exactly "1" is treated as a non-list reply and is not
                        // deserialized.
                        if (re != "1")
                        {
                            List<ReasonSelect> items = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ReasonSelect>>(re);
                            if (items.Count > 0)
                            {
                                ReasonSelects = items;
                                // The picker shows each ReasonSelect through its ToString, and
                                // Button_Clicked compares that text with two reason names.
                                ReasonTXT.ItemsSource = ReasonSelects;
                                return;
                            }
                            else
                            {
                                Login.error = "error";
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    Login.errCh = 0;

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
        /// <summary>
        /// Runs the pending-request checks, validates the inputs, stores the request kind and
        /// reason, then rechecks for a pending request before posting. Any exception, including a
        /// null picker selection, ends in the catch block.
        /// </summary>
        [Obsolete]
        private async void Button_Clicked(object sender, EventArgs e)//send
        {
            try
            {

                // These model calls run before validation. Their outcome is read later through
                // Login.error and Login.OK, not through a return value.
                await Model.Replacement.CheckIfYouHaveItCheck(BrabeTia.View.User.Login.CustomerID, CardTypeID);
                await Model.Replacement.CheckHaveRequest(BrabeTia.View.User.Login.CustomerID, CardTypeID);
                // Only for the expiry and lost-PIN reasons must a card number be typed; other
                // reasons accept an empty number. With no reason selected, SelectedItem is null
                // and ToString throws into the catch block.
                if (ReasonTXT.SelectedItem.ToString() == "إنتهاء صلاحية" || ReasonTXT.SelectedItem.ToString() == "فقدان PIN")
                {
                    if (CardNoTXT.Text == null || CardNoTXT.Text.Length == 0)
                    {
                        if (_istapped)
                            return;
                        _istapped = true;
                        await DisplayAlert("", "يرجى ادخال رقم البطاقة", "موافق");
                        _istapped = false;
                        return;
                    }
                }
                // With no request kind selected, ToString on the null item throws, and the user
                // sees the check-fields alert from the catch block.
                if (TypeStopTXT.SelectedItem.ToString() == null || TypeStopTXT.SelectedItem.ToString() == "")
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "يرجى اختيار نوع الطلب", "موافق");
                    _istapped = false;
                    return;
                }
                if (ReasonTXT.SelectedItem.ToString() == null || ReasonTXT.SelectedItem.ToString() == "")
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "يرجى اختيار السبب", "موافق");
                    _istapped = false;
                    return;
                }
                // Notes are required for every request.
                if (NotesTXT.Text == null || NotesTXT.Text.Length == 0)
                {
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "يرجى ادخال ملاحظات", "موافق");
                    _istapped = false;
                    return;
                }
                // Worked example: the second request kind (index 1) is sent as RequestKindID 2.
                TypeStop = TypeStopTXT.SelectedIndex + 1;
                // The cast relies on the picker holding the ReasonSelect items bound by
                // GetReasonSelect.
                var reasonselectview = (ReasonSelect)ReasonTXT.SelectedItem;
                ReasonSelected = reasonselectview.ID;

                if (NetworkCheck.IsInternet())
                {
                    // The loading overlay must be hidden on every exit; the hides after the
                    // pending check, after the insert and in the catch block cover this.
                    UserDialogs.Instance.ShowLoading(" جاري طلب بدل فاقد ");
                    OK = "";
                    err = 0;
                    // Rechecked right before the insert, so a request made since the page opened
                    // is caught. "-2T" in Login.error means a request is already waiting or in
                    // progress.
                    await Model.Replacement.CheckHaveRequest(BrabeTia.View.User.Login.CustomerID, CardTypeID);
                    if (BrabeTia.View.User.Login.error == "-2T")
                    {
                        UserDialogs.Instance.HideLoading();
                        if (_istapped)
                            return;
                        _istapped = true;
                        await DisplayAlert("", "لديك طلب مسبقا قيد الإنتظار او تحت الإجراء", "موافق");
                        // Set to the string "null" so later taps do not see the stale "-2T".
                        BrabeTia.View.User.Login.error = "null";
                        _istapped = false;
                        return;
                    }
                    // The insert runs only when Login.OK is "OK". Otherwise OK stays "" and err
                    // stays 0, so neither alert below is shown.
                    if (Login.OK == "OK")
                    {
                        await ReplacementInsertPost();
                    }
                    UserDialogs.Instance.HideLoading();
                    // OK and err are cleared above, so they hold only this tap's insert result.
                    if (OK == "OK")
                    {
                        if (_istapped)
                            return;
                        _istapped = true;
                        await DisplayAlert("", "تم ارسال طلب بدل فاقد بنجاح", "موافق");
                        // After success, Home is pushed modally on top of this page.
                        await this.Navigation.PushModalAsync(new Home());
                        _istapped = false;
                    }
                    // A server reply other than "1" (err 2), a non-success status code (err 3) and
                    // an exception during the insert (err 4) all show the error.
                    if (err > 1)
                    {
                        if (_istapped)
                            return;
                        _istapped = true;
                        await DisplayAlert("", "خطاء في العملية", "موافق");
                        _istapped = false;
                        return;
                    }

                }
                else
                {

                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                    _istapped = false;
                    return;
                }

            }
            catch (Exception p)
            {
                p.ToString();
                UserDialogs.Instance.HideLoading();
                if (_istapped)
                    return;
                _istapped = true;
                await DisplayAlert("", " يرجى التأكد من ادخال الحقول", "موافق");
                _istapped = false;
                return;
            }
        }
        /// <summary>
        /// Posts the customer ID and card type to /Replacement and reports only through err: 1 for
        /// a "1" reply, 2 for any other reply, 3 for a failed status and 4 for an exception.
        /// </summary>
        async Task ReplacementPost()
        {

            Uri uri = new Uri(Setting.Url + "/Replacement");

            try
            {
                HttpClient httpClient = new HttpClient
                {
                    DefaultRequestHeaders = { Authorization =
                                  new AuthenticationHeaderValue("Bearer", Setting.accesstoken) },
                    BaseAddress = uri
                };
                var RQ = new Replacement_CardIssuance()
                {
                    CustomerID = BrabeTia.View.User.Login.CustomerInfo[0].ID,
                    CardType = CardTypeID


                };

                string serialized = JsonConvert.SerializeObject(RQ);

                StringContent content = new StringContent(serialized, Encoding.UTF8, "application/json");
                var result = await httpClient.PostAsync(httpClient.BaseAddress, content);
                if (result.IsSuccessStatusCode)
                {
                    var re = await result.Content.ReadAsStringAsync();
                    if (re == "1")
                    {
                        err = 1;
                        return;
                    }
                    else
                    {
                        err = 2;
                        return;
                    }
                }
                else
                {
                    err = 3;
                    return;
                }
            }
            catch (Exception)
            {
                err = 4;
                return;


            }
        }
        /// <summary>
        /// Builds the request from page state, so TypeStop and ReasonSelected must already be set
        /// by Button_Clicked. A "1" reply sets OK to "OK"; other outcomes set err to 2, 3 or 4 as
        /// in ReplacementPost.
        /// </summary>
        async Task ReplacementInsertPost()
        {

            Uri uri = new Uri(Setting.Url + "/ReplacementInsert");

            try
            {
                HttpClient httpClient = new HttpClient
                {
                    DefaultRequestHeaders = { Authorization =
                                  new AuthenticationHeaderValue("Bearer", Setting.accesstoken) },
                    BaseAddress = uri
                };
                var RQ = new ReplacementCard()
                {
                    CardTypeID = CardTypeID,
                    BranchID = BrabeTia.View.User.Login.CustomerInfo[0].BranchID,
                    CustomerID = BrabeTia.View.User.Login.CustomerInfo[0].ID,
                    RequestKindID = TypeStop,
                    ReasonWhyID = ReasonSelected,
                    CardNo = CardNoTXT.Text,
                    Note = NotesTXT.Text


                };
                string serialized = JsonConvert.SerializeObject(RQ);

                StringContent content = new StringContent(serialized, Encoding.UTF8, "application/json");
                var result = await httpClient.PostAsync(httpClient.BaseAddress, content);
                if (result.IsSuccessStatusCode)
                {
                    var re = await result.Content.ReadAsStringAsync();
                    if (re == "1")
                    {
                        // Success sets OK but leaves err at 0, so the error branch in
                        // Button_Clicked stays silent.
                        OK = "OK";
                        return;
                    }
                    else
                    {
                        err = 2;
                        return;
                    }
                }
                else
                {
                    err = 3;
                    return;
                }
            }
            catch (Exception)
            {
                err = 4;
                return;


            }
        }
        private void backBotton_Clicked(object sender, EventArgs e)
        {
            // Closes this modal page; the returned task is not awaited.
            Navigation.PopModalAsync();
        }

        [Obsolete]
        private async void homeBotton_Clicked(object sender, EventArgs e)
        {

            // Pushes a new Home page modally on top of this one.
            await this.Navigation.PushModalAsync(new Home());
        }
    }
}
