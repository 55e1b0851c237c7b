/*
 * Loads display text from the server and shows it on the page. On construction the page posts a
 * serialized new Message with a bearer token, stores the returned list in a static field and then
 * fills the label from it. Any exception in that sequence is discarded. The back button closes the
 * modal page.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using BrabeTia.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia.View.Master
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class About : ContentPage
    {
        /// <summary>
        /// Static, so each load replaces the list shared by every About instance.
        /// </summary>
        public static List<Message> ItemsMessage;
        public About()
        {
            InitializeComponent();
            // The call is async void, so the constructor returns before the request finishes and
            // the label is filled later.
            ApiMessage();
        }
        public async void ApiMessage()
        {
            try
            {
                await GetApiMessage();
                // Only the entry at index 2 is read. A failed load, a null response body or fewer
                // than three entries leave the label empty.
                if (ItemsMessage[2].VersionNumber == "about")
                {
                    if (ItemsMessage[2].flag == 2)
                    {
                        AboutApp.Text = ItemsMessage[2].message;
              
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        private async System.Threading.Tasks.Task GetApiMessage()
        {
            var client = new HttpClient();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Setting.accesstoken);
            Message message = new Message();
            var uri = new Uri(Setting.Url + "/ApiMessage");
            var json = JsonConvert.SerializeObject(message);
            HttpContent c = new StringContent(json, Encoding.UTF8, "application/json");
            // The status code is not checked; whatever body comes back is parsed as a Message
            // list.
            var response = await client.PostAsync(uri, c);
            var js = await response.Content.ReadAsStringAsync();
            ItemsMessage = JsonConvert.DeserializeObject<List<Message>>(js);
        }
        void backBotton_Clicked(System.Object sender, System.EventArgs e)
        {
            Navigation.PopModalAsync();
        }
    }
}
