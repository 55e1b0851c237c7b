using Xunit;

namespace BrabeTia.Tests
{
    public class StartTests
    {
        [Fact]
        public void AppStartsOnWelcomeSwipeShowsLoginAndBackClosesTheApp()
        {
            var run = new AppRun("swipe SwipeView1", "back");
            Assert.StartsWith("\n== Welcome", run.Screens[0]);
            Assert.Contains("== Login", run.After("swipe SwipeView1"));
            Assert.Contains("entry UserName", run.After("swipe SwipeView1"));
            Assert.Contains("app closed", run.After("back"));
            Assert.Equal(0, run.ExitCode);
        }
    }
}
