/*
 * InitializeComponent runs first so that txtCategory and the application bar from the markup exist
 * before the base class wires them up.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace BudgetBox.Mobile.UI.UserControls
{
    public partial class AddCategoryPickerPage : AddCategoryPickerPageBase
    {
        public AddCategoryPickerPage()
            : base()
        {
            InitializeComponent();
            this.InitializeAddCategoryPickerPage(txtCategory);
            
        }
    }
}
