/*
 * Declares recurrence storage: insert a recurrence, list all of them, and fetch the standard one.
 */
using System.Collections.ObjectModel;
using BudgetBox.Mobile.Repository.SQLCE.Tables;

namespace BudgetBox.Mobile.Repository.SQLCE.Interfaces
{
    public interface IRecurrenceRepository
    {
        void Insert(Recurrence recurrence);
        ObservableCollection<Recurrence> GetAllRecurrences();
        Recurrence GetStandardRecurrence();
    }
}
