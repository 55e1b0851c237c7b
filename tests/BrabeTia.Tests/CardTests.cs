/*
 * Drives the app through a signed-in session against a bank run, issuing tap, type and answer
 * commands and asserting on the screen text each command returns. A typical flow opens a hub tile,
 * reaches the Agreement popup and accepts it. BackHome then answers the success alert and the Home
 * notice, and the same tile is tapped again to check that the request is now refused. Page reads
 * the top page's type so a step can check where navigation landed. The internal constants are
 * shared with ReplacementTests through a static import.
 */
using System;
using System.Text.Json.Nodes;
using Xunit;

namespace BrabeTia.Tests
{
    /// <summary>
    /// Local (type 2), family (3) and travel (1) cards from the Home tiles, and the request lists
    /// of the hubs. Ahmed (branch 1, where new local cards are off) holds every card; Salem
    /// (branch 2) holds none and has no national ID; Khaled (seed 50) has a national ID and no card.
    /// </summary>
    public class CardTests
    {
        /// <summary>
        /// Sign-in phone and password pairs. They are internal so ReplacementTests can use them
        /// through its static import.
        /// </summary>
        internal const string Ahmed = "0912345678", AhmedPw = "Ahmed2024";
        internal const string Salem = "0923456789", SalemPw = "Salem2024";
        internal const string Khaled = "0915000000", KhaledPw = "Khaled2024";
        /// <summary>
        /// Label of the button that answers an alert; commands pass it after "answer".
        /// </summary>
        internal const string Ok = "موافق";
        const string IssueSent = "alert: تم ارسال طلب اصدار البطاقة بنجاح";
        const string RechargeSent = "alert: تم ارسال طلب شحن البطاقة بنجاح";
        /// <summary>
        /// Alert the local and travel tiles give while an earlier request of theirs is still
        /// waiting; ReplacementTests reuses it.
        /// </summary>
        internal const string Pending = "alert: لديك طلب مسبقا قيد الإنتظار او تحت الإجراء";

        /// <summary>The type of the page on top of a screen (its "== Page" line).</summary>
        internal static string Page(string screen) =>
            Array.Find(screen.Split('\n'), l => l.StartsWith("== "))?.Substring(3).Split(':')[0];

        /// <summary>Answers the alert that confirms a sent request, then the notice of the Home it opens.</summary>
        static void BackHome(AppSession app)
        {
            // The first answer closes the success alert and lands on Home. The second closes the
            // notice Home shows as it opens, so no alert is left for the next step.
            Assert.Equal("Home", Page(app.Do("answer " + Ok)));
            Assert.DoesNotContain("alert:", app.Do("answer " + Ok));
        }

        [Fact]
        public void NewLocalCardIsSentOnceAndListedAsPending()
        {
            // The using declaration disposes the run when the test ends.
            using var bank = new BankRun();
            using var app = AppSession.SignedIn(Salem, SalemPw);
            app.Do("tap Local_Tapped");
            // Page keeps the first line that starts with "== " and drops everything from the first
            // colon on, so a line "== CardIssuanceLocal: x" compares as "CardIssuanceLocal"; a
            // screen with no such line gives null.
            Assert.Equal("CardIssuanceLocal", Page(app.Do("tap newLocalCard_Tapped")));
            Assert.Equal("Agreement", Page(app.Do("tap Button_Clicked")));
            // Accepting the agreement sends the issue request, and the reply is the success alert.
            Assert.Contains(IssueSent, app.Do("tap Agreement_Clicked"));
            BackHome(app);
            app.Do("tap Local_Tapped");
            // Once the issue request exists, the new-card tile answers with the already-subscribed
            // alert. The recharge tile names the waiting issue request instead of asking for a
            // card.
            Assert.Contains("alert: لقد قمت مسبقا بالإشتراك في هذه الخدمة", app.Do("tap newLocalCard_Tapped"));
            app.Do("answer " + Ok);
            Assert.Contains("alert: لديك طلب إصدار مسبقا قيد الإنتظار او تحت الإجراء", app.Do("tap rechargeLocalCard_Tapped"));
            app.Do("answer " + Ok);
            var list = app.Do("tap Request_Tapped");
            Assert.Contains("row: طلب إصدار بطاقة النخلة المحلية", list);
            // The row must carry today's date in dd/MM/yyyy, built here from DateTime.Now the same
            // way, followed by the in-progress status.
            Assert.Contains(DateTime.Now.ToString("dd/MM/yyyy") + " | قيد الإجراء", list);
        }

        [Fact]
        public void LocalRechargeIsSentOnce()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn(Ahmed, AhmedPw);
            app.Do("tap Local_Tapped");
            Assert.Equal("RechargeCardLocal", Page(app.Do("tap rechargeLocalCard_Tapped")));
            // The last four digits of a held local card and an amount inside the 2000 cap that the
            // branch-rules test checks.
            app.Do("type cardNo 4821", "type Amount 500");
            Assert.Equal("Agreement", Page(app.Do("tap Button_Clicked")));
            Assert.Contains(RechargeSent, app.Do("tap Agreement_Clicked"));
            BackHome(app);
            app.Do("tap Local_Tapped");
            // While the first recharge waits, a second tap on the tile gets the shared pending
            // alert.
            Assert.Contains(Pending, app.Do("tap rechargeLocalCard_Tapped"));
        }

        [Fact]
        public void NewFamilyCardOpensItsPageAndIsSentOnce()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn(Salem, SalemPw);
            app.Do("tap family_Tapped");
            var page = app.Do("tap newFmailyCard_Tapped");
            Assert.Equal("CardIssuanceFamily", Page(page));
            // The family issue page opens with FamilyCount already set to 2; the test never types
            // it.
            Assert.Contains("entry FamilyCount []: 2", page);
            Assert.Equal("Agreement", Page(app.Do("tap Button_Clicked")));
            Assert.Contains(IssueSent, app.Do("tap Agreement_Clicked"));
            BackHome(app);
            // The hub's checks do not look at the customer's cards: the bank refuses the second.
            app.Do("tap family_Tapped", "tap newFmailyCard_Tapped", "tap Button_Clicked");
            // The refusal only comes once Agreement_Clicked sends the request; every step before
            // it behaves as for the first card.
            Assert.Contains("alert: لقد تم الطلب مسبقا!", app.Do("tap Agreement_Clicked"));
        }

        [Fact]
        public void NewTravelCardIsSentOnceAndHomeOpens()
        {
            using var bank = new BankRun();
            // This account has a national ID and no card, which a new travel card needs. The
            // account without the ID is refused in a later test.
            using var app = AppSession.SignedIn(Khaled, KhaledPw);
            app.Do("tap Travel_Tapped");
            Assert.Equal("CardIssuanceTravel", Page(app.Do("tap NewVisaCard_Tapped")));
            // 3000 lies inside the travel issue range that is checked up to 10000 further down.
            app.Do("type Amount 3000");
            Assert.Equal("Agreement", Page(app.Do("tap Button_Clicked")));
            Assert.Contains(IssueSent, app.Do("tap Agreement_Clicked"));
            BackHome(app);
            app.Do("tap Travel_Tapped");
            // With the issue request waiting, the same tile gives the shared pending alert.
            Assert.Contains(Pending, app.Do("tap NewVisaCard_Tapped"));
        }

        [Fact]
        public void TravelRechargeIsSentOnce()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn(Ahmed, AhmedPw);
            app.Do("tap Travel_Tapped");
            Assert.Equal("RechargeCardTravel", Page(app.Do("tap rechargeVisaCard_Tapped")));
            // The same card digits are used in the yearly-cap test; 500 stays under the year's
            // remaining allowance.
            app.Do("type cardNo 5560", "type Amount 500");
            Assert.Equal("Agreement", Page(app.Do("tap Button_Clicked")));
            Assert.Contains(RechargeSent, app.Do("tap Agreement_Clicked"));
            BackHome(app);
            app.Do("tap Travel_Tapped");
            Assert.Contains(Pending, app.Do("tap rechargeVisaCard_Tapped"));
        }

        [Fact]
        public void RequestListShowsTheRequestsOfTheHubsCardTypeOnly()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn(Ahmed, AhmedPw);
            app.Do("tap Travel_Tapped");
            // The travel hub's request list, which is expected to hold travel-card rows only.
            var list = app.Do("tap requestCard_Tapped");
            // The seeded approved request is dated 400 days back. Its request number begins with
            // that date's two-digit year, so both parts come from the same value: a year ending in
            // 25 makes the number 2501000104.
            var issued = DateTime.Now.AddDays(-400);
            Assert.Contains($"row: طلب إصدار بطاقة فيزا السياحية | رقم الطلب | تاريخ الطلب | القيمة | {issued:yy}01000104 | {issued:dd/MM/yyyy} | 4000 | تمت الموافقة", list);
            Assert.Contains("row: طلب شحن بطاقة فيزا السياحية", list);
            // No local-card row may appear, checked by the local card's name being absent from the
            // whole list.
            Assert.DoesNotContain("النخلة", list);
        }

        [Fact]
        public void LocalCardRulesTheBranchSwitchAndTheRechargeFields()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn(Ahmed, AhmedPw);
            app.Do("tap Local_Tapped");
            // New local cards are switched off at branch 1.
            Assert.Contains("alert: الخدمة متوقفة حاليا", app.Do("tap newLocalCard_Tapped"));
            // Recharge is still open at this branch; a Button_Clicked with nothing typed asks for
            // the amount first.
            app.Do("answer " + Ok, "tap rechargeLocalCard_Tapped");
            Assert.Contains("alert: يرجى ادخال القيمة", app.Do("tap Button_Clicked"));
            // 0 and 2001 both get the cap alert, while 2000 gets past it below, so the accepted
            // range tops out at 2000 inclusive. Each round first answers the previous alert.
            foreach (var amount in new[] { "0", "2001" })
            {
                app.Do("answer " + Ok, "type Amount " + amount);
                Assert.Contains("alert: قيمة الشحن يجب الا تتعد 2000 دينار", app.Do("tap Button_Clicked"));
            }
            app.Do("answer " + Ok, "type Amount 2000");
            // With a valid amount the next alert asks for the card digits, so the amount is
            // checked before the card number.
            Assert.Contains("alert: يرجى ادخال أخر أربعة أرقام", app.Do("tap Button_Clicked"));
            app.Do("answer " + Ok, "type cardNo 4821");
            // With both fields valid the Agreement popup opens, and nothing is sent until it is
            // accepted.
            Assert.Equal("Agreement", Page(app.Do("tap Button_Clicked")));
        }

        [Fact]
        public void CustomerWithoutCardsIsRefusedRechargeAndReplacementAndHasNoRequests()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn(Salem, SalemPw);
            app.Do("tap Local_Tapped");
            // With no requests, the list page shows a label instead of rows.
            Assert.Contains("label: لا يوجد لديك طلبات", app.Do("tap Request_Tapped"));
            app.Do("back");
            // Recharging needs an issued card first.
            Assert.Contains("alert: يرجى طلب إصدار البطاقة أولاً", app.Do("tap rechargeLocalCard_Tapped"));
            app.Do("answer " + Ok, "tap newLocalCard_Tapped", "tap Button_Clicked");
            // Declining closes the popup and sends nothing.
            Assert.Equal("CardIssuanceLocal", Page(app.Do("tap NoAgreement_Clicked")));
            // The two backs leave the issue page and then the local hub before the travel tile is
            // tapped.
            app.Do("back", "back", "tap Travel_Tapped");
            const string libyansOnly = "alert: هذه الخدمة متوفرة لحاملي الجنسية الليبية فقط";
            // Without a national ID both travel tiles refuse with the same nationality alert,
            // before any card check.
            Assert.Contains(libyansOnly, app.Do("tap NewVisaCard_Tapped"));
            app.Do("answer " + Ok);
            Assert.Contains(libyansOnly, app.Do("tap rechargeVisaCard_Tapped"));
        }

        [Fact]
        public void LostFamilyCardIsRefusedWithoutANationalIdOnEveryTap()
        {
            // Salem, who has no national ID, holds a family card here.
            using var bank = new BankRun("Requests", requests => requests.Add(new JsonObject { ["ID"] = 700, ["CustomerID"] = 2, ["CardTypeID"] = 3, ["Kind"] = "issue", ["Status"] = 2, ["CardNo"] = "2233" }));
            // The seeded row is for customer 2 with card type 3, the family type in the class
            // summary, and card number 2233.
            using var app = AppSession.SignedIn(Salem, SalemPw);
            app.Do("tap family_Tapped");
            // Two rounds check that the refusal repeats and leaves the family hub on screen each
            // time, instead of letting the second tap through.
            for (var tap = 0; tap < 2; tap++)
            {
                app.Do("tap lostFamilyCard_Tapped");
                app.Alert("هذه الخدمة متوفرة لحاملي الجنسية الليبية فقط");
                Assert.Equal("CardFamily", Page(app.Screen));
            }
        }

        [Fact]
        public void TravelCardRulesTheIssueAmountAndRechargeWithoutCard()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn(Khaled, KhaledPw);
            app.Do("tap Travel_Tapped");
            // Without a travel card the recharge tile refuses before any form opens.
            Assert.Contains("alert: لا يمكنك طلب شحن بطاقة لأنه ليس لديك بطاقة مسبقا !", app.Do("tap rechargeVisaCard_Tapped"));
            app.Do("answer " + Ok, "tap NewVisaCard_Tapped");
            // The expected alert keeps its double space after the colon, because Contains compares
            // the text exactly.
            Assert.Contains("alert:  يرجى التأكد من ادخال القيمة", app.Do("tap Button_Clicked"));
            // 0 and 10001 both get the travel cap alert and 10000 reaches the Agreement popup, so
            // the issue range tops out at 10000 inclusive.
            foreach (var amount in new[] { "0", "10001" })
            {
                app.Do("answer " + Ok, "type Amount " + amount);
                Assert.Contains("alert: قيمة الشحن يجب الا تتعد 10000 دينار", app.Do("tap Button_Clicked"));
            }
            app.Do("answer " + Ok, "type Amount 10000");
            Assert.Equal("Agreement", Page(app.Do("tap Button_Clicked")));
        }

        [Fact]
        public void TravelRechargeRulesTheYearsCap()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn(Ahmed, AhmedPw);
            app.Do("tap Travel_Tapped", "tap rechargeVisaCard_Tapped");
            Assert.Contains("alert: يرجى ادخال القيمة", app.Do("tap Button_Clicked"));
            // 7001 passes the empty-amount check. With no card digits typed, the card-number alert
            // comes before the yearly cap is tested.
            app.Do("answer " + Ok, "type Amount 7001");
            Assert.Contains("alert: يرجى ادخال أخر أربعة أرقام", app.Do("tap Button_Clicked"));
            // 3000 of this year's 10000 is recharged already.
            app.Do("answer " + Ok, "type cardNo 5560");
            // The allowance left is 10000 − 3000 = 7000, the figure the alert names, so 7001 is
            // refused.
            Assert.Contains("alert:  لا يمكنك شحن البطاقة بقيمة تتعدى 7000", app.Do("tap Button_Clicked"));
            // Exactly 7000 is taken, and this Button_Clicked opens the Agreement popup.
            app.Do("answer " + Ok, "type Amount 7000", "tap Button_Clicked");
            Assert.Contains(RechargeSent, app.Do("tap Agreement_Clicked"));
            BackHome(app);
            app.Do("tap Travel_Tapped");
            // The earlier 3000 and the waiting 7000 together use the whole 10000, and the tile now
            // reports the year's allowance as spent.
            Assert.Contains("alert: لقد قمت بإستنفاذ الحد الأقصى لشحن البطاقة خلال هذه السنة", app.Do("tap rechargeVisaCard_Tapped"));
        }

        [Fact]
        public void RequestListOpensWhenTheBankIsLost()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn(Ahmed, AhmedPw);
            // The run is disposed before the hub opens. The using declaration disposes it again at
            // the end of the test.
            bank.Dispose();
            // The hub loads its request list as it opens.
            Assert.DoesNotContain("exception:", app.Do("tap Travel_Tapped"));
            // The request page still opens with no bank behind it.
            Assert.Equal("Request", Page(app.Do("tap requestCard_Tapped")));
        }
    }
}
