/*
 * Builds and runs the wizard page for uniaxial compression tests: one grid lists the tests, a
 * second grid edits the load, time and deformation readings of the selected test, and a text box
 * shows the evaluation. Each test row carries its CekmeDeneyiKaydi record in its Tag.
 * cekmeDeneyiKaydi points at the record whose readings the second grid shows, so that grid must be
 * written back before the pointer changes or the grid is reloaded. DeneyleriYukle fills the grids
 * from records, and DeneyleriKaydet copies them back into girdi.CekmeDeneyleri. Degerlendir
 * evaluates the saved tests and caches the result in deneyDegerlendirmesi, which TabakayaAktar
 * then writes onto the layer row chosen in chq.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Renvefen.Core;
using Renvefen.Core.Uygulama;
using Diller = QuadeLin.Ortak.OrtakDil;

namespace Renvefen.Ui;

public sealed partial class ZeminCivisiSihirbaziForm : Form
{
    /// <summary>
    /// Lays out the test page: the settings table docks at the top, and the rest is split between
    /// the tests grid, the readings grid, and the result text with its buttons.
    /// </summary>
    private Control DeneyPaneliOlustur()
    {
        TableLayoutPanel ustTablo = TabloOlustur();
        ustTablo.Dock = DockStyle.Top;
        ustTablo.AutoSize = true;
        ustTablo.AutoSizeMode = AutoSizeMode.GrowAndShrink;

        chk.Text = U.Pick("Законные одноплоскостные испытания на одноосное сжатие (ГОСТ 12248.9-2010)", "GOST 12248.9-2010 yalın tek düzlemli eksenel basma deneyleri");
        chk.AutoSize = true;
        chk.CheckedChanged += ChkDegisti;
        chl.Enabled = false;
        SatirEkle(ustTablo, U.Pick("Краткосрочное/долгосрочное испытание", "Kısa/uzun süreli deney"), YanYana(new Control[] { chk, chl }));
        SatirEkle(ustTablo, U.Pick("Область проекта", "Proje bölgesi"), SecimKutusuHazirla(chm, new[] { U.Pick("Вспучивающийся грунт", "Şişen / kabaran zemin"), U.Pick("Оттаявший грунт", "Çözülmüş zemin"), U.Pick("Скальный грунт", "Kaya zemini") }));
        AciklamaEkle(ustTablo, U.Pick("Таблица испытаний на одноосное сжатие", "Eksenel basma deney tablosu"));

        TabloyuHazirla(chn);
        chn.Dock = DockStyle.Fill;
        chn.MultiSelect = false;
        chn.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        chn.Columns.Add("Ad", U.Pick("Название испытания", "Deney adı"));
        // These item texts must match the ones DeneyleriKaydet maps to CiviDeneyTuru and
        // DeneyleriYukle writes back; any other text would be stored as a circular plate.
        DataGridViewComboBoxColumn tur = new() { Name = "Tur", HeaderText = U.Pick("Тип", "Tür") };
        tur.Items.AddRange(new object[] { "Daire/plaka", "Silindir", "Kripli" });
        chn.Columns.Add(tur);
        chn.Columns.Add("DomMm", U.Pick("Plaka/Çap mm", "Plaka/Çap mm"));
        chn.Columns.Add("KokM", "Taban L m");
        chn.Columns.Add("SerbestM", "Serbest H m");
        chn.Columns.Add("AlanMm2", "Yuvarlak alan cm², mm²");
        // Each change of the selected test row saves the readings grid and swaps it through
        // SeciliDeneyiGoster.
        chn.SelectionChanged += (_, _) => SeciliDeneyiGoster();

        TabloyuHazirla(cho);
        cho.Dock = DockStyle.Fill;
        cho.Columns.Add("Y", U.Pick("Нагрузка", "Yük"));
        cho.Columns.Add("Z", U.Pick("Время", "Zaman"));
        cho.Columns.Add("D", U.Pick("Деформация", "Deformasyon"));

        chp.Dock = DockStyle.Fill;
        chp.Multiline = true;
        chp.ReadOnly = true;
        chp.ScrollBars = ScrollBars.Both;
        chp.WordWrap = false;
        chp.Font = new Font("Consolas", 9F);

        FlowLayoutPanel ust = new() { Dock = DockStyle.Top, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = true };
        ust.Controls.Add(ButonOlustur(U.Pick("Вырезать грунтовый образец в лабораторной", "Laboratuvarda numune ayır"), Degerlendir, 110));
        ust.Controls.Add(new Label { Text = U.Pick("→", "→"), AutoSize = true, Padding = new Padding(10, 8, 0, 0) });
        chq.DropDownStyle = ComboBoxStyle.DropDownList;
        chq.Width = 220;
        ust.Controls.Add(chq);
        ust.Controls.Add(ButonOlustur(U.Pick("Нанесение предела прочности на сжатие в обороты", "Basma dayanımını katmana uygula"), TabakayaAktar, 220));

        SplitContainer ara = new() { Dock = DockStyle.Fill, Orientation = Orientation.Vertical };
        // Each Fill control is added before its Top label because WinForms docks controls in
        // reverse order of addition, so the label takes its strip first and the grid fills the
        // rest.
        ara.Panel1.Controls.Add(chn);
        ara.Panel1.Controls.Add(new Label { Dock = DockStyle.Top, Height = 20, Text = U.Pick("Одноосное сжатие", "Eksenel basma") });
        ara.Panel2.Controls.Add(cho);
        ara.Panel2.Controls.Add(new Label { Dock = DockStyle.Top, Height = 20, Text = U.Pick("Цикл нагрузки есть заголовок до перемещения", "Yük-zaman-deplasman okumaları") });

        SplitContainer orta = new() { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
        orta.Panel1.Controls.Add(ara);
        orta.Panel2.Controls.Add(chp);
        orta.Panel2.Controls.Add(ust);

        Panel panel = new() { Dock = DockStyle.Fill };
        panel.Controls.Add(orta);
        panel.Controls.Add(ustTablo);
        return panel;
    }

    /// <summary>
    /// Rebuilds the readings list of the currently shown test from the grid, and does nothing when
    /// no test is shown.
    /// </summary>
    private void OkumalariKaydet()
    {
        if (cekmeDeneyiKaydi == null)
        {
            return;
        }
        // The list is cleared and refilled, so readings deleted from the grid also disappear from
        // the record.
        cekmeDeneyiKaydi.Okumalar.Clear();
        foreach (DataGridViewRow row in cho.Rows)
        {
            if (row.IsNewRow)
            {
                continue;
            }
            double y = SayiOku(row.Cells["Y"].Value, double.NaN);
            double z = SayiOku(row.Cells["Z"].Value, double.NaN);
            double d = SayiOku(row.Cells["D"].Value, double.NaN);
            // A row with any empty or unparsable cell is dropped entirely rather than stored with
            // missing values; for example, load 12 and time 5 with a blank deformation is not
            // kept.
            if (!double.IsNaN(y) && !double.IsNaN(z) && !double.IsNaN(d))
            {
                cekmeDeneyiKaydi.Okumalar.Add(new DeneyOkumasi { YukKn = y, ZamanDk = z, DeplasmanMm = d });
            }
        }
    }

    private void SeciliDeneyiGoster()
    {
        // Saves the grid into the previously shown test before cekmeDeneyiKaydi is switched to the newly
        // selected one.
        OkumalariKaydet();
        DataGridViewRow secili = chn.CurrentRow;
        if (secili == null || secili.IsNewRow)
        {
            cekmeDeneyiKaydi = null;
            cho.Rows.Clear();
            return;
        }
        // A row that has never been shown gets a fresh record in its Tag, so its readings stay
        // with that row from now on.
        CekmeDeneyiKaydi kayit = secili.Tag as CekmeDeneyiKaydi ?? new CekmeDeneyiKaydi();
        secili.Tag = kayit;
        cekmeDeneyiKaydi = kayit;
        CultureInfo ci = CultureInfo.CurrentCulture;
        cho.Rows.Clear();
        foreach (DeneyOkumasi o in kayit.Okumalar)
        {
            // "0.###" keeps up to three decimals, so 12.34567 shows as 12.346, written with the
            // current culture's decimal separator.
            cho.Rows.Add(o.YukKn.ToString("0.###", ci), o.ZamanDk.ToString("0.###", ci), o.DeplasmanMm.ToString("0.###", ci));
        }
    }

    /// <summary>
    /// Rebuilds girdi.CekmeDeneyleri from the tests grid after first saving the visible readings.
    /// It reuses each row's Tag record, so readings entered earlier are kept.
    /// </summary>
    private void DeneyleriKaydet()
    {
        OkumalariKaydet();
        girdi.CekmeDeneyleri.Clear();
        foreach (DataGridViewRow row in chn.Rows)
        {
            if (row.IsNewRow)
            {
                continue;
            }
            CekmeDeneyiKaydi k = row.Tag as CekmeDeneyiKaydi ?? new CekmeDeneyiKaydi();
            row.Tag = k;
            k.Ad = row.Cells["Ad"].Value?.ToString() ?? "";
            // Any type text other than "Silindir" or "Kripli", including an empty cell, is stored
            // as a circular plate.
            k.Tur = (row.Cells["Tur"].Value?.ToString() ?? "Daire/plaka") switch { "Silindir" => CiviDeneyTuru.Silindir, "Kripli" => CiviDeneyTuru.Kd, _ => CiviDeneyTuru.DaireselPlaka };
            // The grid holds the diameter in millimetres and the record holds it in metres: 32
            // becomes 0.032. Empty cells read as 0.
            k.DelgiCapiM = SayiOku(row.Cells["DomMm"].Value, 0) / 1000.0;
            k.KokBoyuM = SayiOku(row.Cells["KokM"].Value, 0);
            k.SerbestBoyM = SayiOku(row.Cells["SerbestM"].Value, 0);
            k.DonatiAlaniMm2 = SayiOku(row.Cells["AlanMm2"].Value, 0);
            // Rows with no name, no readings and no positive bond length are left out, so blank
            // rows are not saved as tests.
            if (k.Ad.Length > 0 || k.Okumalar.Count > 0 || !(k.KokBoyuM <= 0))
            {
                girdi.CekmeDeneyleri.Add(k);
            }
        }
    }

    /// <summary>
    /// Replaces both grids with the given tests; the readings grid stays empty until a row is
    /// selected.
    /// </summary>
    private void DeneyleriYukle(IEnumerable<CekmeDeneyiKaydi> deneyler)
    {
        CultureInfo ci = CultureInfo.CurrentCulture;
        // cekmeDeneyiKaydi is cleared first so that no later save writes the emptied readings grid into the
        // previously shown test.
        cekmeDeneyiKaydi = null;
        chn.Rows.Clear();
        cho.Rows.Clear();
        foreach (CekmeDeneyiKaydi k in deneyler)
        {
            // Values are written back in grid units, so a DelgiCapiM of 0.032 shows as "32" under
            // "0.#", matching the millimetre column that DeneyleriKaydet divides by 1000.
            int index = chn.Rows.Add(k.Ad, k.Tur == CiviDeneyTuru.Silindir ? "Silindir" : k.Tur == CiviDeneyTuru.Kd ? "Kripli" : "Daire/plaka", (k.DelgiCapiM * 1000.0).ToString("0.#", ci), k.KokBoyuM.ToString("0.###", ci), k.SerbestBoyM.ToString("0.###", ci), k.DonatiAlaniMm2.ToString("0.#", ci));
            // The Tag keeps the record itself, so its readings come along when the row is
            // selected.
            chn.Rows[index].Tag = k;
        }
    }

    /// <summary>
    /// Calls veriToplaUi, then evaluates the stored tests with the test settings held in girdi and
    /// prints the result lines. When there are no tests, the cached evaluation is cleared.
    /// </summary>
    private void Degerlendir()
    {
        veriToplaUi();
        if (girdi.CekmeDeneyleri.Count == 0)
        {
            chp.Text = U.Pick("Сначала нужно ввести хотя бы одно испытание на одноосное сжатие.", "Önce en az bir eksenel basma deneyi gerekir.");
            deneyDegerlendirmesi = null;
            return;
        }

        deneyDegerlendirmesi = ZeminCivisiDeneyDegerlendirme.Takim(girdi.CekmeDeneyleri, girdi.DeneyKsi, girdi.DeneyDegerlendirmeZemini, girdi.DeneyGammaD);
        // Each result line passes through Diller.Metin before the lines are joined, one per line.
        chp.Text = string.Join(Environment.NewLine, ZeminCivisiDeneyDegerlendirme.Metin(deneyDegerlendirmesi).Select(Diller.Metin));
        // The target list is refreshed here so its entries follow the current layer rows.
        HedefleriDoldur();
    }

    /// <summary>
    /// Lists each layer row of cfj as "n. name", numbered from 1 and skipping the new-row
    /// placeholder. The earlier selection is kept if it is still in range; otherwise the first
    /// entry is chosen. For example, with index 2 selected and only two layers now, index 0 is
    /// chosen.
    /// </summary>
    private void HedefleriDoldur()
    {
        int selected = chq.SelectedIndex;
        chq.Items.Clear();
        foreach (DataGridViewRow row in cfj.Rows)
        {
            if (!row.IsNewRow)
            {
                chq.Items.Add((row.Index + 1).ToString(CultureInfo.InvariantCulture) + ". " + (row.Cells["TAd"].Value?.ToString() ?? ""));
            }
        }
        if (chq.Items.Count > 0)
        {
            chq.SelectedIndex = selected >= 0 && selected < chq.Items.Count ? selected : 0;
        }
    }

    /// <summary>
    /// Applies the cached evaluation to the chosen layer. It evaluates first only when there is no
    /// cached result, so a result from an earlier run is reused as it stands.
    /// </summary>
    private void TabakayaAktar()
    {
        if (deneyDegerlendirmesi == null)
        {
            Degerlendir();
        }
        // The chq index equals the cfj row index because HedefleriDoldur adds entries in row order
        // and skips only the new-row placeholder.
        int index = chq.SelectedIndex;
        // deneyDegerlendirmesi is checked again because the evaluation above leaves it null when there are no
        // tests.
        if (deneyDegerlendirmesi == null || index < 0 || index >= cfj.Rows.Count || cfj.Rows[index].IsNewRow)
        {
            QuadeLin.Ortak.Mesaj.Uyari(U.Pick("Выберите целевую работу или пласт.", "Hedef çalışma veya tabaka seçin."), Text);
            return;
        }
        SihirbazTabakasi hedef = TabakaAl(cfj.Rows[index]);
        if (!ZeminCivisiDeneyDegerlendirme.TabakayaAktar(hedef, deneyDegerlendirmesi))
        {
            QuadeLin.Ortak.Mesaj.Uyari(U.Pick("Перенести на зону можно только в справочнике «Горный массив».", "Yalnız Kaya kütlesi referanslarında alana aktarım yapılabilir."), Text);
            return;
        }
        // The new tau value and source note are also written to the grid cells, so the table shows
        // what changed in the layer record.
        DataGridViewRow row = cfj.Rows[index];
        row.Cells["TBu"].Value = hedef.TauBuKpa.ToString("0.#", CultureInfo.CurrentCulture);
        row.Cells["TKaynakNotu"].Value = hedef.KaynakNotu;
        // This thawed-soil warning comes after the values have already been applied; it informs
        // the user but does not undo the transfer.
        if (hedef.DeneyZemini == DeneyZeminSinifi.Cozulmus)
        {
            QuadeLin.Ortak.Mesaj.Uyari(U.Pick("Относиться к предельной прочности только к одноосному сжатию. Для оттаявших зон требуется многоосный разгрузочный путь.", "Basma dayanımı tek başına tabakaya bağlanmaz; çözülmüş zemin için çok eksenli boşaltma yolu gerekir."), Text);
        }
    }

    /// <summary>
    /// Returns the layer record held in the row's Tag, attaching a new one first if none is there,
    /// so repeated calls give the same object.
    /// </summary>
    private static SihirbazTabakasi TabakaAl(DataGridViewRow row)
    {
        SihirbazTabakasi h = row.Tag as SihirbazTabakasi ?? new SihirbazTabakasi();
        row.Tag = h;
        return h;
    }
}
