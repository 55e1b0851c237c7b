/*
 * Turns a bound value's text into a Xamarin.Forms Color for data binding. Known status texts get
 * fixed colors, and any other text is read as a hex color string. ConvertBack returns null, so the
 * conversion only runs from source to target.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrabeTia.Model
{
    public class StringToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Matching is on the exact text, so variants that differ only in spacing, punctuation
            // or wording each need their own case. That is why several near-identical texts return
            // the same color, and the cases use only four distinct hex values.
            switch (value.ToString())
            {
                case "تم الموافقة على الطلب": return Color.FromHex("#D4EDDA");
                case "تمت الموافقة": return Color.FromHex("#D4EDDA");
                case "في انتظار التحقق من البيانات": return Color.FromHex("#E2E3E5");
                case "تحت الاجراء": return Color.FromHex("#E2E3E5");
                case "قيد الإجراء": return Color.FromHex("#E2E3E5");
                case "في الانتظار": return Color.FromHex("#FFF3CD");
                case "قيد الإنتظار": return Color.FromHex("#FFF3CD");
                case "تم رفض الطلب , راجع الفرع": return Color.FromHex("#F8D7DA");
                case "تم رفض الطلب راجع الفرع": return Color.FromHex("#F8D7DA");
                case "تم رفض الطلب , لايوجد رصيد كافي": return Color.FromHex("#F8D7DA");
                case "تم رفض الطلب , حساب خامل": return Color.FromHex("#F8D7DA");
                case "تم رفض الطلب ..  تم إصدار بطاقة مسبقا": return Color.FromHex("#F8D7DA");
                case "تم رفض الطلب .. تمت العملية في مصرف أخر": return Color.FromHex("#F8D7DA");
                case "تم رفض الطلب .. لم يتم إستلام مستندات": return Color.FromHex("#F8D7DA");
                case "تم رفض الطلب .. لوجود نواقص في المستندات": return Color.FromHex("#F8D7DA");
                case "تم رفض الطلب .. راجع الفرع": return Color.FromHex("#F8D7DA");
                case "تم رفض الطلب .. لا يوجد رصيد كافي لخصم العمولة": return Color.FromHex("#F8D7DA");
                case "تم رفض الطلب ..رقم الهاتف غير مقترن بالرقم الوطني": return Color.FromHex("#F8D7DA");
                case "تحت المراجعة": return Color.FromHex("#F8D7DA");
                // Text that matches no case goes straight to Color.FromHex, so a value such as
                // "#FF0000" gives that color.
                default: return Color.FromHex(value.ToString());
            }
        }

        /// <summary>
        /// Returns null for every input, so this converter gives no value back to the source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
