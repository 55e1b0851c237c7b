/*
 * Sets up the app at launch by enabling two experimental control flags, initializing the Material
 * library, adding a certificate check for web requests and showing the welcome page. Click
 * handlers then close the app, replace the root page or open the side menu.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Rg.Plugins.Popup.Extensions;
using BrabeTia.View.Master;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            Device.SetFlags(new List<string>() { "RadioButton_Experimental" });
            Device.SetFlags(new List<string>() { "SwipeView_Experimental" });

            XF.Material.Forms.Material.Init(this);
            // Accepts a server certificate only when no SSL policy errors are reported, so any
            // error rejects the connection.
            ServicePointManager.ServerCertificateValidationCallback += (sender, certificate, chain, sslPolicyErrors) => { return sslPolicyErrors == SslPolicyErrors.None; };

            MainPage = new View.Master.Welcome();
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }

        private void closeBotton_Clicked(object sender, EventArgs e)
        {
            // Closing is handed to the platform service registered for IAndroidMethods.
            DependencyService.Get<IAndroidMethods>().CloseApp();
        }

        private void backBotton_Clicked(object sender, EventArgs e)
        {
            // Replacing MainPage discards the previous root page and its navigation stack.
            Application.Current.MainPage = new View.User.Login();
        }


        private void backBottonCards_Clicked(object sender, EventArgs e)
        {
            // The returned task is not awaited.
            Application.Current.MainPage.Navigation.PopModalAsync();
        }

        private void homeBotton_Clicked(object sender, EventArgs e)
        {
            Application.Current.MainPage = new MasterDetailPage1();
        }

        private void ManuBotton_Clicked(object sender, EventArgs e)
        {
            // The cast yields null unless the root is a MasterDetailPage, and then nothing
            // happens.
            var mainPage = Application.Current.MainPage as MasterDetailPage;
            if (mainPage != null)
            {
                // Setting Default first makes the Popover assignment a real change of value before
                // the menu is shown.
                mainPage.MasterBehavior = MasterBehavior.Default;
                mainPage.MasterBehavior = MasterBehavior.Popover;
                mainPage.IsPresented = true;
            }
        }

    }

}
