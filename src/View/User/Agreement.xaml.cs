/*
 * Shows a popup that asks the user to accept an agreement for one of fourteen request kinds, then
 * posts that request to the server and reports the outcome. Each constructor stores one model
 * object and fixes the pair cardTypeID and operation. Agreement_Clicked later matches that pair to
 * pick an endpoint under Setting.Url and the alert texts to show. PostOperation serializes the
 * model to JSON and posts it with the bearer token from Setting.accesstoken. It leaves the outcome
 * in the shared field ms, which the handler reads right after awaiting it. On a recognised outcome
 * the handler shows an alert, resets or pushes a page, and closes the popup; declining only closes
 * it.
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrabeTia.Model;
using BrabeTia.View.Master;

namespace BrabeTia.View.User
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Agreement : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Stops a second tap from starting another request while one is still awaited. It is set
        /// at the start of an online tap and cleared after the blocks have run, whether or not the
        /// popup closed.
        /// </summary>
        bool _istapped;
        Uri Uri;
        /// <summary>
        /// Static, so every instance shares it. The decline handler sets it to 0, and no other line
        /// in this class writes it.
        /// </summary>
        public static int AgreementID;
        /// <summary>
        /// Holds the outcome of the latest PostOperation. It is null when the body matched nothing,
        /// "1" for a failed request or non-success status, or one of two fixed texts for the bodies
        /// "1" and "2". Several blocks overwrite it with another text just before showing it.
        /// </summary>
        string ms;
        /// <summary>
        /// Service code set by the constructor. Together with operation it selects exactly one
        /// block in Agreement_Clicked; the values used are 1, 2, 3, 7, 8, 9, 10 and 15.
        /// </summary>
        int cardTypeID;
        /// <summary>
        /// 1 for a new request and 2 for a recharge or top-up; codes 8 and 15 occur only with 1.
        /// </summary>
        int operation;

        /// <summary>
        /// Only the field that matches the constructor used is set, and the rest stay null. Each
        /// handler block reads only the field that belongs to its own pair, so the null fields are
        /// never posted.
        /// </summary>
        Model.Family familyissuance;
        Model.FamilyRe familyRecharge;
        Model.Local localissuance;
        Model.Localrecharge localRecharge;
        Model.TravelL travelissuance;
        Model.TravelRe travelRecharge;
        Model.MizaSubscribe MizaNew;
        Model.MizaMizaTopUp MizaTopUp;
        Model.Tadawul_New TadawulNew;
        Model.Tadawul_Recharge TadawulRecharge;
        Model.MoneyGram_FormInsert MoneyGram;
        Model.SMSOrder_SelectDataInfo SMSSelect;
        Model.GiftCard GiftCardNew;
        Model.GiftCardRecharge GiftRecharge;

        /// <summary>
        /// Each constructor sets the pair before InitializeComponent and writes the notes into
        /// Lbnote after it, because Lbnote is only created when the XAML loads. Family issuance,
        /// for example, gives the pair (3, 1), which selects the first block of the handler.
        /// </summary>
        public Agreement(Model.Family familyissuance, string notes)
        {
            cardTypeID = 3;

            operation = 1;
            this.familyissuance = familyissuance;
            InitializeComponent();
            Lbnote.Text = notes;
        }
        /// <summary>
        /// Pair (3, 2): the handler posts familyRecharge and, on success, shows its own recharge
        /// text instead of ms.
        /// </summary>
        public Agreement(Model.FamilyRe familyRecharge, string notes)
        {
            cardTypeID = 3;

            operation = 2;
            this.familyRecharge = familyRecharge;
            InitializeComponent();
            Lbnote.Text = notes;
        }

        /// <summary>
        /// Pair (2, 1): posts localissuance to the local issuance endpoint.
        /// </summary>
        public Agreement(Model.Local localissuance, string notes)
        {
            cardTypeID = 2;

            operation = 1;
            this.localissuance = localissuance;
            InitializeComponent();
            Lbnote.Text = notes;
        }

        /// <summary>
        /// Pair (2, 2). No notes are taken, so Lbnote keeps whatever text the XAML gives it.
        /// </summary>
        public Agreement(Model.Localrecharge localRecharge)
        {
            cardTypeID = 2;

            operation = 2;
            this.localRecharge = localRecharge;
            InitializeComponent();
        }

        /// <summary>
        /// Pair (1, 1). This is the only pair whose success path pushes Master.Home modally instead
        /// of replacing Application.Current.MainPage.
        /// </summary>
        public Agreement(Model.TravelL travelissuance, string notes)
        {
            cardTypeID = 1;

            operation = 1;
            this.travelissuance = travelissuance;
            InitializeComponent();
            Lbnote.Text = notes;
        }

        /// <summary>
        /// Pair (1, 2). Unlike travel issuance, its success path replaces the main page.
        /// </summary>
        public Agreement(Model.TravelRe travelRecharge, string notes)
        {
            cardTypeID = 1;

            operation = 2;
            this.travelRecharge = travelRecharge;
            InitializeComponent();
            Lbnote.Text = notes;
        }
        /// <summary>
        /// The wallet pages show MizaAgreement and hide CalrodexAgreement. Every later overload does
        /// the opposite. The first six overloads leave both at their XAML defaults.
        /// </summary>
        public Agreement(Model.MizaSubscribe MizaNew, string notes)
        {
            // Pair (10, 1); the pair (10, 2) belongs to the next overload, and both share the same
            // block layout in the handler.
            cardTypeID = 10;
            operation = 1;
            this.MizaNew = MizaNew;
            InitializeComponent();
            Lbnote.Text = notes;
            // Set after InitializeComponent, since both agreement elements exist only once the
            // XAML has loaded.
            MizaAgreement.IsVisible = true;
            CalrodexAgreement.IsVisible = false;
        }
        public Agreement(Model.MizaMizaTopUp MizaTopUp, string notes)
        {
            cardTypeID = 10;
            operation = 2;
            this.MizaTopUp = MizaTopUp;
            InitializeComponent();
            Lbnote.Text = notes;
            MizaAgreement.IsVisible = true;
            CalrodexAgreement.IsVisible = false;
        }
        public Agreement(Model.Tadawul_New TadawulNew, string notes)
        {
            // Code 9 has both a new (1) and a recharge (2) overload.
            cardTypeID = 9;
            operation = 1;
            this.TadawulNew = TadawulNew;
            InitializeComponent();
            Lbnote.Text = notes;
            MizaAgreement.IsVisible = false;
            CalrodexAgreement.IsVisible = true;
        }
        public Agreement(Model.Tadawul_Recharge TadawulRecharge, string notes)
        {
            cardTypeID = 9;
            operation = 2;
            this.TadawulRecharge = TadawulRecharge;
            InitializeComponent();
            Lbnote.Text = notes;
            MizaAgreement.IsVisible = false;
            CalrodexAgreement.IsVisible = true;
        }
        public Agreement(Model.MoneyGram_FormInsert MoneyGram, string notes)
        {
            // Code 8 has only this overload, so the handler has a block for operation 1 alone.
            cardTypeID = 8;
            operation = 1;
            this.MoneyGram = MoneyGram;
            InitializeComponent();
            Lbnote.Text = notes;
            MizaAgreement.IsVisible = false;
            CalrodexAgreement.IsVisible = true;
        }
        public Agreement(Model.GiftCard GiftCardNew, string notes)
        {
            // Code 7: operation 1 here, and 2 in the next overload.
            cardTypeID = 7;
            operation = 1;
            this.GiftCardNew = GiftCardNew;
            InitializeComponent();
            Lbnote.Text = notes;
            MizaAgreement.IsVisible = false;
            CalrodexAgreement.IsVisible = true;
        }
        public Agreement(Model.GiftCardRecharge GiftRecharge, string notes)
        {
            cardTypeID = 7;
            operation = 2;
            this.GiftRecharge = GiftRecharge;
            InitializeComponent();
            Lbnote.Text = notes;
            MizaAgreement.IsVisible = false;
            CalrodexAgreement.IsVisible = true;
        }
        public Agreement(Model.SMSOrder_SelectDataInfo SMSSelect, string notes)
        {
            // Code 15 with operation 1; this pair is matched by the last block the handler tests.
            cardTypeID = 15;
            operation = 1;
            this.SMSSelect = SMSSelect;
            InitializeComponent();
            Lbnote.Text = notes;
            MizaAgreement.IsVisible = false;
            CalrodexAgreement.IsVisible = true;
        }

        /// <summary>
        /// Handles the accept button and runs at most one request per tap. The guard flag blocks
        /// repeats, the pair picks one block, and that block awaits PostOperation and then branches
        /// on ms. The blocks are separate ifs, not else-ifs. Only one matches, because the pair
        /// never changes after construction.
        /// </summary>
        [Obsolete]
        async private void Agreement_Clicked(object sender, EventArgs e)
        {
            // When offline, the tap never touches _istapped or the server, so the user can tap
            // again once connected.
            if (NetworkCheck.IsInternet())
            {
                // A tap that arrives while an earlier one is still awaiting returns here and does
                // nothing.
                if (_istapped) return;
                _istapped = true;
                if (cardTypeID == 3 && operation == 1)
                {
                    await PostOperation(new Uri(Setting.Url + "/CardIssuanceFamily"), familyissuance);
                    // PostOperation sets ms. The value "1" stands for a non-success HTTP status
                    // or a request that failed. The other two values are fixed texts that map to
                    // the server bodies "1" and "2". Any other body leaves ms null. In that case
                    // no branch matches and the popup stays open.
                    if (ms == "1")
                    {
                        // A failure shows the connection alert and keeps the popup open. The user
                        // can retry once _istapped is cleared at the end.
                        await DisplayAlert("", "يرجى التحقق من الاتصال بالانترنت", "موافق");
                    }
                    else if (ms == "تم ارسال طلب اصدار البطاقة بنجاح")
                    {
                        await DisplayAlert("", ms, "موافق");
                        // Both server outcomes, new and already requested, lead to the same page
                        // reset and popup close; only the alert text differs.
                        Application.Current.MainPage = new Master.MasterDetailPage1();
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                    else if (ms == "لقد تم الطلب مسبقا!")
                    {
                        await DisplayAlert("", ms, "موافق");
                        Application.Current.MainPage = new Master.MasterDetailPage1();
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                }
                // Recharge blocks still compare ms against the text set for body "1", then show a
                // separate recharge text in the alert.
                if (cardTypeID == 3 && operation == 2)
                {
                    await PostOperation(new Uri(Setting.Url + "/RechargeCardFamily"), familyRecharge);
                    if (ms == "1")
                    {
                        await DisplayAlert("", "يرجى التحقق من الاتصال بالانترنت", "موافق");

                    }
                    else if (ms == "تم ارسال طلب اصدار البطاقة بنجاح")
                    {
                        await DisplayAlert("", "تم ارسال طلب شحن البطاقة بنجاح", "موافق");
                        Application.Current.MainPage = new Master.MasterDetailPage1();
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                    else if (ms == "لقد تم الطلب مسبقا!")
                    {
                        await DisplayAlert("", ms, "موافق");
                        Application.Current.MainPage = new Master.MasterDetailPage1();
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                }
                // Pair (2, 1) follows the family issuance pattern with its own endpoint and model.
                if (cardTypeID == 2 && operation == 1)
                {
                    await PostOperation(new Uri(Setting.Url + "/CardIssuanceLocal"), localissuance);
                    if (ms == "1")
                    {
                        await DisplayAlert("", "يرجى التحقق من الاتصال بالانترنت", "موافق");
                    }
                    else if (ms == "تم ارسال طلب اصدار البطاقة بنجاح")
                    {
                        await DisplayAlert("", ms, "موافق");
                        Application.Current.MainPage = new Master.MasterDetailPage1();
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                    else if (ms == "لقد تم الطلب مسبقا!")
                    {
                        await DisplayAlert("", ms, "موافق");
                        Application.Current.MainPage = new Master.MasterDetailPage1();
                        await PopupNavigation.Instance.PopAsync(true);
                    }

                }
                if (cardTypeID == 2 && operation == 2)
                {
                    // Posts localRecharge, whose constructor took no notes.
                    await PostOperation(new Uri(Setting.Url + "/RechargeCardLocal"), localRecharge);
                    if (ms == "1")
                    {
                        await DisplayAlert("", "يرجى التحقق من الاتصال بالانترنت", "موافق");

                    }
                    else if (ms == "تم ارسال طلب اصدار البطاقة بنجاح")
                    {
                        await DisplayAlert("", "تم ارسال طلب شحن البطاقة بنجاح", "موافق");
                        Application.Current.MainPage = new Master.MasterDetailPage1();
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                    else if (ms == "لقد تم الطلب مسبقا!")
                    {
                        await DisplayAlert("", ms, "موافق");
                        Application.Current.MainPage = new Master.MasterDetailPage1();
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                }
                // Here success pushes Home as a modal page on top of the current main page instead
                // of replacing it, then closes the popup.
                if (cardTypeID == 1 && operation == 1)
                {
                    await PostOperation(new Uri(Setting.Url + "/CardVisaTravel"), travelissuance);
                    if (ms == "1")
                    {
                        await DisplayAlert("", "يرجى التحقق من الاتصال بالانترنت", "موافق");

                    }
                    else if (ms == "تم ارسال طلب اصدار البطاقة بنجاح")
                    {
                        await DisplayAlert("", ms, "موافق");
                        await Application.Current.MainPage.Navigation.PushModalAsync(new Master.Home());
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                    else if (ms == "لقد تم الطلب مسبقا!")
                    {
                        await DisplayAlert("", ms, "موافق");
                        await Application.Current.MainPage.Navigation.PushModalAsync(new Master.Home());
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                }
                if (cardTypeID == 1 && operation == 2)
                {
                    // Mirrors the family recharge block, with the travel recharge endpoint and
                    // model.
                    await PostOperation(new Uri(Setting.Url + "/RechargeCardVisaTravel"), travelRecharge);
                    if (ms == "1")
                    {
                        await DisplayAlert("", "يرجى التحقق من الاتصال بالانترنت", "موافق");
                    }
                    else if (ms == "تم ارسال طلب اصدار البطاقة بنجاح")
                    {
                        await DisplayAlert("", "تم ارسال طلب شحن البطاقة بنجاح", "موافق");
                        Application.Current.MainPage = new Master.MasterDetailPage1();
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                    else if (ms == "لقد تم الطلب مسبقا!")
                    {
                        await DisplayAlert("", ms, "موافق");
                        Application.Current.MainPage = new Master.MasterDetailPage1();
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                }

                if (cardTypeID == 10 && operation == 1)
                {
                    // Posts MizaNew. Both outcomes show texts specific to this service instead of
                    // the stored ms.
                    await PostOperation(new Uri(Setting.Url + "/MizaInsert"), MizaNew);
                    if (ms == "1")
                    {
                        await DisplayAlert("", "يرجى التحقق من الاتصال بالانترنت", "موافق");
                    }
                    else if (ms == "تم ارسال طلب اصدار البطاقة بنجاح")
                    {
                        await DisplayAlert("", "لقد قمت بطلب الإشتراك في محفظة ميزا بنجاح", "موافق");
                        Application.Current.MainPage = new Master.MasterDetailPage1();
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                    else if (ms == "لقد تم الطلب مسبقا!")
                    {
                        // ms is overwritten only to feed the alert. The next call to PostOperation
                        // clears ms before the request, so the overwritten value is never read
                        // again.
                        ms = "لقد قمت بالإشتراك في محفظة ميزا مسبقا";
                        await DisplayAlert("", ms, "موافق");
                        Application.Current.MainPage = new Master.MasterDetailPage1();
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                }
                if (cardTypeID == 10 && operation == 2)
                {
                    await PostOperation(new Uri(Setting.Url + "/MizaRecharge"), MizaTopUp);
                    if (ms == "1")
                    {
                        await DisplayAlert("", "يرجى التحقق من الاتصال بالانترنت", "موافق");

                    }
                    else if (ms == "تم ارسال طلب اصدار البطاقة بنجاح")
                    {
                        await DisplayAlert("", "لقد قمت بطلب شحن في محفظة ميزا بنجاح", "موافق");
                        Application.Current.MainPage = new Master.MasterDetailPage1();
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                    else if (ms == "لقد تم الطلب مسبقا!")
                    {
                        // The top-up block reuses the same already-subscribed text as the
                        // subscription block.
                        ms = "لقد قمت بالإشتراك في محفظة ميزا مسبقا";
                        await DisplayAlert("", ms, "موافق");
                        Application.Current.MainPage = new Master.MasterDetailPage1();
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                }

                if (cardTypeID == 9 && operation == 1)
                {
                    // Code 9 replaces both outcome texts, as the code-10 blocks do.
                    await PostOperation(new Uri(Setting.Url + "/TadawulInsert"), TadawulNew);
                    if (ms == "1")
                    {
                        await DisplayAlert("", "يرجى التحقق من الاتصال بالانترنت", "موافق");
                    }
                    else if (ms == "تم ارسال طلب اصدار البطاقة بنجاح")
                    {
                        await DisplayAlert("", "تم إرسال طلب إصدار البطاقة بنجاح", "موافق");
                        Application.Current.MainPage = new Master.MasterDetailPage1();
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                    else if (ms == "لقد تم الطلب مسبقا!")
                    {
                        // This replacement text is the same one used by the code 7 and code 15
                        // blocks.
                        ms = "لقد قمت بالإشتراك  مسبقا";
                        await DisplayAlert("", ms, "موافق");
                        Application.Current.MainPage = new Master.MasterDetailPage1();
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                }
                if (cardTypeID == 9 && operation == 2)
                {
                    await PostOperation(new Uri(Setting.Url + "/TadawulRecharge"), TadawulRecharge);
                    if (ms == "1")
                    {
                        await DisplayAlert("", "يرجى التحقق من الاتصال بالانترنت", "موافق");

                    }
                    else if (ms == "تم ارسال طلب اصدار البطاقة بنجاح")
                    {
                        await DisplayAlert("", "تم إرسال طلب شحن البطاقة بنجاح", "موافق");
                        Application.Current.MainPage = new Master.MasterDetailPage1();
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                    else if (ms == "لقد تم الطلب مسبقا!")
                    {
                        ms = "لقد قمت بالإشتراك  مسبقا";
                        await DisplayAlert("", ms, "موافق");
                        Application.Current.MainPage = new Master.MasterDetailPage1();
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                }
                if (cardTypeID == 8 && operation == 1)
                {
                    // Code 8 posts to the by-branch endpoint and has no recharge block.
                    await PostOperation(new Uri(Setting.Url + "/MoneyGramInsertByBranch"), MoneyGram);
                    if (ms == "1")
                    {
                        await DisplayAlert("", "يرجى التحقق من الاتصال بالانترنت", "موافق");
                    }
                    else if (ms == "تم ارسال طلب اصدار البطاقة بنجاح")
                    {
                        await DisplayAlert("", "لقد قمت بطلب حوالة MoneyGram بنجاح", "موافق");
                        Application.Current.MainPage = new Master.MasterDetailPage1();
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                    else if (ms == "لقد تم الطلب مسبقا!")
                    {
                        // This body-"2" text differs from the one in every other block.
                        ms = "لقد قمت مسبقا بالإشتراك في هذه الخدمة";
                        await DisplayAlert("", ms, "موافق");
                        Application.Current.MainPage = new Master.MasterDetailPage1();
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                }
                if (cardTypeID == 7 && operation == 1)
                {
                    // Code 7 follows the same pattern as code 9, with its own endpoint and model.
                    await PostOperation(new Uri(Setting.Url + "/GiftCardInsert"), GiftCardNew);
                    if (ms == "1")
                    {
                        await DisplayAlert("", "يرجى التحقق من الاتصال بالانترنت", "موافق");
                    }
                    else if (ms == "تم ارسال طلب اصدار البطاقة بنجاح")
                    {
                        await DisplayAlert("", "تم إرسال طلب إصدار البطاقة بنجاح", "موافق");
                        Application.Current.MainPage = new Master.MasterDetailPage1();
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                    else if (ms == "لقد تم الطلب مسبقا!")
                    {
                        ms = "لقد قمت بالإشتراك  مسبقا";
                        await DisplayAlert("", ms, "موافق");
                        Application.Current.MainPage = new Master.MasterDetailPage1();
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                }
                if (cardTypeID == 7 && operation == 2)
                {
                    // The gift recharge endpoint name differs in word order from the other
                    // recharge endpoints, so it must be kept exactly as written.
                    await PostOperation(new Uri(Setting.Url + "/GiftRechargeCard"), GiftRecharge);
                    if (ms == "1")
                    {
                        await DisplayAlert("", "يرجى التحقق من الاتصال بالانترنت", "موافق");

                    }
                    else if (ms == "تم ارسال طلب اصدار البطاقة بنجاح")
                    {
                        await DisplayAlert("", "تم إرسال طلب شحن البطاقة بنجاح", "موافق");
                        Application.Current.MainPage = new Master.MasterDetailPage1();
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                    else if (ms == "لقد تم الطلب مسبقا!")
                    {
                        ms = "لقد قمت بالإشتراك  مسبقا";
                        await DisplayAlert("", ms, "موافق");
                        Application.Current.MainPage = new Master.MasterDetailPage1();
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                }
                if (cardTypeID == 15 && operation == 1)
                {
                    // This is the last block; after it, control always falls through to the flag
                    // reset.
                    await PostOperation(new Uri(Setting.Url + "/SMSOrderInsert"), SMSSelect);
                    if (ms == "1")
                    {
                        await DisplayAlert("", "يرجى التحقق من الاتصال بالانترنت", "موافق");
                    }
                    else if (ms == "تم ارسال طلب اصدار البطاقة بنجاح")
                    {
                        await DisplayAlert("", "تم إرسال طلب الإشتراك بخدمة SMS بنجاح", "موافق");
                        Application.Current.MainPage = new Master.MasterDetailPage1();
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                    else if (ms == "لقد تم الطلب مسبقا!")
                    {
                        ms = "لقد قمت بالإشتراك  مسبقا";
                        await DisplayAlert("", ms, "موافق");
                        Application.Current.MainPage = new Master.MasterDetailPage1();
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                }
                // Reached after every block, even when ms matched nothing or the popup was already
                // popped. A failed or unrecognised reply therefore leaves the popup ready for
                // another tap.
                _istapped = false;

            }
            else
            {
                // This offline text differs from the one shown when a request fails.
                await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");
            }
        }

        async private void NoAgreement_Clicked(object sender, EventArgs e)
        {
            // Declining writes 0 to the static AgreementID, which every instance shares, then
            // closes the popup without sending any request.
            Agreement.AgreementID = 0;
            await PopupNavigation.Instance.PopAsync(true);
        }


        /// <summary>
        /// Posts the model as JSON and records the outcome in ms instead of returning it. Callers
        /// must await it and read ms right after; the _istapped guard keeps a second call from
        /// running in the meantime. A new HttpClient is created on each call, and the header
        /// carries Setting.accesstoken as it is at call time.
        /// </summary>
        async private System.Threading.Tasks.Task PostOperation(Uri uri, object model)
        {
            var httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Setting.accesstoken);
            // The model is passed as object, so JsonConvert serializes its runtime type; a null
            // model serializes as the text null.
            var json = JsonConvert.SerializeObject(model);
            var content = new StringContent(json, Encoding.UTF8, "application/json");
            // The previous tap's result is cleared, so only this request's outcome is read.
            ms = null;
            try
            {
                // ConfigureAwait(false) lets the rest of this method run off the UI thread. That
                // is fine here, because it only sets ms, and the caller's own await resumes on its
                // context before touching the UI.
                var response = await httpClient.PostAsync(uri, content).ConfigureAwait(false);
                // Any non-2xx status, for example 401 or 500, becomes "1" and shows the connection
                // alert.
                if (response.IsSuccessStatusCode)
                {
                    // A success body other than exactly "1" or "2", such as an empty string, sets
                    // nothing, so ms stays null.
                    string r = await response.Content.ReadAsStringAsync();
                    // The body is compared as raw text, so "1" must arrive exactly, with no quotes or
                    // whitespace. For example, a JSON-quoted "\"1\"" would match neither case and
                    // leave ms null.
                    if (r == "1")
                    {
                        ms = "تم ارسال طلب اصدار البطاقة بنجاح";
                    }
                    else if (r == "2")
                    {
                        ms = "لقد تم الطلب مسبقا!";
                    }
                }
                else
                {
                    ms = "1";
                }
            }
            catch (Exception)
            {
                // A dropped connection or a timeout is a connection problem too.
                ms = "1";
            }

        }
    }


}
