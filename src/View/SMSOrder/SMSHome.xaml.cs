/*
 * Home page for SMS features: each of two tap handlers pushes one of two pages, built once with
 * this page, modally over the current stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using BrabeTia.Model;
using BrabeTia.View.Master;
using Plugin.Connectivity;
using System.Net.Http.Headers;
using Acr.UserDialogs;

namespace BrabeTia.View.SMSOrder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SMSHome : ContentPage
    {
        /// <summary>
        /// Created with this page, so every tap pushes this same instance.
        /// </summary>
        SMSOrder SMSOrder=new SMSOrder();
        SMSInformation SMSInformation=new SMSInformation();
        public SMSHome()
        {
            InitializeComponent ();
        }

        private async void SMSOrder_Tapped(object sender, EventArgs e)
        {
            // Any exception from the push is discarded, leaving the user on this page.
            try
            {
                await Navigation.PushModalAsync(SMSOrder);
            }
            catch { }
        }

        private async void SMSInformation_Tapped(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(SMSInformation);
            }
            catch { }
        }
    }
}
