using BrabeTia.Model;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [DesignTimeVisible(false)]
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            // Builds the XAML controls; TypeStopTXT and CardNoTXT stay null until this runs.
            InitializeComponent();
        }
        
    }
}
