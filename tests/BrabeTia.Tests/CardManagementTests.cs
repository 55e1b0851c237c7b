using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;
using Xunit;

namespace BrabeTia.Tests
{
    public class CardManagementTests
    {
        /// <summary>
        /// Each alert line ends with its only button, and the screen has to hold the text exactly,
        /// including the double space inside Sent.
        /// </summary>
        const string NoCard = "alert: لا يمكنك إجراء هذه العملية ... لأنه ليس لديك بطاقة [موافق]";
        const string PendingAlready = "alert: لديك طلب مسبقا قيد الإنتظار او تحت الإجراء [موافق]";
        const string NoReason = "alert: يرجى اختيار سبب الإيقاف [موافق]";
        const string Sent = "alert: تم إرسال  الطلب بنجاح [موافق]";

        // From the form's send button: the code popup, the code the bank sent, the success alert,
        // then the main screen (answering its notice).
        static void ConfirmWithTheSentCode(AppSession app, BankRun bank, string phone)
        {
            // The "\n" after the button label makes the check fail if " (disabled)" follows it, so
            // the code must have enabled the button. The second answer clears the notice Home
            // shows.
            Assert.Contains("== SMSVerification", app.Do("tap Button_Clicked"));
            Assert.Contains("button BtnAccept: تأكيد الإرسال\n", app.Do("type secretNumber " + bank.LastSms(phone)));
            Assert.Contains(Sent, app.Do("tap Agreement_Clicked"));
            Assert.Contains("== Home", app.Do("answer موافق"));
            app.Do("answer موافق");
        }

        /// <summary>
        /// A row line is indented two spaces, with the title first and the status last; the columns
        /// between them are not checked.
        /// </summary>
        static void AssertPendingRow(string screen, string title) =>
            Assert.Contains(screen.Split('\n'), l => l.StartsWith("  row: " + title + " |") && l.EndsWith("| قيد الإجراء"));

        // The customer's pending management request of the type, as the bank keeps it.
        static JsonElement PendingRequest(int customer, int cardType)
        {
            // Reads the bank's URL and API credentials from the copied settings and takes a bearer
            // token from /token, whose reply is a JSON string and so is deserialized as one.
            // Single() then fails the test unless exactly one matching request comes back.
            var cfg = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "BankServerData/settings.json")),
                null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
            using var http = new HttpClient { BaseAddress = new Uri((string)cfg["Url"]) };
            var token = JsonSerializer.Deserialize<string>(
                http.GetStringAsync($"/token?username={cfg["ApiUser"]}&password={cfg["ApiPassword"]}").Result);
            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            var reply = http.PostAsync("/CardManagementCheck", JsonContent.Create(new { CustomerID = customer, CardTypeID = cardType })).Result;
            return JsonDocument.Parse(reply.Content.ReadAsStringAsync().Result).RootElement.EnumerateArray().Single();
        }

        [Fact]
        public void ActivatingALocalCardSendsTheRequestOnceTheCodeIsTyped()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn("0912345678", "Ahmed2024");
            // Do with several commands returns only the last screen, so form is the screen of the
            // activation form.
            var form = app.Do("tap Local_Tapped", "tap CardManagement_Tapped", "tap ActivationCard_Tapped");
            Assert.Contains("== ActivationCard", form);
            Assert.Contains("entry CardName []: بطاقة النخلة المحلية", form);
            ConfirmWithTheSentCode(app, bank, "0912345678");

            AssertPendingRow(app.Do("tap Local_Tapped", "tap Request_Tapped"), "طلب تفعيل بطاقة النخلة المحلية");
            // The stored ServiceKind is 1 for activation here; the tests below expect 3 for
            // pausing and 2 for stopping.
            Assert.Equal(1, PendingRequest(1, 2).GetProperty("ServiceKind").GetInt32());
        }

        [Fact]
        public void PausingATravelCardSendsTheChosenReason()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn("0912345678", "Ahmed2024");
            var form = app.Do("tap Travel_Tapped", "tap CardManagement_Tapped", "tap PauseCard_Tapped");
            Assert.Contains("entry CardName []: بطاقة فيزا السياحية", form);
            Assert.Contains("picker ReasonID: فقدان البطاقة | سرقة البطاقة | الاشتباه في عملية احتيال = -", form);
            // The pick is by position: index 1 is the second listed reason, which the bank stores
            // as ReasonID 2. In the Tadawul test index 2 is stored as 9, so IDs are not positions
            // plus one.
            app.Do("pick ReasonID 1");
            ConfirmWithTheSentCode(app, bank, "0912345678");

            AssertPendingRow(app.Do("tap Travel_Tapped", "tap requestCard_Tapped"), "طلب إيقاف مؤقت بطاقة فيزا السياحية");
            var stored = PendingRequest(1, 1);
            Assert.Equal(3, stored.GetProperty("ServiceKind").GetInt32());
            Assert.Equal(2, stored.GetProperty("ReasonID").GetInt32());
        }

        [Fact]
        public void StoppingATadawulCardSendsTheChosenReason()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn("0912345678", "Ahmed2024");
            var form = app.Do("tap Tadawul_Tapped", "tap CardManagement_Tapped", "tap StopCard_Tapped");
            Assert.Contains("entry CardName []: بطاقة تداول", form);
            app.Do("pick ReasonID 2");
            ConfirmWithTheSentCode(app, bank, "0912345678");

            AssertPendingRow(app.Do("tap Tadawul_Tapped", "tap TadawulRequest_Tapped"), "طلب إيقاف بطاقة تداول");
            var stored = PendingRequest(1, 9);
            Assert.Equal(2, stored.GetProperty("ServiceKind").GetInt32());
            Assert.Equal(9, stored.GetProperty("ReasonID").GetInt32());
        }

        [Fact]
        public void NothingIsSentWithoutAReasonAndTheCodeTheBankSent()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn("0912345678", "Ahmed2024");
            app.Do("tap Local_Tapped", "tap CardManagement_Tapped", "tap PauseCard_Tapped");
            // The pause form and then the stop form each refuse the send without a reason; back
            // returns to the card-management screen between them.
            Assert.Contains(NoReason, app.Do("tap Button_Clicked"));
            app.Do("answer موافق", "back", "tap StopCard_Tapped");
            Assert.Contains(NoReason, app.Do("tap Button_Clicked"));

            Assert.Contains("== SMSVerification", app.Do("answer موافق", "pick ReasonID 0", "tap Button_Clicked"));
            var code = bank.LastSms("0912345678");
            // Keeps the first five characters and raises the sixth digit by one, with 9 going to
            // 0: a code of 123456 gives 123457, and 123459 gives 123450. This needs a code of at
            // least six characters.
            var wrong = code.Substring(0, 5) + (code[5] == '9' ? '0' : (char)(code[5] + 1));
            Assert.Contains("button BtnAccept: تأكيد الإرسال (disabled)", app.Do("type secretNumber " + wrong));
            Assert.Contains("button BtnAccept: تأكيد الإرسال\n", app.Do("type secretNumber " + code));
            // The button is enabled only while the box holds the sent code exactly; the
            // five-character prefix disables it again.
            Assert.Contains("button BtnAccept: تأكيد الإرسال (disabled)", app.Do("type secretNumber " + code.Substring(0, 5)));

            // Cancelled: no request is pending, so the activation form opens.
            Assert.Contains("== StopCard", app.Do("tap NoAgreement_Clicked"));
            Assert.Contains("== ActivationCard", app.Do("back", "tap ActivationCard_Tapped"));
        }

        [Fact]
        public void ACustomerWithoutACardOfTheTypeIsRefused()
        {
            using var bank = new BankRun();
            // This customer has no card of any of the three types. After each refusal the app
            // stays on the card-management screen, so two backs lead out to Home before the next
            // type is tried.
            using var app = AppSession.SignedIn("0923456789", "Salem2024");
            Assert.Contains(NoCard, app.Do("tap Local_Tapped", "tap CardManagement_Tapped", "tap ActivationCard_Tapped"));
            Assert.Contains(NoCard, app.Do("answer موافق", "back", "back", "tap Travel_Tapped", "tap CardManagement_Tapped", "tap PauseCard_Tapped"));
            Assert.Contains(NoCard, app.Do("answer موافق", "back", "back", "tap Tadawul_Tapped", "tap CardManagement_Tapped", "tap StopCard_Tapped"));
        }

        [Fact]
        public void APendingRequestRefusesEveryNewOneForTheCard()
        {
            using var bank = new BankRun();
            // This customer already has a request pending on the local card. The app stays on the
            // card-management screen after each refusal, so the next form can be tapped at once.
            using var app = AppSession.SignedIn("0916000000", "Khaled2024");
            Assert.Contains(PendingAlready, app.Do("tap Local_Tapped", "tap CardManagement_Tapped", "tap ActivationCard_Tapped"));
            Assert.Contains(PendingAlready, app.Do("answer موافق", "tap PauseCard_Tapped"));
            var screen = app.Do("answer موافق", "tap StopCard_Tapped");
            Assert.Contains(PendingAlready, screen);
            Assert.Contains("== CardManagement", screen);
        }

        [Fact]
        public void ALostConnectionShowsTheErrorAndNeverTheSentMessage()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn("0912345678", "Ahmed2024");
            app.Do("tap Local_Tapped", "tap CardManagement_Tapped", "tap PauseCard_Tapped", "pick ReasonID 0");
            Assert.Contains("== SMSVerification", app.Do("tap Button_Clicked"));
            var code = bank.LastSms("0912345678");
            // Stopping the bank once the code popup is open makes the next calls fail while the
            // app still holds a valid code.
            bank.Dispose();

            // The request is not saved: the code popup stays, with the error.
            var screen = app.Do("type secretNumber " + code, "tap Agreement_Clicked");
            Assert.DoesNotContain(Sent, screen);
            Assert.Contains("== SMSVerification", screen);
            app.Alert("خطاء في العملية");
            // The pending check fails too: no code is asked for.
            Assert.Contains("== PauseCard", app.Do("tap NoAgreement_Clicked", "tap Button_Clicked"));
            Assert.Contains("== PauseCard", app.Alert("خطاء في العملية"));
        }
    }
}
