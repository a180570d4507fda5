/*
 * Code-behind for the recurrence picker page. It passes its list to the base class setup. On every
 * load it refills the list with all recurrences from the repository, then selects the current
 * Value.
 */
using System.Windows;
using BudgetBox.Main;
using BudgetBox.Mobile.UI.ViewModels;
using Microsoft.Phone.Controls;
using BudgetBox.Mobile.Repository.SQLCE.Repository;

namespace BudgetBox.Mobile.UI.UserControls
{
	public partial class RecurrencePickerPage : RecurrencePickerPageBase
	{
		public RecurrencePickerPage()
		{
			InitializeComponent();

			Loaded += new RoutedEventHandler(RecurrencePickerPage_Loaded);
			this.InitializeRecurrencePickerPage(this.lstRecurrences);
		}

		void RecurrencePickerPage_Loaded(object sender, RoutedEventArgs e)
		{
			this.lstRecurrences.ItemsSource = new RecurrenceRepository(App.context).GetAllRecurrences();
			this.lstRecurrences.SelectedItem = this.Value;
		}
	}
}
