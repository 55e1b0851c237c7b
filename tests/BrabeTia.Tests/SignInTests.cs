using Xunit;

namespace BrabeTia.Tests
{
    public class SignInTests
    {
        [Fact]
        public void RegisteredCustomerReachesTheMainScreen()
        {
            using var bank = new BankRun();
            using var app = new AppSession();
            var home = app.SignIn("0912345678", "Ahmed2024");
            Assert.Contains("== Home", home);
            Assert.Contains("label: أحمد محمد الترهوني", home);
            Assert.Contains("label: 1002003001", home);
        }
    }
}
