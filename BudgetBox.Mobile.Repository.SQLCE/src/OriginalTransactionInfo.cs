/*
 * Holds a transaction's previous amount, type and budget links, which the month budget edit path
 * reads to undo the old booking.
 */
using BudgetBox.Mobile.Repository.SQLCE.Tables;

namespace BudgetBox.Mobile.Repository.SQLCE
{
    public class OriginalTransactionInfo
    {
        public decimal Amount { get; set; }
        public int TransactionType { get; set; }
        public Goal Goal { get; set; }
        public CategoryMonthBudget CategoryMonthBudget { get; set; }
    }
}
