/*
 * A Xamarin.Forms content page whose XAML layout is compiled at build time.
 */
using BrabeTia.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page3 : ContentPage
    {
        public Page3()
        {
            // Creates the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
