/*
 * Nested enums for edit modes and transaction kinds; numbering from 1 leaves the default zero
 * unnamed.
 */
using System;

namespace BudgetBox.Main
{
    public class Enum
    {
        public enum Mode
        {
            Add = 1,
            Edit,
            Delete
        }

        public enum TransactionType
        {
            Expense = 1,
            Income
        };        

    }
}
