using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrickManager.Converters
{
    /// <summary>
    /// Turns true into false and false into true, e.g. to hide a control while a part is completed.
    /// </summary>
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
