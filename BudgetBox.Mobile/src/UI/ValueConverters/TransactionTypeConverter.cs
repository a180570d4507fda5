using System;
using System.Windows.Data;

namespace BudgetBox.Mobile.UI.ValueConverters
{
    /// <summary>
    /// Shows a transaction type as the income switch: 1 (expense) is off, 2 (income) is on.
    /// </summary>
    public class TransactionTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (int)value == (int)BudgetBox.Main.Enum.TransactionType.Income;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (bool?)value == true ? (int)BudgetBox.Main.Enum.TransactionType.Income : (int)BudgetBox.Main.Enum.TransactionType.Expense;
        }
    }
}
