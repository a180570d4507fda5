/*
 * Declares the Goal value that a goal picker page exposes for reading and writing.
 */
using System.Windows.Controls;
using System.Windows;
using BudgetBox.Mobile.Repository.SQLCE.Tables;

namespace BudgetBox.Mobile.UI.UserControls
{
    interface IGoalPickerPage
    {
        Goal Value { get; set; }
    }
}
