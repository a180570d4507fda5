using System;
using System.Windows;
using System.IO.IsolatedStorage;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using BudgetBox.Mobile.Repository.SQLCE.Interfaces;
using BudgetBox.Mobile.Repository.SQLCE.Repository;
using BudgetBox.Mobile.UI.ViewModels;
using BudgetBox.Mobile.Repository.SQLCE.Tables;

namespace BudgetBox.Mobile.UI.UserControls
{
    /// <summary>
    /// Base page for category pickers. A derived page calls InitializeCategoryPickerPage with its
    /// list box; Value then holds the chosen Category after Done, or stays unchanged after Cancel.
    /// </summary>
    public class CategoryPickerPageBase : PhoneApplicationPage, ICategoryPickerPage
    {
        /// <summary>
        /// Value of the select Category
        /// </summary>
        private Category _value;

        /// <summary>
        /// Listbox provided to the page
        /// </summary>
        private ListBox _listbox;

        /// <summary>
        /// Constructor
        /// </summary>
        public CategoryPickerPageBase()
        {
 
        }

        /// <summary>
        /// Initializes the page
        /// </summary>
        /// <param name="listbox">Category listbox</param>
        public void InitializeCategoryPickerPage(ListBox listbox)
        {
            // Must be set before Done can be clicked, since the Done handler reads the selected
            // item from this list box.
            _listbox = listbox;
            
            // Add event handlers for the Done and Cancel buttons
            if (ApplicationBar != null)
            {
                // Buttons are matched by their exact upper-case Text, so a button labelled "Done"
                // or "done" gets no handler.
                foreach (object item in ApplicationBar.Buttons)
                {
                    IApplicationBarIconButton button = item as IApplicationBarIconButton;
                    if (button != null)
                    {
                        // Calling this method twice attaches each handler twice, and Done then
                        // runs GoBack twice.
                        if ("DONE" == button.Text)
                        {
                            button.Click += new EventHandler(HandleDoneButtonClick);
                        }
                        else if ("CANCEL" == button.Text)
                        {
                            button.Click += new EventHandler(HandleCancelButtonClick);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Accessor for the Value property
        /// </summary>
        public Category Value
        {
            // Null until Done is pressed, and null after Done if nothing was selected in the list
            // box.
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Event handler for the Done button
        /// </summary>
        /// <param name="sender">Framework element Done button</param>
        /// <param name="e">Event arguments</param>
        void HandleDoneButtonClick(object sender, EventArgs e)
        {
            // Store the object
            _value = _listbox.SelectedItem as Category;
            
            // Return to the previous page
            NavigationService.GoBack();
        }

        /// <summary>
        /// Event handler for the Cancel button
        /// </summary>
        /// <param name="sender">Framework element Cancel button</param>
        /// <param name="e">Event arguments</param>
        void HandleCancelButtonClick(object sender, EventArgs e)
        {
            // Return to the previous page
            NavigationService.GoBack();
        }
    }
}
