/*
 * Wraps one value for a list, exposing the value, its ToString text and an index the caller
 * assigns.
 */
using System;

namespace BudgetBox.Mobile.DataSource
{
	public class VirtualizedDataItem<T>
	{
		private T value;
		private int index;

		/// <summary>
		/// Index is not set here and stays 0 until assigned.
		/// </summary>
		public VirtualizedDataItem(T value)
		{
			this.value = value;
		}

		public T Value
		{
			get { return this.value; }
		}

		public String Text
		{
			// Calls ToString directly, so a null reference value throws.
			get { return this.value.ToString(); }
		}

		public int Index
		{
			get { return index; }
			set { index = value; }
		}
	}
}
