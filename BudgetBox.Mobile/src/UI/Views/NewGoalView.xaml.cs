/*
 * Code-behind for the page that adds or edits a goal. On a forward navigation it chooses Edit when
 * the query string has an ID and Add otherwise, sets the title, and has the NewGoalViewModel load
 * that goal, using ID 0 in Add mode. Application bar buttons are told apart by their text,
 * upper-cased, and each is mapped to a view model command; Save and Delete both build a Goal from
 * the form fields. The mode chosen on navigation decides which save command runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using BudgetBox.Mobile.Repository.SQLCE.Tables;
using BudgetBox.Mobile.UI.ViewModels;

namespace BudgetBox.Mobile.UI.Views
{
    public partial class NewGoalView : BaseView
    {
        // Constructor
        public NewGoalView()
        {
            InitializeComponent();
            NewGoalViewModel viewModel = new NewGoalViewModel();
            this.DataContext = viewModel;
        }
        /// <summary>
        /// Mode Add makes Save run SaveGoalCommand; Mode Edit makes Save run UpdateGoalCommand. Any
        /// other value, including the default 0 before the first navigation, makes Save do nothing.
        /// </summary>
        short Mode;
        /// <summary>
        /// Zero in Add mode; the parsed query-string ID in Edit mode.
        /// </summary>
        int _selectedGoalID = 0;
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // A Back return keeps the mode and data from the earlier visit, so nothing is
            // reloaded.
            if (e.NavigationMode != NavigationMode.Back)
            {
                NewGoalViewModel viewModel = this.DataContext as NewGoalViewModel;

                if (this.NavigationContext.QueryString.ContainsKey("ID"))
                {
                    // int.Parse throws if the ID value is not a whole number.
                    _selectedGoalID = int.Parse(this.NavigationContext.QueryString["ID"]);
                    Mode = (short)BudgetBox.Main.Enum.Mode.Edit;
                    this.PageTitle.Text = "edit goal";
                    if (viewModel != null)
                        viewModel.LoadGoalCommand.Execute(_selectedGoalID);
                }
                else
                {
                    _selectedGoalID = 0;
                    Mode = (short)BudgetBox.Main.Enum.Mode.Add;
                    this.PageTitle.Text = "add goal ";
                    if (viewModel != null)
                       viewModel.LoadGoalCommand.Execute(_selectedGoalID);
                }
            }
        }
         
        private void btnSaveAmount_Click(object sender, RoutedEventArgs e)
        {
            // Only the button caption shows the amount; Extract reads ucAmount itself.
            this.btnSetAmount.Content = ucAmount.Amount;
        }

        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            NewGoalViewModel viewModel = this.DataContext as NewGoalViewModel;
            Goal goal = null;

            if (viewModel != null)
            {
                // Upper-casing makes the match ignore case, so "Save" and "save" both count as
                // SAVE; any other text does nothing.
                if (((ApplicationBarIconButton)sender).Text.ToUpper() == "HOME")
                {
                    viewModel.ShowMainMenuCommand.Execute(null);
                }

                else if (((ApplicationBarIconButton)sender).Text.ToUpper() == "SAVE")
                {
                    goal = Extract();
                    if (Mode == (short)BudgetBox.Main.Enum.Mode.Add)
                        viewModel.SaveGoalCommand.Execute(goal);
                    if (Mode == (short)BudgetBox.Main.Enum.Mode.Edit)
                        viewModel.UpdateGoalCommand.Execute(goal);
                }
                else if (((ApplicationBarIconButton)sender).Text.ToUpper() == "CANCEL")
                {
                    viewModel.CancelAddGoalCommand.Execute(null);
                }
                else if (((ApplicationBarIconButton)sender).Text.ToUpper() == "DELETE")
                {
                    // The goal handed to DeleteGoalCommand is built from the form and carries no
                    // ID from _selectedGoalID.
                    goal = Extract();
                    viewModel.DeleteGoalCommand.Execute(goal);
                }
            }
        }

        private Goal Extract()
        {
            // Only the account, amount and name are set; every other Goal member keeps its default
            // value.
            Goal goal = new Goal()
            {
                Account = Common.GetStandardAccount(),
                Amount = this.ucAmount.Amount,
                GoalName = this.txtName.Text
            };

            return goal;
        }
    }
}
