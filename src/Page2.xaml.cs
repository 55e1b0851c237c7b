/*
 * Xamarin.Forms content page whose layout comes from XAML compiled at build time.
 */
using BrabeTia.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page2 : ContentPage
    {
        public Page2()
        {
            // Builds the XAML-defined controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
