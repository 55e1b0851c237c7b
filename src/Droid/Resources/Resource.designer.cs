// The resource ids of src/Droid/Resources, numbered as aapt numbers them.
namespace BrabeTia.Droid
{
    public partial class Resource
    {
        public partial class Attribute
        {
        }

        public partial class Drawable
        {
            public const int icon = 0x7f020000;
        }

        public partial class Layout
        {
            public const int Tabbar = 0x7f030000;
            public const int Toolbar = 0x7f030001;
        }

        public partial class Style
        {
            public const int MainTheme = 0x7f040000;
        }
    }
}
