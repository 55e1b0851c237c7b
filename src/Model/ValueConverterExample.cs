/*
 * Supplies a one-way Xamarin.Forms converter that shows a dash for missing values.
 */
using System;
using Xamarin.Forms;

namespace BrabeTia.Model
{
    public class ValueConverterExample : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or empty text becomes "-"; 0 formats as "0", so it passes through unchanged.
            if (string.IsNullOrEmpty(value?.ToString()))
            {
                return "-";
            }


            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any binding that writes back through this converter throws.
            throw new NotImplementedException();
        }
    }
}
