/*
 * Shows a support-ticket form that loads a product list from the server and posts the chosen
 * product, problem category and description as a new ticket. The constructor starts GetCardType,
 * which fills the product picker and the static CardTypeSelects list. Button_Clicked then
 * validates the pickers and notes, posts to TicketInsert, and reports the outcome through the
 * static Login.OK flag. Both methods send a bearer token from Setting.accesstoken and show their
 * results in alerts. The _istapped flag is shared by every alert path, so while one alert is open
 * another path returns without showing its own.
 */
using System;
using System.Collections.Generic;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrabeTia.View.User;
using Newtonsoft.Json;
using BrabeTia.Model;
using Xamarin.Essentials;

namespace BrabeTia.View.Support
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportTicket : ContentPage
    {
        /// <summary>
        /// Set while an alert is awaited; any path that finds it set returns at once, so alerts
        /// never stack.
        /// </summary>
        private bool _istapped;
        int productSelected
        {
            get; set;
        }
        int ProblemClassSelected
        {
            get; set;
        }
        /// <summary>
        /// Assigned by GetCardType only when the server returns a non-empty list; being static, it
        /// is shared by every instance of the page.
        /// </summary>
        public static List<CardTypesSelect> CardTypeSelects;
        public SupportTicket()
        {
            InitializeComponent();
            // GetCardType is async void, so the constructor continues once it first awaits; the
            // product list may arrive after these indices are set.
            GetCardType();
            product.SelectedIndex = 0;
            ProblemClass.SelectedIndex = 0;
        }
        private async void Button_Clicked(object sender, EventArgs e)
        {
            if (NetworkCheck.IsInternet())
            {

                try
                {
                    // If nothing is selected, calling ToString on a null SelectedItem throws, and
                    // the catch below shows the generic fields alert instead of this one.
                    if (product.SelectedItem.ToString() == null || product.SelectedItem.ToString() == "")
                    {
                        if (this._istapped) return;

                        this._istapped = true;
                        await DisplayAlert("", "يرجى اختيار المنتج", "موافق");
                        this._istapped = false;
                        return;                      
                    }
                    else if (ProblemClass.SelectedItem.ToString() == null || ProblemClass.SelectedItem.ToString() == "")
                    {
                        if (this._istapped) return;

                        this._istapped = true;
                        await DisplayAlert("", "يرجى اختيار تصنيف المشكلة", "موافق");
                        this._istapped = false;
                        return;
                    }
                    else if (Notes.Text==null)
                    {
                        if (this._istapped) return;

                        this._istapped = true;
                        await DisplayAlert("", "يرجى ادخال وصف المشكلة", "موافق");
                        this._istapped = false;
                        return;
                    }
                }
                catch (Exception f)
                {
                    if (this._istapped) return;

                    this._istapped = true;
                    await DisplayAlert("", " يرجى التأكد من ادخال الحقول", "موافق");
                    this._istapped = false;
                    return;
                }
                // The picker holds CardTypesSelect objects, so the ticket carries the product's ID
                // rather than its position, while the category below is sent by position; for
                // example, the third category has index 2 and is sent as the string "3".
                CardTypesSelect Item = product.SelectedItem as CardTypesSelect;
                productSelected = Item.ID;            
                // The categories are numbered from 1, in the order the picker lists them.
                ProblemClassSelected = ProblemClass.SelectedIndex + 1;

                
                Uri uri = new Uri(Setting.Url + "/TicketInsert");
                Login.OK = "null";



                try
                {
                    // A new client is built for each send, with the full TicketInsert URI as its
                    // base address and the target of the post.
                    var httpClient = new HttpClient { DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken) }, BaseAddress = uri };

                    // Serialize our Item for sending to the Web API.
                    StringContent Json = new StringContent(JsonConvert.SerializeObject(new TicketIssuanceSelect()
                    {
                       CustomerID=Login.CustomerID,product=productSelected,Notes=Notes.Text,problemClass= ProblemClassSelected.ToString()
                    }), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await httpClient.PostAsync(httpClient.BaseAddress, Json);

                    // A non-success status leaves Login.OK at "null", so the error alert below is
                    // shown.
                    if (response.IsSuccessStatusCode)

                    {
                        string Result = await response.Content.ReadAsStringAsync();
                        // The server's success answer is the literal body 1; any other body sets
                        // Login.error and leads to the error alert.
                        if(Result== "1")
                        {
                            Login.OK = "OK";
                        }
                        else
                        {
                            Login.error = "error";
                        }
                    }

                }
                catch (Exception f)
                {
                    // A failure while building the client, sending or reading the reply ends here
                    // with the fields alert, and no result alert follows.
                    if (this._istapped) return;

                    this._istapped = true;
                    await DisplayAlert("", " يرجى التأكد من ادخال جميع الحقول", "موافق");
                    this._istapped = false;
                    return;
                }



                // Login.OK is static; it is cleared before the send, so only this send sets it.
                if (Login.OK == "OK")
                {
                    if (this._istapped) return;

                    this._istapped = true;
                    await DisplayAlert("", " تم ارسال البلاغ عن المشكلة بنجاح", "موافق");
                    // After a success, the app's main page is replaced, which leaves this form.
                    Application.Current.MainPage = new Master.MasterDetailPage1();
                    this._istapped = false;
                }
                else
                {
                    if (this._istapped) return;

                    this._istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    this._istapped = false;
                }
               
               


            }
            else
            {
                if (this._istapped) return;

                this._istapped = true;
                await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                this._istapped = false;
            }
        }

        /// <summary>
        /// Loads the product list into the product picker. A failure shows an alert, and nothing is
        /// retried.
        /// </summary>
        public async void GetCardType()
        {
            if (NetworkCheck.IsInternet())
            {
                Uri uri = new Uri(Setting.Url + "/CardTypeSelect");

                try
                {
                    // The request body is a CardTypesSelect with ID -1; the reply is treated
                    // either as the literal 1 or as a JSON list of products.
                    var httpClient = new HttpClient { DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken) }, BaseAddress = uri };

                    // Serialize our Item for sending to the Web API.
                    StringContent Json = new StringContent(JsonConvert.SerializeObject(new CardTypesSelect()
                    {
                        ID = -1
                    }), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await httpClient.PostAsync(httpClient.BaseAddress, Json);

                    if (response.IsSuccessStatusCode)
                    {
                        string Result = await response.Content.ReadAsStringAsync();
                        // A body of 1 is skipped, leaving the picker as it was; an empty list sets
                        // Login.error instead of replacing the items.
                        if (Result != "1") {
                            var c = JsonConvert.DeserializeObject<List<CardTypesSelect>>(Result);
                            if (c.Count > 0)
                            {
                                CardTypeSelects = c;
                                // Setting ItemsSource here fills the picker that the constructor
                                // already pointed at index 0.
                                product.ItemsSource = CardTypeSelects;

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
                    // Any exception, including malformed JSON, resets Login.errCh and shows an
                    // alert.
                    Login.errCh = 0;
                    if (_istapped) return;

                    _istapped = true;
                    await DisplayAlert("", "خطاء في العملية", "موافق");
                    _istapped = false;
                }
            }
            else
            {
                // Without a connection, nothing is requested and the picker stays empty.
                if (_istapped) return;

                _istapped = true;
                await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
                _istapped = false;
            }
        }
    }
}
