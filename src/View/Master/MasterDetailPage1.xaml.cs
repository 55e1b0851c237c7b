/*
 * Builds this master-detail page and opens the Welcome page modally over it whenever
 * Login.CustomerName is null.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrabeTia;
using Rg.Plugins.Popup.Extensions;
using BrabeTia.View.User;

namespace BrabeTia.View.Master
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterDetailPage1 : MasterDetailPage
    {
        public MasterDetailPage1()
        {
            InitializeComponent();
            if (Login.CustomerName == null)
            {
                // The push is not awaited, so the constructor returns without waiting for it to
                // complete.
                Navigation.PushModalAsync(new Welcome());

            }
        }
    }
}
