using System.Text.Json.Serialization;
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Hesap;
using KazikTemelleri.Kopru;
using KazikTemelleri.Plan;
using KazikTemelleri.Tbdy;

namespace KazikTemelleri.Proje;

/// <summary>
/// Kazıklı temel projesinin kaydedilen modeli: senaryo, zemin, kazık, yerleşim,
/// radye, yükler ve hesap ayarları burada durur. Etkin durum ve çözülen yük yolu
/// gibi türetilen değerler kaydedilmez.
/// </summary>
public sealed class KazikProjeModeli
{
    public int SemaSurumu { get; set; } = 2;
    public string Ad { get; set; } = OrtakDil.OB();
    public KazikSenaryo Senaryo { get; set; } = new();
    /// <summary>Dış veri kaynağının adı; bilgi amaçlıdır.</summary>
    public string DisVeriKaynagi { get; set; } = OrtakDil.A();

    /// <summary>Projeyle birlikte saklanan CPT verisinin JSON'u.</summary>
    public string CptJson { get; set; }

    /// <summary>Zemin etüdünün tasarım durumu; varsayılanı otomatiktir.</summary>
    public TasarimDurumu Durum { get; set; } = TasarimDurumu.Otomatik;

    /// <summary>Durum ve senaryodan türetilen etkin durum; kaydedilmez.</summary>
    [JsonIgnore]
    public TasarimDurumu EtkinDurum => TasarimDurumuKurallari.Turet(Durum, Senaryo);

    /// <summary>Etkin durumun zemin profiline uygulanmış sonucu.</summary>
    public DurumZeminiSonucu DurumZemini() => TasarimDurumuKurallari.Uygula(Zemin, EtkinDurum, Durum == TasarimDurumu.Otomatik);

    public double SdsG { get; set; }
    /// <summary>Deprem büyüklüğü (Mw).</summary>
    public double Mw { get; set; }
    public double TabanBasinciKpa { get; set; }
    public List<ZarfKayit> ZarfKayitlari { get; set; } = new();
    public double ZarfDerinlikAdimiM { get; set; }
    public List<OturmaNokta> ZeminOturmaProfili { get; set; } = new();

    /// <summary>Elle girilen yükler; <see cref="YukYolu"/> hangi yükün geçerli
    /// olduğunu söyler.</summary>
    public YukSeti YapiYukleri { get; set; } = new();
    public List<KolonYuku> KolonYukleri { get; set; } = new();
    /// <summary>İçeri aktarılan üstyapı elemanları.</summary>
    public List<UstYapiElemani> UstYapiElemanlari { get; set; } = new();
    /// <summary>İçeri aktarılan elemanların kombinasyon yükleri.</summary>
    public List<KombinasyonYuku> KombinasyonYukleri { get; set; } = new();

    /// <summary>Üstyapı aktarımının künyesi.</summary>
    public string AktarimKunyesi { get; set; } = OrtakDil.A();

    /// <summary>Kullanıcının seçtiği kombinasyon adı.</summary>
    public string SeciliKombinasyon { get; set; } = OrtakDil.A();

    /// <summary>Açıkça seçilen yük yolu; seçilmemişse boştur.</summary>
    public YukGirisYolu? YukYoluSecimi { get; set; }

    /// <summary>Yük yolunun çözülen değeri; KAYDEDİLMEZ. Seçim yoksa kombinasyon yükleri
    /// varken yol içe aktarılan, yoksa elle girilen yoldur. Atama seçimi kaydeder.</summary>
    [JsonIgnore]
    public YukGirisYolu YukYolu
    {
        // With no explicit choice, the path follows the data. Having any combination load means
        // imported, otherwise manual. The setter stores a choice, which then wins even if the
        // combination list later becomes empty or non-empty.
        get => YukYoluSecimi ?? (KombinasyonYukleri.Count > 0 ? YukGirisYolu.IceAktarilan : YukGirisYolu.Elle);
        set => YukYoluSecimi = value;
    }

    /// <summary>Kombinasyon yükleri var ve geçerli yol içe aktarılan ise doğrudur.</summary>
    public bool KipB => KombinasyonYukleri.Count > 0 && YukYolu == YukGirisYolu.IceAktarilan;

    /// <summary>İçe aktarılan kombinasyonlar olduğu halde elle girilen yol
    /// seçiliyse doğrudur.</summary>
    public bool IceAktarilanYokSayiliyor =>
        YukYolu == YukGirisYolu.Elle && KombinasyonYukleri.Count > 0;

    /// <summary>Zarf olmayan kombinasyon adları, ilk görülme sırasıyla.</summary>
    public List<string> GercekKombinasyonlar()
    {
        var s = new List<string>();
        foreach (var y in KombinasyonYukleri)
        {
            // Names are compared ordinally, so names differing only in case count as separate
            // combinations.
            if (!y.Zarf && !s.Contains(y.Kombinasyon, StringComparer.Ordinal))
            {
                s.Add(y.Kombinasyon);
            }
        }
        return s;
    }

    /// <summary>Zarf olarak işaretli kombinasyon adları, ilk görülme sırasıyla.</summary>
    public List<string> ZarfKombinasyonlari()
    {
        var s = new List<string>();
        foreach (var y in KombinasyonYukleri)
        {
            if (y.Zarf && !s.Contains(y.Kombinasyon, StringComparer.Ordinal))
            {
                s.Add(y.Kombinasyon);
            }
        }
        return s;
    }

    /// <summary>Seçili kombinasyon bilinen bir gerçek ya da zarf kombinasyonuysa onu,
    /// değilse ilk gerçek kombinasyonu döndürür.</summary>
    public string EtkinKombinasyon()
    {
        var gercek = GercekKombinasyonlar();
        // An empty selection is never used. A selected envelope combination is accepted, but the
        // fallback only ever picks the first real combination. With no real combination the result
        // is empty.
        if (SeciliKombinasyon.Length > 0
            && (gercek.Contains(SeciliKombinasyon, StringComparer.Ordinal)
                || ZarfKombinasyonlari().Contains(SeciliKombinasyon, StringComparer.Ordinal)))
        {
            return SeciliKombinasyon;
        }
        return gercek.Count > 0 ? gercek[0] : OrtakDil.A();
    }

    /// <summary>
    /// Exact ordinal match, in stored order.
    /// </summary>
    public List<KombinasyonYuku> KombinasyonYuku(string ad) =>
        KombinasyonYukleri.Where(k => string.Equals(k.Kombinasyon, ad, StringComparison.Ordinal)).ToList();

    public UstYapiElemani? ElemanBul(string ad) =>
        UstYapiElemanlari.FirstOrDefault(e => string.Equals(e.Ad, ad, StringComparison.Ordinal));

    /// <summary>Kombinasyonun tekil yük noktaları (x, y, N). Çift temelde momentli yükler
    /// elemanın ayak izinde eksantrik yayılır; diğerleri elemanın yük noktalarına
    /// ağırlıklarıyla paylaştırılır.</summary>
    public List<(double X, double Y, double N)> KombinasyonTekilleri(string? ad = null, double perdeAdimM = 0.5)
    {
        var s = new List<(double, double, double)>();
        var a = ad ?? EtkinKombinasyon();
        // An empty name means there is no combination to use, so the result is an empty list.
        if (a.Length == 0)
        {
            return s;
        }
        foreach (var k in KombinasyonYuku(a))
        {
            var e = ElemanBul(k.Eleman);
            // Loads whose element name has no match in UstYapiElemanlari are dropped without
            // notice.
            if (e == null)
            {
                continue;
            }
            // Çift temelde ayak izi olan ve momentli düğüm kuvveti N, Mx ve My ile
            // eksantrik dağıtılır.
            if (Ayarlar.CiftTemel && e.AyakIziVar && k.NKn > 1e-9
                && (Math.Abs(k.MxKnM) > 1e-9 || Math.Abs(k.MyKnM) > 1e-9))
            {
                // This path is taken only for a double foundation with a footprint, positive N and
                // a non-zero moment. Such a load goes only to the eccentric points and skips the
                // weighted load points below.
                var eks = CiftTemelEksantrikYayilim.Yay(e.XM, e.YM, e.BxM, e.ByM, k.NKn, k.MxKnM, k.MyKnM);
                foreach (var (pX, pY, pN) in eks.Noktalar)
                {
                    s.Add((pX, pY, pN));
                }
                continue;
            }
            foreach (var (pX, pY, w) in e.YukNoktalari(perdeAdimM))
            {
                // Each load point takes its weight's share of N, e.g. N = 600 kN at weight 0.25
                // gives 150 kN.
                s.Add((pX, pY, k.NKn * w));
            }
        }
        return s;
    }

    /// <summary>Çift temelde eksantrik yayılımın bilgi notları: yayılan, kısmi temaslı,
    /// kenara toplanan ve ayak izi olmadığı için yayılamayan yüklerin sayıları.</summary>
    public List<string> CiftTemelEksantrikNotlari(string? ad = null)
    {
        var notlar = new List<string>();
        if (!Ayarlar.CiftTemel)
        {
            return notlar;
        }
        var a = ad ?? EtkinKombinasyon();
        if (a.Length == 0)
        {
            return notlar;
        }
        int kez = 0, kismi = 0, kenar = 0, izsiz = 0;
        foreach (var k in KombinasyonYuku(a))
        {
            var e = ElemanBul(k.Eleman);
            var eksantrik = Math.Abs(k.MxKnM) > 1e-9 || Math.Abs(k.MyKnM) > 1e-9;
            // These are the same skip rules as KombinasyonTekilleri, so the counts describe
            // exactly the loads spread there. Loads with no moment, non-positive N or an unknown
            // element are not counted.
            if (e == null || !eksantrik || k.NKn <= 1e-9)
            {
                continue;
            }
            if (!e.AyakIziVar)
            {
                // An eccentric load on an element without a footprint is counted separately.
                // KombinasyonTekilleri shares it over the weighted points instead.
                izsiz++;
                continue;
            }
            var eks = CiftTemelEksantrikYayilim.Yay(e.XM, e.YM, e.BxM, e.ByM, k.NKn, k.MxKnM, k.MyKnM);
            kez++;
            if (eks.KismiTemas)
            {
                kismi++;
            }
            if (eks.KenaraToplandi)
            {
                kenar++;
            }
        }
        // If nothing was spread or left unspread, no notes are produced.
        if (kez == 0 && izsiz == 0)
        {
            return notlar;
        }
        // The edge-gathered part is added only when at least one load was gathered at the edge.
        // This summary line appears even when kez is 0 but izsiz is positive.
        notlar.Add(OrtakDil.K(OrtakDil.ny(), kez, kismi, kenar > 0 ? OrtakDil.K(OrtakDil.nZ(), kenar) : OrtakDil.A()));
        if (izsiz > 0)
        {
            notlar.Add(OrtakDil.K(OrtakDil.nz(), izsiz));
        }
        return notlar;
    }

    /// <summary>Kombinasyonun momentli yüklerinin, elemanın yük noktalarına ağırlıklarıyla
    /// paylaştırılmış momentleri (x, y, Mx, My).</summary>
    public List<(double X, double Y, double Mx, double My)> KombinasyonMomentleri(
        string? ad = null, double perdeAdimM = 0.5)
    {
        var s = new List<(double, double, double, double)>();
        var a = ad ?? EtkinKombinasyon();
        if (a.Length == 0)
        {
            return s;
        }
        foreach (var k in KombinasyonYuku(a))
        {
            // Loads with both moments below the tolerance add nothing here. Their axial force is
            // handled by KombinasyonTekilleri.
            if (Math.Abs(k.MxKnM) < 1e-9 && Math.Abs(k.MyKnM) < 1e-9)
            {
                continue;
            }
            var e = ElemanBul(k.Eleman);
            if (e == null)
            {
                continue;
            }
            foreach (var (pX, pY, w) in e.YukNoktalari(perdeAdimM))
            {
                // Both moments are split with the same weights as the axial load.
                s.Add((pX, pY, k.MxKnM * w, k.MyKnM * w));
            }
        }
        return s;
    }

    /// <summary>NaN ise katsayı belirtilmemiş sayılır.</summary>
    public double YayilmaCsKatsayisi { get; set; } = double.NaN;
    /// <summary>
    /// NaN never compares equal to itself, so the unset state must be tested with IsNaN.
    /// </summary>
    public bool CsBelirtildi => !double.IsNaN(YayilmaCsKatsayisi);
    public double YataklanmaKnM3 { get; set; }
    public double PasternakGpKnM { get; set; }
    public string RadyeBetonSinifi { get; set; } = OrtakDil.nu();
    public double TemelDerinligiM { get; set; }
    public double AniOturmaPoisson { get; set; }
    public double AniOturmaEsKpa { get; set; }
    public double SikisabilirKalinlikM { get; set; }
    public double RadyeKalinlikM { get; set; } = 0.80;

    public double RaporRadyeKalinligiM { get; set; }
    public int BodrumKatAdedi { get; set; }
    public RaporKimligi Kimlik { get; set; } = new();

    public ZeminProfili Zemin { get; set; } = new();
    public KazikTanimi Kazik { get; set; } = new();
    public DayanimKatsayilari Katsayilar { get; set; } = new();
    public string Dts { get; set; } = OrtakDil.Ob();

    public YerelZeminSinifi YerelZeminSinifi { get; set; }

    public int Bys { get; set; }

    /// <summary>Bina yüksekliği metre.</summary>
    public double BinaYuksekligiM { get; set; }

    /// <summary>Bina yüksekliğinden BYS'yi günceller ve tablo notunu döndürür;
    /// yükseklik girilmemişse BYS'ye dokunmaz.</summary>
    public string BysiTazele()
    {
        // A height at or below the tolerance counts as not entered. Bys is kept and no note is
        // returned.
        if (BinaYuksekligiM <= 1e-9)
        {
            return OrtakDil.A();
        }
        var aday = Tablo33.Bys(BinaYuksekligiM, Dts);
        // Only a class between 1 and 8 is taken. Otherwise Bys keeps its value, but the table note
        // is still returned.
        if (aday >= 1 && aday <= 8)
        {
            Bys = aday;
        }
        return Tablo33.Not(BinaYuksekligiM, Dts);
    }

    public TemelAlani Alan { get; set; } = new();
    public HesapAyarlari Ayarlar { get; set; } = new();
    public KazikYerlesimKurali Kural { get; set; } = new();
    public TasarimSihirbaziGirdisi Sihirbaz { get; set; }
    public List<KazikYeri> Kaziklar { get; set; } = new();
    public List<RadyeKademesi> RadyeKademeleri { get; set; } = new();
    public KademeKazikDavranisi KademeDavranisi { get; set; }

    public List<RijitInkluzyon> Inkluzyonlar { get; set; } = new();

    /// <summary>Negatif sürtünme kararında kullanılan sürükleme nedenleri.</summary>
    public SuruklemeNedenleri SuruklemeNedenleri { get; set; } = new();

    /// <summary>Negatif sürtünme kararını yeniden verir ve kaynağı korunan önekle
    /// başlamayan tabakalara yazar. Tabakalar üst kota göre yukarıdan aşağı sıralanır;
    /// kararın sıra numarası 1'den başlar.</summary>
    public NegatifSurtunmeSonucu NegatifSurtunmeyiTazele()
    {
        var sonuc = NegatifSurtunmeKarari.Ver(Zemin, Kazik, SuruklemeNedenleri);
        if (!sonuc.KararVerildi)
        {
            return sonuc;
        }
        // The decision numbers layers from the top down, so sort by top elevation descending: Sira
        // 1 is the highest layer. OrderByDescending is stable, so layers with equal tops keep
        // their stored order.
        var siraliTabakalar = Zemin.Tabakalar.OrderByDescending(t => t.UstKotM).ToList();
        foreach (var t in sonuc.Tabakalar)
        {
            // Sira starts at 1, so Sira - 1 indexes the sorted list. Decisions beyond the layer
            // count are skipped rather than throwing. A layer whose source starts with the
            // preserved prefix keeps its own value and source, so the refresh never overwrites it.
            if (t.Sira - 1 < siraliTabakalar.Count)
            {
                var tabaka = siraliTabakalar[t.Sira - 1];
                if (!tabaka.NegatifKaynagi.StartsWith(OrtakDil.OA(), StringComparison.OrdinalIgnoreCase))
                {
                    tabaka.NegatifSurtunme = t.Negatif;
                    tabaka.NegatifKaynagi = OrtakDil.Oa() + t.Gerekce;
                }
            }
        }
        return sonuc;
    }

    /// <summary>Kademe davranışını modele uygular ve hesap projesini kurar.</summary>
    public KazikProjesi HesapProjesi()
    {
        // Uygula changes this model first. HesapProjesiHam relies on the step behaviour already
        // being applied.
        RadyeKademeHesabi.Uygula(this);
        return HesapProjesiHam();
    }

    /// <summary>Kademe uygulanmış modelden hesap projesini kurar.</summary>
    private KazikProjesi HesapProjesiHam()
    {
        var etkin = DurumZemini();
        // The soil comes from the effective state, not the raw Zemin. GrupAdet is at least 1 even
        // when no piles are placed.
        return new KazikProjesi
        {
            Ad = Ad,
            Zemin = etkin.Profil,
            Kazik = Kazik,
            Katsayilar = Katsayilar,
            Dts = Dts,
            Ayarlar = Ayarlar,
            GrupAdet = Math.Max(1, Kaziklar.Count),
            GrupAralikM = Kural.EnKucukAralikM(),
        };
    }

    /// <summary>Halka yerleşimde halka merkezine göre, diğerlerinde sol üstten
    /// kazıkları numaralar.</summary>
    public void NumaralariTazele()
    {
        // Ring layouts number around the ring centre found from Alan. All other layout types
        // number from the top left.
        if (Kural.Tip == KazikYerlesimTipi.Halka)
        {
            KazikYerlesim.HalkaNumarala(Kaziklar, KazikYerlesim.HalkaMerkezi(Alan));
        }
        else
        {
            KazikYerlesim.SolUsttenNumarala(Kaziklar);
        }
    }

    /// <summary>Derin kopya; kimlik damgasını da taşır.</summary>
    public KazikProjeModeli Kopyala() =>
        System.Text.Json.JsonSerializer.Deserialize<KazikProjeModeli>(
            System.Text.Json.JsonSerializer.Serialize(this, KazikProjeDosyasi.JsonAyarlari),
            KazikProjeDosyasi.JsonAyarlari)!;
}
