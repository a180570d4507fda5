/*
 * Formats a bound amount as currency text for display; converting a value back from the view is
 * not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace BudgetBox.Mobile.UI.ValueConverters
{
    public class AmountConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value's text is parsed as a decimal and formatted with "C" in the current thread
            // culture: under en-US, 12.5 becomes $12.50.
            return decimal.Parse(value.ToString()).ToString("C");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
