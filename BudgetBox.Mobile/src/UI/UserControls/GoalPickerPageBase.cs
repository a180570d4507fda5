/*
 * Base class for a page where the user picks a Goal from a ListBox. A derived page calls
 * InitializeGoalPickerPage with its list. The base then hooks the application bar buttons: DONE
 * stores the selected item in Value, and CANCEL leaves Value unchanged. Both navigate back, so the
 * previous page can read Value afterward.
 */
using System;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Controls;
using BudgetBox.Mobile.Repository.SQLCE.Tables;

namespace BudgetBox.Mobile.UI.UserControls
{
    public class GoalPickerPageBase : PhoneApplicationPage, IGoalPickerPage
    {
        private Goal _value = null;
        private ListBox _listbox = null;

        public GoalPickerPageBase()
        {
            
        }

        /// <summary>
        /// Must be called after the application bar exists; buttons are matched by their exact
        /// upper-case Text, and a button labelled otherwise gets no handler.
        /// </summary>
        public void InitializeGoalPickerPage(ListBox listbox)
        {
            _listbox = listbox;

            //Register with buttons which are made for selecting or canceling a goal
            if (ApplicationBar != null)
            {
                // Set for buttons in application bar
                foreach (var item in ApplicationBar.Buttons)
                {
                    var button = item as IApplicationBarIconButton;
                    if (button != null)
                    {
                        // The comparison is case-sensitive, so text such as "done" is not matched.
                        if (button.Text == "DONE")
                        {
                            button.Click += HandleDoneButtonClick;
                        }
                        else if (button.Text == "CANCEL")
                        {
                            button.Click += HandleCancelButtonClick;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Null until DONE is pressed with a selection, or until it is set from outside.
        /// </summary>
        public Goal Value
        {
            get { return _value; }
            set { _value = value; }
        }

        private void HandleDoneButtonClick(object sender, EventArgs e)
        {
            // If nothing is selected, or the selected item is not a Goal, Value becomes null.
            this._value = this._listbox.SelectedItem as Goal;

            //Go back to parent page
            NavigationService.GoBack();
        }

        private void HandleCancelButtonClick(object sender, EventArgs e)
        {
            //Go back to parent page
            NavigationService.GoBack();
        }
    }
}
