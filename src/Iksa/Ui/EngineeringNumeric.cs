/*
 * Sets up a right-aligned NumericUpDown for engineering values.
 */
namespace Iksa.Ui;

public sealed class EngineeringNumeric : NumericUpDown
{
    public EngineeringNumeric(decimal value = 0, decimal minimum = -1000000000, decimal maximum = 1000000000, int decimals = 2, decimal increment = 0.10m)
    {
        DecimalPlaces = decimals;
        Minimum = minimum;
        Maximum = maximum;
        Increment = increment;
        ThousandsSeparator = false;
        TextAlign = HorizontalAlignment.Right;
        Width = 118;
        // Clamping avoids the exception NumericUpDown.Value throws for out-of-range input. For
        // example, 5e9 becomes 1e9.
        Value = Math.Clamp(value, minimum, maximum);
        Margin = new Padding(4);
    }
}
