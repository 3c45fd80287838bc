/*
 * Shows a small fixed-size form asking for one contour's elevation, prefilled from the contour
 * when it already has one. Both buttons close the form with DialogResult.OK, so the caller must
 * tell them apart through Clear. The parsed number is read through Elevation, which stays NaN
 * unless the OK button's handler parsed a value.
 */
using Renvefen.Core;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Renvefen.Core.Uygulama;

namespace Renvefen.Ui;

/// <summary>
/// Bir kontur icin kot sorusu dialogu.
/// </summary>
public sealed class ElevationDialog : Form {
    private readonly TextBox giris = new();

    /// <summary>
    /// NaN until the OK click handler parses the text box; closing the form any other way leaves it
    /// NaN.
    /// </summary>
    private double kot = double.NaN;
    /// <summary>
    /// Set only by the second button, whose handler never touches kot, so Elevation stays NaN in
    /// that case.
    /// </summary>
    private bool bosalt;

    public ElevationDialog(ContourLine contour) {
        Text = U.English ? $"Contour {contour.Number}" : $"{contour.Number}. kon";
        FormBorderStyle = FormBorderStyle.FixedSingle;
        StartPosition = FormStartPosition.CenterParent;
        Size = new Size(300, 180);

        var label = new Label { Text = "Kot:", Location = new Point(20, 24), Size = new Size(60, 24),
            Font = new Font(U.Fontu, 10f, FontStyle.Bold) };
        giris.Location = new Point(84, 22); giris.Size = new Size(120, 26);
        giris.Font = new Font(U.Fontu, 11f);
        // varsa mevcut kotu onceden doldur
        if (contour.HasElevation) {
            // "0.###" keeps at most three decimals, so 12.34567 shows as 12.346, written with the
            // current culture's separator so that Ayristir's first attempt reads it back.
            giris.Text = contour.Elevation.ToString("0.###", CultureInfo.CurrentCulture);
        }
        var unit = new Label { Text = "m", Location = new Point(210, 26), Size = new Size(30, 22) };

        var hint = new Label {
            Text = U.Pick("Kot, konturun Elle Gir ile gönderildiği z değeri (m)",
                          "Elevation of the contour as sent by Enter from Coordinates"),
            Location = new Point(20, 58), Size = new Size(250, 34),
            ForeColor = Color.FromArgb(110, 108, 102)
        };

        var ok = new Button { Text = "Tamam", DialogResult = DialogResult.OK, Location = new Point(96, 100), Size = new Size(84, 28) };
        ok.Click += delegate { kot = ElevationDialog.Ayristir(giris.Text); };
        var clear = new Button { Text = "P.D.'den Al", DialogResult = DialogResult.OK, Location = new Point(186, 100), Size = new Size(84, 28) };
        clear.Click += delegate { bosalt = true; };

        Controls.Add(label); Controls.Add(giris); Controls.Add(unit);
        Controls.Add(hint); Controls.Add(ok); Controls.Add(clear);
    }

    /// <summary>Girilen kot; bos/gecersiz ise NaN.</summary>
    public double Elevation => kot;

    /// <summary>Kullanici kotu bosaltti.</summary>
    public bool Clear => bosalt;

    /// <summary>Yerel bicim onceliklidir; okunamazsa virgul noktaya cevrilip
    /// yedek olarak InvariantCulture dener.</summary>
    private static double Ayristir(string deger) {
        // NumberStyles.Float allows no group separators. In a culture where '.' groups digits,
        // "12.5" fails here and the invariant retry reads 12.5. Under a '.'-decimal culture,
        // "12,5" fails here and reaches the retry as "12.5".
        if (double.TryParse(deger, NumberStyles.Float, CultureInfo.CurrentCulture, out double d)) return d;
        if (double.TryParse(deger.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
        // Empty or non-numeric text such as "abc" gives NaN.
        return double.NaN;
    }
}
