/*
 * Signs a customer in against a bank run and follows one service from its Home tile in each test.
 * The services are a MoneyGram transfer through the Agreement popup, an SMS banking subscription
 * confirmed with the code the bank sends, support tickets with their list, and the ATM list with
 * its map pins. OpenMoneyGramForm and FillMoneyGramForm build a fully valid MoneyGram form, which
 * the field test then breaks one field at a time. SMS codes are read back through the bank run's
 * LastSms for the phone they went to.
 */
using Xunit;

namespace BrabeTia.Tests
{
    /// <summary>MoneyGram transfers, SMS banking, support tickets and ATM locations.</summary>
    public class ServicesTests
    {
        /// <summary>
        /// Label of the button that answers an alert; the MoneyGram agreement is also accepted by
        /// tapping it.
        /// </summary>
        const string Ok = "موافق";

        // Opens the registered customer's MoneyGram form from the main screen, prefilled from the profile.
        static void OpenMoneyGramForm(AppSession app)
        {
            // NID and date of birth come from the signed-in customer's profile, so the form opens
            // with them already filled.
            Assert.Contains("== MoneyGramNew", app.Do("tap MoneyGram_Tapped", "tap MoneyGramNew_Tapped"));
            Assert.Contains("entry NID []: 119850012345", app.Screen);
            Assert.Contains("date DOB: 1985-03-12", app.Screen);
        }

        // Fills every field the profile does not, all valid.
        static void FillMoneyGramForm(AppSession app, string amount) =>
            app.Do("pick ByBranch 1", "type POB طرابلس", "type Job مهندس", "type sourceOfMoney راتب",
                "type SenderCountryName ليبيا", "check جواز السفر", "type IdentityNumber LY1234567", "pick PurposOfFunds 1",
                "type ReceiverName Mohamed Ali", "type CountryName مصر", "type CityName القاهرة", "type StreetName شارع النيل",
                "type Amount " + amount);

        [Fact]
        public void MoneyGramTransferIsSentAndListedAsPending()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn("0912345678", "Ahmed2024");
            OpenMoneyGramForm(app);
            FillMoneyGramForm(app, "2000");
            Assert.Contains("== Agreement", app.Do("tap Button_Clicked"));
            // The MoneyGram Agreement popup is accepted by tapping its label instead of
            // Agreement_Clicked.
            Assert.Contains("alert: لقد قمت بطلب حوالة MoneyGram بنجاح", app.Do("tap " + Ok));
            // The success alert leads to Home, and the next answer closes Home's notice.
            Assert.Contains("== Home", app.Do("answer " + Ok));
            app.Do("answer " + Ok);

            var list = app.Do("tap MoneyGram_Tapped", "tap MoneyGramRequest_Tapped");
            Assert.Contains("== Request", list);
            // The amount typed and the in-progress status must end the row; the columns before
            // them are matched loosely.
            Assert.Matches(@"row: طلب حوالة MoneyGram \|.*\| 2000 \| قيد الإجراء", list);
            app.Do("back");
            // A waiting transfer stops the form from opening again.
            Assert.Contains("alert: يوجد لديك طلب قيد الإنتظار", app.Do("tap MoneyGramNew_Tapped"));
            Assert.DoesNotContain("== MoneyGramNew", app.Screen);
        }

        [Fact]
        public void MoneyGramFormRefusesEachEmptyFieldAndAnAmountOutside100To2000()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn("0912345678", "Ahmed2024");
            OpenMoneyGramForm(app);
            // No branch picked yet.
            Assert.Contains("alert:  يرجى التأكد من ادخال جميع الحقول", app.Do("tap Button_Clicked"));
            app.Do("answer " + Ok);
            // 100 is the lowest amount the form takes, as the range checks below show.
            FillMoneyGramForm(app, "100");

            // Each field emptied in turn, in the order the form checks them.
            var fields = new (string Name, string Value, string Alert)[]
            {
                ("Amount", "100", "يرجى ادخال قيمة الشحن"),
                ("PassportNum", "LY1234567", "يرجى ادخال رقم جواز السفر"),
                ("NID", "119850012345", "يرجى ادخال الرقم الوطني"),
                ("PhoneNumber", "0912345678", "يرجى ادخال رقم الهاتف"),
                ("CountryName", "مصر", "يرجى ادخال البلد"),
                ("ReceiverName", "Mohamed Ali", "يرجى ادخال اسم المستفيد"),
                ("IdentityNumber", "LY1234567", "يرجى ادخال الرقم التعريفي"),
                ("POB", "طرابلس", "يرجى ادخال مكان الميلاد"),
                ("Job", "مهندس", "يرجى ادخال المهنة"),
                ("sourceOfMoney", "راتب", "يرجى ادخال مصدر الأموال"),
                ("SenderCountryName", "ليبيا", "يرجى ادخال البلد"),
                ("CityName", "القاهرة", "يرجى ادخال المدينة"),
                ("StreetName", "شارع النيل", "يرجى ادخال الشارع"),
            };
            // Each field is emptied by a type command with no value and then set back, so only one
            // field is empty at each tap.
            foreach (var (name, value, alert) in fields)
            {
                // The trailing " [" pins the whole alert text, because the alert line goes on to
                // its button list in brackets. This matters where two fields, such as CountryName
                // and SenderCountryName, share one message.
                Assert.Contains("alert: " + alert + " [", app.Do("type " + name, "tap Button_Clicked"));
                app.Do("answer " + Ok, "type " + name + " " + value);
            }

            const string limits = "alert: يجب ان تكون القيمه اكبر من 100 وألا تتجاوز القيمة 2000 دينار";
            // 99 and 2001 both get the range alert. 100 is taken below and 2000 in the first test,
            // so both bounds are inclusive.
            foreach (var amount in new[] { "99", "2001" })
            {
                Assert.Contains(limits, app.Do("type Amount " + amount, "tap Button_Clicked"));
                app.Do("answer " + Ok);
            }
            // 100 is allowed: the form goes on to the agreement, and declining it sends nothing.
            Assert.Contains("== Agreement", app.Do("type Amount 100", "tap Button_Clicked"));
            // Declining the agreement returns to the form.
            Assert.Contains("== MoneyGramNew", app.Do("tap غير موافق"));
            app.Do("back", "tap MoneyGramRequest_Tapped");
            // No in-progress row is listed, so the declined transfer was never sent.
            Assert.DoesNotContain("قيد الإجراء", app.Screen);
        }

        [Fact]
        public void SmsBankingSubscriptionIsSentWithTheCodeOnlyAndThenPending()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn("0923456789", "Salem2024");
            // The first tap opens the SMS hub and the second opens its order form, with passport
            // and phone filled from the profile.
            var form = app.Do("tap SMSOrder_Tapped", "tap SMSOrder_Tapped");
            Assert.Contains("== SMSOrder", form);
            Assert.Contains("entry PassportNum []: LY7654321", form);
            Assert.Contains("entry Phone []: 0923456789", form);

            // Submitting opens the verification popup showing the phone the code went to.
            var popup = app.Do("tap Button_Clicked");
            Assert.Contains("== SMSVerification", popup);
            Assert.Contains("0923456789", popup);
            var code = bank.LastSms("0923456789");
            // A six-digit guess that differs from the real code: if the bank sent 111111, 222222
            // is used instead.
            var wrong = code == "111111" ? "222222" : "111111";
            // BtnAccept stays disabled while the typed code is wrong, and tapping it only reports
            // that it is disabled.
            Assert.Contains("button BtnAccept: تأكيد الإرسال (disabled)", app.Do("type secretNumber " + wrong));
            Assert.Contains("(the button is disabled)", app.Do("tap BtnAccept"));
            // The right code enables BtnAccept.
            Assert.DoesNotContain("(disabled)", app.Do("type secretNumber " + code));
            Assert.Contains("alert: تم إرسال طلب الإشتراك بخدمة SMS بنجاح", app.Do("tap BtnAccept"));
            Assert.Contains("== Home", app.Do("answer " + Ok));
            app.Do("answer " + Ok);

            // Once subscribed, the order form refuses before any verification popup opens.
            Assert.Contains("alert: لقد قمت مسبقا بالإشتراك بخدمة SMS", app.Do("tap SMSOrder_Tapped", "tap SMSOrder_Tapped", "tap Button_Clicked"));
            Assert.DoesNotContain("== SMSVerification", app.Screen);
        }

        [Fact]
        public void SmsSubscriptionThatDoesNotReachTheBankIsNotShownAsSent()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn("0923456789", "Salem2024");
            app.Do("tap SMSOrder_Tapped", "tap SMSOrder_Tapped", "tap Button_Clicked");
            app.Do("type secretNumber " + bank.LastSms("0923456789"));
            // The bank goes away between typing the right code and accepting it.
            bank.Dispose();
            var sent = app.Do("tap BtnAccept");
            Assert.DoesNotContain("تم إرسال طلب الإشتراك بخدمة SMS بنجاح", sent);
            // The popup stays open and no success alert appears.
            Assert.Contains("== SMSVerification", sent);
        }

        [Fact]
        public void SmsCodeGoesToTheOtherPhoneOfTheChosenOperator()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn("0923456789", "Salem2024");
            var form = app.Do("tap SMSOrder_Tapped", "tap SMSOrder_Tapped");
            // The other-phone choice and its entry start disabled.
            Assert.Contains("radio RB_OtherPhone094: 094 ( ) (disabled)", form);
            Assert.Contains("entry OtherPhone []:  (disabled)", form);
            // Checking CB_OtherPhone enables them, so these lines end right after their values
            // with no disabled suffix.
            form = app.Do("check CB_OtherPhone");
            Assert.Contains("radio RB_OtherPhone094: 094 ( )\n", form);
            Assert.Contains("entry OtherPhone []: \n", form);

            // The code goes to the chosen prefix joined to the typed digits, 094 + 1234567 =
            // 0941234567, which the popup shows.
            Assert.Contains("0941234567", app.Do("check RB_OtherPhone094", "type OtherPhone 1234567", "tap Button_Clicked"));
            Assert.Contains("alert: تم إرسال طلب الإشتراك بخدمة SMS بنجاح",
                app.Do("type secretNumber " + bank.LastSms("0941234567"), "tap BtnAccept"));
        }

        [Fact]
        public void SmsTileShowsHowToUseAndRefusesASubscribedCustomer()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn("0912345678", "Ahmed2024");
            var info = app.Do("tap SMSOrder_Tapped", "tap SMSInformation_Tapped");
            Assert.Contains("== SMSInformation", info);
            Assert.Contains("كيفية إستخدام خدمة SMS", info);
            app.Do("back");
            // This customer is already subscribed, so the form refuses at once.
            Assert.Contains("alert: لقد قمت مسبقا بالإشتراك بخدمة SMS", app.Do("tap SMSOrder_Tapped", "tap Button_Clicked"));
            Assert.DoesNotContain("== SMSVerification", app.Screen);
            // The bank's sent-SMS list is read under a lock on it and must be empty, because the
            // refused subscription sent no code.
            lock (BankServer.Bank.SentSms)
                Assert.Empty(BankServer.Bank.SentSms);
        }

        [Fact]
        public void SupportTicketIsSentWithThePickedCategoryAndListed()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn("0912345678", "Ahmed2024");
            var form = app.Do("tap Support_Tapped", "tap SupportNew_Tapped");
            // The four products in picker order; "pick product 1" takes the second, the local
            // card.
            Assert.Contains("picker product: بطاقة فيزا السياحية | بطاقة النخلة المحلية | بطاقة أرباب الأسر | بطاقة تداول", form);
            app.Do("pick product 1", "pick ProblemClass 2", "type Notes البطاقة لا تقبل الرقم السري بعد التفعيل");
            Assert.Contains("alert:  تم ارسال البلاغ عن المشكلة بنجاح", app.Do("tap Button_Clicked"));
            Assert.Contains("== Home", app.Do("answer " + Ok));
            app.Do("answer " + Ok);

            var tickets = app.Do("tap Support_Tapped", "tap SupportRequest_Tapped");
            // The row joins the product and the picked problem class with a dash, then shows the
            // description.
            Assert.Contains("row: بطاقة النخلة المحلية - تفعيل | البطاقة لا تقبل الرقم السري بعد التفعيل |", tickets);

            // A later ticket whose description was typed and then cleared is refused by the bank.
            app.Do("back", "tap SupportNew_Tapped", "pick product 0", "type Notes الصراف", "type Notes");
            var refused = app.Do("tap Button_Clicked");
            Assert.DoesNotContain("تم ارسال البلاغ عن المشكلة بنجاح", refused);
            // The ticket page stays open and no success alert appears.
            Assert.Contains("== SupportTicket", refused);
        }

        [Fact]
        public void SupportTicketNeedsAProductAndADescription()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn("0912345678", "Ahmed2024");
            app.Do("tap Support_Tapped", "tap SupportNew_Tapped");
            // With nothing picked, the first alert asks for the fields; once a product is picked,
            // the description check follows.
            Assert.Contains("alert:  يرجى التأكد من ادخال الحقول", app.Do("tap Button_Clicked"));
            app.Do("answer " + Ok, "pick product 0");
            Assert.Contains("alert: يرجى ادخال وصف المشكلة", app.Do("tap Button_Clicked"));
        }

        [Fact]
        public void SupportRequestListsTheTicketsWithTheBanksReply()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn("0912345678", "Ahmed2024");
            var tickets = app.Do("tap Support_Tapped", "tap SupportRequest_Tapped");
            Assert.Contains("== SupportRequest", tickets);
            // A ticket with no reply: after its date, the row ends with text that holds no pipe.
            Assert.Matches(@"row: بطاقة فيزا السياحية - شحن \| البطاقة لا تعمل في أجهزة الصراف خارج ليبيا \| \d\d/\d\d/\d{4} [^|]*\n", tickets);
            // A replied ticket: the bank's reply sits between a middle column and the date.
            Assert.Matches(@"row: [^\n]*لم يصل مبلغ الشحن إلى البطاقة بعد أسبوع \| [^|]+ \| تم شحن البطاقة، يرجى التحقق من الرصيد \| \d\d/\d\d/\d{4}", tickets);
        }

        [Fact]
        public void AtmLocationsAreListedAndPinnedOnTheMap()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn("0912345678", "Ahmed2024");
            var atms = app.Do("tap ATMLocations_Tapped");
            Assert.Contains("== ATMLocations", atms);
            Assert.Contains("row: فرع مصراتة | مصراتة - شارع طرابلس | متوقف", atms);
            // Each pin joins the address, branch name and status, followed by the latitude and
            // longitude.
            Assert.Contains("pin: مصراتة - شارع طرابلس  فرع مصراتة  متوقف (32.3754, 15.0925)", atms);
            // Splitting on the row prefix gives one more piece than there are rows, so 4 rows make
            // 5 pieces; the pins are counted the same way.
            Assert.Equal(4, atms.Split("\n  row: ").Length - 1);
            Assert.Equal(4, atms.Split("\npin: ").Length - 1);
        }
    }
}
