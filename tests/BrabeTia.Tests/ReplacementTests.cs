/*
 * Drives the Replacement page from the lost-card tiles of the local, family and travel hubs
 * against a bank run, reusing CardTests' constants and Page through a static import. The page
 * sends on Button_Clicked with no Agreement popup. The tests cover a sent request and its list
 * row, the reason, card-number and notes checks, refusal for a customer without a card, and a bank
 * that does not accept the session.
 */
using System;
using Xunit;
using static BrabeTia.Tests.CardTests;

namespace BrabeTia.Tests
{
    /// <summary>
    /// The lost-card replacement from the "lost" tile of the local, family and travel hubs.
    /// </summary>
    public class ReplacementTests
    {
        [Fact]
        public void LostLocalCardReplacementIsSentOnceAndListed()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn(Ahmed, AhmedPw);
            app.Do("tap Local_Tapped");
            var page = app.Do("tap lostLocalCard_Tapped");
            Assert.Equal("Replacement", Page(page));
            // The picker offers four reasons, and pick index 0 takes the first of them.
            Assert.Contains("picker ReasonTXT: فقدان البطاقة | إنتهاء صلاحية | فقدان PIN | تلف البطاقة", page);
            app.Do("pick ReasonTXT 0", "type NotesTXT فقدت البطاقة");
            Assert.Contains("alert: تم ارسال طلب بدل فاقد بنجاح", app.Do("tap Button_Clicked"));
            // Answering the success alert lands on Home, whose notice is answered on the next
            // line.
            Assert.Equal("Home", Page(app.Do("answer " + Ok)));
            app.Do("answer " + Ok, "tap Local_Tapped");
            Assert.Contains(Pending, app.Do("tap lostLocalCard_Tapped"));
            app.Do("answer " + Ok);
            // The new row's request number begins with this year's two digits followed by 02; the
            // rest of the row is not checked.
            Assert.Contains("row: طلب بدل فاقد بطاقة النخلة المحلية | رقم الطلب | تاريخ الطلب | القيمة | " + DateTime.Now.ToString("yy") + "02",
                app.Do("tap Request_Tapped"));
        }

        [Fact]
        public void ReplacementRulesCardNumberNotesAndPendingRequest()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn(Ahmed, AhmedPw);
            // Notes are typed first so that only the card-number check can fail for the reasons
            // tried below.
            app.Do("tap family_Tapped", "tap lostFamilyCard_Tapped", "type NotesTXT تلف الشريحة");
            // These two reasons need the card's last digits.
            foreach (var reason in new[] { "1", "2" })
            {
                app.Do("pick ReasonTXT " + reason);
                Assert.Contains("alert: يرجى ادخال رقم البطاقة", app.Do("tap Button_Clicked"));
                app.Do("answer " + Ok);
            }
            // "type NotesTXT " with nothing after it clears the notes, so with the card digits now
            // present the notes check is the one reached.
            app.Do("type CardNoTXT 7319", "type NotesTXT ");
            Assert.Contains("alert: يرجى ادخال ملاحظات", app.Do("tap Button_Clicked"));
            app.Do("answer " + Ok, "type NotesTXT نسيت الرقم السري");
            Assert.Contains("alert: تم ارسال طلب بدل فاقد بنجاح", app.Do("tap Button_Clicked"));
            // The two answers close the success alert and then the Home notice.
            app.Do("answer " + Ok, "answer " + Ok, "tap family_Tapped");
            // The family tile's pending alert ends with an exclamation mark, so the shared Pending
            // constant is not used here.
            Assert.Contains("alert: لديك طلب مسبقا قيد الإنتظار او تحت الإجراء !", app.Do("tap lostFamilyCard_Tapped"));
            // The travel hub's tile opens the same page for its own card.
            app.Do("answer " + Ok, "back", "tap Travel_Tapped");
            Assert.Contains("entry CardTypeTXT []: بطاقة فيزا السياحية", app.Do("tap VisalostCard_Tapped"));
        }

        [Fact]
        public void ReplacementIsRefusedWithoutACard()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn(Salem, SalemPw);
            const string noCard = "alert: لا يمكنك طلب إصدار بطاقة بديلة لأنه ليس لديك بطاقة مسبقا !";
            app.Do("tap Local_Tapped");
            // The same no-card alert comes from the local tile and from the family tile.
            Assert.Contains(noCard, app.Do("tap lostLocalCard_Tapped"));
            app.Do("answer " + Ok, "back", "tap family_Tapped");
            Assert.Contains(noCard, app.Do("tap lostFamilyCard_Tapped"));
        }

        [Fact]
        public void ReplacementRefusedByTheBankShowsTheError()
        {
            // Declared outside the first run so the session outlives it.
            AppSession app;
            using (new BankRun())
            {
                app = AppSession.SignedIn(Ahmed, AhmedPw);
                // Every step up to sending is done while the first run is live.
                app.Do("tap Local_Tapped", "tap lostLocalCard_Tapped", "pick ReasonTXT 0", "type NotesTXT فقدت البطاقة");
            }
            // A bank started anew refuses the session's token, and so the request.
            using (app)
            using (new BankRun())
                Assert.Contains("alert: خطاء في العملية", app.Do("tap Button_Clicked"));
        }
    }
}
