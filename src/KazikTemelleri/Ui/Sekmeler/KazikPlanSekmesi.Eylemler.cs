/*
 * Carries out the pile plan tab's commands on the shared durum object, which holds the project's
 * pile list, the set of selected pile numbers and the snapshot call. Clearing, renumbering,
 * aligning and copying each call durum.AnlikGoruntuAl before they change the pile list. Clearing,
 * renumbering and copying then update a status label, repaint the canvases they touch and raise
 * ProjeDegisti last. OzetiGuncelle rebuilds the edge table and the section summary line, and
 * several commands call it after they change piles. The layout suggestion builds its dialog in
 * code and hands its inputs to a FarkliDepoOgesiYerlesimAyari object, whose handlers respond to
 * the buttons and value changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using QuadeLin.Ortak;
using KazikTemelleri.Cizim;
using KazikTemelleri.Domain;
using KazikTemelleri.Plan;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Ui.Sekmeler;

// The plan commands that the tab's buttons reach, written over the 009 plan calls.
public sealed partial class KazikPlanSekmesi
{
    /// <summary>
    /// Support choices in list order: the list index i stands for the support value i + 1 (see
    /// Dayanak and DayanakIndeksi). The entries are the members' own names.
    /// </summary>
    private static readonly string[] bzd =
    {
        nameof(KazikDayanagi.SolAlt), nameof(KazikDayanagi.SolUst), nameof(KazikDayanagi.SagAlt),
        nameof(KazikDayanagi.SagUst), nameof(KazikDayanagi.Merkez),
    };

    /// <summary>Pile count, pile size and area under the section view, and the edge table.</summary>
    private void OzetiGuncelle()
    {
        KazikProjeModeli m = durum.Proje;
        KenarlariYukle();
        // The area shows as 0.0 when m.Alan.Var is false. Otherwise AlanM2 is used. The pile
        // diameter is stored in metres and shown in cm, so CapM = 0.8 prints as Ø80 cm.
        kesitEtiketi.Text = OrtakDil.K("{0} kazık · Ø{1:0} cm · L = {2:0.0} m · alan {3:0.0} m²",
            m.Kaziklar.Count, m.Kazik.CapM * 100.0, m.Kazik.BoyM, m.Alan.Var ? m.Alan.AlanM2 : 0.0);
    }

    private void KesitiGuncelle()
    {
        // The canvas gets the current durum before the summary is rebuilt and the repaint is
        // queued, so it draws the latest state.
        kesitTuvali.Durum = durum;
        OzetiGuncelle();
        kesitTuvali.Invalidate();
    }

    /// <summary>Removes every pile; one undo step brings them back.</summary>
    private void KaziklariTemizle()
    {
        int adet = durum.Proje.Kaziklar.Count;
        // The empty check comes before AnlikGoruntuAl, so clearing an empty list takes no
        // snapshot.
        if (adet == 0)
        {
            planDurumEtiketi.Text = OrtakDil.K("Silinecek kazık yok.");
            return;
        }

        durum.AnlikGoruntuAl();
        durum.Proje.Kaziklar.Clear();
        // The selection holds pile numbers, so it is emptied along with the piles it would point
        // at.
        durum.SeciliKaziklar.Clear();
        planDurumEtiketi.Text = OrtakDil.K("{0} kazık silindi.", adet);
        OzetiGuncelle();
        planTuvali.Invalidate();
        kesitTuvali.Invalidate();
        // The event is raised only after the labels and canvases reflect the cleared list.
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Numbers the piles again from the top left, row by row.</summary>
    private void KaziklariNumarala()
    {
        if (durum.Proje.Kaziklar.Count == 0)
        {
            return;
        }

        durum.AnlikGoruntuAl();
        KazikYerlesim.SolUsttenNumarala(durum.Proje.Kaziklar);
        // Renumbering changes each pile's No, and the selection stores numbers, so the old
        // selection would point at different piles.
        durum.SeciliKaziklar.Clear();
        planDurumEtiketi.Text = OrtakDil.K("{0} kazık numaralandı.", durum.Proje.Kaziklar.Count);
        planTuvali.Invalidate();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Puts the selected piles on one line through their mean Y.</summary>
    private void KaziklariHizala()
    {
        durum.AnlikGoruntuAl();
        // The snapshot is taken before the call whatever the selection holds. The result object
        // then goes to DuzenSonucunuGoster to be shown.
        DuzenSonucunuGoster(KazikDuzenle.Hizala(durum.Proje, durum.SeciliKaziklar, HizaKenari.MerkezY));
    }

    /// <summary>
    /// Copies the selected piles one X spacing to the right; the copies become the selection.
    /// </summary>
    private void KaziklariKopyala()
    {
        // Piles are picked by whether their No is in the selection set, and they keep the order of
        // the project list.
        List<KazikYeri> secili = durum.Proje.Kaziklar.Where(k => durum.SeciliKaziklar.Contains(k.No)).ToList();
        if (secili.Count == 0)
        {
            aktarNotEtiketi.Text = OrtakDil.K("Kopyalanacak kazık seçin.");
            return;
        }

        // The X spacing is read from kesitNum1 as a decimal and cast. With 1.50 there, a pile at X
        // = 3.0 gets a copy at X = 4.5, and Y is unchanged.
        double dx = (double)kesitNum1.Value;
        durum.AnlikGoruntuAl();
        var kopyalar = new List<KazikYeri>();
        foreach (KazikYeri kazik in secili)
        {
            KazikYeri kopya = kazik.Kopyala();
            kopya.X += dx;
            // Every copy is marked ElleTasindi, whatever the original held.
            kopya.ElleTasindi = true;
            kopyalar.Add(kopya);
        }

        // Copies go to the end of the list, so the originals keep their positions before
        // renumbering.
        durum.Proje.Kaziklar.AddRange(kopyalar);
        // Renumbering runs after the copies are in, so the selection is read back from the copies.
        durum.Proje.NumaralariTazele();
        // The originals leave the selection and only the copies' new numbers are added, so a
        // following copy shifts the copies again.
        durum.SeciliKaziklar.Clear();
        foreach (KazikYeri kopya in kopyalar)
        {
            durum.SeciliKaziklar.Add(kopya.No);
        }

        aktarNotEtiketi.Text = OrtakDil.K("{0} kazık {1:0.00} m sağa kopyalandı.", kopyalar.Count, dx);
        OzetiGuncelle();
        planTuvali.Invalidate();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Checks the clear spacing between the piles against the rule's minimum.</summary>
    private void KaziklariDogrula()
    {
        KazikProjeModeli m = durum.Proje;
        List<string> sorunlar = KazikYerlesim.CakismalariBul(m.Kaziklar, m.Kural.EnAzNetAciklikM);
        // Without an area no pile counts as outside. With an area, each pile whose Nokta fails
        // Iceride counts once.
        int alanDisi = m.Alan.Var ? m.Kaziklar.Count(k => !m.Alan.Iceride(k.Nokta)) : 0;
        var satirlar = new List<string>();
        // Example: 10 piles, 2 outside the area and one spacing message give two lines, the
        // outside count first and then that message.
        if (sorunlar.Count == 0 && alanDisi == 0)
        {
            satirlar.Add(OrtakDil.K("{0} kazık denetlendi: çakışma yok.", m.Kaziklar.Count));
        }
        else
        {
            if (alanDisi > 0)
            {
                satirlar.Add(OrtakDil.K("{0} kazık alan dışında.", alanDisi));
            }

            satirlar.AddRange(sorunlar);
        }

        // Each result is joined onto its own line of the status label.
        planDurumEtiketi.Text = string.Join(Environment.NewLine, satirlar);
    }

    /// <summary>Writes the pile plan drawing as a DXF file.</summary>
    private void DisaAktar()
    {
        // The dialog is disposed when the method returns, on every path.
        using var dosya = new SaveFileDialog
        {
            Title = OrtakDil.Metin("Kazık planını kaydet"),
            Filter = OrtakDil.Metin("DXF çizimi|*.dxf"),
            FileName = "kazik_plani.dxf",
        };
        if (dosya.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }

        // The label changes only when PlaniYaz returns true. A cancelled dialog writes nothing.
        if (PlaniYaz(dosya.FileName))
        {
            planDurumEtiketi.Text = OrtakDil.K("Kazık planı yazıldı: {0}", dosya.FileName);
        }
    }

    /// <summary>
    /// The text from KazikPafta.Plan, built from the project and durum.KullanilabilirAlan, is
    /// written as UTF-8. DosyaUyarisi.Dene runs the write, and its bool is the result.
    /// </summary>
    private bool PlaniYaz(string yol) =>
        DosyaUyarisi.Dene(this, yol,
            () => File.WriteAllText(yol, KazikPafta.Plan(durum.Proje, durum.KullanilabilirAlan), Encoding.UTF8),
            "Kazık planı");

    /// <summary>Fills the ring counts and spacings from what each row already holds.</summary>
    private void OtomatikDoldur()
    {
        // The spacing column is found by its name "cAralik". Each row is then passed to
        // CemberEldenDegisti as though its spacing cell had been edited.
        int aralikSutunu = sonucGridi.Columns["cAralik"].Index;
        for (int i = 0; i < sonucGridi.Rows.Count; i++)
        {
            CemberEldenDegisti(i, aralikSutunu);
        }
    }

    private void KenarlariUygulaClick(object? sender, EventArgs e) => KenarlariUygula();

    private void InkluzyonlariUretClick(object? sender, EventArgs e) => InkluzyonlariUret();

    private void InkluzyonlariTemizleClick(object? sender, EventArgs e) => InkluzyonlariTemizle();

    private void VarsayilanaDondurClick(object? sender, EventArgs e) => SeciliKaziklariVarsayilanaDondur();

    private void SeciliKazikHareketEttirClick(object? sender, EventArgs e) => SeciliKazikHareketEttir();

    private void SeciliKazigiKonumlaClick(object? sender, EventArgs e) => SeciliKazigiKonumla();

    /// <summary>Opens the layout suggestion dialog for the current area and rule.</summary>
    private void YerlesimOnerisiClick(object? sender, EventArgs e)
    {
        // The dialog needs an existing area, so without one only the status label changes.
        if (!durum.Proje.Alan.Var)
        {
            planDurumEtiketi.Text = OrtakDil.K("Önce temel alanını kurun.");
            return;
        }

        using var pencere = new Form
        {
            Text = OrtakDil.Metin("Yerleşim önerisi"),
            StartPosition = FormStartPosition.CenterParent,
            ClientSize = new System.Drawing.Size(620, 460),
        };
        // Unset minimums are NumericUpDown's default of 0. Demand runs to 10,000,000 kN and
        // capacity to 100,000 kN, both whole numbers. Spacing goes up to 30 m in 0.1 steps, and
        // the peak factor stays in 1–3 in 0.05 steps.
        var ayar = new FarkliDepoOgesiYerlesimAyari
        {
            proje = durum.Proje,
            kural = durum.Proje.Kural,
            sekme = this,
            pencere = pencere,
            deger1 = new NumericUpDown { Maximum = 10000000, DecimalPlaces = 0, Width = 120 },
            deger2 = new NumericUpDown { Maximum = 100000, DecimalPlaces = 0, Width = 120 },
            deger3 = new NumericUpDown { Maximum = 30, DecimalPlaces = 2, Increment = 0.1m, Width = 120 },
            deger4 = new NumericUpDown { Minimum = 1, Maximum = 3, DecimalPlaces = 2, Increment = 0.05m, Width = 120 },
            secenekListesi = new ListBox { Width = 590, Height = 170 },
            notKutusu = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Width = 590, Height = 110 },
        };
        // The default peak factor must lie in deger4's 1–3 range, or NumericUpDown throws when
        // Value is set.
        ayar.deger4.Value = (decimal)KazikYerlesimSihirbazi.VarsayilanTepeCarpani;

        var akis = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, Padding = new Padding(8) };
        akis.Controls.Add(OneriSatiri("Toplam talep (kN)", ayar.deger1));
        akis.Controls.Add(OneriSatiri("Tek kazık kapasitesi (kN)", ayar.deger2));
        akis.Controls.Add(OneriSatiri("En büyük aralık (m)", ayar.deger3));
        akis.Controls.Add(OneriSatiri("Tepe çarpanı", ayar.deger4));
        akis.Controls.Add(ayar.secenekListesi);
        akis.Controls.Add(ayar.notKutusu);
        var dugmeler = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.LeftToRight };
        var uygula = new Button { Text = OrtakDil.Metin("Uygula"), AutoSize = true };
        var vazgec = new Button { Text = OrtakDil.Metin("Vazgeç"), AutoSize = true };
        // Neither button is given a DialogResult here. Both clicks go to ayar's handlers, and ayar
        // holds pencere.
        uygula.Click += ayar.BuFarkliTesisatYerlesimHesabi;
        vazgec.Click += ayar.OrnekKontrolluAralikN;
        dugmeler.Controls.Add(uygula);
        dugmeler.Controls.Add(vazgec);
        akis.Controls.Add(dugmeler);
        pencere.Controls.Add(akis);

        // All four inputs share one ValueChanged handler, so a change to any of them reaches it.
        foreach (NumericUpDown deger in new[] { ayar.deger1, ayar.deger2, ayar.deger3, ayar.deger4 })
        {
            deger.ValueChanged += ayar.OrnekYerlesimSecimiDegisti;
        }

        // This call runs before the dialog opens, while the inputs still hold their starting
        // values.
        ayar.BuFarkliTesisatNoktalari();
        // Only an OK result refreshes the summary and raises ProjeDegisti. Any other close leaves
        // the tab as it was.
        if (pencere.ShowDialog(this) == DialogResult.OK)
        {
            OzetiGuncelle();
            ProjeDegisti?.Invoke(this, EventArgs.Empty);
        }
    }

    private static FlowLayoutPanel OneriSatiri(string metin, Control kontrol)
    {
        var satir = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.LeftToRight, WrapContents = false };
        // The fixed 200-pixel label width lines the input boxes up in one column across the rows.
        satir.Controls.Add(new Label { Text = OrtakDil.Metin(metin), Width = 200, TextAlign = System.Drawing.ContentAlignment.MiddleLeft });
        satir.Controls.Add(kontrol);
        return satir;
    }
}
