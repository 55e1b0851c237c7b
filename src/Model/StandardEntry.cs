/*
 * Declares two Forms controls whose extra look is held in bindable properties for platform
 * renderers to read. One is an Entry with border colour, thickness, corner radius and padding; the
 * other is a Picker with an image name. Each CLR property only reads and writes its
 * BindableProperty, so values from XAML, styles or bindings all go through the same store.
 */
using Xamarin.Forms;

namespace BrabeTia.Model
{
    /// <summary>
    /// Entry with a rounded border, drawn by a platform renderer.
    /// </summary>
    public class StandardEntry : Entry
    {
        /// <summary>
        /// The defaults are a grey border with thickness 0 and corner radius 0, so an entry that
        /// sets none of them asks the renderer for no border width.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(StandardEntry), Color.Gray);
        public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create(nameof(BorderThickness), typeof(int), typeof(StandardEntry), 0);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(StandardEntry), 0);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(StandardEntry), default(Thickness));

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public int BorderThickness
        {
            get { return (int)GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }

        public int CornerRadius
        {
            get { return (int)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }
    }

    /// <summary>
    /// Picker with an image beside it (the drop-down arrow), drawn by a platform renderer.
    /// </summary>
    public class CustomPicker : Picker
    {
        /// <summary>
        /// Defaults to an empty string rather than null, so a renderer reading Image with no value
        /// set gets "".
        /// </summary>
        public static readonly BindableProperty ImageProperty = BindableProperty.Create(nameof(Image), typeof(string), typeof(CustomPicker), string.Empty);

        public string Image
        {
            get { return (string)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }
    }
}
