/*
 * Code-behind for the reports page, which draws the month's expense table in code rather than in
 * XAML. On load it asks the ReportsViewModel for the current month and calls LoadGrids. LoadGrids
 * clears the expensesContent panel and refills it with a per-category grid, a coloured divider
 * line and a totals row. The previous and next month buttons run the view model's month commands
 * and then rebuild the grids the same way. AddTextBoxToGrid styles and places every cell.
 */
using BudgetBox.Mobile.Repository.SQLCE.Repository;
using BudgetBox.Mobile.UI.ViewModels.Reports;
using Microsoft.Phone.Shell;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace BudgetBox.Mobile.UI.Views
{
    public partial class ReportsView : BaseView
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ReportsView()
        {
            InitializeComponent();

            // The view model is created here and used as DataContext; every handler below reaches
            // it by casting DataContext back.
            ReportsViewModel viewModel = new ReportsViewModel();
            DataContext = viewModel;

            Loaded += new RoutedEventHandler(ReportsView_Loaded);
        }

        private void ReportsView_Loaded(object sender, RoutedEventArgs e)
        {
            ReportsViewModel vm = DataContext as ReportsViewModel;

            if (vm != null)
            {
                // Month data must be loaded before LoadGrids, which reads ExpenseData and
                // MonthBudget from the view model.
                vm.LoadCurrentMonth();

                LoadGrids(vm);
            }
        }

        /// <summary>
        /// Loads the grids on the screen
        /// </summary>
        /// <param name="vm">View model</param>
        private void LoadGrids(ReportsViewModel vm)
        {
            // Row 0 holds the header and data rows start at 1. At least 30 rows of 30 pixels are
            // defined, and one more for every category beyond the 29th.
            int row = 0;

            // Instantiate grid
            Grid expenseGrid = new Grid();
            expenseGrid.RowDefinitions.Clear();
            expenseGrid.ColumnDefinitions.Clear();
            expenseGrid.ShowGridLines = false;
            for (int i = 0; i < Math.Max(30, vm.ExpenseData.Expenses.Count + 1); i++)
            {
                expenseGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            }

            // The four column widths add up to 450 pixels, the same length as the divider line
            // drawn below.
            expenseGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(150) });
            expenseGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            expenseGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            expenseGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });

            // Write out header
            AddTextBoxToGrid(row, 0, "Category", true, HorizontalAlignment.Left, false, null, expenseGrid);
            AddTextBoxToGrid(row, 1, "Budget", true, HorizontalAlignment.Right, false, null, expenseGrid);
            AddTextBoxToGrid(row, 2, "Real", true, HorizontalAlignment.Right, false, null, expenseGrid);
            AddTextBoxToGrid(row, 3, "Diff", true, HorizontalAlignment.Right, false, null, expenseGrid);
            row++;

            // Write data
            foreach (CategoryExpense expense in vm.ExpenseData.Expenses)
            {
                AddTextBoxToGrid(row, 0, expense.Category.CategoryName, false, HorizontalAlignment.Left, false, null, expenseGrid);
                AddTextBoxToGrid(row, 1, expense.Budget.ToString("C"), false, HorizontalAlignment.Right, false, null, expenseGrid);
                AddTextBoxToGrid(row, 2, expense.Expense.ToString("C"), false, HorizontalAlignment.Right, false, null, expenseGrid);
                // Diff is nullable: its Value is formatted as text, and the nullable itself is
                // passed so AddTextBoxToGrid can colour the cell by sign.
                AddTextBoxToGrid(row, 3, expense.Diff.Value.ToString("C"), false, HorizontalAlignment.Right, true, expense.Diff, expenseGrid);

                row++;
            }

            // The height covers the header, each category row and one spare row: 5 categories give
            // 60 + 150 = 210 pixels, so rows defined beyond that fall outside the grid's set size.
            expenseGrid.Height = 60 + vm.ExpenseData.Expenses.Count * 30;

            // Add everything to the stack panel
            StackPanel stack = expensesContent;
            // Clearing first means each call replaces the previous month's content instead of
            // stacking another table under it.
            stack.Children.Clear();
            stack.Children.Add(expenseGrid);

            // Add horizontal line
            Line myLine = new Line();
            myLine.StrokeThickness = 5;
            myLine.X1 = 0;
            myLine.X2 = 450;
            myLine.Y1 = 0;
            myLine.Y2 = 0;
            // The colour string is split into four two-character hex pairs, read as the alpha,
            // red, green and blue bytes.
            myLine.Stroke = new SolidColorBrush(Color.FromArgb(
                Convert.ToByte("#FF922838".Substring(1, 2), 16), 
                    Convert.ToByte("#FF922838".Substring(3, 2), 16),
                        Convert.ToByte("#FF922838".Substring(5, 2), 16),
                            Convert.ToByte("#FF922838".Substring(7, 2), 16)));
            stack.Children.Add(myLine);

            // Instantiate grid
            Grid totalGrid = new Grid();
            // The totals row uses the same four column widths, so its amount lines up under the
            // expense table.
            totalGrid.Height = 40;
            totalGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            totalGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(150) });
            totalGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            totalGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            totalGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });

            // Write out total
            TextBlock txtTotal = new TextBlock();
            txtTotal.FontSize = 24;
            txtTotal.FontWeight = FontWeights.Bold;
            txtTotal.Foreground = new SolidColorBrush(Color.FromArgb(
                Convert.ToByte("#FF922838".Substring(1, 2), 16),
                    Convert.ToByte("#FF922838".Substring(3, 2), 16),
                        Convert.ToByte("#FF922838".Substring(5, 2), 16),
                            Convert.ToByte("#FF922838".Substring(7, 2), 16)));
            // Both cells are titles on row 0, so AddTextBoxToGrid makes them ExtraBold like the
            // table header. The total sits in column 2, under the Real heading, and comes from
            // MonthBudget.Expense.
            AddTextBoxToGrid(0, 0, "TOTAL", true, HorizontalAlignment.Left, false, null, totalGrid);
            AddTextBoxToGrid(0, 2, vm.MonthBudget.Expense.ToString("C"), true, HorizontalAlignment.Right, false, null, totalGrid);

            stack.Children.Add(totalGrid);
        }

        /// <summary>
        /// Adds a text block to a grid
        /// </summary>
        /// <param name="row">Row</param>
        /// <param name="column">Column</param>
        /// <param name="text">Text</param>
        /// <param name="title">True if title</param>
        /// <param name="grid">Parent grid</param>
        private void AddTextBoxToGrid(int row, int column, String text, bool title, HorizontalAlignment alignment, bool diff, decimal? diffAmount, Grid grid)
        {
            TextBlock textBlock = new TextBlock();
            // Every cell is 40 pixels high, taller than the 30-pixel rows of the expense grid.
            textBlock.Height = 40;

            if (title)
            {
                textBlock.FontWeight = FontWeights.Bold;
                // Row 0 holds headings, so titles there get the heavier weight instead of plain
                // Bold.
                if (row == 0)
                {
                    textBlock.FontWeight = FontWeights.ExtraBold;
                }
            }

            if (diff)
            {
                // Only a positive difference is green; zero, negative and null amounts are red, so
                // a difference of 0.00 shows red.
                if (diffAmount != null && diffAmount.Value > 0)
                {
                    textBlock.Foreground = new SolidColorBrush(Colors.Green);
                }
                else
                {
                    textBlock.Foreground = new SolidColorBrush(Colors.Red);
                }

                textBlock.FontWeight = FontWeights.Bold;
            }

            textBlock.HorizontalAlignment = alignment;

            textBlock.Text = text;
            // Grid placement is set through the attached Row and Column properties before the
            // block joins the grid.
            textBlock.SetValue(Grid.RowProperty, row);
            textBlock.SetValue(Grid.ColumnProperty, column);

            grid.Children.Add(textBlock);
        }

        /// <summary>
        /// Event handler on any Application Bar item
        /// </summary>
        /// <param name="sender">Application Bar button</param>
        /// <param name="e">Event arguments</param>
        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            ReportsViewModel viewModel = DataContext as ReportsViewModel;
            if (viewModel != null)
            {
                // The sender is cast directly to ApplicationBarIconButton, and its text is
                // upper-cased first so "Home" also matches; other buttons do nothing here.
                if (((ApplicationBarIconButton)sender).Text.ToUpper().Equals("HOME"))
                {
                    viewModel.ShowMainViewCommand.Execute(null);
                }
            }
        }

        /// <summary>
        /// Event handler for Click on the previous month button
        /// </summary>
        /// <param name="sender">Button</param>
        /// <param name="e">Event arguments</param>
        private void PreviousMonth_Click(object sender, RoutedEventArgs e)
        {
            ReportsViewModel viewModel = DataContext as ReportsViewModel;
            if (viewModel != null)
            {
                // The month is moved in the view model first, so the grids rebuilt next show the
                // new month.
                viewModel.LoadPreviousMonthCommand.Execute(null);
            }

            LoadGrids(viewModel);
        }

        /// <summary>
        /// Event handler for Click on the next month button
        /// </summary>
        /// <param name="sender">Button</param>
        /// <param name="e">Event arguments</param>
        private void NextMonth_Click(object sender, RoutedEventArgs e)
        {
            ReportsViewModel viewModel = DataContext as ReportsViewModel;
            if (viewModel != null)
            {
                // Same order as the previous-month handler: change the month, then rebuild.
                viewModel.LoadNextMonthCommand.Execute(null);
            }

            LoadGrids(viewModel);
        }
    }
}
