using System.Globalization;
using System.Linq;

namespace Renvefen.Ui;

// Number formatting helpers of the soil-nail wizard: how it writes numbers into its cells and
// text boxes so that SayiOku / SayiListesiOku read them back.
public sealed partial class ZeminCivisiSihirbaziForm
{
    /// <summary>Format of levels, depths and required factors of safety (two decimals).</summary>
    private const string Culture = "0.00";

    /// <summary>Format of computed factors and lengths.</summary>
    private const string Fmt = "0.00";

    /// <summary>Format of forces in kN.</summary>
    private const string Kn = "0.0";

    /// <summary>A cell value in the given culture; a non-finite value leaves the cell empty.</summary>
    private static string SayiMetni(double deger, CultureInfo kultur, string bicim = "0.###")
        => double.IsFinite(deger) ? deger.ToString(bicim, kultur) : string.Empty;

    /// <summary>Same as <see cref="SayiMetni"/> for the rule table's cells.</summary>
    private static string HucreMetni(double deger, ref CultureInfo kultur) => SayiMetni(deger, kultur);

    /// <summary>An optional value: zero, negative or non-finite leaves the cell empty.</summary>
    private static string BosOlabilirSayiMetni(double deger, CultureInfo kultur)
        => deger > 0.0 ? SayiMetni(deger, kultur) : string.Empty;

    /// <summary>A list of numbers separated by "; ", as <see cref="SayiListesiOku"/> reads it.</summary>
    private static string SayiListesiMetni(IEnumerable<double> degerler, CultureInfo kultur)
        => string.Join("; ", degerler.Select(d => SayiMetni(d, kultur)));
}

public sealed partial class ZeminCivisiSihirbaziForm
{
    /// <summary>A number box for the wizard's small dialogs: its range, decimals and start value.</summary>
    private static NumericUpDown Sayi(decimal deger, decimal enAz, decimal enCok, int ondalik)
        => new()
        {
            Minimum = enAz,
            Maximum = enCok,
            DecimalPlaces = ondalik,
            Increment = ondalik > 0 ? (decimal)Math.Pow(10, -ondalik) : 1m,
            Value = Math.Clamp(deger, enAz, enCok),
            Width = 90,
        };
}

public sealed partial class ZeminCivisiSihirbaziForm
{
    /// <summary>
    /// A filled layer row above <paramref name="secili"/>: counting these gives the selected row's
    /// index in the layer list (empty rows are not layers).
    /// </summary>
    private static bool OncekiTabakaSatiri(DataGridViewRow satir, DataGridViewRow secili)
        => !satir.IsNewRow
           && satir.Index < secili.Index
           && SayiOku(satir.Cells["TKalinlik"].Value, 0.0) > 0.0;
}
