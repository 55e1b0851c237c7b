/*
 * Exposes the FontAwesomeLight.ttf typeface through DependencyService, loading it lazily from the
 * app assets and applying the cached instance to whichever widget is passed.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;

[assembly: Xamarin.Forms.Dependency(typeof(BrabeTia.Droid.Fonts.FontAwesomeLight))]
namespace BrabeTia.Droid.Fonts
{ 
    public class FontAwesomeLight 
    {
            Typeface _font = null;

            public Typeface Font
            {
                get
                {
                    // The asset is read only on the first access, which needs Forms.Init to have
                    // set Forms.Context; later reads return the cached Typeface.
                    if (_font == null)
                        _font = Typeface.CreateFromAsset(Xamarin.Forms.Forms.Context.Assets, "FontAwesomeLight.ttf");
                    return _font;
                }
            }

            public void SetFont(TextView view) => view.Typeface = Font;
            public void SetFont(Button button) => button.Typeface = Font;
            public void SetFont(EditText editText) => editText.Typeface = Font;
        
    }
}
