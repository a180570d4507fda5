/*
 * Declares category storage: list all categories, insert one, and fetch the standard category.
 */
using System.Collections.ObjectModel;
using BudgetBox.Mobile.Repository.SQLCE.Tables;

namespace BudgetBox.Mobile.Repository.SQLCE.Interfaces
{
    public interface ICategoryRepository
    {
        ObservableCollection<Category> GetAllCategories();
        void Insert(Category category);
        Category GetStandardCategory();
    }
}
