/*
 * Loads the FontAwesome.ttf asset as an Android Typeface on first use, caches it, and is
 * registered for Xamarin.Forms DependencyService so shared code can put that one Typeface on text
 * views, buttons and edit fields.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;

[assembly: Xamarin.Forms.Dependency(typeof(BrabeTia.Droid.Fonts.FontAwesome))]
namespace BrabeTia.Droid.Fonts
{
 public   class FontAwesome
    {
        Typeface _font;

        public Typeface Font
        {
            get
            {
                if (_font == null)
                    _font = Typeface.CreateFromAsset(Xamarin.Forms.Forms.Context.Assets, "FontAwesome.ttf");
                return _font;
            }
        }

        public void SetFont(TextView view) => view.Typeface = Font;
        public void SetFont(Button button) => button.Typeface = Font;
        public void SetFont(EditText editText) => editText.Typeface = Font;
    }
}
