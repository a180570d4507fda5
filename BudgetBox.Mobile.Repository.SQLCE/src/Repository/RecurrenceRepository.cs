/*
 * Stores and reads recurrence rows through a caller-supplied data context. Inserts are submitted
 * straight away, and reads return either every row or the first one flagged Standard.
 */
using System.Linq;
using BudgetBox.Mobile.Repository.SQLCE.Interfaces;
using System.Collections.ObjectModel;
using BudgetBox.Mobile.Repository.SQLCE.Tables;

namespace BudgetBox.Mobile.Repository.SQLCE.Repository
{
    public class RecurrenceRepository : IRecurrenceRepository
    {

        private BudgetBoxDataContext _ctx;

        public RecurrenceRepository(BudgetBoxDataContext context)
        {
            _ctx = context;
        }

        public void Insert(Recurrence recurrence)
        {
            _ctx.Recurrences.InsertOnSubmit(recurrence);
            // Submitting here makes the new row and its generated key visible to the very next
            // query.
            _ctx.SubmitChanges();
        }

        public ObservableCollection<Recurrence> GetAllRecurrences()
        {
            var items = from r in _ctx.Recurrences select r;
            return new ObservableCollection<Recurrence>(items);
        }

        public Recurrence GetStandardRecurrence()
        {
            var items = from r in _ctx.Recurrences where r.Standard == true select r; 
            // Null when no recurrence carries the Standard flag.
            return items.FirstOrDefault();
            
        }
    }
}
