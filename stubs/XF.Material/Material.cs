// Stand-in for the XF.Material package, which NuGet does not serve here: its start-up call and the
// material button the pages use, drawn as a plain Forms button.
using Xamarin.Forms;

namespace XF.Material.Forms
{
    public static partial class Material
    {
        public static Application Application { get; private set; }

        public static void Init(Application app) => Application = app;
    }
}

namespace XF.Material.Forms.UI
{
    public class MaterialButton : Button { }
}
