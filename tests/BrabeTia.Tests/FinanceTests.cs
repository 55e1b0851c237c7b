/*
 * Signs customers in against a bank run, opens the finance form through OpenForm, fills it and
 * follows the request through the Agreement popup to the hub's request list. The three accounts
 * cover financing on a held local card, financing on a new Miza wallet, and refusal for a missing
 * national ID, an out-of-range amount or a waiting request. The pairs match CardTests except for
 * this class's own Khaled phone.
 */
using Xunit;

namespace BrabeTia.Tests
{
    /// <summary>The finance service "ZenriliaMa3ak" (service 7), from its Home tile.</summary>
    public class FinanceTests
    {
        const string Ahmed = "0912345678", AhmedPw = "Ahmed2024"; // local card, Tadawul card, Miza wallet
        const string Salem = "0923456789", SalemPw = "Salem2024"; // no national ID
        const string Khaled = "0917000070", KhaledPw = "Khaled2024"; // national ID, nothing held

        // The create page's entries are built in code without x:Name: the screen names them by
        // the page's fields.
        static string OpenForm(AppSession app) => app.Do("tap ZenriliaMa3ak_Tapped", "tap ZenriliaMa3ak_Tapped");

        [Fact]
        public void FinanceOnTheLocalCardIsSentAsARechargeAndListed()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn(Ahmed, AhmedPw);
            var form = OpenForm(app);
            Assert.Contains("== ZenriliaMa3akCreate", form);
            // For a customer holding a local card, the local-card option is already selected.
            Assert.Contains("radio RadioLocal: البطاقة المحلية (x)", form);
            // Every field the form checks is filled; cardNoPhone takes the last four digits of the
            // held card here.
            app.Do("type Employer وزارة الصحة", "type City طرابلس", "type Region الأندلس", "type NearestPoint جامع الأندلس",
                "type FirstGuarantyName علي سالم", "type FirstGuarantyAccountNumber 1002003099", "type cardNoPhone 4821");
            Assert.Contains("== Agreement", app.Do("type Amount 1500", "tap Button_Clicked"));
            app.Do("tap Agreement_Clicked");
            app.Alert("تم إرسال طلب شحن البطاقة بنجاح");
            Assert.Contains("== Home", app.Screen);
            app.Do("answer موافق");
            var list = app.Do("tap ZenriliaMa3ak_Tapped", "tap ZenriliaMa3akRequest_Tapped");
            // The middle columns are matched loosely, but the amount typed and the in-progress
            // status must follow them.
            Assert.Matches(@"row: طلب شحن تمويل زنريليا معاك \|.* \| 1500 \| قيد الإجراء", list);
        }

        [Fact]
        public void FinanceOnANewMizaWalletIsANewRequestAndTheFullAllowanceEndsTheService()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn(Khaled, KhaledPw);
            OpenForm(app);
            // Choosing the wallet turns cardNoPhone into a mobile-number field, as its label
            // shows.
            Assert.Contains("label: رقم الموبايل", app.Do("check محفظة ميزا"));
            // A nine-digit number is refused; the ten-digit one on the next step reaches the
            // Agreement popup.
            app.Do("type cardNoPhone 091700007", "type Amount 3000", "tap Button_Clicked");
            app.Alert("رقم الموبايل يجب ان يتكون من 10 ارقام");
            Assert.Contains("== Agreement", app.Do("type cardNoPhone 0917000071", "tap Button_Clicked"));
            app.Do("tap Agreement_Clicked");
            app.Alert("تم إرسال طلب إصدار البطاقة بنجاح");
            app.Do("answer موافق", "tap ZenriliaMa3ak_Tapped", "tap ZenriliaMa3ak_Tapped");
            // Finance of the full 3000 ends the service for this customer, so reopening it gives
            // the already-subscribed alert.
            app.Alert("لقد قمت مسبقا بالإشتراك في هذه الخدمة");
        }

        [Fact]
        public void FinanceRefusesCustomersWithoutNationalIdOutOfRangeAmountsAndAPendingRequest()
        {
            using var bank = new BankRun();
            const string limits = "يجب ان تكون القيمه اكبر من 1000 وألا تتجاوز القيمة 3000 دينار";
            // Two sessions share one bank run; the first is disposed before the second signs in.
            using (var app = AppSession.SignedIn(Salem, SalemPw))
            {
                app.Do("tap ZenriliaMa3ak_Tapped", "tap ZenriliaMa3ak_Tapped");
                app.Alert("هذه الخدمة متوفرة لحاملي الجنسية الليبية فقط");
            }
            using (var app = AppSession.SignedIn(Ahmed, AhmedPw))
            {
                OpenForm(app);
                app.Do("type cardNoPhone 4821", "tap Button_Clicked");
                app.Alert("يرجى ادخال قيمة الشحن");
                // The range checks: 999 and 3001 are refused and 1000 is taken, so the lower bound
                // is inclusive. The wallet test takes 3000.
                app.Do("type Amount 999", "tap Button_Clicked");
                app.Alert(limits);
                app.Do("type Amount 3001", "tap Button_Clicked");
                app.Alert(limits);
                Assert.Contains("== Agreement", app.Do("type Amount 1000", "tap Button_Clicked"));
                app.Do("tap Agreement_Clicked");
                app.Alert("تم إرسال طلب شحن البطاقة بنجاح");
                app.Do("answer موافق");
                OpenForm(app);
                // The second time, the form's own checks all pass. The refusal only comes when the
                // Agreement sends the request while the first one is waiting.
                Assert.Contains("== Agreement", app.Do("type cardNoPhone 4821", "type Amount 1000", "tap Button_Clicked"));
                app.Do("tap Agreement_Clicked");
                app.Alert("لقد قمت بالإشتراك  مسبقا");
            }
        }
    }
}
