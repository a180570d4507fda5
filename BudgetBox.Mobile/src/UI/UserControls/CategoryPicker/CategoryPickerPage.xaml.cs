/*
 * Code-behind for the category picker page. It passes its list to the base class setup. On every
 * load it refills the list with all categories from the repository, then selects the page's
 * current Value.
 */
using System.Windows;
using BudgetBox.Mobile.Repository.SQLCE.Repository;
using BudgetBox.Mobile.UI.ViewModels;
using Microsoft.Phone.Controls;

namespace BudgetBox.Mobile.UI.UserControls
{
    public partial class CategoryPickerPage : CategoryPickerPageBase
    {
        public CategoryPickerPage()
        {
            InitializeComponent();

            Loaded += new RoutedEventHandler(CategoryPickerPage_Loaded);
            this.InitializeCategoryPickerPage(this.lstCategories);
        }

        void CategoryPickerPage_Loaded(object sender, RoutedEventArgs e)
        {
            this.lstCategories.ItemsSource = new CategoryRepository(App.context).GetAllCategories();
            this.lstCategories.SelectedItem = this.Value;
        }
    }
}
