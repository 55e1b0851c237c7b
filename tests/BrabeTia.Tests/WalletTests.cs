/*
 * Scripts signed-in AppSession runs against a BankRun to check the Miza wallet and Tadawul card
 * flows reached from the Home tiles. Forms are filled with type, pick and tap commands. Do returns
 * the screen text, which is matched against page headers, entries and list rows, while Alert
 * checks the message shown. A request that passes validation goes through the Agreement page and
 * is sent only on Agreement_Clicked, then appears as a pending row in the request list. Refusal
 * tests open two sessions one after the other inside one BankRun, so a request sent earlier is
 * what makes a later identical request fail.
 */
using Xunit;

namespace BrabeTia.Tests
{
    /// <summary>The Miza wallet (service 10) and the Tadawul card (service 9), from the Home tiles.</summary>
    public class WalletTests
    {
        const string Ahmed = "0912345678", AhmedPw = "Ahmed2024"; // holds the Miza wallet and the Tadawul card
        const string Salem = "0923456789", SalemPw = "Salem2024"; // holds neither

        [Fact]
        public void MizaNewSubscriptionFromTheProfileIsSentAndListed()
        {
            using var bank = new BankRun();
            // Salem holds no wallet, so the subscription form opens and comes prefilled from his
            // profile with his English name and phone number.
            using var app = AppSession.SignedIn(Salem, SalemPw);
            var form = app.Do("tap Miza_Tapped", "tap MizaNewSubscribe_Tapped");
            Assert.Contains("== MizaNewSubscribe", form);
            Assert.Contains("entry EnName []: Salem Khalifa Alwarfalli", form);
            Assert.Contains("entry PhoneNumber []: " + Salem, form);
            // Button_Clicked only validates the form and moves to Agreement; nothing is sent until
            // Agreement_Clicked.
            Assert.Contains("== Agreement", app.Do("type Amount 100", "tap Button_Clicked"));
            app.Do("tap Agreement_Clicked");
            app.Alert("لقد قمت بطلب الإشتراك في محفظة ميزا بنجاح");
            // Home is already on screen while the success alert is still open, before it is
            // answered.
            Assert.Contains("== Home", app.Screen);
            app.Do("answer موافق");
            var list = app.Do("tap Miza_Tapped", "tap MizaRequest_Tapped");
            // The row reads title, then other columns, then the amount and the pending status.
            Assert.Matches(@"row: طلب اشتراك في محفظة ميزا \|.* \| 100 \| قيد الإجراء", list);
        }

        [Fact]
        public void MizaTopUpForTheWalletPhoneIsSentAndListed()
        {
            using var bank = new BankRun();
            // Ahmed holds the wallet, so the top-up form opens with his number already in
            // PhoneNumber.
            using var app = AppSession.SignedIn(Ahmed, AhmedPw);
            var form = app.Do("tap Miza_Tapped", "tap MizaTopUp_Tapped");
            Assert.Contains("== MizaTopUp", form);
            Assert.Contains("entry PhoneNumber []: " + Ahmed, form);
            Assert.Contains("== Agreement", app.Do("type Amount 250", "tap Button_Clicked"));
            app.Do("tap Agreement_Clicked");
            app.Alert("لقد قمت بطلب شحن في محفظة ميزا بنجاح");
            app.Do("answer موافق");
            var list = app.Do("tap Miza_Tapped", "tap MizaRequest_Tapped");
            Assert.Matches(@"row: طلب شحن محفظة ميزا \|.* \| 250 \| قيد الإجراء", list);
        }

        [Fact]
        public void MizaRefusesOutOfRangeAmountsShortPhonesAndRepeatedRequests()
        {
            using var bank = new BankRun();
            const string limits = "يجب ان تكون القيمه اكبر من 50 وألا تتجاوز القيمة 5000 دينار";
            using (var app = AppSession.SignedIn(Salem, SalemPw))
            {
                // Without a subscription the top-up tile is refused before any form opens.
                app.Do("tap Miza_Tapped", "tap MizaTopUp_Tapped");
                app.Alert("يرجى طلب إشتراك في محفظة ميزا قبل طلب الشحن");

                // The phone is still prefilled and Amount is empty, so the amount alert is the one
                // shown.
                app.Do("tap MizaNewSubscribe_Tapped", "tap Button_Clicked");
                app.Alert("يرجى ادخال قيمة الشحن");
                // Checking this option empties the prefilled PhoneNumber, as the multiline regex
                // demands an empty value.
                Assert.Matches(@"(?m)^entry PhoneNumber \[\]: $", app.Do("check أخر جديد"));
                // A nine-digit phone is refused; the next step uses ten digits and gets past this
                // check.
                app.Do("type PhoneNumber 091700001", "type Amount 100", "tap Button_Clicked");
                app.Alert("رقم الموبايل يجب ان يتكون من 10 ارقام");
                // Both bounds are inclusive: 49 and 5001 are refused, while 5000 here and 50 in
                // Ahmed's top-up reach Agreement.
                app.Do("type PhoneNumber 0917000001", "type Amount 49", "tap Button_Clicked");
                app.Alert(limits);
                app.Do("type Amount 5001", "tap Button_Clicked");
                app.Alert(limits);
                Assert.Contains("== Agreement", app.Do("type Amount 5000", "tap Button_Clicked"));
                app.Do("tap Agreement_Clicked");
                app.Alert("لقد قمت بطلب الإشتراك في محفظة ميزا بنجاح");
                // The subscription just sent is still pending in this BankRun, so a second
                // subscribe is refused.
                app.Do("answer موافق", "tap Miza_Tapped", "tap MizaNewSubscribe_Tapped");
                app.Alert("يوجد لديك طلب الاشتراك ميزا مسبقاً أرجو الإنتظار حتى يتم النظر فيه");
            }
            // This session runs against the same BankRun as Salem's, so requests from both add to
            // one set of pending requests.
            using (var app = AppSession.SignedIn(Ahmed, AhmedPw))
            {
                // Already subscribed, Ahmed cannot subscribe again but can top up, with the same
                // 50 to 5000 range.
                app.Do("tap Miza_Tapped", "tap MizaNewSubscribe_Tapped");
                app.Alert("لقد قمت بالإشتراك في محفظة ميزا مسبقا");
                app.Do("tap MizaTopUp_Tapped", "type Amount 49", "tap Button_Clicked");
                app.Alert(limits);
                app.Do("type Amount 5001", "tap Button_Clicked");
                app.Alert(limits);
                Assert.Contains("== Agreement", app.Do("type Amount 50", "tap Button_Clicked"));
                app.Do("tap Agreement_Clicked");
                app.Alert("لقد قمت بطلب شحن في محفظة ميزا بنجاح");
                // The top-up just sent is pending, which blocks a further top-up request.
                app.Do("answer موافق", "tap Miza_Tapped", "tap MizaTopUp_Tapped");
                app.Alert("لديك طلب مسبقا قيد الإنتظار");
            }
        }

        [Fact]
        public void TadawulNewCardIsSentAndListed()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn(Salem, SalemPw);
            // The new-card form needs no amount; with the prefilled phone, a tap on submit goes
            // straight to Agreement, and the listed row carries no amount.
            var form = app.Do("tap Tadawul_Tapped", "tap TadawulNew_Tapped");
            Assert.Contains("== Tadawul_Insert", form);
            Assert.Contains("entry PhoneNumber []: " + Salem, form);
            Assert.Contains("== Agreement", app.Do("tap Button_Clicked"));
            app.Do("tap Agreement_Clicked");
            app.Alert("تم إرسال طلب إصدار البطاقة بنجاح");
            app.Do("answer موافق");
            var list = app.Do("tap Tadawul_Tapped", "tap TadawulRequest_Tapped");
            Assert.Matches(@"row: طلب إصدار بطاقة تداول \|.* \| قيد الإجراء", list);
        }

        [Fact]
        public void TadawulRechargeForTheHeldCardIsSentAndListed()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn(Ahmed, AhmedPw);
            Assert.Contains("== TadawulRecharge", app.Do("tap Tadawul_Tapped", "tap TadawulRecharge_Tapped"));
            Assert.Contains("== Agreement", app.Do("type PAN_No 9014031234567890", "type Amount 10000", "tap Button_Clicked"));
            // The bank takes a recharge only for a card the customer holds (TadawulIssuanceID).
            app.Do("tap Agreement_Clicked");
            app.Alert("تم إرسال طلب شحن البطاقة بنجاح");
            app.Do("answer موافق");
            var list = app.Do("tap Tadawul_Tapped", "tap TadawulRequest_Tapped");
            // The recharge row carries the amount, here 10000, the top of the accepted range.
            Assert.Matches(@"row: طلب شحن بطاقة تداول \|.* \| 10000 \| قيد الإجراء", list);
        }

        [Fact]
        public void TadawulRefusesRepeatedRequestsRechargesWithoutACardAndBadRechargeFields()
        {
            using var bank = new BankRun();
            // Recharge bounds are inclusive: 99 and 10001 are refused, while 100 reaches
            // Agreement.
            const string limits = "يجب ان تكون القيمه اكبر من 100 وألا تتجاوز القيمة 10000 دينار";
            using (var app = AppSession.SignedIn(Salem, SalemPw))
            {
                // Without a card the recharge tile is refused before its form opens.
                app.Do("tap Tadawul_Tapped", "tap TadawulRecharge_Tapped");
                app.Alert("يرجى طلب إصدار البطاقة أولاً");
            }
            using (var app = AppSession.SignedIn(Ahmed, AhmedPw))
            {
                app.Do("tap Tadawul_Tapped", "tap TadawulNew_Tapped");
                app.Alert("لقد قمت بطلب بطاقة مسبقا");
                // Amount is valid but PAN_No is empty, so the card number is asked for first.
                app.Do("tap TadawulRecharge_Tapped", "type Amount 500", "tap Button_Clicked");
                app.Alert("يرجى ادخال رقم البطاقة");
                // A 15-digit card number gets the complete-number alert; the 16-digit one that
                // follows passes.
                app.Do("type PAN_No 901403123456789", "tap Button_Clicked");
                app.Alert("يرجى ادخال رقم البطاقة كامل");
                app.Do("type PAN_No 9014031234567890", "type Amount 99", "tap Button_Clicked");
                app.Alert(limits);
                app.Do("type Amount 10001", "tap Button_Clicked");
                app.Alert(limits);
                Assert.Contains("== Agreement", app.Do("type Amount 100", "tap Button_Clicked"));
                app.Do("tap Agreement_Clicked");
                app.Alert("تم إرسال طلب شحن البطاقة بنجاح");
                // The recharge just sent is pending, which blocks another recharge.
                app.Do("answer موافق", "tap Tadawul_Tapped", "tap TadawulRecharge_Tapped");
                app.Alert("لديك طلب مسبقا قيد الإنتظار او تحت الإجراء ");
            }
        }

        [Fact]
        public void TadawulLostTileReachesReplacementAndTheCardManagementTileItsPages()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn(Ahmed, AhmedPw);
            // The Lost tile opens Replacement with the card type and a masked number, six digits
            // followed by X's, already filled in.
            var page = app.Do("tap Tadawul_Tapped", "tap TadawulLost_Tapped");
            Assert.Contains("== Replacement", page);
            Assert.Contains("entry CardTypeTXT []: بطاقة تداول", page);
            Assert.Contains("entry CardNoTypeTXT []: 901403XXXXXX", page);
            // Back from Replacement returns to the Tadawul page, where the card management tile is
            // tapped next.
            Assert.Contains("== Tadawul", app.Do("back"));
            var manage = app.Do("tap CardManagement_Tapped");
            Assert.Contains("== CardManagement", manage);
            Assert.Contains("tappable StopCard_Tapped", manage);
        }

        [Fact]
        public void TadawulLostTileRefusesWithoutACardAndWhileAReplacementIsPending()
        {
            using var bank = new BankRun();
            using (var app = AppSession.SignedIn(Salem, SalemPw))
            {
                // Salem holds no card, so the Lost tile is refused before the Replacement page
                // opens.
                app.Do("tap Tadawul_Tapped", "tap TadawulLost_Tapped");
                app.Alert("لا يمكنك طلب إصدار بطاقة بديلة لأنه ليس لديك بطاقة مسبقا !");
            }
            using (var app = AppSession.SignedIn(Ahmed, AhmedPw))
            {
                // Picks the first reason (index 0), types a card number and notes, then submits;
                // this flow shows its success alert without an Agreement step.
                app.Do("tap Tadawul_Tapped", "tap TadawulLost_Tapped", "pick ReasonTXT 0", "type CardNoTXT 1234567890",
                    "type NotesTXT فقدت البطاقة", "tap Button_Clicked");
                app.Alert("تم ارسال طلب بدل فاقد بنجاح");
                // The replacement just requested is pending, so the Lost tile is refused on a
                // second visit.
                app.Do("answer موافق", "tap Tadawul_Tapped", "tap TadawulLost_Tapped");
                app.Alert("لديك طلب مسبقا قيد الإنتظار او تحت الإجراء");
            }
        }
    }
}
