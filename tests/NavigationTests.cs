/*
 * Runs each navigation command of the view models and checks that the newest entry in the shared
 * Navigations log is the expected page URI. It then checks that every distinct page recorded in
 * the log exists as a file in the mobile project's UI folder. Commands run in order and each
 * assertion reads only the last entry, so one command's request never hides another's. One
 * MainViewModel instance serves all the main menu's commands.
 */
using System;
using System.IO;
using System.Linq;
using BudgetBox.Mobile.UI.ViewModels;
using BudgetBox.Mobile.UI.ViewModels.Reports;
using GalaSoft.MvvmLight.Command;
using Xunit;

namespace BudgetBox.Tests
{
    public class NavigationTests : AppTest
    {
        [Fact]
        public void EveryHomeCancelAndShowButtonRequestsAPageThatExists()
        {
            MainViewModel main = new MainViewModel();
            // Each pair holds a command and the page it must request. Most view models are freshly
            // constructed, so construction alone must leave their commands ready to navigate.
            var requests = new[]
            {
                Tuple.Create(new AboutViewModel().ShowMainViewCommand, "/Views/MainView.xaml"),
                Tuple.Create(new AccountsViewModel().ShowMainViewCommand, "/Views/MainView.xaml"),
                Tuple.Create(new AccountsViewModel().ShowAddAccountCommand, "/Views/Accounts/NewAccountView.xaml"),
                Tuple.Create(new NewAccountViewModel().ShowMainViewCommand, "/Views/MainView.xaml"),
                Tuple.Create(new NewAccountViewModel().CancelEditAccountCommand, "/Views/Accounts/AccountsView.xaml"),
                Tuple.Create(new GoalsViewModel().ShowMainViewCommand, "/Views/MainView.xaml"),
                Tuple.Create(new GoalsViewModel().ShowAddGoalViewCommand, "/Views/NewGoalView.xaml"),
                Tuple.Create(new NewGoalViewModel().ShowMainMenuCommand, "/Views/MainView.xaml"),
                Tuple.Create(new NewGoalViewModel().CancelAddGoalCommand, "/Views/GoalsView.xaml"),
                Tuple.Create(new NewTransactionViewModel().ShowMainMenuCommand, "/Views/MainView.xaml"),
                Tuple.Create(new NewTransactionViewModel().CancelAddTransactionCommand, "/Views/TransactionsOverview.xaml"),
                Tuple.Create(new TransactionsOverviewViewModel().ShowMainMenuCommand, "/Views/MainView.xaml"),
                Tuple.Create(new TransactionsOverviewViewModel().ShowAddTransactionViewCommand, "/Views/NewTransactionView.xaml"),
                Tuple.Create(new ChartsViewModel().ShowMainViewCommand, "/Views/MainView.xaml"),
                Tuple.Create(new ReportsViewModel().ShowMainViewCommand, "/Views/MainView.xaml"),
                Tuple.Create(main.ShowAccountsScreenCommand, "/Views/Accounts/AccountsView.xaml"),
                Tuple.Create(main.ShowNewTransactionCommand, "/Views/NewTransactionView.xaml"),
                Tuple.Create(main.ShowTransactionsCommand, "/Views/TransactionsOverview.xaml"),
                Tuple.Create(main.ShowChartsCommand, "/Views/ChartsView.xaml"),
                Tuple.Create(main.ShowGoalsCommand, "/Views/GoalsView.xaml"),
                Tuple.Create(main.ShowAboutCommand, "/Views/About/AboutView.xaml"),
                Tuple.Create(main.ShowReportsCommand, "/Views/Reports/ReportsView.xaml")
            };

            foreach (var request in requests)
            {
                // These commands run with a null parameter, and only the newest logged URI is
                // compared.
                request.Item1.Execute(null);
                Assert.Equal(request.Item2, Navigations.Last());
            }
            // Edit and reminder commands pass their argument on as a query string, such as ID=7.
            new TransactionsOverviewViewModel().ShowEditTransactionViewCommand.Execute(7);
            Assert.Equal("/Views/NewTransactionView.xaml?ID=7", Navigations.Last());
            new AccountsViewModel().ShowEditAccountCommand.Execute(3);
            Assert.Equal("/Views/Accounts/NewAccountView.xaml?ID=3", Navigations.Last());
            main.ShowTransactionForReminderCommand.Execute("ref");
            Assert.Equal("/Views/NewTransactionView.xaml?ReminderReference=ref", Navigations.Last());

            // UI/ is the app's root on the phone.
            string root = AppContext.BaseDirectory;
            // Walks up from the test output directory until an ancestor holds BudgetBox.Mobile. If
            // none does, GetDirectoryName reaches null and Path.Combine throws.
            while (!Directory.Exists(Path.Combine(root, "BudgetBox.Mobile")))
            {
                root = Path.GetDirectoryName(root);
            }
            // The query string is cut off, so the edit pages collapse into their plain page and
            // each file is checked once.
            foreach (string page in Navigations.Select(uri => uri.Split('?')[0]).Distinct())
            {
                // The page is appended rather than combined because it starts with a slash.
                // Path.Combine would treat it as rooted and drop the project path before it.
                Assert.True(File.Exists(Path.Combine(root, "BudgetBox.Mobile", "src", "UI") + page), page);
            }
        }
    }
}
