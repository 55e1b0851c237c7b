/*
 * Supplies the FontAwesomeRegular.otf typeface via DependencyService: the first read of Font loads
 * it from the Forms context assets, and the SetFont overloads reuse that cached object.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;

[assembly: Xamarin.Forms.Dependency(typeof(BrabeTia.Droid.Fonts.FontAwesomeRegular))]
namespace BrabeTia.Droid.Fonts
{
  public  class FontAwesomeRegular
    {
        Typeface _font;

        public Typeface Font
        {
            get
            {
                if (_font == null)
                    _font = Typeface.CreateFromAsset(Xamarin.Forms.Forms.Context.Assets, "FontAwesomeRegular.otf");
                return _font;
            }
        }

        public void SetFont(TextView view) => view.Typeface = Font;
        public void SetFont(Button button) => button.Typeface = Font;
        public void SetFont(EditText editText) => editText.Typeface = Font;
    }
}
