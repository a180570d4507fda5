/*
 * A date picker control that differs from its base class only by setting its default style key to
 * its own type, so the template is looked up under DatePicker.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls.Primitives;

namespace BudgetBox.Mobile.UI.UserControls
{
    public class DatePicker : DateTimePickerBase
    {
        public DatePicker()
        {
            DefaultStyleKey = typeof(DatePicker);
        }
    }
}
