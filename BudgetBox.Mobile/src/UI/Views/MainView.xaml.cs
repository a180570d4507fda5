/*
 * Code-behind for the main budget page. It creates a MainViewModel as the DataContext, forwards
 * month-navigation and save clicks to it, and switches visual states to show or hide two input
 * panels: one for the month budget and one for a single category's month budget. The category
 * panel edits the list item chosen last, which is kept in a field between selection and save. The
 * Back key closes an open panel; otherwise it first empties the back stack and then lets the page
 * handle Back normally.
 */
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using BudgetBox.Mobile.UI.ViewModels;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Windows.Media.Animation;
using BudgetBox.Mobile.Repository.SQLCE.Tables;
using BudgetBox.Mobile.UI.UserControls;
using System.ComponentModel;
namespace BudgetBox.Mobile.UI.Views
{
    public partial class MainView : BaseView
    {
        // Constructor
        public MainView()
        {
            // InitializeComponent must run first, because it creates lstCategoryMonthBudgetList,
            // which the handler hookup below uses.
            InitializeComponent();            
            
            MainViewModel viewModel = new MainViewModel();

            this.DataContext = viewModel;

            this.lstCategoryMonthBudgetList.SelectionChanged += new SelectionChangedEventHandler(lstCategoryMonthBudgetList_SelectionChanged);
        }
        
        /// <summary>
        /// A panel counts as open when its CompositeTransform scale is exactly 1 on both axes and
        /// it is Visible. The budget panel is checked first, and one press closes at most one
        /// panel.
        /// </summary>
        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            CompositeTransform transBudgetInput = (this.stackPanel.RenderTransform as CompositeTransform);
            CompositeTransform transCategoryMonthBudgetInput = (this.CategoryMonthBudgetInput.RenderTransform as CompositeTransform);
            
            if ((transBudgetInput.ScaleX == 1.0) &&
                (transBudgetInput.ScaleY == 1.0) && 
                (this.stackPanel.Visibility == Visibility.Visible))
            {
                VisualStateManager.GoToState(this, "BudgetInputCollapsed", true);
                // Cancelling keeps the page on screen, so this press only closes the panel.
                e.Cancel = true;
                return;
            }
            else if ((transCategoryMonthBudgetInput.ScaleX == 1.0) &&
                (transCategoryMonthBudgetInput.ScaleY == 1.0) &&
                (this.CategoryMonthBudgetInput.Visibility == Visibility.Visible))
            {
                VisualStateManager.GoToState(this, "CategoryMonthBudgetInputCollapsed", true);
                e.Cancel = true;
                return;
            }

            // With every back entry removed, the default Back handling can't return to an earlier
            // page of the app.
            while (this.NavigationService.CanGoBack)
                this.NavigationService.RemoveBackEntry();

            base.OnBackKeyPress(e);

        }
        void lstCategoryMonthBudgetList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Setting SelectedIndex to -1 below raises this handler again with no added items;
            // this check skips that second call.
            if (e.AddedItems.Count > 0)
            {
                // The list selection is cleared again, so tapping the same item later reopens the
                // input.
                _selectedCategoryMonthBudget = ((System.Windows.Controls.ListBox)sender).SelectedItems[0] as CategoryMonthBudget;
                VisualStateManager.GoToState(this, "CategoryMonthBudgetInputVisible", true);
                ((System.Windows.Controls.ListBox)sender).SelectedIndex = -1;
            } 
        }
       
        private void BaseView_Loaded(object sender, RoutedEventArgs e)
        {
            
            ((MainViewModel)this.DataContext).LoadCurrentMonth();
        }

        /// <summary>
        /// This pair and the btn-prefixed pair in the Budget region call the same view model
        /// methods.
        /// </summary>
        void PreviousMonth_Click(object sender, RoutedEventArgs e)
        {
            ((MainViewModel)this.DataContext).LoadPreviousMonth();
        }

        void NextMonth_Click(object sender, RoutedEventArgs e)
        {
            ((MainViewModel)this.DataContext).LoadNextMonth();
        }

        #region Budget
        private void btnPreviousMonth_Click(object sender, RoutedEventArgs e)
        {
            ((MainViewModel)this.DataContext).LoadPreviousMonth();
        }

        private void btnNextMonth_Click(object sender, RoutedEventArgs e)
        {
            ((MainViewModel)this.DataContext).LoadNextMonth();
        }
        
        /// <summary>
        /// The entered amount is written into the view model's MonthBudget before
        /// UpdateMonthBudget, so the update carries it; LoadCurrentMonth runs after the save.
        /// </summary>
        private void btnSaveBudget_Click(object sender, RoutedEventArgs e)
        {
            ((MainViewModel)this.DataContext).MonthBudget.Budget = this.ucAmount.Amount;

            VisualStateManager.GoToState(this, "BudgetInputCollapsed", true);
            
            ((MainViewModel)this.DataContext).UpdateMonthBudget();

            ((MainViewModel)this.DataContext).LoadCurrentMonth();

        }
        
        #endregion

        #region Category Month Budget
      
        /// <summary>
        /// Set by a list selection and read by the save button; it stays null until an item has
        /// been chosen.
        /// </summary>
        CategoryMonthBudget _selectedCategoryMonthBudget = null;
        private void btnSaveCategoryMonthBudget_Click(object sender, RoutedEventArgs e)
        {
            // The selected entity is changed in place and then passed to
            // UpdateCategoryMonthBudget.
            _selectedCategoryMonthBudget.Budget = this.ucCategoryMonthBudgetAmount.Amount;

            VisualStateManager.GoToState(this, "CategoryMonthBudgetInputCollapsed", true);

            ((MainViewModel)this.DataContext).UpdateCategoryMonthBudget(_selectedCategoryMonthBudget);

        }
        #endregion
    }
}
