/*
 * Concrete picker control that inherits all button and navigation behaviour from
 * AddCategoryPickerBase and only sets its own default style key.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace BudgetBox.Mobile.UI.UserControls
{
    public class AddCategoryPicker : AddCategoryPickerBase
    {
        public AddCategoryPicker()
        {
            this.DefaultStyleKey = typeof(AddCategoryPicker);
        }
    }
}
