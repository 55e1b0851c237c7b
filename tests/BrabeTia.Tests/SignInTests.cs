/*
 * Drives sign-in, the forgotten-password reset, password changes, the menu, the header buttons and
 * the update notices against a bank run. The first group follows whole customer journeys. The
 * second checks the rules those journeys rest on: the login results, the order of the password
 * checks, when the notices show, how a lost connection is reported, and Home and About with a
 * shortened notice list. Several tests sign in a second time after a step returns to the login
 * page.
 */
using System;
using Xunit;

namespace BrabeTia.Tests
{
    public class SignInTests
    {
        /// <summary>
        /// Each alert constant includes its bracketed button list, so a match covers the whole
        /// alert line.
        /// </summary>
        const string WrongLogin = "alert: يرجى التأكد من  رقم الهاتف او كلمة السر [موافق]";
        const string Notice = "alert: خدمات البطاقات متاحة عبر التطبيق على مدار الساعة [موافق]";
        const string Changed = "alert: تم تغيير كلمة المرور بنجاح [موافق]";
        const string WeakPassword = "alert: كلمة المرور يجب ان تكون اطول من خمسة خانات وتحتوي على حروف وارقام [موافق]";
        const string NoConnection = "alert: يرجى التحقق من الاتصال بالانترنت [موافق]";

        // ---- the jobs ----

        [Fact]
        public void RegisteredCustomerReachesTheMainScreen()
        {
            using var bank = new BankRun();
            using var app = new AppSession();
            // SignIn returns the screen reached after signing in, here Home with the customer's
            // name and account number.
            var home = app.SignIn("0912345678", "Ahmed2024");
            Assert.Contains("== Home", home);
            Assert.Contains("label: أحمد محمد الترهوني", home);
            Assert.Contains("label: 1002003001", home);
        }

        [Fact]
        public void ForgottenPasswordIsSentAndMustBeChangedAtSignIn()
        {
            using var bank = new BankRun();
            using var app = new AppSession();
            app.Do("swipe SwipeView1", "tap ForgetPasswrd");
            // The reset checks phone, national ID and account number in that order, and each alert
            // names the first empty field.
            Assert.Contains("alert: يرجى ادخال رقم الهاتف النقال [موافق]", app.Do("tap Reset_Clicked"));
            app.Do("answer موافق", "type PhoneTxt 0914000000");
            Assert.Contains("alert: يرجى ادخال الرقم الوطني [موافق]", app.Do("tap Reset_Clicked"));
            app.Do("answer موافق", "type NIDTxt 219880040040");
            Assert.Contains("alert: يرجى ادخال رقم الحساب [موافق]", app.Do("tap Reset_Clicked"));
            app.Do("answer موافق", "type AccountNumTxt 400041");
            // A wrong account number only gets the data alert once all three fields are filled.
            Assert.Contains("alert: البيانات غير صحيحة [موافق]", app.Do("tap Reset_Clicked"));
            app.Do("answer موافق", "type AccountNumTxt 400040");
            Assert.Contains("alert: تم ارسال كلمة المرور الى رقم هاتفك [موافق]", app.Do("tap Reset_Clicked"));
            Assert.Contains("== Login", app.Do("answer موافق"));

            // The new password is read from the SMS the bank sent to that phone.
            var sent = bank.LastSms("0914000000");
            // The old password no longer signs in.
            Assert.Contains(WrongLogin, app.Do("type UserName 0914000000", "type Password Huda2024", "tap Login_Clicked"));
            // The sent password signs in but leads to ResetPassword, so it must be changed before
            // Home opens.
            Assert.Contains("== ResetPassword", app.Do("answer موافق", "type Password " + sent, "tap Login_Clicked"));
        }

        [Fact]
        public void PasswordChangedFromTheMenuSignsIn()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn("0912345678", "Ahmed2024");
            // Menu items are tapped by their labels.
            app.Do("tap ManuBotton_Clicked", "tap تغيير كلمة المرور");
            Assert.Contains("== ResetPassword", app.Screen);
            app.Do("type OldPassword Ahmed2024", "type NewPassword Ahmed2025", "type ConfirmnewPassword Ahmed2025");
            Assert.Contains(Changed, app.Do("tap Reset_Clicked"));
            Assert.Contains("== Login", app.Do("answer موافق"));
            // The password set from the menu signs in.
            var home = app.Do("type UserName 0912345678", "type Password Ahmed2025", "tap Login_Clicked");
            Assert.Contains("== Home", home);
            Assert.Contains("label: أحمد محمد الترهوني", home);
        }

        [Fact]
        public void NewerVersionOpensTheStoreAndClosesTheApp()
        {
            // Notice 0's version no longer matches the installed 1.0, which forces the update.
            using var bank = new BankRun("Notices", notices => notices[0]["VersionName"] = "1.1");
            using var app = new AppSession();
            Assert.Contains("alert: يتوفر إصدار جديد من تطبيق برابطية، يرجى التحديث من المتجر [موافق]", app.SignIn("0912345678", "Ahmed2024"));
            var end = app.Do("answer موافق");
            // Answering the alert opens the store and then closes the app.
            Assert.Contains("opened: market://details", end);
            Assert.Contains("app closed", end);
            Assert.True(app.Closed);
        }

        [Fact]
        public void MenuOpensHomeChangePasswordAboutAndLogOut()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn("0912345678", "Ahmed2024");
            var menu = app.Do("tap ManuBotton_Clicked");
            Assert.Contains("== MasterMenu", menu);
            var about = app.Do("tap حول التطبيق");
            Assert.Contains("== About", about);
            Assert.Contains("label: برابطية: تطبيق المصرف", about);
            // backBotton_Clicked leaves About before the next menu item is tapped.
            Assert.Contains("== ResetPassword", app.Do("tap backBotton_Clicked", "tap تغيير كلمة المرور"));
            Assert.Contains("== Login", app.Do("tap backBotton_Clicked", "tap تسجيل خروج"));

            // Signs in as a second customer and answers the Home notice before opening the menu.
            app.Do("type UserName 0923456789", "type Password Salem2024", "tap Login_Clicked", "answer موافق", "tap ManuBotton_Clicked");
            var home = app.Do("tap الرئيسية");
            Assert.Contains("== Home", home);
            Assert.Contains("label: سالم خليفة الورفلي", home);
        }

        [Fact]
        public void HeaderButtonsCloseGoHomeAndBack()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn("0912345678", "Ahmed2024");
            Assert.Contains("== CardLocal", app.Do("tap Local_Tapped"));
            // The cards header's back button returns to Home without showing the notice again.
            var back = app.Do("tap backBottonCards_Clicked");
            Assert.Contains("== Home", back);
            Assert.DoesNotContain("alert:", back);
            app.Do("tap Local_Tapped");
            // Unlike back, the home button opens Home together with its notice.
            var home = app.Do("tap homeBotton_Clicked");
            Assert.Contains("== Home", home);
            Assert.Contains(Notice, home);
            // Back from Home reaches the login page.
            Assert.Contains("== Login", app.Do("answer موافق", "back"));

            app.Do("type UserName 0912345678", "type Password Ahmed2024", "tap Login_Clicked", "answer موافق");
            Assert.Contains("app closed", app.Do("tap closeBotton_Clicked"));
            Assert.True(app.Closed);
        }

        // ---- the rules they rest on ----

        // The login result: raw 1 refuses, a customer who is not registered (Flag 4, verfied 1)
        // must set a password; a phone that is not a number is refused before any request.
        [Fact]
        public void SignInRefusesWrongDataAndSendsANewCustomerToSetAPassword()
        {
            using var bank = new BankRun();
            using var app = new AppSession();
            // A phone number containing letters is refused before any request is sent.
            Assert.Contains("alert: يرجى ادخال رقم الهاتف بطريقة صحيحة [موافق]", app.SignIn("09123abc", "Ahmed2024"));
            var wrong = app.Do("answer موافق", "type UserName 0912345678", "type Password Ahmed2023", "tap Login_Clicked");
            Assert.Contains("== Login", wrong);
            Assert.Contains(WrongLogin, wrong);
            // This customer is not registered yet and is sent to set a password.
            Assert.Contains("== ResetPassword", app.Do("answer موافق", "type UserName 0945678901", "type Password Start123", "tap Login_Clicked"));
        }

        // Reset_Clicked's rules in order; six characters of letters and digits is the shortest
        // password taken.
        [Fact]
        public void PasswordRulesRefuseEachBadChange()
        {
            using var bank = new BankRun();
            using var app = new AppSession();
            // Signs in as the unregistered customer, which lands on ResetPassword, where the tries
            // below run.
            app.Do("swipe SwipeView1", "type UserName 0945678901", "type Password Start123", "tap Login_Clicked");
            // The screen after the change is asked for; its alert is then answered.
            string Try(string old, string pw, string confirm)
            {
                // Types all three fields and taps reset. It returns that screen and answers its
                // alert so the next try starts with no alert open.
                var screen = app.Do("type OldPassword " + old, "type NewPassword " + pw, "type ConfirmnewPassword " + confirm, "tap Reset_Clicked");
                app.Do("answer موافق");
                return screen;
            }

            // With the new password left empty, the strength alert is the one given.
            Assert.Contains(WeakPassword, app.Do("type OldPassword Start123", "tap Reset_Clicked"));
            app.Do("answer موافق");
            // A mismatched confirmation is reported even though the current password is right.
            Assert.Contains("alert: كلمة المرور غير مطابقة [موافق]", Try("Start123", "Mariam99", "Mariam98"));
            // A wrong current password is reported once the two new ones match.
            Assert.Contains("alert: كلمة المرورالحالية غير صحيحة [موافق]", Try("Start124", "Mariam99", "Mariam99"));
            Assert.Contains("alert: كلمة المرور الجديد يجب ان تختلف عن الحالية [موافق]", Try("Start123", "Start123", "Start123"));
            // Five characters, letters only and digits only are each refused, while six mixed
            // characters are taken.
            Assert.Contains(WeakPassword, Try("Start123", "abc12", "abc12"));
            Assert.Contains(WeakPassword, Try("Start123", "abcdefg", "abcdefg"));
            Assert.Contains(WeakPassword, Try("Start123", "1234567", "1234567"));
            Assert.Contains(Changed, Try("Start123", "abc123", "abc123"));
            // The changed password signs this customer in.
            var home = app.Do("type UserName 0945678901", "type Password abc123", "tap Login_Clicked");
            Assert.Contains("label: مريم عبدالله الزوي", home);
        }

        // Notice [1] shows when its flag is 1; notice [0] forces the update only when its flag is 1
        // and its version is not the installed one (1.0).
        [Fact]
        public void NoticesShowOnlyWhenFlagged()
        {
            using (var bank = new BankRun())
            using (var app = new AppSession())
            {
                // With the bank's own notices, notice 1 shows and no store is opened.
                var home = app.SignIn("0912345678", "Ahmed2024");
                Assert.Contains(Notice, home);
                Assert.DoesNotContain("opened:", home);
            }

            // With both flags 0, a version of 1.1 alone does not force the update, and no notice
            // shows.
            using (var bank = new BankRun("Notices", notices => { notices[0]["VersionName"] = "1.1"; notices[0]["flag"] = 0; notices[1]["flag"] = 0; }))
            using (var app = new AppSession())
            {
                var home = app.SignIn("0912345678", "Ahmed2024");
                Assert.Contains("== Home", home);
                Assert.DoesNotContain("alert:", home);
                Assert.DoesNotContain("opened:", home);
            }
        }

        // With the bank gone, a request sent from the Agreement popup, a change and a reset of the
        // password each tell the customer to check the connection; the popup takes the next tap.
        [Fact]
        public void ALostConnectionIsReported()
        {
            using var bank = new BankRun();
            using var app = AppSession.SignedIn("0923456789", "Salem2024");
            // The Agreement popup is reached while the bank is still up.
            app.Do("tap Local_Tapped", "tap newLocalCard_Tapped", "tap Button_Clicked");
            bank.Dispose();
            Assert.Contains(NoConnection, app.Do("tap Agreement_Clicked"));
            // The popup stays after the alert, so accepting a second time reports the same.
            Assert.Contains(NoConnection, app.Do("answer موافق", "tap Agreement_Clicked"));
            // Declining closes the popup, and the home button then opens Home without an
            // exception.
            var home = app.Do("answer موافق", "tap NoAgreement_Clicked", "tap homeBotton_Clicked");
            Assert.Contains("== Home", home);
            Assert.DoesNotContain("exception:", home);
            app.Do("tap ManuBotton_Clicked", "tap تغيير كلمة المرور");
            Assert.Contains(NoConnection, app.Do("type OldPassword Salem2024", "type NewPassword Salem2025", "type ConfirmnewPassword Salem2025", "tap Reset_Clicked"));
            // Signs out to reach the forgotten-password page for the last check.
            app.Do("answer موافق", "tap backBotton_Clicked", "tap ManuBotton_Clicked", "tap تسجيل خروج", "tap ForgetPasswrd");
            Assert.Contains(NoConnection, app.Do("type PhoneTxt 0914000000", "type NIDTxt 219880040040", "type AccountNumTxt 400040", "tap Reset_Clicked"));
        }

        // Home and About open without the notices they read when the bank holds the update notice alone.
        [Fact]
        public void HomeAndAboutOpenWithTheUpdateNoticeAlone()
        {
            // Index 2 is removed before index 1 so that index 1 still means the second notice.
            // Only notice 0, the update notice, remains.
            using var bank = new BankRun("Notices", notices => { notices.RemoveAt(2); notices.RemoveAt(1); });
            using var app = new AppSession();
            var home = app.SignIn("0912345678", "Ahmed2024");
            Assert.Contains("label: أحمد محمد الترهوني", home);
            Assert.DoesNotContain("exception:", home);
            var about = app.Do("tap ManuBotton_Clicked", "tap حول التطبيق");
            Assert.Contains("== About", about);
            Assert.DoesNotContain("exception:", about);
        }
    }
}
