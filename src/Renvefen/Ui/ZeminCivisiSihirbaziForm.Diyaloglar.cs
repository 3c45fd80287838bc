/*
 * Dialogs and report output for the wizard form, working from the shared `girdi`, `sonuc`,
 * `kosumSonucu` and `tasarimCiktisi` fields. `TauYardimcisi` opens a per-layer window that offers
 * several routes to a Tau value, each with a button that hands the selected grid row and layer to
 * its own handler. `Hakkinda` shows the `ZeminRijitlikBasvuru` reference tables read-only.
 * `RDeseniniSor` asks for an `FhwaRDeseni` with a live check and validates the choice again on OK.
 * `SptHesabi` writes SPT results back into the form. `RaporuKaydet` renders a temporary section
 * PNG, passes it to `ZeminCivisiRaporu.Yaz` and then deletes it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using Renvefen.Core;
using Renvefen.Core.Uygulama;
using QuadeLin.Cizim;
using QuadeLin.Ortak;

namespace Renvefen.Ui;

/// <summary>
/// Zemin çivisi istinat duvarı sihirbazı.
/// </summary>
public sealed partial class ZeminCivisiSihirbaziForm : Form
{
    /// <summary>
    /// Returns without a window when no layer row is selected, or when the row cannot be matched to
    /// an entry of `girdi.Tabakalar`. In that second case a message is shown instead. Each button
    /// reads its controls only when clicked, so the values at click time are what the handlers use.
    /// </summary>
    private void TauYardimcisi()
    {
        DataGridViewRow? satir = SeciliTabakaSatiri();
        if (satir is null)
        {
            return;
        }

        // Commits any pending cell edit, so the thickness cell read below and the row scan reflect
        // what the user just typed.
        cfj.EndEdit();
        // The layer index is the number of grid rows for which `OncekiTabakaSatiri` holds against
        // the selected row. With two such rows the index is 2, which is used directly as
        // `girdi.Tabakalar[2]`, so grid order and list order must line up.
        int tabakaSirasi = cfj.Rows.Cast<DataGridViewRow>().Count(r => OncekiTabakaSatiri(r, satir));
        // A row whose thickness does not read as greater than zero, or an index past the end of
        // the list, yields no layer.
        SihirbazTabakasi? tabaka = SayiOku(satir.Cells["TKalinlik"].Value, 0d) > 0d && tabakaSirasi < girdi!.Tabakalar.Count
            ? girdi.Tabakalar[tabakaSirasi]
            : null;
        if (tabaka is null)
        {
            Mesaj.Goster(U.Pick(ama.apx.aJr(), ama.apx.aJS()), Text);
            return;
        }

        // The row's saved settings, used further down to preselect the test-basis and soil combo
        // boxes.
        var ayar = TauAyari(satir);
        CultureInfo ci = CultureInfo.CurrentCulture;
        using Form pencere = new()
        {
            Text = U.Pick(ama.apx.aJs(), ama.apx.aJT()) + tabaka.Ad,
            Size = new Size(900, 640),
            StartPosition = FormStartPosition.CenterParent,
            Font = Font,
        };

        TableLayoutPanel tablo = TabloOlustur();
        tablo.Dock = DockStyle.Fill;

        AciklamaEkle(tablo, U.Pick(ama.apx.aJt(), ama.apx.aJU()));
        NumericUpDown cuKatsayisi = Sayi(0.25m, 0.25m, 0.75m, 2);
        SatirEkle(tablo,
            U.Pick(ama.apx.aJu() + tabaka.CuKpa.ToString(ama.apx.Cb(), ci) + ama.apx.EL(),
                ama.apx.aJV() + tabaka.CuKpa.ToString(ama.apx.Cb(), ci) + ama.apx.EL()),
            YanYana([cuKatsayisi,
                ButonOlustur(U.Pick(ama.apx.bN(), ama.apx.aJv()), () => CuIleTauUygula(satir, tabaka, cuKatsayisi), 90)]));

        AciklamaEkle(tablo, U.Pick(ama.apx.aJW(), ama.apx.aJw()));
        NumericUpDown gerilmeKatsayisi = Sayi(0.75m, 0.75m, 1.00m, 2);
        ComboBox civiKutusu = new() { DropDownStyle = ComboBoxStyle.DropDownList, Width = 330 };
        List<double> gerilmeler = [];
        // The wall is rebuilt from `girdi` each time the window opens. An effective stress is then
        // computed at the middle of every nail row for this layer index. Non-finite stresses are
        // skipped for both lists together, so `gerilmeler[i]` always matches combo item i, which
        // `GerilmeIleTauUygula` relies on.
        ZeminCivisiSihirbazSonucu kurulum = ZeminCivisiSihirbazi.Kur(girdi);
        foreach (CiviSirasi civi in kurulum.Duvar.Siralar)
        {
            double gerilme = ZeminCivisiTauYardimci.CiviOrtasindaEfektifGerilme(
                kurulum.Duvar, civi, kurulum.Taban, tabakaSirasi);
            if (double.IsFinite(gerilme))
            {
                gerilmeler.Add(gerilme);
                civiKutusu.Items.Add(U.Pick(
                    $"{ama.apx.aJX()}{civi.No}{ama.apx.aJx()}{gerilme.ToString(ama.apx.IQ(), ci)}{ama.apx.EL()}",
                    $"{ama.apx.aJY()}{civi.No}{ama.apx.aJx()}{gerilme.ToString(ama.apx.IQ(), ci)}{ama.apx.EL()}"));
            }
        }

        // With no finite stress the combo stays empty with no selection.
        if (civiKutusu.Items.Count > 0)
        {
            civiKutusu.SelectedIndex = 0;
        }

        SatirEkle(tablo,
            U.Pick(ama.apx.aJy() + tabaka.SurtunmeAcisiDerece.ToString(ama.apx.Cb(), ci) + ama.apx.aJZ(),
                ama.apx.aJz() + tabaka.SurtunmeAcisiDerece.ToString(ama.apx.Cb(), ci) + ama.apx.ajA()),
            YanYana([gerilmeKatsayisi, civiKutusu,
                ButonOlustur(U.Pick(ama.apx.bN(), ama.apx.aJv()),
                    () => GerilmeIleTauUygula(satir, tabaka, gerilmeKatsayisi, civiKutusu, gerilmeler), 90)]));

        AciklamaEkle(tablo, U.Pick(ama.apx.aja(), ama.apx.ajB()));
        ComboBox sptKutusu = SecimKutusuHazirla(new ComboBox(),
        [
            U.Pick(ama.apx.ajb(), ama.apx.ajC()),
            U.Pick(ama.apx.ajc(), ama.apx.ajD()),
            U.Pick(ama.apx.ajd(), ama.apx.ajE()),
            U.Pick(ama.apx.aje(), ama.apx.ajF()),
        ]);
        Button sptDugmesi = ButonOlustur(U.Pick(ama.apx.bN(), ama.apx.aJv()), () => SptIleTauUygula(satir, tabaka, sptKutusu), 90);
        // The SPT route is enabled only when `SptN160` is finite. The text shows the hole diameter
        // converted from metres to millimetres, so 0.1 m is displayed as 100.
        bool sptVar = double.IsFinite(tabaka.SptN160);
        sptKutusu.Enabled = sptDugmesi.Enabled = sptVar;
        string sptMetni = sptVar
            ? U.Pick(
                $"{ama.apx.ajg()}{tabaka.SptN160.ToString(ama.apx.Cb(), ci)}{ama.apx.ajH()}{(girdi.DelgiCapiM * 1000d).ToString(ama.apx.Cg(), ci)}{ama.apx.pd()}",
                $"{ama.apx.ajg()}{tabaka.SptN160.ToString(ama.apx.Cb(), ci)}{ama.apx.ajh()}{(girdi.DelgiCapiM * 1000d).ToString(ama.apx.Cg(), ci)}{ama.apx.pd()}")
            : U.Pick(ama.apx.ajf(), ama.apx.ajG());
        SatirEkle(tablo, sptMetni, YanYana([sptKutusu, sptDugmesi]));

        AciklamaEkle(tablo, U.Pick(ama.apx.ajI(), ama.apx.aji()));
        // The rock line is shown only for a finite, positive `KayaUcsKpa`. The strength is
        // displayed divided by 1000 (for example, 25000 kPa becomes 25) next to `KayaTavani` of
        // the kPa value.
        string kayaMetni = double.IsFinite(tabaka.KayaUcsKpa) && tabaka.KayaUcsKpa > 0d
            ? U.Pick(
                $"{ama.apx.ajK()}{(tabaka.KayaUcsKpa / 1000d).ToString(ama.apx.CB(), ci)}{ama.apx.ajk()}{ZeminCivisiTauYardimci.KayaTavani(tabaka.KayaUcsKpa).ToString(ama.apx.Cg(), ci)}{ama.apx.ajL()}",
                $"{ama.apx.ajK()}{(tabaka.KayaUcsKpa / 1000d).ToString(ama.apx.CB(), ci)}{ama.apx.ajl()}{ZeminCivisiTauYardimci.KayaTavani(tabaka.KayaUcsKpa).ToString(ama.apx.Cg(), ci)}{ama.apx.ajM()}")
            : U.Pick(ama.apx.ajJ(), ama.apx.ajj());
        AciklamaEkle(tablo, kayaMetni);

        AciklamaEkle(tablo, U.Pick(ama.apx.ajm(), ama.apx.ajN()));
        ComboBox ksiKutusu = SecimKutusuHazirla(new ComboBox(),
        [
            U.Pick(ama.apx.ajn(), ama.apx.ajO()),
            U.Pick(ama.apx.ajo(), ama.apx.ajP()),
        ]);
        // `Ozel` selects item 1 and every other basis selects item 0, so the item order above must
        // stay in step with this mapping.
        ksiKutusu.SelectedIndex = ayar.DeneyKsi == DeneyKsiEsasi.Ozel ? 1 : 0;
        ComboBox zeminKutusu = SecimKutusuHazirla(new ComboBox(),
        [
            U.Pick(ama.apx.ajp(), ama.apx.ajQ()),
            U.Pick(ama.apx.agA(), ama.apx.aga()),
            U.Pick(ama.apx.agB(), ama.apx.agb()),
        ]);
        // `Kil` maps to item 1, `Kaya` to item 2, and any other class to item 0, matching the
        // order of the three items.
        zeminKutusu.SelectedIndex = ayar.DeneyZemini switch
        {
            DeneyZeminSinifi.Kil => 1,
            DeneyZeminSinifi.Kaya => 2,
            _ => 0,
        };
        // Unlike the other buttons, this one passes the row settings `ayar` rather than the layer
        // to its handler.
        SatirEkle(tablo, U.Pick(ama.apx.ajq(), ama.apx.ajR()),
            YanYana([ksiKutusu, zeminKutusu,
                ButonOlustur(U.Pick(ama.apx.ajr(), ama.apx.ajS()), () => DeneyEsasiniUygula(satir, ayar, ksiKutusu, zeminKutusu), 90)]));
        AciklamaEkle(tablo, U.Pick(ama.apx.ajs(), ama.apx.ajT()));

        pencere.Controls.Add(tablo);
        pencere.ShowDialog(this);
    }

    /// <summary>
    /// Builds a read-only reference window: a source note on top, the `Tablo43a` rows in a grid,
    /// and the `Tablo43b` and `Tablo43c` texts in a box at the bottom.
    /// </summary>
    private void Hakkinda()
    {
        using Form pencere = new()
        {
            Text = U.Pick(ama.apx.ajt(), ama.apx.ajU()),
            Size = new Size(860, 560),
            StartPosition = FormStartPosition.CenterParent,
            Font = Font,
        };

        Label not = new()
        {
            Dock = DockStyle.Top,
            Height = 44,
            Padding = new Padding(8),
            ForeColor = Color.Firebrick,
            Text = ZeminRijitlikBasvuru.Kaynak,
        };

        DataGridView tablo = new()
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
        };
        tablo.Columns.Add(ama.apx.aJh(), U.Pick(ama.apx.gY(), ama.apx.aJI()));
        tablo.Columns.Add(ama.apx.adW(), U.Pick(ama.apx.aCT(), ama.apx.aJi()));
        tablo.Columns.Add(ama.apx.aEu(), U.Pick(ama.apx.aju(), ama.apx.aju()));
        tablo.Columns.Add(ama.apx.kx(), ama.apx.LR());
        tablo.Columns.Add(ama.apx.ajV(), U.Pick(ama.apx.iF(), ama.apx.cw()));

        CultureInfo ci = CultureInfo.CurrentCulture;
        foreach (RijitlikSatiri satir in ZeminRijitlikBasvuru.Tablo43a)
        {
            // Modulus limits are divided by 1000 before display. Poisson's ratio is shown as a
            // single value when min and max differ by less than 1e-9, and as a min–max pair
            // otherwise.
            tablo.Rows.Add(
                satir.Zemin,
                satir.Durum,
                (satir.EsMinKpa / 1000.0).ToString(ama.apx.Cb(), ci) + ama.apx.ajv()
                + (satir.EsMaksKpa / 1000.0).ToString(ama.apx.Cb(), ci),
                Math.Abs(satir.NuMin - satir.NuMaks) < 1e-9
                    ? satir.NuMin.ToString(ama.apx.CC(), ci)
                    : satir.NuMin.ToString(ama.apx.CC(), ci) + ama.apx.ajv()
                        + satir.NuMaks.ToString(ama.apx.CC(), ci),
                U.Pick(satir.NotTr, satir.NotEn));
        }

        // A heading line comes first, then one line per `Tablo43b` entry built from its cell,
        // exponent and state, and finally `Tablo43cMetni`, all joined with newlines.
        TextBox cizelgeB = new()
        {
            Dock = DockStyle.Bottom, Height = 130, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical,
            Text = string.Join(Environment.NewLine,
                new[] { U.Pick(ama.apx.ajW(), ama.apx.ajw()) }
                    .Concat(ZeminRijitlikBasvuru.Tablo43b.Select(satir =>
                        $"{satir.Hucre}: Ri = k·(D/Dref)^{satir.LuPowGirinti}, k=0,22-0,34 · {satir.DurumTr}"))
                    .Append(ZeminRijitlikBasvuru.Tablo43cMetni)),
        };

        // The Fill grid is added first. WinForms docks the later-added controls first, so the
        // bottom box and top label claim their edges and the grid takes the remaining space.
        pencere.Controls.Add(tablo);
        pencere.Controls.Add(cizelgeB);
        pencere.Controls.Add(not);
        pencere.ShowDialog(this);
    }

    /// <summary>
    /// Returns false when the dialog is cancelled or the chosen pattern fails `RDenetle`. Returns
    /// true with `r` null when the check box is cleared or item 3 is chosen, and true with the
    /// pattern otherwise. `r` is set to null up front so every path leaves it assigned.
    /// </summary>
    private bool RDeseniniSor(out FhwaRDeseni? r)
    {
        r = null;
        using Form pencere = new()
        {
            Text = U.Pick(ama.apx.ajX(), ama.apx.ajx()),
            Size = new Size(640, 260),
            StartPosition = FormStartPosition.CenterParent,
            Font = Font,
            FormBorderStyle = FormBorderStyle.FixedDialog,
            MaximizeBox = false,
            MinimizeBox = false,
        };

        TableLayoutPanel tablo = TabloOlustur();
        tablo.Dock = DockStyle.Fill;

        CheckBox onayKutusu = new()
        {
            Text = U.Pick(ama.apx.ajY(), ama.apx.ajy()),
            AutoSize = true,
            Checked = girdi!.RDeseni is not null,
        };
        tablo.Controls.Add(onayKutusu);
        tablo.SetColumnSpan(onayKutusu, 2);

        ComboBox zemin = SecimKutusuHazirla(new ComboBox(),
        [
            U.Pick(ama.apx.ajZ(), ama.apx.ajz()),
            U.Pick(ama.apx.aKA(), ama.apx.aKa()),
            U.Pick(ama.apx.aKB(), ama.apx.aKb()),
            U.Pick(ama.apx.aKC(), ama.apx.aKc()),
        ]);
        NumericUpDown rKutusu = Sayi(0.30m, 0.15m, 0.45m, 2);
        rKutusu.Increment = 0.01m;

        // Item indices are cast to and from `RDeseniZemini`, so enum values 0–3 must equal the
        // item positions. Without a saved pattern, item 3 is preselected only when layers exist
        // and all are of type `Zemin`; otherwise item 1 is.
        bool tabakaVar = girdi.Tabakalar.Count > 0 && Tabakalar().All(t => t.Tur == SihirbazTabakaTuru.Zemin);
        zemin.SelectedIndex = girdi.RDeseni is { } kayitli ? (int)kayitli.Zemin : tabakaVar ? 3 : 1;
        // The finiteness test matters because casting NaN to decimal throws. The saved R is
        // clamped into the box's Minimum..Maximum range, so an out-of-range value shows as the
        // nearest limit.
        if (girdi.RDeseni is { R: { } kayitliR } && double.IsFinite(kayitliR))
        {
            rKutusu.Value = Math.Clamp((decimal)kayitliR, rKutusu.Minimum, rKutusu.Maximum);
        }

        Label uyari = new()
        {
            AutoSize = true,
            MaximumSize = new Size(600, 0),
            ForeColor = Color.DimGray,
            Padding = new Padding(0, 4, 0, 4),
            Text = U.Pick(ama.apx.aKD(), ama.apx.aKd()),
        };
        Label not = new()
        {
            AutoSize = true,
            MaximumSize = new Size(600, 0),
            Padding = new Padding(0, 4, 0, 4),
        };
        // Refreshes the note. Item 3 gets a fixed grey message. Otherwise a trial pattern is
        // validated: errors show `OrtakDil.Metin` of the error in red, while valid patterns show
        // `DurumMetni` plus a suffix. The text is red when the pattern is not `Etkin` or item 2 is
        // chosen, and grey otherwise.
        void guncelle()
        {
            if (zemin.SelectedIndex == 3)
            {
                not.ForeColor = Color.DimGray;
                not.Text = U.Pick(ama.apx.aKD(), ama.apx.aKd());
                return;
            }

            FhwaRDeseni deneme = new() { Zemin = (RDeseniZemini)zemin.SelectedIndex, R = (double)rKutusu.Value };
            string? hata = ZeminCivisiYerlesim.RDenetle(deneme);
            not.ForeColor = hata is null && deneme.Etkin
                ? zemin.SelectedIndex == 2 ? Color.Firebrick : Color.DimGray
                : Color.Firebrick;
            not.Text = hata is null
                ? deneme.DurumMetni + (zemin.SelectedIndex == 2
                    ? U.Pick(ama.apx.aKF(), ama.apx.aKf())
                    : U.Pick(ama.apx.aKG(), ama.apx.aKg()))
                : QuadeLin.Ortak.OrtakDil.Metin(hata);
        }

        zemin.SelectedIndexChanged += (_, _) => guncelle();
        // This initial call fills the note before the window is first shown.
        guncelle();

        tablo.Controls.Add(uyari);
        tablo.SetColumnSpan(uyari, 2);
        SatirEkle(tablo, U.Pick(ama.apx.aKE(), ama.apx.aKe()), zemin);
        SatirEkle(tablo, U.Pick(ama.apx.aKF(), ama.apx.aKf()), rKutusu);
        tablo.Controls.Add(not);
        tablo.SetColumnSpan(not, 2);
        Button tamam = new()
        {
            Text = U.Pick(ama.apx.aKG(), ama.apx.aKg()),
            DialogResult = DialogResult.OK,
            AutoSize = true,
        };
        Button iptal = new()
        {
            Text = U.Pick(ama.apx.P(), ama.apx.p()),
            DialogResult = DialogResult.Cancel,
            AutoSize = true,
        };
        SatirEkle(tablo, ama.apx.aA(), YanYana([tamam, iptal]));
        pencere.AcceptButton = tamam;
        pencere.CancelButton = iptal;
        pencere.Controls.Add(tablo);
        // Replaces the size given in the initialiser now that all rows are in place.
        pencere.Size = new Size(660, 380);
        if (pencere.ShowDialog(this) != DialogResult.OK)
        {
            return false;
        }

        // The R value is ignored here, and `r` stays null.
        if (!onayKutusu.Checked || zemin.SelectedIndex == 3)
        {
            return true;
        }

        // The trial object from the preview is not kept, so the choice is validated again. An
        // invalid pattern produces a warning and a false result and never reaches `r`.
        FhwaRDeseni tercih = new() { Zemin = (RDeseniZemini)zemin.SelectedIndex, R = (double)rKutusu.Value };
        string? yerlesimHatasi = ZeminCivisiYerlesim.RDenetle(tercih);
        if (yerlesimHatasi is not null)
        {
            Mesaj.Goster(OrtakDil.Metin(yerlesimHatasi), pencere.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        r = tercih;
        return true;
    }

    /// <summary>
    /// When the `cfz` grid has rows passing `SuzgecVeDonusumler.Ornek.D`, results are written in
    /// order into their `EBoy` cells up to the shorter count; with 3 rows and 5 results, only the
    /// first 3 are used. Without such rows, the average goes to `cfr` and every result is joined
    /// into the `cfs` text.
    /// </summary>
    private void SptHesabi(IReadOnlyList<double> sonuc, double ortalama)
    {
        CultureInfo ci = CultureInfo.CurrentCulture;
        List<DataGridViewRow> sptSatirlari = cfz.Rows.Cast<DataGridViewRow>()
            .Where(SuzgecVeDonusumler.Ornek.D)
            .OrderBy(SuzgecVeDonusumler.Ornek.d)
            .ToList();
        if (sptSatirlari.Count > 0)
        {
            for (int i = 0; i < sptSatirlari.Count && i < sonuc.Count; i++)
            {
                sptSatirlari[i].Cells["EBoy"].Value
                    = sonuc[i].ToString(ama.apx.Cb(), ci);
            }
        }
        else
        {
            if (double.IsFinite(ortalama))
            {
                // A NaN average is skipped because the decimal cast would throw. Otherwise the
                // value is clamped into the control's range.
                cfr.Value = Math.Clamp((decimal)ortalama, cfr.Minimum, cfr.Maximum);
            }

            cfs.Text = string.Join(
                ama.apx.Nx(), sonuc.Select(x => x.ToString(ama.apx.Cb(), ci)));
        }
    }

    /// <summary>
    /// Does nothing unless all three result fields are set. Once a path is chosen, the report is
    /// written with a name made from the chosen file name with a new extension. The regulation
    /// comes from `AyarKaynagi`'s result when that delegate and its result are non-null, and falls
    /// back to the form's own `TasarimYonetmeligi` otherwise.
    /// </summary>
    private void RaporuKaydet()
    {
        if (sonuc is null || kosumSonucu is null || tasarimCiktisi is null)
        {
            return;
        }

        using SaveFileDialog file = new()
        {
            Filter = global::A.DosyaDiyalogu.Suzgec(ama.apx.aKI()),
            FileName = (string.IsNullOrWhiteSpace(girdi!.Ad) ? ama.apx.aKi() : girdi.Ad) + ama.apx.G(),
            RestoreDirectory = true,
        };

        if (file.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }

        // Declared before the `try` so the `finally` can see it. If rendering throws, it stays
        // null and nothing is deleted.
        string? kesitPngYolu = null;
        try
        {
            kesitPngYolu = KesitPngYolu();
            ZeminCivisiRaporu.Yaz(
                global::A.DosyaDiyalogu.SecilenYol(file), girdi, sonuc, kosumSonucu, tasarimCiktisi, kesitPngYolu,
                Path.ChangeExtension(Path.GetFileName(file.FileName), ama.apx.rY()),
                AyarKaynagi?.Invoke()?.TasarimYonetmeligi ?? TasarimYonetmeligi, paftaKimligi);
            string raporDosyasi = global::A.DosyaDiyalogu.GosterilecekYol(this, file);
            Mesaj.Goster(U.Pick(ama.apx.eS(), ama.apx.es()) + raporDosyasi, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (Exception ex)
        {
            // Any failure, whether rendering, writing or resolving the path, is reported with its
            // message instead of propagating.
            Mesaj.Goster(U.Pick(ama.apx.eU(), ama.apx.eu()) + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally
        {
            GecicDosyayiSil(kesitPngYolu);
        }
    }

    /// <summary>
    /// Draws the current `sonuc` and `kosumSonucu` section onto an 1800×1150 bitmap, saves it as
    /// PNG to a temporary path and returns that path. The caller is responsible for deleting the
    /// file.
    /// </summary>
    private string KesitPngYolu()
    {
        string dosya = OrtakKullaniciKoku.GeciciDosya(ama.apx.aKH(), ama.apx.aKh());
        using Bitmap bitmap = new(1800, 1150);
        // The Graphics object is disposed before `Save`, so all drawing is finished when the
        // bitmap is written.
        using (Graphics grafik = Graphics.FromImage(bitmap))
        {
            DuvarKesitiniCiz(grafik, bitmap.Size, sonuc, kosumSonucu, OnizlemeVurgusu.A);
        }

        bitmap.Save(dosya, ImageFormat.Png);
        return dosya;
    }

    private static void GecicDosyayiSil(string? path)
    {
        // A null path means no image was created, so there is nothing to delete.
        if (path is null)
        {
            return;
        }

        try
        {
            File.Delete(path);
        }
        catch
        {
            // Geçici dosya temizlemesi raporu başarısız kılmaz.
        }
    }
}
