using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using ZeminIyilestirme.Ayarlar;
using ZeminIyilestirme.Domain.Yontemler;
using ZeminIyilestirme.Plan;
using Nk = KazikTemelleri.Plan.Nk;
using Geometri = KazikTemelleri.Plan.Geometri;

namespace ZeminIyilestirme.Domain;

/// <summary>
/// Bir projenin tamamı — üretimlerin (kuralların) ve kolonların (imalatların)
/// sahibi. Uygulama her an bu modeli gösterir; kaydet/aç bu modeli okur/yazar.
/// </summary>
public sealed class ProjeModeli
{
    /// <summary>Şu anki ayar sürümü.</summary>
    public const int GuncelAyarSurumu = 1;

    private EnjeksiyonParametreleri enjeksiyon = new();
    private bool turElleDegistirildi;

    public string Ad { get; set; } = Ortak.Metinler.Varsayilan;

    public string Isveren { get; set; } = string.Empty;
    public string Muhendis { get; set; } = string.Empty;
    public string Yer { get; set; } = string.Empty;
    public string AdaParsel { get; set; } = string.Empty;
    public string Notlar { get; set; } = string.Empty;

    public IyilestirmeYontemi Yontem { get; set; } = IyilestirmeYontemi.Enjeksiyon;

    /// <summary>Enjeksiyon türü artık enjeksiyon parametrelerinin parçası — burada
    /// vekil olarak açık kalsın diye ayna özellik.</summary>
    public EnjeksiyonTuru EnjeksiyonTuru
    {
        get => Enjeksiyon.Tur;
        set
        {
            Enjeksiyon.Tur = value;
            turElleDegistirildi = true;
        }
    }

    public JetGroutParametreleri Jet { get; set; } = new();
    public DsmParametreleri Dsm { get; set; } = new();
    public TasKolonParametreleri TasKolon { get; set; } = new();
    public ProjeKunye Kunye { get; set; } = new();

    /// <summary>Enjeksiyon parametreleri. Tür daha önce <see cref="EnjeksiyonTuru"/>
    /// üzerinden ayarlandıysa yeni parametrelerde de o tür korunur.</summary>
    public EnjeksiyonParametreleri Enjeksiyon
    {
        get => enjeksiyon;
        set
        {
            // Assigning null gives fresh default parameters, so Enjeksiyon is never null.
            var yeni = value ?? new EnjeksiyonParametreleri();
            // Once the type has been set through EnjeksiyonTuru, replacing the parameters keeps
            // the current type. Nothing shown here clears the flag.
            if (turElleDegistirildi)
                yeni.Tur = enjeksiyon.Tur;
            enjeksiyon = yeni;
        }
    }

    /// <summary>Zemin profili — proje dosyasıyla birlikte kaydedilir.</summary>
    public ZeminProfili Zemin { get; set; } = new();

    /// <summary>Temel alanı köşeleri.</summary>
    public TemelAlani Alan { get; set; } = new();

    public TemelGeometrisi Temel { get; set; } = new();

    /// <summary>Kullanıcının tanımladığı yerleşim kuralları — her biri bir üretim.</summary>
    public List<YerlesimKurali> Kurallar { get; set; } = new();

    /// <summary>Bütün üretilmiş kolonlar (her kuraldan, farklı yöntemlerden olabilir).</summary>
    public List<Kolon> Kolonlar { get; set; } = new();

    public string CizimDosyasi { get; set; } = string.Empty;
    public CizimBirimi CizimBirimi { get; set; } = CizimBirimi.Santimetre;

    // Oturma/taşıma gücü denetimi.
    public double YapiYukuKpa { get; set; } = 150.0;      // q — temel basıncı
    public double DepremYukuKpa { get; set; }             // Δσ — yük artışı
    /// <summary>Önceki hesabın taşıma gücü (kPa).</summary>
    public double OncekiTasimaGucuKpa { get; set; }

    /// <summary>Önceki hesabın toplam oturması (cm).</summary>
    public double OncekiOturmaCm { get; set; }
    /// <summary>Önceki hesabın ani (elastik) oturması (cm).</summary>
    public double OncekiAniOturmaCm { get; set; }
    /// <summary>Önceki hesabın konsolidasyon oturması (cm).</summary>
    public double OncekiKonsolidasyonOturmaCm { get; set; }
    /// <summary>Önceki hesabın yataklanma katsayısı (kN/m³).</summary>
    public double OncekiYataklanmaKnM3 { get; set; }

    /// <summary>Taşıma gücü hesabındaki emniyet katsayısı.</summary>
    public double TasimaGamaRv { get; set; } = 1.4;

    /// <summary>Veri nereden geldi (elle / Excel / CPT).</summary>
    public string VeriKaynagi { get; set; } = string.Empty;

    /// <summary>Çekilen CPT verisinin ham JSON'u — proje dosyasıyla birlikte kaydedilir.</summary>
    public string CptJson { get; set; } = string.Empty;

    /// <summary>Hesapların üretildiği ayar sürümü; bu bilgiyi taşımayan eski
    /// dosyalarda boş kalır.</summary>
    public int? AyarSurumu { get; set; }

    /// <summary>Çalışma sırasındaki gözlemler. Serileştirmeye dahil değil.</summary>
    [JsonIgnore]
    public List<string> GocNotlari { get; set; } = new();

    public double EsElleKpa { get; set; }

    /// <summary>Bu projede kullanılan genel ayarlar.</summary>
    public GenelAyarlar Ayarlar { get; set; } = new();

    /// <summary>Sonraki yerleşim kuralına verilecek numara — proje
    /// kaydı/açılışıyla gider.</summary>
    public int SonrakiKuralNo { get; set; } = 1;

    /// <summary>Yeni bir kural ekler; projenin yöntemiyle ve temel alt kotundan
    /// başlayan varsayılan kotlarla doldurur.</summary>
    public YerlesimKurali KuralEkle()
    {
        var kural = new YerlesimKurali
        {
            No = SonrakiKuralNo++,
        };
        kural.YontemiAyarla(Yontem);
        kural.UstKotM = Temel.TemelAltKotuM;
        // The default depth runs 15 m below the foundation base. For example, a base at -2.0 gives
        // a rule from -2.0 down to -17.0.
        kural.AltKotM = Temel.TemelAltKotuM - 15.0;
        kural.Ad = $"{YontemAdlari.Ad(Yontem)} #{kural.No}";
        Kurallar.Add(kural);
        return kural;
    }

    /// <summary>Bir kuralı ve o kuraldan üretilmiş kolonları siler.</summary>
    public void KuralSil(int kuralNo)
    {
        Kurallar.RemoveAll(k => k.No == kuralNo);
        // Manual columns carry KuralNo 0, so calling this with 0 would remove every manual column.
        Kolonlar.RemoveAll(k => k.KuralNo == kuralNo);
        NumaralariTazele();
    }

    /// <summary>
    /// Bir kuralı, o anki alan/temel geometrisiyle yeniden üretir. O kuraldan
    /// gelen kolonları yenileriyle değiştirir; elle konanlara dokunmaz.
    /// </summary>
    public YerlesimSonucu KuraliUret(int kuralNo)
    {
        var kural = Kurallar.FirstOrDefault(k => k.No == kuralNo);
        // An unknown rule number returns an empty result and leaves the columns untouched.
        if (kural is null) return new YerlesimSonucu();

        // This is a separate list taken before the removal below, so Yerlesim.Uret still receives
        // this rule's current columns.
        var elle = Kolonlar.Where(k => k.KuralNo == kuralNo).ToList();
        var sonuc = Yerlesim.Uret(kural, Alan, elle);

        // Yalnız bu kuraldan gelenleri değiştir.
        Kolonlar.RemoveAll(k => k.KuralNo == kuralNo);
        Kolonlar.AddRange(sonuc.Kolonlar);
        NumaralariTazele();
        return sonuc;
    }

    /// <summary>
    /// Yöntem değişiminde eski yöntemle ilgili kaç kolon ve kural etkileneceğini
    /// önizler — hiçbir şey ellemez.
    /// </summary>
    public YontemDegisimiSayimi YontemDegisiminiSay(IyilestirmeYontemi yeni)
    {
        if (yeni == Yontem)
            return new YontemDegisimiSayimi(Yontem, yeni, 0, 0, 0);

        // KuralNo > 0 means the column was generated by a rule. KuralNo <= 0 means it was placed
        // by hand.
        int uretilmis = Kolonlar.Count(k => k.Yontem == Yontem && k.KuralNo > 0);
        int elle = Kolonlar.Count(k => k.Yontem == Yontem && k.KuralNo <= 0);
        int kural = Kurallar.Count(k => k.Yontem == Yontem);
        return new YontemDegisimiSayimi(Yontem, yeni, uretilmis, elle, kural);
    }

    /// <summary>
    /// Projenin genel iyileştirme yöntemini değiştirir. Diğer yöntemlere ait
    /// kural ve kolonlar olduğu gibi kalır.
    /// </summary>
    /// <param name="yeni">Yeni genel yöntem.</param>
    /// <param name="kurallariCevir">true ise eski yöntemdeki kurallar yeni yönteme
    /// çevrilir (çap yeni yöntemin varsayılanı olur) ve bütün kurallar yeniden
    /// üretilir; false ise eski yöntemdeki kurallar ve onlardan üretilmiş kolonlar
    /// silinir.</param>
    /// <param name="elleKonanlariDaSil">Elle konmuş (kuraldan gelmeyen) ve eski
    /// yöntemle çizilmiş kolonlar da silinir.</param>
    public YontemDegisimiSayimi YontemiDegistir(IyilestirmeYontemi yeni,
                                                bool kurallariCevir, bool elleKonanlariDaSil)
    {
        // Counts are taken before anything changes and while Yontem is still the old method. The
        // caller gets the pre-switch numbers.
        var sayim = YontemDegisiminiSay(yeni);
        // Switching to the same method returns zero counts and changes nothing.
        if (yeni == Yontem) return sayim;

        var eski = Yontem;

        if (kurallariCevir)
        {
            foreach (var k in Kurallar.Where(x => x.Yontem == eski))
            {
                k.Yontem = yeni;
                // Only the method and diameter are converted. The rule keeps its levels and other
                // settings.
                k.CapM = YontemAdlari.VarsayilanCapM(yeni);
            }
        }
        else
        {
            // The numbers are collected before the rules are removed, because afterwards the
            // removed rules' columns could no longer be matched.
            var kuralNolar = Kurallar.Where(k => k.Yontem == eski).Select(k => k.No).ToHashSet();
            Kurallar.RemoveAll(k => kuralNolar.Contains(k.No));
            Kolonlar.RemoveAll(k => kuralNolar.Contains(k.KuralNo));
        }

        // This runs in both branches. Only the old method's manual columns are removed.
        if (elleKonanlariDaSil)
            Kolonlar.RemoveAll(k => k.Yontem == eski && k.KuralNo <= 0);

        Yontem = yeni;

        // This regenerates every rule, including rules of other methods. The delete branch only
        // removed columns, so it just renumbers.
        if (kurallariCevir) TumKurallariUret();
        else NumaralariTazele();

        return sayim;
    }

    /// <summary>Tüm yerleşim kurallarını sırayla üretir (toplu üret).</summary>
    public List<YerlesimSonucu> TumKurallariUret()
    {
        var sonuclar = new List<YerlesimSonucu>();
        // For each rule, any missing rule number yields an empty result rather than an exception.
        foreach (var k in Kurallar.ToList())          // ToList: KuraliUret listeye dokunuyor
            sonuclar.Add(KuraliUret(k.No));
        return sonuclar;
    }

    /// <summary>Elle bir kolon ekler — hiçbir kuraldan gelmez (KuralNo = 0), serbest taşınabilir.</summary>
    public Kolon KolonEkle(double x, double y, YerlesimKurali? kural = null)
    {
        var kolon = new Kolon
        {
            X = x,
            Y = y,
            Yontem = kural?.Yontem ?? Yontem,
            CapM = kural?.CapM ?? YontemAdlari.VarsayilanCapM(Yontem),
            UstKotM = kural?.UstKotM ?? Temel.TemelAltKotuM,
            AltKotM = kural?.AltKotM ?? Temel.TemelAltKotuM - 15.0,
            BosDelgiM = kural?.BosDelgiM ?? 0,
            KuralNo = 0,
            ElleTasindi = true,
        };
        Kolonlar.Add(kolon);
        NumaralariTazele();
        return kolon;
    }

    /// <summary>Bir kolonu siler. Kolon bir yerleşim kuralından gelmişse
    /// (<see cref="Kolon.KuralNo"/> &gt; 0) silinen noktası o kuralın
    /// <see cref="YerlesimKurali.YasakNoktalar"/> listesine de eklenir — aksi halde
    /// yeniden üretildiğinde kolon aynı konuma geri konurdu.</summary>
    public bool KolonSil(int no)
    {
        var k = Kolonlar.FirstOrDefault(x => x.No == no);
        if (k is null) return false;

        // The point is recorded from the column before it is removed.
        SilinceYasagaEkle(k);
        Kolonlar.Remove(k);
        NumaralariTazele();
        return true;
    }

    /// <summary>Silinen bir kolonu, bir kuraldan üretildiyse o kuralın yasak
    /// noktalarına ekler (elle konmuş bir kolon için bir şey yapmaz).</summary>
    public void SilinceYasagaEkle(Kolon k)
    {
        if (k.KuralNo <= 0) return;

        var kural = Kurallar.FirstOrDefault(x => x.No == k.KuralNo);
        // If the rule no longer exists, nothing is recorded.
        kural?.YasakNoktalar.Add(k.Nokta);
    }

    /// <summary>
    /// Kolonlara numara verir: yukarıdan aşağı (y büyükten küçüğe), aynı
    /// yükseklikte soldan sağa.
    /// </summary>
    public void NumaralariTazele()
    {
        // Numbers are positional and change after every add, remove or regeneration. Callers of
        // KolonSil must use the current numbers. Y values are compared exactly, so slightly
        // different Y values fall on separate rows.
        var sirali = Kolonlar
            .OrderByDescending(k => k.Y)          // y büyüktür = üstte
            .ThenBy(k => k.X)
            .ToList();

        // Numbering runs 1 through Count with no gaps.
        for (int i = 0; i < sirali.Count; i++)
            sirali[i].No = i + 1;
    }

    /// <summary>Temel alanı köşeleri ile kolonları birlikte kapsayan plan kutusu.</summary>
    public (double MinX, double MinY, double MaxX, double MaxY) PlanKutusu()
    {
        var noktalar = new List<Nk>();
        noktalar.AddRange(Alan.Koseler);
        noktalar.AddRange(Kolonlar.Select(k => k.Nokta));
        return Geometri.SinirKutusu(noktalar);
    }

    /// <summary>Toplam metre (imalat uzunluğu toplamı).</summary>
    public double ToplamImalatBoyuM => Kolonlar.Sum(k => k.BoyM);
    /// <summary>Toplam delgi uzunluğu (m).</summary>
    public double ToplamDelgiBoyuM => Kolonlar.Sum(k => k.ToplamDelgiM);
    /// <summary>Toplam hacim (konulan miktar toplamı, m³).</summary>
    public double ToplamHacimM3 => Kolonlar.Sum(k => k.HacimM3);

    /// <summary>
    /// The initializer sets EnjeksiyonTuru before Enjeksiyon. The EnjeksiyonTuru setter always
    /// marks the copy's type as hand-set, so the Enjeksiyon assignment that follows keeps the
    /// source's type. Any later Enjeksiyon assignment on the copy will keep it too.
    /// </summary>
    public ProjeModeli Kopyala() => new()
    {
        Ad = Ad,
        Isveren = Isveren, Muhendis = Muhendis, Yer = Yer, AdaParsel = AdaParsel, Notlar = Notlar,
        Yontem = Yontem, EnjeksiyonTuru = EnjeksiyonTuru,
        Jet = Jet.Kopyala(), Dsm = Dsm.Kopyala(), TasKolon = TasKolon.Kopyala(),
        Kunye = Kunye.Kopyala(), Enjeksiyon = Enjeksiyon.Kopyala(),
        Zemin = Zemin.Kopyala(), Alan = Alan.Kopyala(), Temel = Temel.Kopyala(),
        Kurallar = Kurallar.Select(k => k.Kopyala()).ToList(),
        Kolonlar = Kolonlar.Select(k => k.Kopyala()).ToList(),
        CizimDosyasi = CizimDosyasi, CizimBirimi = CizimBirimi,
        YapiYukuKpa = YapiYukuKpa, DepremYukuKpa = DepremYukuKpa,
        OncekiTasimaGucuKpa = OncekiTasimaGucuKpa, OncekiOturmaCm = OncekiOturmaCm,
        OncekiAniOturmaCm = OncekiAniOturmaCm, OncekiKonsolidasyonOturmaCm = OncekiKonsolidasyonOturmaCm,
        OncekiYataklanmaKnM3 = OncekiYataklanmaKnM3, TasimaGamaRv = TasimaGamaRv,
        VeriKaynagi = VeriKaynagi, CptJson = CptJson, AyarSurumu = AyarSurumu,
        GocNotlari = new List<string>(GocNotlari),
        EsElleKpa = EsElleKpa,
        Ayarlar = Ayarlar.Kopyala(),
        SonrakiKuralNo = SonrakiKuralNo,
    };

    /// <summary>Yöntem değişiminden etkilenecek kolon ve kural sayıları.</summary>
    public sealed record YontemDegisimiSayimi(IyilestirmeYontemi Eski, IyilestirmeYontemi Yeni,
                                              int UretilmisKolon, int ElleKolon, int Kural)
    {
        /// <summary>Eski yöntemden etkilenecek herhangi bir kolon ya da kural var mı.</summary>
        public bool IzVar => UretilmisKolon > 0 || ElleKolon > 0 || Kural > 0;
    }
}
