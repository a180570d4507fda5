/*
 * Reminder picker control whose default style is looked up by its own type.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace BudgetBox.Mobile.UI.UserControls
{
	public class ReminderPicker : ReminderPickerBase
	{
		public ReminderPicker()
		{
			this.DefaultStyleKey = typeof(ReminderPicker);
		}
	}
}
