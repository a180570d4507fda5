/*
 * The default style key makes the picker take its template from the style keyed to CategoryPicker.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace BudgetBox.Mobile.UI.UserControls
{
    public class CategoryPicker : CategoryPickerBase
    {
        public CategoryPicker()
        {
            DefaultStyleKey = typeof(CategoryPicker); 
        }

    }
}
