/*
 * Adds a bindable SelectedItemBackgroundColor to ViewCell; the class only stores the value and
 * does not paint the cell with it.
 */
using Xamarin.Forms;

namespace BrabeTia.Model
{
    public class CustomViewCell : ViewCell
    {
        public Color SelectedItemBackgroundColor
        {
            get { return (Color)base.GetValue(SelectedItemBackgroundColorProperty); }
            set { base.SetValue(SelectedItemBackgroundColorProperty, value); }
        }
        /// <summary>
        /// With OneWay, changes flow from the binding source into this property and not back.
        /// </summary>
        public static readonly BindableProperty SelectedItemBackgroundColorProperty = BindableProperty.Create("SelectedItemBackgroundColor", typeof(Color), typeof(CustomViewCell), null, BindingMode.OneWay);
    }
}
