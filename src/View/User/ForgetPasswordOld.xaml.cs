/*
 * A Xamarin.Forms page built from compiled XAML that only closes itself when its back button is
 * clicked.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia.View.User
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgetPasswordOld : ContentPage
    {
        public ForgetPasswordOld()
        {
            InitializeComponent();
        }

        private void backBotton_Clicked(object sender, EventArgs e)
        {

            // Pops the top modal page, so this page must have been shown modally to be closed
            // here.
            Navigation.PopModalAsync();
        }
    }
}
