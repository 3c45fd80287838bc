using System.Globalization;
using System.Threading;
using QuadeLin.Ortak;
using Renvefen.Core;
using Renvefen.Core.Uygulama;

namespace Renvefen.Ui;

// The wizard's actions that its code calls and no file held: status/progress output of the two
// background runs, the runs themselves, the R-pattern hand-over, the surface-cut helper of the
// drawing, and the τbu helper's and facing library's apply actions.
public sealed partial class ZeminCivisiSihirbaziForm
{
    /// <summary>Captured state of the curve-below-surface cut (curve points and ground surface).</summary>
    private struct EgriKesimi
    {
        public IReadOnlyList<(double, double)> Egri;
        public Polyline Yuzey;
    }

    /// <summary>Height of curve point i above the ground surface (≤ 0: at or below ground).</summary>
    private static double ZeminUstuYukseklik(int i, ref EgriKesimi kesim) =>
        kesim.Egri[i].Item2 - kesim.Yuzey.YAt(kesim.Egri[i].Item1);

    private void DurumYaz(string metin)
    {
        if (IsDisposed || Disposing)
            return;
        chw.Text = OrtakDil.Metin(metin);
    }

    private void IlerlemeyiGoster((int Geldi, int Toplam) p)
    {
        if (IsDisposed || Disposing)
            return;
        chy.Maximum = Math.Max(1, p.Toplam);
        chy.Value = Math.Clamp(p.Geldi, 0, chy.Maximum);
        cie = p.Geldi >= p.Toplam
            ? U.Pick(ama.apx.aMB(), ama.apx.aMC())
            : U.Pick(ama.apx.aMB() + p.Geldi + ama.apx.SH() + p.Toplam + ama.apx.aMb(),
                ama.apx.aMC() + p.Geldi + ama.apx.SH() + p.Toplam + ama.apx.aMc());
        sureEtiketiniGuncelle();
    }

    private static ZeminCivisiTasarim.BoyOptimizasyonu BoyOptimizasyonuYap(
        ZeminCivisiSihirbazGirdisi girdi, FhwaRDeseni? rdeseni, AnalysisCase durum,
        IProgress<string> mesaj, IProgress<(int, int)> ilerleme, CancellationToken iptal) =>
        ZeminCivisiTasarim.BoyOptimize(
            girdi,
            durum,
            SearchSettings.ForQuality(SearchQuality.Hizli),
            SearchSettings.ForQuality(SearchQuality.Pro),
            true,
            metin => mesaj.Report(metin),
            iptal,
            rdeseni,
            (geldi, toplam) => ilerleme.Report((geldi, toplam)));

    private static (ZeminCivisiKosumSonucu, ZeminCivisiTasarimCiktisi?) TasarimCalistir(
        ZeminCivisiSihirbazSonucu sihirbaz, ZeminCivisiSihirbazGirdisi girdi, SlopeModel taban,
        ZeminCivisiDuvari duvar, AnalysisCase durum, SearchSettings ayarlar,
        IProgress<(int, int)> ilerleme, CancellationToken iptal)
    {
        var kosum = ZeminCivisiKosum.Kos(taban, duvar, durum, ayarlar,
            (geldi, toplam) => ilerleme.Report((geldi, toplam)), true, iptal);
        iptal.ThrowIfCancellationRequested();
        // A design is prepared only when the run reported no errors.
        ZeminCivisiTasarimCiktisi? tasarim = kosum.Hatalar.Count == 0
            ? ZeminCivisiTasarim.Hazirla(girdi, sihirbaz, kosum, durum, ayarlar, true)
            : null;
        return (kosum, tasarim);
    }

    /// <summary>Writes the full pattern's row lengths and its base length into the nail inputs.</summary>
    private void RDeseniUygula(IReadOnlyList<double> boylar, double l)
    {
        if (double.IsFinite(l))
            cfr.Value = SinirlanmisDeger(l, cfr);
        cfs.Text = string.Join("; ", boylar.Select(b => b.ToString(CultureInfo.CurrentCulture)));
    }

    /// <summary>Applies the borehole's groundwater depth from the GR hand-over.</summary>
    private void GrAktarimiUygula(CiviGrAktarimi aktarim)
    {
        if (!aktarim.YassDerinligiM.HasValue)
            return;
        cfk.Checked = true;
        cfl.Value = Math.Clamp((decimal)aktarim.YassDerinligiM.Value, cfl.Minimum, cfl.Maximum);
    }

    /// <summary>Puts the selected library row's mid value into the value box.</summary>
    private void CeperSatiriSecildi(CiviCeperKutuphanesi kutuphane, DataGridView tablo, NumericUpDown deger)
    {
        int i = tablo.CurrentRow?.Index ?? -1;
        if (i < 0 || i >= kutuphane.Satirlar.Count || !kutuphane.Satirlar[i].DegerVar)
            return;
        deger.Value = SinirlanmisDeger(kutuphane.Satirlar[i].OrtaDeger, deger);
    }

    /// <summary>Writes the chosen τbu, with the library row as its source note, into the selected layer row.</summary>
    private void CeperDegeriniUygula(CiviCeperKutuphanesi kutuphane, DataGridView tablo, NumericUpDown deger, Form pencere)
    {
        DataGridViewRow? satir = SeciliTabakaSatiri();
        if (satir is null)
            return;
        int i = tablo.CurrentRow?.Index ?? -1;
        string not = i >= 0 && i < kutuphane.Satirlar.Count
            ? kutuphane.Satirlar[i].Yontem + " / " + kutuphane.Satirlar[i].Zemin + " / " + kutuphane.Satirlar[i].Durum
            : string.Empty;
        TauYaz(satir, (double)deger.Value, not);
        pencere.Close();
    }

    /// <summary>The test basis of the selected layer (what the helper window starts from).</summary>
    private (DeneyKsiEsasi DeneyKsi, DeneyZeminSinifi DeneyZemini) TauAyari(DataGridViewRow satir) =>
        satir.Tag is SihirbazTabakasi t ? (t.DeneyKsi, t.DeneyZemini) : (default, default);

    private void CuIleTauUygula(DataGridViewRow satir, SihirbazTabakasi tabaka, NumericUpDown alfaU) =>
        TauSonucunuYaz(satir, ZeminCivisiTauYardimci.AlfaU(tabaka.CuKpa, (double)alfaU.Value), tabaka);

    private void GerilmeIleTauUygula(DataGridViewRow satir, SihirbazTabakasi tabaka, NumericUpDown oran,
        ComboBox civiKutusu, List<double> gerilmeler)
    {
        int i = civiKutusu.SelectedIndex;
        if (i < 0 || i >= gerilmeler.Count)
            return;
        TauSonucunuYaz(satir, ZeminCivisiTauYardimci.Efektif(gerilmeler[i], tabaka.SurtunmeAcisiDerece, (double)oran.Value), tabaka);
    }

    private void SptIleTauUygula(DataGridViewRow satir, SihirbazTabakasi tabaka, ComboBox sinifKutusu)
    {
        // The list order of the box is the order of the SPT classes.
        var sinif = (SptZeminSinifi)Math.Max(0, sinifKutusu.SelectedIndex);
        TauSonucunuYaz(satir, ZeminCivisiTauYardimci.Spt(sinif, tabaka.SptN160, girdi.DelgiCapiM), tabaka);
    }

    /// <summary>Stores the chosen test basis on the layer the row carries.</summary>
    private void DeneyEsasiniUygula(DataGridViewRow satir, (DeneyKsiEsasi DeneyKsi, DeneyZeminSinifi DeneyZemini) ayar,
        ComboBox ksiKutusu, ComboBox zeminKutusu)
    {
        SihirbazTabakasi tabaka = TabakaAl(satir);
        tabaka.DeneyKsi = ksiKutusu.SelectedIndex == 1 ? DeneyKsiEsasi.Ozel : ayar.DeneyKsi == DeneyKsiEsasi.Ozel ? default : ayar.DeneyKsi;
        tabaka.DeneyZemini = zeminKutusu.SelectedIndex switch
        {
            1 => DeneyZeminSinifi.Kil,
            2 => DeneyZeminSinifi.Kaya,
            _ => ayar.DeneyZemini is DeneyZeminSinifi.Kil or DeneyZeminSinifi.Kaya ? default : ayar.DeneyZemini,
        };
        OnizlemeyiErtele();
    }

    private void TauSonucunuYaz(DataGridViewRow satir, TauTuretmeSonucu sonuc, SihirbazTabakasi tabaka)
    {
        if (!sonuc.Gecerli)
        {
            Mesaj.Goster(OrtakDil.Metin(sonuc.Hata), Text);
            return;
        }
        // A rock layer's τbu is capped by its UCS.
        if (double.IsFinite(tabaka.KayaUcsKpa) && tabaka.KayaUcsKpa > 0)
            sonuc = ZeminCivisiTauYardimci.KayaSinirla(sonuc.TauBuKpa, tabaka.KayaUcsKpa, sonuc.Kaynak);
        TauYaz(satir, sonuc.TauBuKpa, OrtakDil.Metin(sonuc.KaynakNotu));
    }

    private void TauYaz(DataGridViewRow satir, double tauBuKpa, string not)
    {
        satir.Cells["TBu"].Value = tauBuKpa.ToString("0.#", CultureInfo.CurrentCulture);
        satir.Cells["TKaynakNotu"].Value = not;
        OnizlemeyiErtele();
    }

    /// <summary>The input's layers with their kind (rock when a UCS is given).</summary>
    private IEnumerable<(SihirbazTabakasi Tabaka, SihirbazTabakaTuru Tur)> Tabakalar() =>
        girdi.Tabakalar.Select(t => (t,
            double.IsFinite(t.KayaUcsKpa) && t.KayaUcsKpa > 0 ? SihirbazTabakaTuru.Kaya : SihirbazTabakaTuru.Zemin));
}
