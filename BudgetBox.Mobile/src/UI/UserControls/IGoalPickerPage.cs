using System.Windows.Controls;
using System.Windows;

namespace BudgetBox.Mobile.UI.UserControls
{
    /// <summary>
    /// Page that returns the chosen Goal through Value.
    /// </summary>
    interface IGoalPickerPage
    {
        global::BudgetBox.Mobile.Repository.SQLCE.Tables.Goal Value { get; set; }
    }
}
