/*
 * A text box that holds a decimal, kept in the field _value, alongside its Text. When the user
 * types, OnTextChanged parses the text, clamps it to Minimum and Maximum, and raises ValueChanged
 * only if the clamped value differs. Writes from code go through WriteValue, which sets
 * _updatingText so the Text assignment does not re-enter that path, and raises the event only when
 * asked to. Leaving the box rewrites the text in formatted form.
 */
using System.Globalization;

namespace BrireVio;

/// <summary>
/// Sayısal giriş kutusu: yalnız rakam, ondalık ayırıcı ve eksi işareti kabul eder;
/// hem virgül hem nokta ayırıcı olarak okunur ve değer Minimum/Maximum aralığına sıkıştırılır.
/// </summary>
public sealed class NumericEntry : TextBox
{
    private decimal _value;
    private bool _updatingText;
    private int _decimalPlaces = 2;

    public NumericEntry()
    {
        BorderStyle = BorderStyle.FixedSingle;
        TextAlign = HorizontalAlignment.Left;
        WriteValue(0, false);
    }

    public decimal Minimum { get; set; } = 0;
    public decimal Maximum { get; set; } = 1000000000;
    public decimal Increment { get; set; } = 1;

    public int DecimalPlaces
    {
        get => _decimalPlaces;
        set
        {
            _decimalPlaces = Math.Clamp(value, 0, 10);
            WriteValue(_value, false);
        }
    }

    public decimal Value
    {
        get
        {
            // Text that does not parse, such as a lone "-", falls back to the last good value.
            return TryReadValue(Text, out var parsed) ? Clamp(parsed) : _value;
        }
        set => WriteValue(Clamp(value), true);
    }

    public event EventHandler? ValueChanged;

    protected override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);
        // Text past Maximum stays as typed, and only the clamped value is stored, until OnLeave
        // reformats it.
        if (_updatingText || !TryReadValue(Text, out var parsed)) return;
        parsed = Clamp(parsed);
        if (parsed == _value) return;
        _value = parsed;
        ValueChanged?.Invoke(this, EventArgs.Empty);
    }

    protected override void OnEnter(EventArgs e)
    {
        base.OnEnter(e);
        // Queues SelectAll to run after the focus change has been handled.
        BeginInvoke(new Action(SelectAll));
    }

    protected override void OnLeave(EventArgs e)
    {
        WriteValue(Value, false);
        base.OnLeave(e);
    }

    protected override void OnKeyPress(KeyPressEventArgs e)
    {
        // Separators and minus pass anywhere in the text; TryReadValue rejects malformed results.
        if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar)
            && e.KeyChar != ',' && e.KeyChar != '.' && e.KeyChar != '-')
        {
            e.Handled = true;
        }

        base.OnKeyPress(e);
    }

    private void WriteValue(decimal value, bool notify)
    {
        var changed = value != _value;
        _value = value;
        _updatingText = true;
        // Under tr-TR, 2.5 with two places becomes "2,50".
        Text = value.ToString("F" + DecimalPlaces, CultureInfo.CurrentCulture);
        _updatingText = false;
        if (notify && changed) ValueChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Maximum is applied last, so if Minimum &gt; Maximum the result is Maximum.
    /// </summary>
    private decimal Clamp(decimal value) => Math.Min(Maximum, Math.Max(Minimum, value));

    private static bool TryReadValue(string text, out decimal value)
    {
        var s = text.Trim();
        if (decimal.TryParse(s, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
            CultureInfo.CurrentCulture, out value)) return true;
        // Under tr-TR "2.5" fails the first parse, because thousands separators are not allowed,
        // and then succeeds here as 2.5.
        s = s.Replace(',', '.');
        return decimal.TryParse(s, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
            CultureInfo.InvariantCulture, out value);
    }
}
