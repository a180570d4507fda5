using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Controls.Primitives;

namespace BudgetBox.Mobile.UI.UserControls
{
	public class TimePicker : DateTimePickerBase
    {
        /// <summary>
        /// Initializes a new instance of the TimePicker class.
        /// </summary>
        public TimePicker()
        {
            // Pointing DefaultStyleKey at this type makes the control use the TimePicker style
            // instead of the base class's.
            DefaultStyleKey = typeof(TimePicker);
        }
	}
}
