/*
 * Adds two integer fields, both starting at zero, to the ZenriliaMa3akCreate page.
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrabeTia.View.ZenriliaMa3ak
{
    public partial class ZenriliaMa3akCreate : ContentPage
    {
        int ValidBalance = 0,RecordStatus = 0;
    }
}
