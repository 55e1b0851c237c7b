/*
 * A Xamarin.Forms page whose layout is defined and compiled from its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia.View.SMSOrder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SMSInformation : ContentPage
	{
		public SMSInformation ()
		{
			// Loads the XAML-declared controls; without this call the page shows nothing.
			InitializeComponent ();
		}
	}
}
