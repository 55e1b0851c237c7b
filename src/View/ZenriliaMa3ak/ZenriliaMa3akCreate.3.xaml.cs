using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using BrabeTia.View.Popup;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia.View.ZenriliaMa3ak
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZenriliaMa3akCreate : ContentPage
    {
        /// <summary>
        /// Builds the page from its compiled XAML. InitializeComponent must run before any named
        /// control is touched.
        /// </summary>
        public ZenriliaMa3akCreate()
        {
            InitializeComponent();
        }
        int ValidBalance = 0,RecordStatus = 0;
    }
}
