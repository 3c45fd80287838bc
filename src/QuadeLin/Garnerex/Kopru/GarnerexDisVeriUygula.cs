/*
 * Applies data read from external software to an existing project model in place and returns the
 * notes gathered along the way. Uygula copies the identity fields and then picks a route by
 * source-module code. If GarnerexDisModelKurucu returns a model, its section, work type, stages,
 * excavation length and starting water level replace the project's own. Otherwise ZemindenAktar
 * replaces the current section's materials with the layers of one borehole. ZemindenAktar and
 * YassAktar pick that borehole the same way, and every step records its outcome in a shared
 * GarnerexAktarimOzeti.
 */
using QuadeLin.Garnerex.Domain;
using QuadeLin.Garnerex.Proje;
using QuadeLin.Ortak;

namespace QuadeLin.Garnerex.Kopru;

/// <summary>
/// Carrier for section data from the external software; the two water levels stay NaN unless they
/// are assigned.
/// </summary>
public sealed class GarnerexDisKesit
{
    public string Ad { get; set; } = string.Empty;
    public List<(double X, double Z)> AraziCizgisi { get; set; } = [];
    public List<GarnerexDisBolge> Bolgeler { get; set; } = [];
    public List<GarnerexDisTabaka> Malzemeler { get; set; } = [];

    public double SolSuKotuM { get; set; } = double.NaN;
    public double SagSuKotuM { get; set; } = double.NaN;
    public List<(double X, double Z)> Freatik { get; set; } = [];

    public List<GarnerexDisGecirimsiz> GecirimsizCizgiler { get; set; } = [];
    public List<GarnerexDisDren> Drenler { get; set; } = [];
    public List<GarnerexDisDrenajYuzu> DrenajYuzleri { get; set; } = [];

    public bool AraziSizmaYuzu { get; set; } = true;
}

public sealed class GarnerexDisBolge
{
    public string Ad { get; set; } = string.Empty;
    public List<(double X, double Z)> Koseler { get; set; } = [];
    /// <summary>
    /// -1 matches no list index, so a zone has no material until this is set.
    /// </summary>
    public int MalzemeIndeksi { get; set; } = -1;
}

public sealed class GarnerexDisGecirimsiz
{
    public string Ad { get; set; } = Metinler.AlVarsayilan(23114);
    public double XM { get; set; }
    public double UstKotuM { get; set; }
    public double AltKotuM { get; set; }
}

public sealed class GarnerexDisDren
{
    public string Ad { get; set; } = Metinler.AlVarsayilan(23151);
    public double XM { get; set; }
    public double KotM { get; set; }

    public double CapM { get; set; } = 0.15;
}

public sealed class GarnerexDisDrenajYuzu
{
    public string Ad { get; set; } = Metinler.AlVarsayilan(23177);
    public double XM { get; set; }
    public double AltKotuM { get; set; }
    public double UstKotuM { get; set; }
}

/// <summary>
/// Okunan dış-yazılım verisini mevcut projeye uygular: proje kimliği ve zemin
/// profili. Kesit geometrisi <see cref="GarnerexDisModelKurucu"/> üstünden kurulur.
/// </summary>
public static class GarnerexDisVeriUygula
{
    /// <summary>
    /// Mutates proje directly and returns aktarim.Notlar(), the notes collected by this call and
    /// its helpers.
    /// </summary>
    public static List<string> Uygula(GarnerexProjeModeli proje, GarnerexDisVeri v)
    {
        GarnerexAktarimOzeti aktarim = new GarnerexAktarimOzeti();

        // The identity fields are copied on every route, even when no section or material is
        // imported.
        proje.Kimlik.ProjeAdi = v.ProjeAdi;
        proje.Kimlik.IlIlce = v.IlIlce;
        proje.Kimlik.AdaParsel = v.AdaParsel;
        proje.Kimlik.Isveren = v.Isveren;
        proje.Kimlik.Muellif = v.Muellif;
        proje.Kimlik.Kaynak = v.Kaynak;

        // Kesit bilgileri OKUNDUĞUNDA model en baştan kurulur; okunamadığında
        // yalnız kimlik/malzeme bilgisi aktarılır.
        GarnerexProjeModeli? temiz = null;
        // The `when` guards send a module that has no Iksa or Kesit data to the default branch.
        // Such a module then takes the borehole-only route, the same as BrireVio.
        switch (v.KaynakModul)
        {
            case GarnerexKaynakModulKodu.Iksa when v.Iksa != null:
                temiz = GarnerexDisModelKurucu.Iksa(v, aktarim);
                break;
            case GarnerexKaynakModulKodu.Renvefen when v.Kesit != null:
                // Both Renvefen and Dayanma build a zoned section from v.Kesit. The renvefen flag is the
                // only difference: true for Renvefen, false for Dayanma.
                temiz = GarnerexDisModelKurucu.Bolgeli(v, aktarim, renvefen: true);
                break;
            case GarnerexKaynakModulKodu.Dayanma when v.Kesit != null:
                temiz = GarnerexDisModelKurucu.Bolgeli(v, aktarim, renvefen: false);
                break;
            default:
                ZemindenAktar(proje, v, aktarim);
                break;
        }

        // Reached only when a builder returned a model. The fields below overwrite the project's,
        // and SonCikti and Benchmark are nulled so no output from the replaced section stays
        // attached.
        if (temiz != null)
        {
            proje.Kesit = temiz.Kesit;
            proje.IsTipi = temiz.IsTipi;
            proje.IksaAsamalari = temiz.IksaAsamalari;
            proje.IksaZamanli = false;
            proje.KaziUzunluguM = temiz.KaziUzunluguM;
            proje.BaslangicSuKotuM = temiz.BaslangicSuKotuM;
            proje.SonCikti = null;
            proje.Benchmark = null;
            // Eski izleme noktaları yeni kesitte askıda kalmasın; silindiği aktarım özetinde yazılır.
            if (proje.IzlemeNoktalari.Count > 0)
            {
                proje.IzlemeNoktalari.Clear();
                aktarim.Bilgi.Add(OrtakDil.C(Metinler.Al(23203)));
            }
            // Neighbouring structures are kept; only their count is reported as information.
            if (proje.KomsuYapilar.Count > 0)
            {
                aktarim.Bilgi.Add(OrtakDil.K(
                    Metinler.Al(23244), proje.KomsuYapilar.Count));
            }
            // For Iksa the Yass settings come from the built model; the other modules take them
            // from the chosen borehole through YassAktar.
            if (v.KaynakModul == GarnerexKaynakModulKodu.Iksa)
            {
                proje.Yass = temiz.Yass; // İKSa'da sondaj/kot/başlangıç yass'ı bu modülden gelir
            }
            else
            {
                YassAktar(proje, v);
            }
        }
        else if (v.KaynakModul != GarnerexKaynakModulKodu.BrireVio)
        {
            // Reached when nothing was built for a module other than BrireVio: Iksa without Iksa
            // data, Renvefen or Dayanma without Kesit, or an unrecognised code.
            aktarim.Gelmeyen.Add(OrtakDil.C(Metinler.Al(23325)));
        }

        // Temel is copied only when TemelAktar is set, while a non-null Iksa is copied on every
        // route.
        if (v.TemelAktar)
        {
            proje.Temel = v.Temel;
        }
        if (v.Iksa != null)
        {
            proje.Iksa = v.Iksa;
        }

        // Shell notes from the input are passed through unchanged as information notes.
        foreach (string not in v.KabukNotlari)
        {
            aktarim.Bilgi.Add(not);
        }
        return aktarim.Notlar();
    }

    /// <summary>
    /// Rapor sondajının (yoksa ilk sondajın) tabakalarını mevcut kesitin
    /// malzemeleri olarak taşır.
    /// </summary>
    private static void ZemindenAktar(GarnerexProjeModeli proje, GarnerexDisVeri v, GarnerexAktarimOzeti aktarim)
    {
        // Picks the borehole whose name equals RaporSondaji, or the first one if none matches. The
        // result is null only when the list is empty.
        GarnerexDisSondaj? sondaj = v.Sondajlar.FirstOrDefault(x => x.Ad == v.RaporSondaji)
            ?? v.Sondajlar.FirstOrDefault();
        if (sondaj == null)
        {
            aktarim.Gelmeyen.Add(OrtakDil.C(Metinler.Al(23593)));
            return;
        }

        SizmaModeli kesit = proje.Kesit;
        // Old materials are cleared so that material i and okunanlar[i] come from the same layer;
        // ZeminAktar pairs them by this index.
        kesit.Malzemeler.Clear();
        List<GarnerexDisTabaka> okunanlar = new List<GarnerexDisTabaka>();
        foreach (GarnerexDisTabaka tabaka in sondaj.Tabakalar)
        {
            // A blank layer name is replaced by one built from Uscs and the top and bottom depths
            // in 0.0 format, so a depth of 2 reads "2.0". A saturated unit weight of zero or less
            // becomes NaN.
            kesit.Malzemeler.Add(new ZeminMalzemesi
            {
                Ad = string.IsNullOrWhiteSpace(tabaka.Ad)
                    ? $"{tabaka.Uscs}{Metinler.Al(23610)}{tabaka.UstDerinlikM:0.0}{Metinler.Al(23637)}{tabaka.AltDerinlikM:0.0}{Metinler.Al(23662)}"
                    : tabaka.Ad,
                GamaDoygunKnM3 = tabaka.GamaDoygunKnM3 > 0 ? tabaka.GamaDoygunKnM3 : double.NaN
            });
            okunanlar.Add(tabaka);
        }
        aktarim.Gelen.Add(OrtakDil.K(Metinler.Al(23671), kesit.Malzemeler.Count, sondaj.Ad));

        ZeminAktar(kesit.Malzemeler, okunanlar, aktarim);

        // With YassAktar off, only an information note is added. When it is on, the note reports
        // the starting depth if the borehole supplied one.
        if (!v.YassAktar)
        {
            aktarim.Bilgi.Add(OrtakDil.C(Metinler.Al(23695)));
        }
        else
        {
            YassAktar(proje, v);
            if (proje.Yass.BaslangicDerinligiM is double z0)
            {
                aktarim.Gelen.Add(OrtakDil.K(Metinler.Al(23760), z0));
            }
            else
            {
                aktarim.Gelen.Add(OrtakDil.C(Metinler.Al(23777)));
            }
        }

        // This note is added on every run of this route that found a borehole.
        aktarim.Gelmeyen.Add(OrtakDil.C(Metinler.Al(23822)));
    }

    /// <summary>
    /// Dış tabakaların sınıf, ince oranı ve geçirimlilik bilgisini malzemelere aktarır;
    /// geçirimlilik verilmeyenlere sınıftan tahmin atanır ve kabul olarak özetlenir.
    /// </summary>
    private static void ZeminAktar(
        List<ZeminMalzemesi> malzemeler, List<GarnerexDisTabaka> tabakalar, GarnerexAktarimOzeti aktarim)
    {
        // kabuller holds the materials whose permeability was estimated; kabil counts materials
        // still without a valid permeability.
        List<string> kabuller = new List<string>();
        int kabil = 0;
        for (int i = 0; i < malzemeler.Count; i++)
        {
            ZeminMalzemesi m = malzemeler[i];
            // Assumes tabakalar has at least as many entries as malzemeler, which holds when
            // called from ZemindenAktar.
            GarnerexDisTabaka dis = tabakalar[i];
            m.AnaProgramTabakasi = dis.Ad;
            m.ZeminSinifi = ZeminSinifiTahmini.Bul(dis.Uscs, dis.Ad);
            // The fines ratio is only overwritten when the layer supplies one.
            if (dis.InceOraniYuzde is double incePay)
            {
                m.InceOraniYuzde = incePay;
            }
            // A positive measured value sets Kx and Ky to the same number and marks the source as
            // a field test. Otherwise KAta estimates a value from the soil class, and its name and
            // Kx are recorded when it succeeds.
            if (dis.KMs is double kEs && kEs > 0)
            {
                m.KxMs = kEs;
                m.KyMs = kEs;
                m.KaynakTuru = KKaynakTuru.AraziDeneyi;
                m.Kaynak = dis.KKaynagi;
            }
            else if (ZeminSinifiTahmini.KAta(m))
            {
                kabuller.Add(OrtakDil.K("{0} {1:0.0} kN/m³", m.Ad, m.KxMs));
            }

            // Checked after both paths, so a material whose estimate also failed still counts
            // here.
            if (!m.KGecerli)
            {
                kabil++;
            }
        }
        if (kabuller.Count > 0)
        {
            // All estimates go into one assumption note with their count and the joined entries.
            aktarim.Kabul.Add(OrtakDil.K(
                Metinler.Al(23836), kabuller.Count, string.Join(Metinler.Al(23927), kabuller)));
        }
        if (kabil > 0)
        {
            aktarim.Gelmeyen.Add(OrtakDil.K(Metinler.Al(23929), kabil));
        }
    }

    private static void YassAktar(GarnerexProjeModeli proje, GarnerexDisVeri v)
    {
        // Same borehole selection as ZemindenAktar; with no boreholes the Yass settings are left
        // untouched.
        GarnerexDisSondaj? sondaj = v.Sondajlar.FirstOrDefault(x => x.Ad == v.RaporSondaji)
            ?? v.Sondajlar.FirstOrDefault();
        if (sondaj == null)
        {
            return;
        }
        proje.Yass.SondajAdi = sondaj.Ad;
        proje.Yass.AraziKotuM = sondaj.AraziKotuM;
        proje.Yass.BaslangicDerinligiM = sondaj.YassDerinligiM;
    }
}
