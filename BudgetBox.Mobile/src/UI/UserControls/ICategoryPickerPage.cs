/*
 * Declares the single Category value that a category picker page exposes for reading and writing.
 */
using System.Windows.Controls;
using System.Windows;
using BudgetBox.Main;
using BudgetBox.Mobile.Repository.SQLCE.Tables;

namespace BudgetBox.Mobile.UI.UserControls
{
    interface ICategoryPickerPage
    {
        Category Value { get; set; }
    }
}
