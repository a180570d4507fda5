/*
 * Lets a page add a new category. After the derived page calls InitializeAddCategoryPickerPage
 * with its text box, the application bar buttons labelled SAVE or CANCEL get click handlers. Save
 * builds a Category from the text box contents, inserts it through a CategoryRepository on the
 * shared App.context and navigates back. Cancel only navigates back. The text box is kept in a
 * field that initialization and the save handler share.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using BudgetBox.Mobile.Repository.SQLCE.Tables;
using BudgetBox.Mobile.Repository.SQLCE.Repository;

namespace BudgetBox.Mobile.UI.UserControls
{
    public class AddCategoryPickerPageBase : PhoneApplicationPage
    {
        private TextBox _textbox;
        public AddCategoryPickerPageBase()
        {
            
        }

        /// <summary>
        /// Must be called after the page's markup is loaded. Buttons are matched by exact,
        /// case-sensitive text, so a button with any other label gets no handler.
        /// </summary>
        public void InitializeAddCategoryPickerPage(TextBox txtCategory)
        {
            _textbox = txtCategory;
            if (this.ApplicationBar != null)
            {
                foreach (var item in this.ApplicationBar.Buttons)
                {
                    // Items that are not icon buttons are skipped.
                    var bb = item as IApplicationBarIconButton;
                    if (bb != null)
                    {
                        if ("SAVE" == bb.Text)
                        {
                            bb.Click += HandleDoneButtonClick;
                        }
                        else if ("CANCEL" == bb.Text)
                        {
                            bb.Click += HandleCancelButtonClick;
                        }
                    }
                }
            }

        }

        void HandleDoneButtonClick(object sender, EventArgs e)
        {
            // The category name is the text box text at the moment Save is clicked, and Standard
            // is always false for categories created here.
            Category category = new Category() { CategoryName = _textbox.Text, Standard = false };
            CategoryRepository categoryRepository = new CategoryRepository(App.context);
            categoryRepository.Insert(category);
            this.NavigationService.GoBack();
        }

        private void HandleCancelButtonClick(object sender, EventArgs e)
        {
            this.NavigationService.GoBack();
        }
    }
}
