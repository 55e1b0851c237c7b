/*
 * Drives the app through an AppSession from launch: the welcome screen, a swipe to the login form,
 * and the back command closing the app.
 */
using Xunit;

namespace BrabeTia.Tests
{
    public class StartTests
    {
        [Fact]
        public void AppStartsOnWelcomeSwipeShowsLoginAndBackClosesTheApp()
        {
            using var app = new AppSession();
            Assert.StartsWith("== Welcome", app.Screen);
            Assert.Contains("== Login", app.Do("swipe SwipeView1"));
            Assert.Contains("entry UserName", app.Screen);
            Assert.Contains("app closed", app.Do("back"));
            Assert.True(app.Closed);
        }
    }
}
