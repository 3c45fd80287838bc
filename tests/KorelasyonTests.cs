using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using QuadeLin.Korelasyon;
using QuadeLin.Korelasyon.Ui;
using QuadeLin.Ortak;
using Renvefen.Core.Uygulama;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// Correlations module: the engine, its report, the form and the back-analysis
/// band of 018. Tests that switch OrtakDil's language share one collection so they do not run at
/// the same time.
/// </summary>
[Collection("OrtakDil")]
public class KorelasyonTests
{
    /// <summary>
    /// Every formula of the library goes through Ifade, whose operator and function tokens come from
    /// the hidden table fm.ga; with its slots empty no formula parses and KorelasyonKutuphanesi
    /// cannot be built.
    /// </summary>

    private static Dictionary<string, double> SptGirdisi() => new(StringComparer.Ordinal)
    {
        [Kn.KO] = 20,     // N (ham)
        [Kn.Fc] = 72,     // enerji oranı (%)
        [Kn.Cu] = 8,      // tij boyu (m)
        [Kn.Z] = 10,
        [Kn.GammaN] = 18,
        [Kn.Gamma] = 20,
        [Kn.Zw] = 4,
    };

    [Fact]
    public void OnIslem_SptGerilmeleriVeDuzeltilmisVurusSayisiniTuretir()
    {
        var v = SptGirdisi();
        var iz = new List<TuretilenSatir>();

        OnIslem.Turet(v, CnYontemi.LiaoWhitman, iz);

        // σvo = 18·4 + 20·6 = 192, u = 9.81·6, N60 = 20·(72/60)·0.95, (N1)60 = N60·√(100/σ'vo).
        Assert.Equal(192.0, v[Kn.Sv], 6);
        Assert.Equal(192.0 - 58.86, v[Kn.Svk], 6);
        Assert.Equal(22.8, v[Kn.Ce], 6);
        Assert.Equal(22.8 * Math.Sqrt(100.0 / 133.14), v[Kn.Cc], 6);
        Assert.Contains(iz, t => t.Sembol == Kn.Cc);
    }

    [Fact]
    public void OnIslem_CptQtnIcVeTemizKumEsdegeriniTuretir()
    {
        var v = new Dictionary<string, double>(StringComparer.Ordinal)
        {
            [Kn.Kf] = 8000, [Kn.Kfnc] = 60, [Kn.Z] = 6, [Kn.GammaN] = 18, [Kn.Gamma] = 19, [Kn.Zw] = 2,
        };

        OnIslem.Turet(v, CnYontemi.LiaoWhitman, new List<TuretilenSatir>());

        // The stress exponent is iterated until it agrees with Ic(Qtn, Fr).
        double s = v[Kn.Svk];
        double n = OnIslem.CptUs(v[Kn.CycleNo], s);
        Assert.Equal((8000 - v[Kn.Sv]) / 100.0 * Math.Pow(100.0 / s, n), v[Kn.Dr], 4);
        Assert.Equal(OnIslem.IcHesapla(v[Kn.Dr], v[Kn.Ic]), v[Kn.CycleNo], 9);
        Assert.Equal(v[Kn.Kght] * v[Kn.Mo], v[Kn.Klim], 9);
    }

    [Fact]
    public void Rapor_WordBelgesiAcilirVeGirdiIleTuretilenDegerleriTasir()
    {
        var g = new HesapGirdisi { Zemin = ZeminTipi.KumTemiz, AnaDeney = Deney.Spt, Cn = CnYontemi.LiaoWhitman, Degerler = SptGirdisi() };
        var sonuc = new HesapSonucu { Girdi = g, Imza = g.Imza() };
        foreach (var kv in g.Degerler) sonuc.KullaniciGirdileri.Add((kv.Key, kv.Value));
        OnIslem.Turet(new Dictionary<string, double>(g.Degerler, StringComparer.Ordinal), g.Cn, sonuc.Turetilenler);
        string yol = Path.Combine(Path.GetTempPath(), "korelasyon-" + Guid.NewGuid().ToString("N") + ".docx");

        try
        {
            KorelasyonDocx.Kaydet(yol, KorelasyonRaporu.Olustur(sonuc, g.Imza()));

            using var zip = ZipFile.OpenRead(yol);
            using var akis = zip.GetEntry("word/document.xml")!.Open();
            string metin = string.Concat(XDocument.Load(akis).Descendants().Where(e => e.Name.LocalName == "t").Select(e => e.Value));
            Assert.Contains(ZeminBilgi.Ad(ZeminTipi.KumTemiz, Adlandirma.Yerel), metin);
            Assert.Contains(Bicim.Sayi(72), metin);                                  // entered value
            Assert.Contains(Bicim.Sayi(133.14), metin);                               // derived σ'vo
            Assert.Contains(sonuc.Turetilenler.Single(t => t.Sembol == Kn.Ce).Goster(g.Gerilim), metin);
        }
        finally
        {
            File.Delete(yol);
        }
    }

    [Fact]
    public void ZeminVeTuretmeMetinleri_OrtakDilininDilindedir()
    {
        var satir = new TuretilenSatir { Sembol = Kn.H, AciklamaTr = "LL − PL", AciklamaEn = "LL minus PL" };
        try
        {
            OrtakDil.Ayarla(ArayuzDili.Ingilizce, false);
            Assert.Equal("Clean sand", ZeminBilgi.Ad(ZeminTipi.KumTemiz, Adlandirma.Uscs));
            Assert.Equal("Laboratory", ZeminBilgi.DeneyAd(Deney.Dmt));
            Assert.Equal("LL minus PL", satir.Aciklama);

            OrtakDil.Ayarla(ArayuzDili.Turkce, false);
            Assert.Equal("Az silt içeren temiz kum (SW)", ZeminBilgi.Ad(ZeminTipi.KumTemiz, Adlandirma.Uscs));
            Assert.Equal("LL − PL", satir.Aciklama);
        }
        finally
        {
            OrtakDil.Ayarla(ArayuzDili.Turkce, false);
        }
    }

    [Fact]
    public void Birimler_GerilimiSeciliBirimeVeGeriCevirir()
    {
        Assert.Equal(0.25, Birimler.KPadan(250, GerilimBirimi.MPa), 12);
        Assert.Equal(196.133, Birimler.GerilimdenKPa(2, GerilimBirimi.KgfCm2), 9);
        Assert.Equal("t/m²", Birimler.Simge(GerilimBirimi.TonM2));
        // Inverse-stress groups scale the other way.
        Assert.Equal(2.0, Hesaplayici.GosterimeCevir(0.002, Lang.Cs.TurTersGerilim(), GerilimBirimi.MPa), 12);
    }

    [Fact]
    public void SinifVeTablo_EsikVeUcDegerKurallari()
    {
        var sinif = new SinifTanim { Esikler = new[] { 10.0, 30.0 } };
        Assert.Equal(0, sinif.Indeks(10));     // a value equal to a threshold stays in the lower class
        Assert.Equal(1, sinif.Indeks(10.5));
        Assert.Equal(2, sinif.Indeks(31));

        var tablo = new DogrusalTablo("t", new[] { (10.0, 20.0), (0.0, 0.0) });
        Assert.Equal(5.0, tablo.Deger(2.5));
        Assert.Equal(20.0, tablo.Deger(99));   // clamped to the last point
        Assert.Throws<IfadeHatasi>(() => new DogrusalTablo("tek", new[] { (1.0, 1.0) }));
    }

    // ----- Jobs that go through the formula library (blocked while fm.ga is empty) -----

    private static HesapGirdisi KumSpt() => new()
    {
        Zemin = ZeminTipi.KumTemiz,
        AnaDeney = Deney.Spt,
        Gerilim = GerilimBirimi.kPa,
        CptBirimi = GerilimBirimi.MPa,
        Cn = CnYontemi.LiaoWhitman,
        Degerler = SptGirdisi(),
    };
}
