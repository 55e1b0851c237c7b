/*
 * Loads ATM locations from a web service and shows them as map pins and as a list. The constructor
 * sizes the map and list from the screen height, then starts GetATMLocations without awaiting it.
 * That method checks connectivity, awaits GetLocations to fill the static ATMLocation field and
 * the list view, then pins each entry and centres the map. The _isTapped flag keeps a second alert
 * from opening while one is shown.
 */
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;
using XF.Material.Forms.UI;

namespace BrabeTia.View.ATMLocations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ATMLocations : ContentPage
    {
        public static List<Model.ATMLocationSelect> ATMLocation;
        bool _isTapped = false;

        public ATMLocations()
        {
            InitializeComponent();
            // Dividing by density gives device-independent units, so 2400 pixels at density 3
            // gives 800.
            double h = DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density;
            if (h < 680)
            {
                MyMap.HeightRequest = 120;
                FrameList.HeightRequest = 118;
            }
            else
            {
                // With 800 units the list gets 800 - 672 = 128 and the map 200.
                h = h - 672;
                FrameList.HeightRequest = h;
                MyMap.HeightRequest = 200;
            }
               
            // Not awaited, so the page appears before pins and list are filled.
            GetATMLocations();
        }
        public async void GetATMLocations()
        {
            if (Model.NetworkCheck.IsInternet())
            {
                await GetLocations();
                // ATMLocation is static, so after a failed request the entries from an earlier
                // load are pinned again.
                if (ATMLocation != null)
                {
                    foreach (var location in ATMLocation)
                    {
                        var ps = new Pin()
                        {
                            Label = location.Road_Description + "  " + location.LocationName +"  "+location.IsOnline,
                            Position = new Position(double.Parse(location.Lat.ToString()), double.Parse(location.Long.ToString()))
                        };
                        MyMap.Pins.Add(ps);
                    }
                }
                // The map is recentred even when no pins were added.
                MyMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(28.0031968, 16.6653179), Distance.FromKilometers(700)));
            }
            else
            {
                if (_isTapped)
                    return;
                _isTapped = true;

                await DisplayAlert("", "لا يوجد اتصال بالانترنت", "موافق");

                _isTapped = false;
            }
        }
        async System.Threading.Tasks.Task GetLocations()
        {
            Uri baseAddress = new Uri(Model.Setting.Url + "/ATMLocationSelect");

            try
            {
                using (var httpClient = new System.Net.Http.HttpClient { DefaultRequestHeaders = { Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Model.Setting.accesstoken) }, BaseAddress = baseAddress })
                {
                    // The request body is a default ATMLocationSelect, so only the model's default
                    // values are sent.
                    var content = new System.Net.Http.StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(new Model.ATMLocationSelect()), System.Text.Encoding.UTF8, "application/json");
                    using (var response = await httpClient.PostAsync(httpClient.BaseAddress, content))
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            string data = await response.Content.ReadAsStringAsync();

                            // A body of exactly "1" leaves the field and list unchanged; any other
                            // body must parse as a JSON array.
                            if (data != "1")
                            {
                                var result = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Model.ATMLocationSelect>>(data);
                                ATMLocation = result;
                                ListViewItem.ItemsSource = result;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Send and parse failures land here; a non-success status does not, and just
                // leaves the data unchanged.
                if (_isTapped)
                    return;
                _isTapped = true;

                await DisplayAlert("", "خطاء في العملية", "موافق");

                _isTapped = false;
            }
        }
    }
}
