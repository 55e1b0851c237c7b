/*
 * Xamarin.Forms page whose content comes entirely from its compiled XAML markup.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia.View.Request
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyListDetail : ContentPage
    {
       
        public MyListDetail()
        {
            // Builds the XAML-defined controls; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
