/*
 * Drives the account and goal pages through their view models' commands, as their buttons would,
 * then reads what was stored back through the list view models, through Common and through a
 * MonthBudgetRepository over App.context. The account test expects exactly one standard account
 * after each save or update, and a goal and a month budget for a new account. The goal test books
 * a transaction to a goal and expects its savings to survive an edit of the goal.
 */
using System;
using System.Linq;
using BudgetBox.Mobile.Repository.SQLCE.Repository;
using BudgetBox.Mobile.Repository.SQLCE.Tables;
using BudgetBox.Mobile.UI;
using BudgetBox.Mobile.UI.ViewModels;
using Xunit;

namespace BudgetBox.Tests
{
    public class AccountAndGoalTests : TransactionPage
    {
        [Fact]
        public void AddedAccountGetsItsGoalAndBudgetAndEditsKeepOneStandard()
        {
            AccountsViewModel accounts = new AccountsViewModel();
            NewAccountViewModel page = new NewAccountViewModel();
            // Id 0 is loaded before saving, as for an account not yet stored; the save then takes
            // the entered values from the Account built here.
            page.LoadAccountCommand.Execute(0);
            page.SaveAccountCommand.Execute(new Account { AccountName = "Business", Standard = true });

            accounts.GetAllAccountsCommand.Execute(null);
            Assert.Equal(new[] { "Personal", "Business" }, accounts.AccountsList.Select(a => a.AccountName));
            Account business = accounts.AccountsList[1];
            // Same rather than Equal: the context hands out one object per row, so the standard
            // account must be the listed row itself.
            Assert.Same(business, Common.GetStandardAccount());
            Assert.Equal("None", Common.GetStandardGoal().GoalName);
            Assert.True(new MonthBudgetRepository(App.context).IsMonthBudgetPresent(business, Common.GetCurrentMonthString()));
            Assert.Equal("/Views/Accounts/AccountsView.xaml", Navigations.Last());

            // Personal, the first account, is made standard again and renamed.
            page.LoadAccountCommand.Execute(accounts.AccountsList[0].AccountID);
            Assert.Equal("Personal", page.Name);
            // Business took the standard flag when it was saved, so Personal now shows it cleared.
            Assert.False(page.Standard);
            page.UpdateAccountCommand.Execute(new Account { AccountName = "Private", Standard = true });
            accounts.GetAllAccountsCommand.Execute(null);
            Assert.Equal("Private", Assert.Single(accounts.AccountsList, a => a.Standard).AccountName);

            // Taking the flag from the only standard account leaves it standard.
            page.UpdateAccountCommand.Execute(new Account { AccountName = "Private", Standard = false });
            // The list is not fetched again: its items are the row objects themselves, so a change
            // to the flag would show in them.
            Assert.Equal("Private", Assert.Single(accounts.AccountsList, a => a.Standard).AccountName);
        }

        [Fact]
        public void GoalsAreListedAddedEditedWithTheirSavingsAndDeleted()
        {
            NewGoalViewModel page = new NewGoalViewModel();
            // One load with id 0 is followed by two saves, and both goals are expected to be
            // stored.
            page.LoadGoalCommand.Execute(0);
            page.SaveGoalCommand.Execute(new Goal { GoalName = "Car", Amount = 1000 });
            page.SaveGoalCommand.Execute(new Goal { GoalName = "Bike", Amount = 300 });
            GoalsViewModel goals = new GoalsViewModel();
            goals.GetAllGoalsCommand.Execute(null);
            Assert.Equal(new[] { "Car", "Bike" }, goals.GoalsList.Select(g => g.GoalName));
            Goal car = goals.GoalsList[0];
            // Add and Edit are the base class's helpers: 250 is booked and then given to Car, and
            // 250 of 1000 gives 25.
            Edit(Add(250, "Car", DateTime.Now), transaction => transaction.Goal = car);
            Assert.Equal(25, car.GoalPercentage);

            page.LoadGoalCommand.Execute(car.GoalID);
            Assert.Equal("Car", page.Name);
            Assert.Equal(1000, page.Amount);
            page.UpdateGoalCommand.Execute(new Goal { GoalName = "New car", Amount = 2000 });
            Assert.Equal(250, car.Savings);
            Assert.Equal("New car", car.GoalName);

            page.LoadGoalCommand.Execute(goals.GoalsList[1].GoalID);
            // The empty Goal still deletes Bike, the goal loaded just before.
            page.DeleteGoalCommand.Execute(new Goal());
            goals.GetAllGoalsCommand.Execute(null);
            Assert.Equal("New car", Assert.Single(goals.GoalsList).GoalName);
            Assert.Equal("/Views/GoalsView.xaml", Navigations.Last());
        }
    }
}
