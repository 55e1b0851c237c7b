/*
 * Provides the FontAwesomeBrand.otf typeface through DependencyService: Font builds it once from
 * the Forms context assets, and each SetFont overload assigns that shared, cached instance.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;

[assembly: Xamarin.Forms.Dependency(typeof(BrabeTia.Droid.Fonts.FontAwesomeBrand))]
namespace BrabeTia.Droid.Fonts
{
    public class FontAwesomeBrand
    {
        Typeface _font = null;

        public Typeface Font
        {
            get
            {
                if (_font == null)
                    _font = Typeface.CreateFromAsset(Xamarin.Forms.Forms.Context.Assets, "FontAwesomeBrand.otf");
                return _font;
            }
        }

        /// <summary>
        /// Button and EditText derive from TextView, so all three overloads do the same assignment.
        /// </summary>
        public void SetFont(TextView view) => view.Typeface = Font;
        public void SetFont(Button button) => button.Typeface = Font;
        public void SetFont(EditText editText) => editText.Typeface = Font;
    }
}
