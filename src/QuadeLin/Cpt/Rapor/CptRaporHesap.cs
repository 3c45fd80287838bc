/*
 * Runs the calculation pipeline for one sounding and gathers every result into a CptHesapPaketi
 * for reporting. Kos picks the sounding, resamples it, then computes interpretation, liquefaction,
 * each foundation's required qc and settlement, and finally acceptance, all on the resampled
 * sounding. Each step catches its own exception and records a note in Uyarilar instead of
 * throwing; only an interpretation failure stops the run early. Later steps reuse the
 * interpretation result, and acceptance reuses the first foundation's values.
 */
using QuadeLin.Cpt.Kabul;
using QuadeLin.Cpt.Proje;
using QuadeLin.Cpt.Sivilasma;
using QuadeLin.Cpt.Temel;
using QuadeLin.Cpt.Veri;
using QuadeLin.Cpt.Yorum;
using QuadeLin.Ortak;

namespace QuadeLin.Cpt.Rapor;

/// <summary>Bir sondajın hesap hattı sonuçları.</summary>
public sealed class CptHesapPaketi
{
    public string SondajAdi { get; set; } = string.Empty;
    /// <summary>Hesaplarda kullanılan, yeniden örneklenmiş sondaj.</summary>
    public QuadeLin.Cpt.Veri.CptSondaj? Orneklenmis { get; set; }
    public YorumSonucu? Yorum { get; set; }
    public SivilasmaSonucu? Sivilasma { get; set; }
    public List<(TemelTanimi Temel, GerekliQcSonucu Gerekli, OturmaSonucu Oturma)> Temeller { get; } = new();
    public KabulSonucu? Kabul { get; set; }
    /// <summary>Hesap sırasında oluşan uyarı ve hata notları.</summary>
    public List<string> Uyarilar { get; } = new();
    /// <summary>
    /// Success depends only on Yorum, so liquefaction, foundation or acceptance failures still
    /// leave the package successful, with only notes to show them.
    /// </summary>
    public bool Basarili => Yorum is not null;
}

/// <summary>Bir sondaj için hesap hattını çalıştırır: yeniden örnekleme, yorum,
/// sıvılaşma, temeller (gerekli qc ve oturma) ve kabul değerlendirmesi.</summary>
public static class CptHesap
{
    public static CptHesapPaketi Kos(CptProjeModeli p, string? sondajAdi = null)
    {
        var paket = new CptHesapPaketi();
        if (p == null) { paket.Uyarilar.Add(OrtakDil.C("cpt.rapor.rapor-notu-korelasyon")); return paket; }

        // İstenen (yoksa aktif) sondaj bulunamazsa ilk sondaj kullanılır.
        string? beklenen = sondajAdi ?? p.AktifSondaj;
        // If no sounding carries the expected name, or no name is known, the first sounding is
        // used; for example, asking for "S3" when only "S1" and "S2" exist gives "S1" and a
        // warning.
        var c = (beklenen == null ? null
                : p.Sondajlar.FirstOrDefault(x => x.Ad == beklenen))
            ?? p.Sondajlar.FirstOrDefault();
        if (c == null) { paket.Uyarilar.Add(OrtakDil.C("cpt.rapor.rapor-notu-hesap-catisma-riski")); return paket; }
        if (beklenen != null && c.Ad != beklenen)
            paket.Uyarilar.Add(OrtakDil.K("cpt.rapor.rapor-notu-atlanan-sondaj",beklenen,c.Ad));
        paket.SondajAdi = c.Ad;
        // With no readings, the package keeps its name but gets no Yorum, so it counts as
        // unsuccessful.
        if (c.Okumalar.Count == 0) { paket.Uyarilar.Add(OrtakDil.C("cpt.rapor.rapor-notu-sadece-tek-a")); return paket; }

        QuadeLin.Cpt.Veri.CptSondaj ornek;
        try { ornek = CptYenidenOrnekleme.Uygula(c, p.Ornekleme); }
        catch (Exception ex)
        {
            paket.Uyarilar.Add(OrtakDil.K("cpt.rapor.rapor-notu-doncebases-bluguru-kabul",ex.Message));
            // If resampling throws, the raw sounding stands in, so the later steps still run.
            ornek = c;
        }
        paket.Orneklenmis = ornek;

        // An interpretation failure returns at once because liquefaction and settlement both take
        // its result.
        try { paket.Yorum = CptYorum.Hesapla(ornek, p.Yorum); }
        catch (Exception ex) { paket.Uyarilar.Add(OrtakDil.K("cpt.rapor.rapor-notu-hatasi",ex.Message)); return paket; }

        try { paket.Sivilasma = CptSivilasma.Hesapla(ornek, paket.Yorum, p.Sivilasma, p.Yorum); }
        catch (Exception ex) { paket.Uyarilar.Add(OrtakDil.K("cpt.rapor.rapor-notu-korelasyon",ex.Message)); }

        GerekliQcSonucu? ilkGer = null; TemelTanimi? ilkTemel = null;
        foreach (var t in p.Temeller)
        {
            GerekliQcSonucu gerekli; OturmaSonucu oturma;
            // A foundation whose required qc fails is skipped entirely and never reaches Temeller.
            try { gerekli = CptTemel.GerekliQc(t, p.Temel, ornek); }
            catch (Exception ex) { paket.Uyarilar.Add(OrtakDil.K("cpt.rapor.rapor-notu-hesap-hatasi",t.Ad,ex.Message)); continue; }
            try { oturma = CptTemel.Oturma(ornek, paket.Yorum, t, p.Temel, gerekli); }
            catch (Exception ex)
            {
                paket.Uyarilar.Add(OrtakDil.K("cpt.rapor.rapor-notu-temel-hatasi",t.Ad,ex.Message));
                // A settlement failure keeps the foundation, with a placeholder result whose
                // verdict texts carry the failure note.
                oturma = new OturmaSonucu { SchmertmannHukmu = OrtakDil.C("cpt.rapor.rapor-notu-oturma-olusamdi"), ElastikHukmu = OrtakDil.C("cpt.rapor.rapor-notu-oturma-olusamdi") };
            }
            paket.Temeller.Add((t, gerekli, oturma));
            // Only the first foundation with a required-qc result feeds the acceptance settings
            // below.
            if (ilkGer == null) { ilkGer = gerekli; ilkTemel = t; }
        }

        try
        {
            var kabulAyar = p.Kabul;
            if (ilkGer != null)
            {
                // Kabul ayarında temel gerekli qc verilmemişse ilk temelin değerleri bir kopyaya yazılır.
                if (kabulAyar.TemelGerekliQcMPa is null)
                {
                    // The JSON round trip makes a separate object, so the project's own acceptance
                    // settings stay unchanged; if it yields null, the original settings are used.
                    var kopya = System.Text.Json.JsonSerializer.Deserialize<KabulAyari>(
                        System.Text.Json.JsonSerializer.Serialize(kabulAyar,
                            CptProjeDosyasi.JsonAyarlari), CptProjeDosyasi.JsonAyarlari);
                    if (kopya is not null)
                    {
                        kopya.TemelGerekliQcMPa = ilkGer.QcYonetenMPa;
                        kopya.TemelTabanDerinligi = ilkTemel!.Df;
                        kopya.TemelEtkiDerinligi = ilkGer.EtkiDerinligi;
                        kabulAyar = kopya;
                    }
                }
            }
            // Acceptance still runs when no foundation succeeded, using the settings as given.
            paket.Kabul = CptKabul.Degerlendir(ornek, kabulAyar);
        }
        catch (Exception ex) { paket.Uyarilar.Add(OrtakDil.K("cpt.rapor.rapor-notu-rapor-notu",ex.Message)); }

        return paket;
    }
}
