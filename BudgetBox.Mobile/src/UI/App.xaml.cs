/*
 * Starts the phone application: builds the root frame, opens the local database and seeds it with
 * default rows the first time it is created. After that, every startup runs HandleRecurrences. It
 * walks each recurring transaction of the standard account forward from the last date already
 * handled. It inserts one dated copy per elapsed period up to now, then saves the new handled date
 * on the original. The static context created here is the one the view models use for their
 * repositories, so it must exist before any of them is built.
 */
using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using BudgetBox.Mobile.Repository.SQLCE;
using BudgetBox.Mobile.Repository.SQLCE.Interfaces;
using BudgetBox.Mobile.Repository.SQLCE.Repository;
using BudgetBox.Mobile.Repository.SQLCE.Tables;
using Microsoft.Phone.Scheduler;
using System;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using BudgetBox.Mobile.UI.ViewModels;


namespace BudgetBox.Mobile.UI
{
    public partial class App : Application
    {

        static MainViewModel viewModel = null;
        /// <summary>
        /// Shared data context assigned in the constructor; view models such as AccountsViewModel
        /// pass it to their repositories.
        /// </summary>
        public static BudgetBoxDataContext context { get; set; }
        
        /// <summary>
        /// A static ViewModel used by the views to bind against.
        /// </summary>
        /// <returns>The MainViewModel object.</returns>
        public static MainViewModel ViewModel
        {
            // Not locked; creation is lazy and happens on whichever thread reads the property
            // first.
            get
            {
                // Delay creation of the view model until necessary
                if (viewModel == null)
                {
                    viewModel = new MainViewModel();
                }
                return viewModel;
            }
        }

        /// <summary>
        /// Provides easy access to the root frame of the Phone Application.
        /// </summary>
        /// <returns>The root frame of the Phone Application.</returns>
        public PhoneApplicationFrame RootFrame { get; private set; }

        /// <summary>
        /// Constructor for the Application object.
        /// </summary>
        public App()
        {
            InitializeComponent();
            // Only creates the frame and wires its handlers; the frame becomes the visible root
            // after the first navigation completes.
            InitializePhoneApplication();

            // Adjust settings while debugging.
            if (Debugger.IsAttached)
            {
                // Hide the frame rate counters.
                Application.Current.Host.Settings.EnableFrameRateCounter = false;

                // Disable the application idle detection by setting the UserIdleDetectionMode property of the
                // application's PhoneApplicationService object to Disabled.
                // Caution:- Use this under debug mode only. Application that disables user idle detection will continue to run
                // and consume battery power when the user is not using the phone.
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }

            //create a new context
            context = new BudgetBoxDataContext();
            //create the DB if it doesn't exist
            if (!context.DatabaseExists())
            {
                // Seeding runs only in this branch, so default rows are written once, when the
                // database file is first created.
                context.CreateDatabase();

                #region Default Accounts
                
                Account standardAccount = new Account()
                {
                    AccountName = "Personal",
                    Standard = true
                };

                var accountRepos = new AccountRepository(context);
                
                var accounts = accountRepos.GetAllAccounts();
                // The account is inserted only if no account exists, so the Personal account is
                // marked as the standard account.
                if (accounts.Count == 0)
                {
                    accountRepos.Insert(standardAccount, Common.GetCurrentMonthString());
                }
                #endregion

                #region Default Categories
                // Categories are inserted without any existence check; only Varia is marked
                // Standard.
                var categoryRepos = new CategoryRepository(context);
                Category categoryCar = new Category()
                {
                    CategoryName = "Car",
                    Standard = false
                };

                categoryRepos.Insert(categoryCar);

                Category categoryClothing = new Category()
                {
                    CategoryName = "Clothing",
                    Standard = false
                };

                categoryRepos.Insert(categoryClothing);

                Category categoryEntertainment = new Category()
                {
                    CategoryName = "Entertainment",
                    Standard = false
                };

                categoryRepos.Insert(categoryEntertainment);

                Category categoryFood = new Category()
                {
                    CategoryName = "Food",
                    Standard = false
                };

                categoryRepos.Insert(categoryFood);

                Category categoryGifts = new Category()
                {
                    CategoryName = "Gifts",
                    Standard = false
                };

                categoryRepos.Insert(categoryGifts);

                Category categoryHealthCare = new Category()
                {
                    CategoryName = "Health Care",
                    Standard = false
                };

                categoryRepos.Insert(categoryHealthCare);

                Category categoryHoliday = new Category()
                {
                    CategoryName = "Holiday",
                    Standard = false
                };

                categoryRepos.Insert(categoryHoliday);

                Category categoryInsurance = new Category()
                {
                    CategoryName = "Insurace",
                    Standard = false
                };

                categoryRepos.Insert(categoryInsurance);

                Category categoryLoan = new Category()
                {
                    CategoryName = "Loan",
                    Standard = false
                };

                categoryRepos.Insert(categoryLoan);

                Category categoryMisc = new Category()
                {
                    CategoryName = "Misc",
                    Standard = false
                };

                categoryRepos.Insert(categoryMisc);

                Category categoryPersonal = new Category()
                {
                    CategoryName = "Personal",
                    Standard = false
                };

                categoryRepos.Insert(categoryPersonal);

                Category categoryPet = new Category()
                {
                    CategoryName = "Pet",
                    Standard = false
                };

                categoryRepos.Insert(categoryPet);

                Category categoryRestaurant = new Category()
                {
                    CategoryName = "Restaurant",
                    Standard = false
                };

                categoryRepos.Insert(categoryRestaurant);

                Category categorySports = new Category()
                {
                    CategoryName = "Sports",
                    Standard = false
                };

                categoryRepos.Insert(categorySports);

                Category categoryTelecom = new Category()
                {
                    CategoryName = "Telecom",
                    Standard = false
                };

                categoryRepos.Insert(categoryTelecom);

                Category categoryUtilities = new Category()
                {
                    CategoryName = "Utilities",
                    Standard = false
                };

                categoryRepos.Insert(categoryUtilities);

                Category categoryVaria = new Category()
                {
                    CategoryName = "Varia",
                    Standard = true
                };

                categoryRepos.Insert(categoryVaria);
                #endregion 

                #region Default Recurrence

                // None is the standard recurrence; InsertRecurrenceTransactions gives every
                // generated copy the standard recurrence.
                var recurrenceRepos = new RecurrenceRepository(context);
                
                Recurrence recurrenceNone = new Recurrence()
                {
                    RecurrenceName = "None",
                    Standard = true
                };

                recurrenceRepos.Insert(recurrenceNone);

                Recurrence recurrenceDaily = new Recurrence()
                {
                    RecurrenceName = "Daily",
                    Standard = false
                };

                recurrenceRepos.Insert(recurrenceDaily);

                Recurrence recurrenceWeekly = new Recurrence()
                {
                    RecurrenceName = "Weekly",
                    Standard = false
                };

                recurrenceRepos.Insert(recurrenceWeekly);

                Recurrence recurrenceMonthly = new Recurrence()
                {
                    RecurrenceName = "Monthly",
                    Standard = false
                };

                recurrenceRepos.Insert(recurrenceMonthly);
                #endregion 

            }

            // Runs on every startup after the database exists.
            HandleRecurrences();
        }

        #region Config Methods
        /// <summary>
        /// Processes only transactions that have a recurrence in the account returned by
        /// Common.GetStandardAccount.
        /// </summary>
        private void HandleRecurrences()
        {
            //Get all transactions with a recurrence
            var transactions = new TransactionRepostiory(context).GetAllTransactionsWithRecurrence(Common.GetStandardAccount());
            foreach (var t in transactions)
            {
                DateTime date;
                // A transaction that was never processed starts from its own date; otherwise it
                // starts from the last date already handled, so earlier copies are not inserted
                // twice.
                if (t.HandledRecurrenceUntilDate != null)
                {
                    date = t.HandledRecurrenceUntilDate.Value;
                }
                else
                {
                    date = t.Date;
                }

                InsertRecurrenceTransactions(t, date);
                
            }

        }

        /// <summary>
        /// Inserts one copy for each period that has fully passed between transactionDate and now,
        /// then saves t with its new HandledRecurrenceUntilDate.
        /// </summary>
        private void InsertRecurrenceTransactions(Transaction t, DateTime transactionDate)
        {
            var repos = new RecurrenceRepository(context);
            var transactionRepos = new TransactionRepostiory(context);
            
            Int16 i;
            // TotalDays is truncated by the cast below, so a gap of 10.9 days gives i = 10, and a
            // gap under one day skips the loop.
            TimeSpan difference = DateTime.Now - transactionDate;

            // Worked example, weekly with a start 10 days ago: i = 10, the date advances by 7 to 3
            // days ago, a copy is inserted and i becomes 3. The next advance lands 4 days ahead,
            // so the loop breaks.
            for (i = (short) difference.TotalDays; i > 0; )
            {
                // Recurrence names are compared case-insensitively by upper-casing; only Daily,
                // Weekly and Monthly move the date.
                if (t.Recurrence.RecurrenceName.ToUpper().Equals("DAILY"))
                {
                    transactionDate = transactionDate.AddDays(1);
                }
                if (t.Recurrence.RecurrenceName.ToUpper().Equals("WEEKLY"))
                {
                    transactionDate = transactionDate.AddDays(7);
                }
                if (t.Recurrence.RecurrenceName.ToUpper().Equals("MONTHLY"))
                {
                    transactionDate = transactionDate.AddMonths(1);
                }

                // A period that has not arrived yet is not inserted and ends the walk.
                if (transactionDate > DateTime.Now) {break;}

                //Create new Transaction
                var newTransaction = t.Duplicate();
                // The copy gets the standard recurrence, so it is not picked up again as a
                // recurring source on the next startup.
                newTransaction.Recurrence = repos.GetStandardRecurrence();
                newTransaction.Date = transactionDate;
                // Each copy gets its own new reminder reference rather than sharing the
                // original's.
                newTransaction.ReminderReference = Guid.NewGuid();

                transactionRepos.Insert(newTransaction);
                // The next start resumes from the date of the last copy inserted.
                t.HandledRecurrenceUntilDate = transactionDate;

                // Recomputes the remaining whole days from the last inserted date; this drives the
                // loop condition.
                i = (Int16) (DateTime.Now - transactionDate).TotalDays;

            }
            // Update receives t's current amount, budget, goal and type, which here equal what is
            // being saved, because only HandledRecurrenceUntilDate has changed.
            var originalTransactionInfo = new OriginalTransactionInfo()
            {
                Amount = t.Amount,
                CategoryMonthBudget = t.CategoryMonthBudget,
                Goal = t.Goal,
                TransactionType = t.TransactionType
            };
            // Runs even when no copy was inserted, saving t unchanged.
            transactionRepos.Update(t, originalTransactionInfo);
        }
        #endregion

        /// <summary>
        /// Lifecycle handlers are empty; no state is saved or restored on launch, activation,
        /// deactivation or closing.
        /// </summary>
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
        }

        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
        }

        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
        }

        private void Application_Closing(object sender, ClosingEventArgs e)
        {
        }

        /// <summary>
        /// Code to execute if a navigation fails
        /// </summary>
        private void RootFrame_NavigationFailed(object sender, System.Windows.Navigation.NavigationFailedEventArgs e)
        {
            // Without an attached debugger, a failed navigation is left unhandled here.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // A navigation has failed; break into the debugger
                System.Diagnostics.Debugger.Break();
            }
        }

        #region Phone application initialization

        // Avoid double-initialization
        private bool phoneApplicationInitialized = false;

        /// <summary>
        /// Initialize the application's root frame
        /// </summary>
        private void InitializePhoneApplication()
        {
            // Guards against wiring the frame handlers twice.
            if (phoneApplicationInitialized)
                return;

            // Create the frame but don't set it as RootVisual yet; this allows the splash
            // screen to remain active until the application is ready to render.
            RootFrame = new PhoneApplicationFrame();
            // Showing the frame waits until the first page has navigated, so the splash screen
            // stays up until then.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // Handle navigation failures
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // Ensure we don't initialize again
            phoneApplicationInitialized = true;
        }

        /// <summary>
        /// Initialize the root visual only when it has been completely loaded.
        /// </summary>
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Set the root visual to allow the application to render
            if (RootVisual != RootFrame)
            {
                // The handler removes itself after the first navigation, so RootVisual is assigned
                // only once.
                RootVisual = RootFrame;
            }

            // Remove this handler since it is no longer needed
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }
        #endregion
    }
}
