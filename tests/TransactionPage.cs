/*
 * Gives the transaction tests helpers that look up categories, recurrences and budget rows by name
 * and month. Add and Edit both open the view model first, set fields, extract a Transaction and
 * pass it to the save or update command.
 */
using System;
using System.Linq;
using BudgetBox.Main;
using BudgetBox.Mobile.Repository.SQLCE.Repository;
using BudgetBox.Mobile.Repository.SQLCE.Tables;
using BudgetBox.Mobile.UI;
using BudgetBox.Mobile.UI.ViewModels;

namespace BudgetBox.Tests
{
    /// <summary>
    /// Runs NewTransactionView's calls: load on navigation, then save, update or delete with the
    /// transaction its Extract builds from the controls bound to the view model.
    /// </summary>
    public abstract class TransactionPage : AppTest
    {
        protected static Category Category(string name)
        {
            // Single throws when the name matches no category or more than one, which fails the
            // calling test at once.
            return new CategoryRepository(App.context).GetAllCategories().Single(c => c.CategoryName == name);
        }

        protected static Recurrence Recurrence(string name)
        {
            return new RecurrenceRepository(App.context).GetAllRecurrences().Single(r => r.RecurrenceName == name);
        }

        protected static NewTransactionViewModel Open(int transactionID)
        {
            NewTransactionViewModel viewModel = new NewTransactionViewModel();
            // Add passes 0 here before filling in a new transaction.
            viewModel.LoadTransactionCommand.Execute(transactionID);
            return viewModel;
        }

        protected static Transaction Extract(NewTransactionViewModel viewModel)
        {
            // Extract sets no TransactionID, so an update must find its row from what loading left
            // in the view model. The Account is whichever account is standard at this moment.
            // Guid.Parse throws unless the reminder is named by a GUID string.
            return new Transaction
            {
                Account = Common.GetStandardAccount(),
                Amount = viewModel.Amount,
                Date = viewModel.Date,
                Category = viewModel.Category,
                CategoryMonthBudget = viewModel.CategoryMonthBudget,
                Recurrence = viewModel.Recurrence,
                Goal = viewModel.Goal,
                ReminderReference = Guid.Parse(viewModel.ReminderExtended.Reminder.Name),
                TransactionType = viewModel.TransactionType,
                Note = viewModel.Note
            };
        }

        protected static Transaction Add(decimal amount, string category, DateTime date, string recurrence = "None", ReminderOccuranceEnum occurrence = ReminderOccuranceEnum.None)
        {
            // The view model is loaded before any field is set, so what loading fills in cannot
            // overwrite the test's values.
            NewTransactionViewModel viewModel = Open(0);
            viewModel.Amount = amount;
            viewModel.Category = Category(category);
            viewModel.Date = date;
            viewModel.Recurrence = Recurrence(recurrence);
            viewModel.ReminderExtended.ReminderOccurance = occurrence;
            Transaction transaction = Extract(viewModel);
            viewModel.SaveTransactionCommand.Execute(transaction);
            // The returned object is the one handed to save. Tests later read its TransactionID
            // and ReminderReference, and compare it by identity with listed transactions.
            return transaction;
        }

        protected static void Edit(Transaction transaction, Action<NewTransactionViewModel> change)
        {
            NewTransactionViewModel viewModel = Open(transaction.TransactionID);
            change(viewModel);
            // The Transaction is extracted after the change, so every field the page holds goes to
            // the update.
            viewModel.UpdateTransactionCommand.Execute(Extract(viewModel));
        }

        protected static MonthBudget Month(DateTime date)
        {
            return new MonthBudgetRepository(App.context).GetMonthBudgetForMonthAndAccount(MonthKey(date), Common.GetStandardAccount());
        }

        protected static CategoryMonthBudget CategoryMonth(string category, DateTime date)
        {
            // Single requires exactly one budget row for that category in the date's month and the
            // standard account.
            return new CategoryMonthBudgetRepository(App.context).GetAllCategoryMonthBudgetsForMonth(MonthKey(date), Common.GetStandardAccount())
                .Single(c => c.Category.CategoryName == category);
        }
    }
}
