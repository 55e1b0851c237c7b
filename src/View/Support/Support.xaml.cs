/*
 * Opens one of two modal pages when the matching handler runs on a tap; each modal page is built
 * once with this page and pushed again on every later tap.
 */
using Newtonsoft.Json.Bson;
using System;
using BrabeTia.View.Master;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia.View.Support
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Support : ContentPage
    {
        public Support()
        {
            InitializeComponent();
        }
        bool _istapped;
        /// <summary>
        /// Created with the page, so the ticket page keeps its state between openings.
        /// </summary>
        SupportTicket SupportTicket = new SupportTicket();
        SupportRequest SupportRequest = new SupportRequest();
        async void SupportNew_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Any failure while pushing is caught and ignored, leaving this page shown.
                await Navigation.PushModalAsync(SupportTicket);
            }
            catch
            {

            }

        }
        async void SupportRequest_Tapped(object sender, EventArgs e)
        {
            try
            {

                await Navigation.PushModalAsync(SupportRequest);

            }
            catch
            {

            }
           
           

        }
    }
}
