/*
 * Welcome page that opens its swipe view's left items on construction and shows a new login page
 * modally when the handler runs.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using BrabeTia.View.User;

namespace BrabeTia.View.Master
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Welcome : ContentPage
    {
        public Welcome()
        {
            InitializeComponent();
            // SwipeView1 is created by InitializeComponent, so this call must follow it.
            SwipeView1.Open(OpenSwipeItem.LeftItems);

        }
        protected void OnIncorrectAnswerInvoked(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new View.User.Login());
        }
    }
}
