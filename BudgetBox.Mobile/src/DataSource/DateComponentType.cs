using System;

namespace BudgetBox.Mobile.DataSource
{
    /// <summary>
    /// Type of component date 
    /// </summary>
    public enum DateComponentType
    {
        /// <summary>
        /// Year component 
        /// </summary>
        Year,
        /// <summary>
        /// Month component 
        /// </summary>
        Month,
        /// <summary> 
        /// Day component 
        /// </summary>
        Day
    }
}
