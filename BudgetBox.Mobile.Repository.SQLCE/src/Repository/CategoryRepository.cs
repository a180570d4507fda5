/*
 * Reads and adds category rows through a data context handed in by the caller. Reads come back as
 * observable collections, and each insert is written to the database at once.
 */
using System.Linq;
using System.Collections.ObjectModel;

using BudgetBox.Mobile.Repository.SQLCE.Interfaces;
using System.Data.Linq;
using BudgetBox.Mobile.Repository.SQLCE.Tables;
 
namespace BudgetBox.Mobile.Repository.SQLCE.Repository
{
    public class CategoryRepository : ICategoryRepository
    {
        private BudgetBoxDataContext _ctx;

        public CategoryRepository(BudgetBoxDataContext context)
        {
            _ctx = context;
        }

        public ObservableCollection<Category> GetAllCategories()
        {
            // The query runs when the collection is filled, so the list reflects the database at
            // the moment of the call.
            return new ObservableCollection<Category>(from c in _ctx.Categories orderby c.CategoryName select c);
        }

        public void Insert(Category category)
        {
            _ctx.Categories.InsertOnSubmit(category);
            _ctx.SubmitChanges();
        }

        public Category GetStandardCategory()
        {
            // Yields null when no category is flagged, and the first match when several are.
            return (from c in _ctx.Categories where c.Standard == true select c).FirstOrDefault();
        }
    }
}
