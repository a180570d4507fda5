/*
 * Declares the ReminderExtended value that a reminder picker page exposes for reading and writing.
 */
using System.Windows.Controls;
using System.Windows;
using BudgetBox.Main;

namespace BudgetBox.Mobile.UI.UserControls
{
    public interface IReminderPickerPage
    {
        ReminderExtended Value { get; set; }
    }
}
