/*
 * Supplies the FontAwesomeSolid.otf typeface via DependencyService; Font loads it from the Forms
 * context assets on first read and caches it, and every SetFont overload assigns that instance.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;

[assembly: Xamarin.Forms.Dependency(typeof(BrabeTia.Droid.Fonts.FontAwesomeSolid))]
namespace BrabeTia.Droid.Fonts
{
   public class FontAwesomeSolid
    {
        Typeface _font;

        public Typeface Font
        {
            get
            {
                if (_font == null)
                    _font = Typeface.CreateFromAsset(Xamarin.Forms.Forms.Context.Assets, "FontAwesomeSolid.otf");
                return _font;
            }
        }

        /// <summary>
        /// Button and EditText are TextView subclasses, so each overload performs the same
        /// assignment.
        /// </summary>
        public void SetFont(TextView view) => view.Typeface = Font;
        public void SetFont(Button button) => button.Typeface = Font;
        public void SetFont(EditText editText) => editText.Typeface = Font;
    }
}
