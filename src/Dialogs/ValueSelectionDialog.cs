/*
 * Shows a modal form where the user picks one of a list of named scale factors, or optionally
 * types a custom positive factor, and previews the width and height given at construction after
 * scaling. The constructor builds the controls and then calls Guncelle. Every selection change,
 * text edit and OK click also calls Guncelle, which recomputes the chosen index and factor into
 * two fields and rewrites the status label. After the form closes, callers read the result through
 * GetSelectedIndex and GetScaleFactor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;
using UiText = Localization.UiText;

namespace Dialogs;

internal sealed class ValueSelectionDialog : Form
{
    private readonly double genislik;
    private readonly double yukseklik;
    private readonly double altSinir;
    private readonly double ustSinir;
    /// <summary>
    /// Combo items follow this array's order, so item i maps to entry i. When hariciSecenek is set,
    /// the custom-factor item sits at index secenekListesi.Length.
    /// </summary>
    private readonly (string Ad, double Deger)[] secenekListesi;
    private readonly bool hariciSecenek;
    private readonly string uyariMetni;
    private readonly ComboBox secimKutusu = new();
    private readonly TextBox oranKutusu = new();
    private readonly Label durumEtiketi = new();
    /// <summary>
    /// Starts at 1.0, but the constructor's call to Guncelle overwrites it before the form is
    /// shown.
    /// </summary>
    private double olcek = 1.0;
    private int secilenIndex;
    public ValueSelectionDialog(double kayitGenisligi, double kayitYuksekligi,
             IReadOnlyList<(string Ad, double Deger)> secenekler, int baslangicIndex,
             string uyariIlaveMetni, double altModAltSiniri, double altModUstSiniri,
             IEnumerable<string> notlar = null, bool harici = false)
    {
        // Absolute values are stored, so a negative recorded size still gives a non-negative
        // scaled size for the bound checks.
        genislik = Math.Abs(kayitGenisligi);
        yukseklik = Math.Abs(kayitYuksekligi);
        secenekListesi = secenekler.ToArray();
        hariciSecenek = harici;
        uyariMetni = uyariIlaveMetni;
        altSinir = altModAltSiniri;
        ustSinir = altModUstSiniri;
        Text = Sec(UiText.t(), UiText.U());
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = MinimizeBox = false;
        StartPosition = FormStartPosition.CenterParent;
        Font = new System.Drawing.Font(UiText.n(), 9.0f);

        string notMetni = string.Join(Environment.NewLine,
            (notlar ?? Array.Empty<string>()).Where(static n => !string.IsNullOrWhiteSpace(n)).Select(OrtakDil.Metin));
        // When any non-blank note exists, the form grows by 96 pixels, and the buttons move down
        // by the same amount.
        int notYuk = string.IsNullOrEmpty(notMetni) ? 0 : 96;
        ClientSize = new System.Drawing.Size(520, 262 + notYuk);

        var etiket = new Label {
            Text = Sec(UiText.u(), UiText.V()), Location = new System.Drawing.Point(18, 16), Size = new System.Drawing.Size(480, 24), Font = new System.Drawing.Font(UiText.n(), 10.5f, System.Drawing.FontStyle.Bold)
        };
        secimKutusu.DropDownStyle = ComboBoxStyle.DropDownList;
        secimKutusu.Location = new System.Drawing.Point(18, 48); secimKutusu.Size = new System.Drawing.Size(330, 24);
        foreach ((string ad, double deger) in secenekListesi)
        {
            secimKutusu.Items.Add($"{OrtakDil.Metin(ad)}{UiText.v()}{Sec(UiText.W(), UiText.w())}{UiText.X()}" +
                         $"{deger.ToString(UiText.x(), OrtakDil.Kultur)}{UiText.Y()}");
        }
        if (hariciSecenek)
        {
            secimKutusu.Items.Add(Sec(UiText.y(), UiText.Z()));
        }
        // The starting index is clamped into the item range, so 7 with three items selects index
        // 2. Math.Clamp throws when the combo is empty, so at least one option or the custom item
        // must exist.
        secimKutusu.SelectedIndex = Math.Clamp(baslangicIndex, 0, secimKutusu.Items.Count - 1);
        secimKutusu.SelectedIndexChanged += new EventHandler(this.SecimDegisti);

        var etiketOran = new Label {
            Text = Sec(UiText.z(), UiText.aA()), Location = new System.Drawing.Point(360, 51), Size = new System.Drawing.Size(60, 22), Visible = hariciSecenek
        };
        oranKutusu.Location = new System.Drawing.Point(422, 48); oranKutusu.Size = new System.Drawing.Size(78, 24); oranKutusu.Text = UiText.aa(); oranKutusu.Visible = hariciSecenek;
        oranKutusu.TextChanged += new EventHandler(this.OranDegisti);

        durumEtiketi.Location = new System.Drawing.Point(18, 84); durumEtiketi.Size = new System.Drawing.Size(484, 120);
        Controls.AddRange(new Control[] { etiket, secimKutusu, etiketOran, oranKutusu, durumEtiketi });

        int altY = 212;
        if (notYuk > 0)
        {
            var notKutu = new TextBox {
                Location = new System.Drawing.Point(18, 208), Size = new System.Drawing.Size(484, notYuk - 8),
                Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical,
                BackColor = System.Drawing.Color.FromArgb(253, 244, 230),
                Text = Sec(UiText.aB(), UiText.ab()) + Environment.NewLine + notMetni
            };
            Controls.Add(notKutu);
            altY += notYuk;
        }
        var tamam = new Button { Text = Sec(UiText.r(), UiText.S()), Location = new System.Drawing.Point(312, altY), Size = new System.Drawing.Size(90, 32) };
        var iptal = new Button { Text = Sec(UiText.aC(), UiText.T()), Location = new System.Drawing.Point(410, altY), Size = new System.Drawing.Size(90, 32), DialogResult = DialogResult.Cancel };
        tamam.Click += new EventHandler(this.TamamTiklandi);
        Controls.Add(tamam); Controls.Add(iptal);
        AcceptButton = tamam; CancelButton = iptal;
        Guncelle();
    }

    public int GetSelectedIndex()
    {
        return secilenIndex;
    }

    private void SetSelectedIndex(int index)
    {
        secilenIndex = index;
    }

    public double GetScaleFactor()
    {
        return this.olcek;
    }

    private void SetScaleFactor(double deger)
    {
        this.olcek = deger;
    }

    private static string Sec(string turkce, string ingilizce)
    {
        return OrtakDil.Sec(turkce, ingilizce);
    }

    /// <summary>Yerel ondalık ayırıcısıyla yazılan rakamı çözer (virgül/nokta).</summary>
    private static double ParsePozitif(string metin, double geriDonus)
    {
        if (double.TryParse(metin, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out double sonuc) && sonuc > 0.0)
        {
            return sonuc;
        }
        return double.TryParse(metin.Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out sonuc) && sonuc > 0.0 ? sonuc : geriDonus;
    }

    private void SecimDegisti(object sender, EventArgs e)
    {
        Guncelle();
    }

    private void OranDegisti(object sender, EventArgs e)
    {
        Guncelle();
    }

    /// <summary>
    /// Guncelle runs again before closing, so the stored index and factor match whatever the
    /// controls show at that moment.
    /// </summary>
    private void TamamTiklandi(object sender, EventArgs e)
    {
        Guncelle();
        DialogResult = DialogResult.OK;
        Close();
    }

    private void Guncelle()
    {
        // SelectedIndex can be -1 when nothing is selected, so it is raised to 0.
        SetSelectedIndex(Math.Max(0, secimKutusu.SelectedIndex));
        // The custom item is the one appended after all listed options, so it counts as chosen
        // only when the index equals the array length.
        bool hariciSecili = hariciSecenek && this.GetSelectedIndex() == secenekListesi.Length;
        oranKutusu.Enabled = hariciSecili;
        // A custom factor that is unreadable or not positive falls back to 1.0. The Min keeps a
        // listed-option lookup inside the array.
        SetScaleFactor(hariciSecili ? ParsePozitif(oranKutusu.Text, 1.0) : secenekListesi[Math.Min(this.GetSelectedIndex(), secenekListesi.Length - 1)].Deger);
        double olcekliGenislik = genislik * this.GetScaleFactor();
        double olcekliYukseklik = yukseklik * this.GetScaleFactor();
        // Only the larger scaled side is tested against the bounds. Example: 200 x 100 with factor
        // 0.5 gives 100 x 50, so 100 is compared with altSinir and ustSinir.
        double enBuyuk = Math.Max(olcekliGenislik, olcekliYukseklik);
        string uyari;
        System.Drawing.Color renk;
        // Values below altSinir or above ustSinir get a red warning that includes the offending
        // size. Anything within the bounds, the bounds themselves included, gets a green message.
        if (enBuyuk < altSinir)
        {
            uyari = Sec($"{UiText.ac()}{uyariMetni}{UiText.aD()}{enBuyuk.ToString(UiText.ad())}{UiText.aE()}", $"{UiText.ae()}{OrtakDil.Metin(uyariMetni)}{UiText.aF()}{enBuyuk.ToString(UiText.ad())}{UiText.af()}");
            renk = System.Drawing.Color.FromArgb(170, 60, 40);
        }
        else if (enBuyuk > this.ustSinir)
        {
            uyari = Sec($"{UiText.ac()}{uyariMetni}{UiText.aG()}{enBuyuk.ToString(UiText.ad())}{UiText.ag()}", $"{UiText.ae()}{OrtakDil.Metin(uyariMetni)}{UiText.aH()}{enBuyuk.ToString(UiText.ad())}{UiText.ah()}");
            renk = System.Drawing.Color.FromArgb(170, 60, 40);
        }
        else
        {
            uyari = Sec(UiText.aI() + uyariMetni + UiText.ai(), UiText.aJ() + OrtakDil.Metin(uyariMetni) + UiText.aj());
            renk = System.Drawing.Color.FromArgb(40, 120, 70);
        }
        System.Globalization.CultureInfo kultur = OrtakDil.Kultur;
        durumEtiketi.ForeColor = renk;
        // The label text has four parts: the unscaled size, the scaled size, a blank line followed
        // by the bound message, and a closing text line. Sizes use the culture from
        // OrtakDil.Kultur.
        durumEtiketi.Text = Sec($"{UiText.aK()}{genislik.ToString(UiText.ad(), kultur)}{UiText.ak()}{yukseklik.ToString(UiText.ad(), kultur)}{UiText.aL()}", $"{UiText.al()}{genislik.ToString(UiText.ad(), kultur)}{UiText.ak()}{yukseklik.ToString(UiText.ad(), kultur)}{UiText.aM()}") + Environment.NewLine
            + Sec($"{UiText.am()}{olcekliGenislik.ToString(UiText.ad(), kultur)}{UiText.ak()}{olcekliYukseklik.ToString(UiText.ad(), kultur)}{UiText.Y()}", $"{UiText.aN()}{olcekliGenislik.ToString(UiText.ad(), kultur)}{UiText.ak()}{olcekliYukseklik.ToString(UiText.ad(), kultur)}{UiText.Y()}") + Environment.NewLine
            + Environment.NewLine + uyari + Environment.NewLine + Environment.NewLine + Sec(UiText.an(), UiText.aO());
    }
}
