using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace BudgetBox.Mobile.UI.UserControls
{
    public partial class NumericInputPad : UserControl
    {
        // The pad's text always takes the comma as its decimal separator, whatever the culture.
        private static readonly NumberFormatInfo CommaDecimal = new NumberFormatInfo { NumberDecimalSeparator = ",", NumberGroupSeparator = "." };

        # region Dependency Properties
        // Using a DependencyProperty as the backing store for Amount.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty AmountProperty =
            DependencyProperty.Register("Amount", typeof(Decimal), typeof(NumericInputPad), new PropertyMetadata(Convert.ToDecimal(0), OnAmountPropertyChanged));

        public static readonly DependencyProperty DecimalVisibleProperty =
            DependencyProperty.Register("DecimalVisible", typeof(Boolean), typeof(NumericInputPad), new PropertyMetadata(true, OnDecimalVisiblePropertyChanged));
        # endregion

        # region Properties
        /// <summary>
        /// The amount entered on the pad.
        /// </summary>
        public decimal Amount
        {
            get
            {
                return (decimal)GetValue(AmountProperty);
            }
            set
            {
                SetValue(AmountProperty, value);
            }
        }

        /// <summary>
        /// Whether the decimal separator button is shown.
        /// If hidden, the zero button spans its place.
        /// </summary>
        public bool DecimalVisible
        {
            get
            {
                return (bool)GetValue(DecimalVisibleProperty);
            }
            set
            {
                SetValue(DecimalVisibleProperty, value);
            }
        }
        # endregion

        public NumericInputPad()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Edits the text as a comma-decimal string, then parses it into Amount, which writes the
        /// text back through OnAmountChanged.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {

            if (((Button)sender).Name == "backButton")
            {
                // A lone "0" is kept; deleting the last other character empties the text, which is
                // reset to "0" below.
                if (txtAmount.Text.Length > 0 && !txtAmount.Text.Equals("0"))
                    txtAmount.Text = txtAmount.Text.Substring(0, txtAmount.Text.Length - 1);
            }
            else
            {
                if ((((Button)sender).Content).Equals("1"))
                    txtAmount.Text += "1";

                else if ((((Button)sender).Content).Equals("2"))
                    txtAmount.Text += "2";

                else if ((((Button)sender).Content).Equals("3"))
                    txtAmount.Text += "3";

                else if ((((Button)sender).Content).Equals("4"))
                    txtAmount.Text += "4";

                else if ((((Button)sender).Content).Equals("5"))
                    txtAmount.Text += "5";

                else if ((((Button)sender).Content).Equals("6"))
                    txtAmount.Text += "6";

                else if ((((Button)sender).Content).Equals("7"))
                    txtAmount.Text += "7";

                else if ((((Button)sender).Content).Equals("8"))
                    txtAmount.Text += "8";

                else if ((((Button)sender).Content).Equals("9"))
                    txtAmount.Text += "9";

                else if ((((Button)sender).Content).Equals("0"))
                    txtAmount.Text += "0";

                else if ((((Button)sender).Content).Equals(",") && !txtAmount.Text.Contains(","))
                {
                    // Pressing the comma on "0" gives "0,"; a second comma is ignored by the
                    // Contains test above.
                    if (txtAmount.Text.Equals("0"))
                        txtAmount.Text = "0,";
                    else
                        txtAmount.Text += ",";
                }
            }

            if (txtAmount.Text.Length == 0)
                txtAmount.Text = "0";

            // Leading zeros are trimmed only when the text holds no zero at all, so "07" stays as
            // typed until the Amount round-trip.
            if (txtAmount.Text.Length > 1 && !(txtAmount.Text.Contains("0")))
                txtAmount.Text = txtAmount.Text.TrimStart('0');

            Amount = Convert.ToDecimal(txtAmount.Text, CommaDecimal);
        }

        private static void OnAmountPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Called when dependency property value has changed
            NumericInputPad numbpad = d as NumericInputPad;
            if (null != numbpad)
            {
                // When the callback is generated, the DependencyObject of that dependency property is passed as parameter. You can use this to cast to instance type of the owner class by a safe casting. 
                numbpad.OnAmountChanged((Decimal)e.OldValue, (Decimal)e.NewValue);
            }
        }

        private void OnAmountChanged(Decimal oldValue, Decimal newValue)
        {
            // Called when dependency property value has changed
            txtAmount.Text = newValue.ToString(CommaDecimal);
        }

        private static void OnDecimalVisiblePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Called when dependency property value has changed
            NumericInputPad numbpad = d as NumericInputPad;
            if (null != numbpad)
            {
                // When the callback is generated, the DependencyObject of that dependency property is passed as parameter. You can use this to cast to instance type of the owner class by a safe casting. 
                numbpad.OnDecimalVisibleChanged((Boolean)e.OldValue, (Boolean)e.NewValue);
            }
        }

        /// <summary>
        /// Shows either the decimal and normal zero buttons, or the zero button spanning both
        /// cells.
        /// </summary>
        private void OnDecimalVisibleChanged(bool oldValue, bool newValue)
        {
            if (newValue) // Decimal visible
            {
                btnDecimal.Visibility = Visibility.Visible;
                btnZeroSpanned.Visibility = Visibility.Collapsed;
                btnZero.Visibility = Visibility.Visible;
            }
            else // Decimal hidden
            {
                btnDecimal.Visibility = Visibility.Collapsed;
                btnZeroSpanned.Visibility = Visibility.Visible;
                btnZero.Visibility = Visibility.Collapsed;
            }
        }
    }
}
