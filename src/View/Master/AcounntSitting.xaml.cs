/*
 * Fills the layout's labels with the customer name, branch and account number read from Login's
 * static values when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia.View.Master
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AcounntSitting : StackLayout
    {
        public AcounntSitting()
        {
            // Creates the XAML-named labels, so it must run before their text is set.
            InitializeComponent();
            Name.Text = BrabeTia.View.User.Login.CustomerName;
            Branch.Text = BrabeTia.View.User.Login.BranchName;
            AccountNum.Text = BrabeTia.View.User.Login.AccountNumc.ToString();
        }
    }
}
