using System.Windows.Controls;
using System.Windows;
using BudgetBox.Main;

namespace BudgetBox.Mobile.UI.UserControls
{
    /// <summary>
    /// Page that returns the chosen Category through Value.
    /// </summary>
    interface ICategoryPickerPage
    {
        global::BudgetBox.Mobile.Repository.SQLCE.Tables.Category Value { get; set; }
    }
}
