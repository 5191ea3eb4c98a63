using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrickManager.Converters
{
    /// <summary>
    /// A completed part gets the light green of the completed tag, any other part stays white.
    /// </summary>
    public class CollectPartCompletedBackgroundConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? Color.FromHex("#C0F0AB") : Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
