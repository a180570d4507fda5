/*
 * Declares the chosen date of a date-time picker page, which may be null.
 */
using System.Windows.Controls;
using System.Windows;
using System;
using BudgetBox.Main;

namespace BudgetBox.Mobile.UI.UserControls
{
    interface IDateTimePickerPage
    {
        DateTime? Value { get; set; }
    }
}
