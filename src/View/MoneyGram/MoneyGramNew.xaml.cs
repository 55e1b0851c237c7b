/*
 * Collects a transfer request from the signed-in customer and hands it to an agreement popup. The
 * constructor fills the sender fields from the static Login values and starts GetBranchSelect,
 * which posts to the server and fills the branch picker. The two radio handlers record which kind
 * of identity is given. Button_Clicked checks the fields in a fixed order, runs two server checks
 * that report back through Login.error, builds the form object and pushes the popup. The _istapped
 * flag is shared by every alert and by the popup, so only one of them is on screen at a time.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using BrabeTia.Model;
using BrabeTia.View.User;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;

namespace BrabeTia.View.MoneyGram
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoneyGramNew : ContentPage
    {
        /// <summary>
        /// False for an identity card and true for a passport. The two radio handlers set it, and
        /// it is copied into the form as IdentityKind; it starts false, so the form sends false if
        /// neither radio has fired.
        /// </summary>
        private bool IdentityKind;
        /// <summary>
        /// Static, so every instance of the page shares it, and any instance that loads a non-empty
        /// branch list replaces it. It stays null until such a load returns.
        /// </summary>
        public static List<BranchSelect> BranchSelects;
        /// <summary>
        /// Holds the id of the picked branch. It is set only just before the form is built, from
        /// the BranchSelect selected in the picker.
        /// </summary>
        int BranchSelected;
        /// <summary>
        /// Guard shared by every alert and by the agreement popup. It is set before an await and
        /// cleared after it, so a second tap or load while one is showing returns at once instead
        /// of stacking another.
        /// </summary>
        bool _istapped;
        /// <summary>
        /// Purpose text sent with the form. It is chosen from the picker index on submit and stays
        /// null until then.
        /// </summary>
        string PurposOfFundsSelected;
        /// <summary>
        /// Filled from Login.DObc when that parses. Otherwise it keeps default(DateTime), which the
        /// submit checks treat as no date chosen.
        /// </summary>
        DateTime DOB_Selected;
  
        /// <summary>
        /// Copies the stored customer details into the entries. GetBranchSelect is async void, so
        /// the constructor does not wait for the branch list and carries on once that method
        /// reaches its first await.
        /// </summary>
        public MoneyGramNew()
        {
            InitializeComponent();
            SenderEnglishName.Text = Login.EnNamec;
            PhoneNumber.Text = Login.Phonec;
            NID.Text = Login.NIDc;
            PassportNum.Text = Login.PassportNumc;
            // TryParse leaves DOB_Selected at default(DateTime) on an empty or malformed string,
            // and the date picker then keeps its own date.
            if (DateTime.TryParse(Login.DObc, out DOB_Selected))
                DOB.Date = DOB_Selected;
            GetBranchSelect();
            // Both pickers start on their first item.
            ByBranch.SelectedIndex = 0;
            PurposOfFunds.SelectedIndex = 0;
        }
        /// <summary>
        /// Handler for the card radio. It sets the label shown for the identity number and makes
        /// the form send false as IdentityKind.
        /// </summary>
        private void RadioIDCard_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            IDCardPassport.Text = "بطاقة شخصية";
            IdentityKind = false;
        }

        /// <summary>
        /// Handler for the passport radio. It sets the label to the passport wording and makes the
        /// form send true as IdentityKind.
        /// </summary>
        private void RadioPassport_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            IDCardPassport.Text = "جواز السفر";
            IdentityKind = true;
        }
        /// <summary>
        /// Fetches the branch list by posting to the BranchSelect endpoint and puts the result into
        /// the picker and the static BranchSelects. When there is no connection it shows an alert
        /// instead, and it never throws to the caller, because every exception ends in its catch.
        /// </summary>
        public async void GetBranchSelect()
        {
            if (NetworkCheck.IsInternet())
            {
                // The endpoint is built from the shared base URL in Setting.
                Uri requestUri = new Uri(Setting.Url + "/BranchSelect");
                try
                {
                    // The client's BaseAddress is the full endpoint, and PostAsync is given that
                    // same address. The client is disposed when the using block ends.
                    using (var httpClient = new HttpClient
                    {
                        DefaultRequestHeaders =
                            { Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken) },
                        BaseAddress = requestUri
                    })
                    {
                        // The body is an empty BranchSelect serialized to JSON, and the request
                        // carries the bearer token from Setting.accesstoken.
                        var json = JsonConvert.SerializeObject(new BranchSelect());
                        var content = new StringContent(json, Encoding.UTF8, "application/json");
                        var response = await httpClient.PostAsync(httpClient.BaseAddress, content);
                        // A non-success status ends the method with no alert and no change to the
                        // picker.
                        if (response.IsSuccessStatusCode)
                        {
                            var json2 = await response.Content.ReadAsStringAsync();

                            // A body of exactly "1" is treated as having no list and is skipped
                            // without any message.
                            if (json2 != "1")
                            {
                                var branch = JsonConvert.DeserializeObject<List<BranchSelect>>(json2);
                                // Only a non-empty list replaces BranchSelects and the picker
                                // source. An empty list leaves both as they were and sets
                                // Login.error to "error".
                                if (branch.Count > 0)
                                {

                                    BranchSelects = branch;
                                    ByBranch.ItemsSource = BranchSelects;
                                }
                                else
                                {
                                    Login.error = "error";
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Network, HTTP and JSON errors set Login.errCh to 0 and show an alert.
                    Login.errCh = 0;
                    // While another alert or the popup holds the guard, the error message is not
                    // shown.
                    if (_istapped)
                        return;
                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    _istapped = false;
                }
            }
            else
            {
                // With no connection, no request is made; the alert is shown only if nothing else
                // holds the guard.
                if (_istapped)
                return;
                else
                {
                    _istapped = true;
                    await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                    _istapped = false;
                }

            }
        }

        /// <summary>
        /// Checks the fields one at a time in a fixed order and stops at the first failure with an
        /// alert for that field, so one tap shows at most one message. Any exception raised inside,
        /// such as int.Parse on a non-numeric amount, lands in the catch at the end.
        /// </summary>
        [Obsolete]
        async void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                // With no item selected, SelectedItem is null and this call throws, which ends in
                // the catch alert.
                if (ByBranch.SelectedItem.ToString() == null || ByBranch.SelectedItem.ToString() == "")
                {
                    if (_istapped)
                        return;
                    else
                    {
                        _istapped = true;
                        await DisplayAlert("", "يرجى اختيار فرع المصرف", "موافق");
                        _istapped = false;
                    }
                    return;

                }

                else if (Amount.Text.Length == 0 || Amount.Text == null)
                {
                    if (_istapped)
                        return;
                    else
                    {
                        _istapped = true;
                        await DisplayAlert("", "يرجى ادخال قيمة الشحن", "موافق");
                        _istapped = false;
                    }
                    return;

                }

                else if (PassportNum.Text.Length == 0 || PassportNum.Text == null)
                {
                    if (_istapped)
                        return;
                    else
                    {
                        _istapped = true;
                        await DisplayAlert("", "يرجى ادخال رقم جواز السفر", "موافق");
                        _istapped = false;
                    }
                    return;
                }
                else if (NID.Text.Length == 0 || NID.Text == null)
                {
                    if (_istapped)
                        return;
                    else
                    {
                        _istapped = true;
                        await DisplayAlert("", "يرجى ادخال الرقم الوطني", "موافق");
                        _istapped = false;
                    }
                    return;
                }
                else if (PhoneNumber.Text.Length == 0 || PhoneNumber.Text == null)
                {
                    if (_istapped)
                        return;
                    else
                    {
                        _istapped = true;
                        await DisplayAlert("", "يرجى ادخال رقم الهاتف", "موافق");
                        _istapped = false;
                    }
                    return;
                }
                else if (CountryName.Text.Length == 0 || CountryName.Text == null)
                {
                    if (_istapped)
                        return;
                    else
                    {
                        _istapped = true;
                        await DisplayAlert("", "يرجى ادخال البلد", "موافق");
                        _istapped = false;
                    }
                    return;
                }
                else if (PurposOfFunds.SelectedItem.ToString() == null || PurposOfFunds.SelectedItem.ToString() == "")
                {
                    if (_istapped)
                        return;
                    else
                    {
                        _istapped = true;
                        await DisplayAlert("", "يرجى اختيار الغرض من التحويل", "موافق");
                        _istapped = false;
                    }
                    return;
                }
                else if (ReceiverName.Text.Length == 0 || ReceiverName.Text == null)
                {
                    if (_istapped)
                        return;
                    else
                    {
                        _istapped = true;
                        await DisplayAlert("", "يرجى ادخال اسم المستفيد", "موافق");
                        _istapped = false;
                    }
                    return;
                }

                else if (IdentityNumber.Text.Length == 0 || IdentityNumber.Text == null)
                {
                    if (_istapped)
                        return;
                    else
                    {
                        _istapped = true;
                        await DisplayAlert("", "يرجى ادخال الرقم التعريفي", "موافق");
                        _istapped = false;
                    }
                    return;
                }
                else if (int.Parse(Amount.Text) < 100)
                {
                    if (_istapped)
                        return;
                    else
                    {
                        _istapped = true;
                        await DisplayAlert("", "يجب ان تكون القيمه اكبر من 100 وألا تتجاوز القيمة 2000 دينار", "موافق");
                        _istapped = false;
                    }
                    return;
                }
                else if (int.Parse(Amount.Text) > 2000)
                {
                    if (_istapped)
                        return;
                    else
                    {
                        _istapped = true;
                        await DisplayAlert("", "يجب ان تكون القيمه اكبر من 100 وألا تتجاوز القيمة 2000 دينار", "موافق");
                        _istapped = false;
                    }
                    return;
                }
                else if (ByBranch.SelectedItem.ToString() == null || ByBranch.SelectedItem.ToString() == "")
                {
                    if (_istapped)
                        return;
                    else
                    {
                        _istapped = true;
                        await DisplayAlert("", "يرجى اختيار الفرع الذي تريد ان تتم به المعاملة", "موافق");
                        _istapped = false;
                    }
                    return;
                }
                else if (DOB_Selected == default(DateTime))
                {
                    if (_istapped)
                        return;
                    else
                    {
                        _istapped = true;
                        await DisplayAlert("", "يرجى اختيار تاريخ الميلاد", "موافق");
                        _istapped = false;
                    }
                    return;
                }
                else if (POB.Text.Length == 0 || POB.Text == null)
                {
                    if (_istapped)
                        return;
                    else
                    {
                        _istapped = true;
                        await DisplayAlert("", "يرجى ادخال مكان الميلاد", "موافق");
                        _istapped = false;
                    }
                    return;
                }
                else if (Job.Text.Length == 0 || Job.Text == null)
                {
                    if (_istapped)
                        return;
                    else
                    {
                        _istapped = true;
                        await DisplayAlert("", "يرجى ادخال المهنة", "موافق");
                        _istapped = false;
                    }
                    return;
                }
                else if (sourceOfMoney.Text.Length == 0 || sourceOfMoney.Text == null)
                {
                    if (_istapped)
                        return;
                    else
                    {
                        _istapped = true;
                        await DisplayAlert("", "يرجى ادخال مصدر الأموال", "موافق");
                        _istapped = false;
                    }
                    return;
                }
                else if (PurposOfFunds.SelectedItem.ToString() == "" || PurposOfFunds.SelectedItem.ToString() == null)
                {
                    if (_istapped)
                        return;
                    else
                    {
                        _istapped = true;
                        await DisplayAlert("", "يرجى اختيار الغرض من التحويل", "موافق");
                        _istapped = false;
                    }
                    return;
                }
                else if (SenderCountryName.Text.Length == 0 || SenderCountryName.Text == null)
                {
                    if (_istapped)
                        return;
                    else
                    {
                        _istapped = true;
                        await DisplayAlert("", "يرجى ادخال البلد", "موافق");
                        _istapped = false;
                    }
                    return;
                }
                else if (CityName.Text.Length == 0 || CityName.Text == null)
                {
                    if (_istapped)
                        return;
                    else
                    {
                        _istapped = true;
                        await DisplayAlert("", "يرجى ادخال المدينة", "موافق");
                        _istapped = false;
                    }
                    return;
                }
                else if (StreetName.Text.Length == 0 || StreetName.Text == null)
                {
                    if (_istapped)
                        return;
                    else
                    {
                        _istapped = true;
                        await DisplayAlert("", "يرجى ادخال الشارع", "موافق");
                        _istapped = false;
                    }
                    return;
                }

                else
                {

                    // Maps the picker index to the purpose text sent with the form, and indexes 0,
                    // 1 and 2 each give their own string. Any other index keeps the value from an
                    // earlier submit, or null on the first one.
                    if (PurposOfFunds.SelectedIndex == 0)
                    {
                        PurposOfFundsSelected = "للدراسة";
                    }
                    if (PurposOfFunds.SelectedIndex == 1)
                    {
                        PurposOfFundsSelected = "العلاج";
                    }
                    if (PurposOfFunds.SelectedIndex == 2)
                    {
                        PurposOfFundsSelected = "مرتب";
                    }

                    // The server checks and the popup are reached only with a connection;
                    // otherwise the no-internet alert is shown.
                    if (NetworkCheck.IsInternet())
                    {
                        // CheckService reports through the shared Login.error rather than through
                        // a return value, and "1MG" means this service is stopped.
                        await CardCheck.CheckService(8);

                        if (Login.error == "1MG")
                        {
                            if (_istapped)
                                return;

                            else
                            {
                                _istapped = true;
                                await DisplayAlert("", "هذه الخدمة متوقفة حاليا", "موافق");
                                // Resetting Login.error keeps this code from being read again by a
                                // later check.
                                Login.error = "null";
                                _istapped = false;
                            }
                            return;

                        }
                        
                        // The pending-request check for this customer id also reports through
                        // Login.error. "-2MG" means a request is already waiting, and in that case
                        // no new form is built.
                        await BrabeTia.Model.MoneyGram.MoneyGramCheck(Login.CustomerID);

                        if (Login.error == "-2MG")
                        {
                            if (_istapped)
                                return;
                            else
                            {
                                _istapped = true;
                                await DisplayAlert("", "يوجد لديك طلب قيد الإنتظار", "موافق");
                                Login.error = "null";
                                _istapped = false;
                            }
                            return;
                        }

                        // The picker holds the BranchSelect objects loaded by GetBranchSelect, and
                        // the id of the selected one is sent in the form as ByBranch.
                        var b = ByBranch.SelectedItem as BranchSelect;
                        BranchSelected = b.id;


                        // SenderName comes from Login.CustomerName, while the SenderEnglishName
                        // entry is sent in its own field. BranchID is the customer's stored
                        // branch, and ByBranch is the branch picked on this page. SenderDOB and
                        // ReceiverPhone are sent as empty strings, and the birth date goes in DOB.
                        var moneyGram = new MoneyGram_FormInsert
                        {

                            CustomerID = Login.CustomerID,
                            BranchID = Login.BranchID,
                            SenderPhone = PhoneNumber.Text,
                            SenderName = Login.CustomerName,
                            SenderDOB = "",
                            ReceiverName = ReceiverName.Text,
                            ReceiverPhone = "",
                            IdentityKind = IdentityKind,
                            IdentityNumber = IdentityNumber.Text,
                            PurposOfFunds = PurposOfFundsSelected,
                            CountryName = CountryName.Text,
                            CityName = CityName.Text,
                            Amount = int.Parse(Amount.Text),

                            SenderEnglishName = SenderEnglishName.Text,
                            POB = POB.Text,
                            DOB = DOB_Selected,
                            Job = Job.Text,
                            sourceOfMoney = sourceOfMoney.Text,
                            StreetName = StreetName.Text,
                            SenderCountryName = SenderCountryName.Text,
                            ByBranch = BranchSelected,


                        };

                        // The form and a pin made of a single space are passed to the Agreement
                        // popup. This page does not post the form itself.
                        var pin = " ";
                        if (_istapped)
                            return;

                        else
                        {
                            _istapped = true;
                            // The guard stays set while the push is awaited, so repeated taps
                            // cannot open a second popup during that time.
                            await PopupNavigation.PushAsync(new Agreement(moneyGram, pin), true);

                            _istapped = false;
                        }
                    }
                    else
                    {
                        // Without a connection no server check runs and nothing is built; the user
                        // only sees the no-internet alert.
                        if (_istapped)
                            return;


                        _istapped = true;
                        await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                        _istapped = false;

                    }
                   


                }
               
            }

            catch (Exception)
            {
                // Any exception in the checks, parsing or server calls is reported with one
                // generic message asking to fill every field. That message is skipped while
                // another alert or the popup holds the guard.
                if (_istapped)
                    return;
                else
                {
                    _istapped = true;
                    await DisplayAlert("", " يرجى التأكد من ادخال جميع الحقول", "موافق");
                    _istapped = false;
                }

                return;
            }
        }

      


        /// <summary>
        /// Whatever date the user picks is replaced by the parsed Login.DObc. DOB_Selected, which
        /// goes into the form, is also set from Login.DObc in the constructor. DateTime.Parse
        /// throws FormatException if Login.DObc is not a parseable date.
        /// </summary>
        void DOB_DateSelected(System.Object sender, Xamarin.Forms.DateChangedEventArgs e)
        {
            DOB_Selected = DateTime.Parse(Login.DObc);
            DOB.Date = DOB_Selected;
        }

        void ReceiverName_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
           
        }
    }
}
