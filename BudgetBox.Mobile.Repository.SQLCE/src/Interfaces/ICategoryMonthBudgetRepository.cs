/*
 * Declares storage for per-category monthly budget rows: list a month's rows for an account,
 * insert, update, look up by ID, and apply a transaction with its original values in an integer
 * mode.
 */
using System;
using System.Collections.Generic;
using BudgetBox.Mobile.Repository.SQLCE.Tables;

namespace BudgetBox.Mobile.Repository.SQLCE.Interfaces
{
    public interface ICategoryMonthBudgetRepository
    {
        IList<CategoryMonthBudget> GetAllCategoryMonthBudgetsForMonth(String month, Account standardAccount);
        CategoryMonthBudget UpdateCategoryMonthBudgetWithTransaction(Transaction transaction, OriginalTransactionInfo originalTransactionInfo, int mode);
        void Update(CategoryMonthBudget categoryMonthBudget);
        void Insert(CategoryMonthBudget categoryMonthBudget);
        CategoryMonthBudget Get(int categoryMonthBudgetID);
    }
}
