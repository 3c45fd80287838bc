using KazikTemelleri.Hesap;
using QuadeLin.Ortak;

namespace KazikTemelleri.Domain;

/// <summary>Kazık tanımı: tip, geometri, beton/çelik malzemesi ve kesit özellikleri. Birimler kN/m cinsindendir.</summary>
public sealed class KazikTanimi
{
    private KazikTipi _tip = KazikTipi.ForeKazik;
    private double _cap = 0.80;   // m
    private double _ustKot;
    private double _altKot = -20.0;
    private string _betonSinifi = Beton.VarsayilanSinif;
    private double _eKpa = 32_000_000;
    private double _eElleKpa;
    private double _et;        // mm — çelik boru et kalınlığı

    /// <summary>Çelik elastisite modülü (kPa).</summary>
    public const double CelikEKpa = 2.0e8;
    private double _atalet;
    private bool _celikIc = false;
    private string _celikSinifi = "";
    private double _fyKpa = 235_000;

    public KazikTipi Tip { get => _tip; set => _tip = value; }
    /// <summary>Kazık (boru) dış çapı m.</summary>
    public double CapM { get => _cap; set => _cap = value; }
    /// <summary>Üst kot m.</summary>
    public double UstKotM { get => _ustKot; set => _ustKot = value; }
    /// <summary>Alt kot m.</summary>
    public double AltKotM { get => _altKot; set => _altKot = value; }
    /// <summary>Boy m = Üst − Alt.</summary>
    public double BoyM => UstKotM - AltKotM;
    /// <summary>Boru et kalınlığı mm.</summary>
    public double EtKalinligiMm { get => _et; set => _et = value; }

    /// <summary>Boru çelik sınıfı adı (ör. "S235"). Boşsa <see cref="CelikFyKpa"/> elle verilen değer olarak kalır.</summary>
    public string CelikSinifi { get => _celikSinifi; set => _celikSinifi = value; }

    /// <summary>Çelik akma dayanımı (kPa). Tanımlı bir çelik sınıfı seçildiğinde <see cref="CelikSinifiUygula"/> ile ayarlanır.</summary>
    public double CelikFyKpa { get => _fyKpa; set => _fyKpa = value; }

    /// <summary>Seçili boru çelik sınıfını <see cref="CelikFyKpa"/>'ya uygular (<see cref="CelikSinifi"/> boşsa elle değere
    /// dokunulmaz). Bulunamayan bir ad hata satırı döndürür ve mevcut değer korunur.</summary>
    public string CelikSinifiUygula()
    {
        if (string.IsNullOrWhiteSpace(CelikSinifi))
            return $"Çelik FY (elle) = {CelikFyKpa / 1000.0:F0} MPa (≈ yerinde-dökme çelik boru, EK.B)";
        var c = CelikSinifleri.Bul(CelikSinifi);
        if (c == null)
            return $"ÇELİK HATA: boru çelik sınıfı {CelikSinifi} listede yok → varsayılan {CelikFyKpa / 1000.0:F0} MPa ({string.Join(", ", CelikSinifleri.Adlar)})";
        // Overwrites any manual fy. An unknown name leaves the current value untouched.
        CelikFyKpa = c.FyKpa;
        return $"{c.Ad} ({c.EnAdi}): fy = {c.FyKpa / 1000.0:F0} MPa (EK.B.7 Tablo-18; minimum akma, ortalama değil; ör. S235→235, S355→355 MPa)";
    }

    /// <summary>Beton sınıfı adı (örn. C30/37).</summary>
    public string BetonSinifi { get => _betonSinifi; set => _betonSinifi = value; }

    /// <summary>Kazık malzemesinin elastisite modülü kPa.</summary>
    public double EKpa { get => _eKpa; set => _eKpa = value; }

    /// <summary>E'yi belirler: mikro kazıkta ve çelik boru kazıkta çelik modülü, beton kazıkta beton sınıfının modülü.
    /// <see cref="EElleKpa"/> verilmişse her durumda elle değer uygulanır.</summary>
    public string BetonSinifiUygula()
    {
        // An empty class returns before any branch, so EKpa keeps its current value and the manual
        // E is not applied, even for steel piles.
        if (string.IsNullOrWhiteSpace(BetonSinifi))
            return $"Beton E = {EKpa / 1000.0:F0} MPa HATA (boş sınıf; varsayılan kalır)";
        if (MikroBoruMu)
        {
            // Mikro kazıkta EA/EI boru+grout kesitinden hesaplanır; EKpa çelik modülüne ayarlanır.
            EKpa = CelikEKpa;
            return ElleUyariEk($"Mikro kazık (HSS/çok katmanlı): E_a = {200.0:F0} GPa (çelik boru)" + " — gerçek kesitten: " + KesitKarariSatiri());
        }
        if (CelikBoruMu)
        {
            // Çelik boru kazıkta beton modülü kullanılmaz; E çelik modülüdür.
            EKpa = CelikEKpa;
            return ElleUyariEk($"Çelik kazık Ea = {200.0:F0} GPa (beton sınıfı adı not olarak korunur)" + " — " + KesitKarariSatiri());
        }
        EKpa = Beton.EKpa(BetonSinifi);
        string not = Beton.Not(BetonSinifi);
        return ElleUyariEk(not);
    }

    /// <summary>Elle verilen E (kPa); 0 ise E otomatik türetilir.</summary>
    public double EElleKpa { get => _eElleKpa; set => _eElleKpa = value; }

    private string ElleUyariEk(string not)
    {
        // An EElleKpa at or below 1e-9 counts as unset. Otherwise it replaces the E just derived
        // by the caller, so this call must come after that assignment.
        if (EElleKpa <= 1e-9) return not;
        EKpa = EElleKpa;
        return not + " — ama LUTFEN ELLE E/EI: " + QuadeLin.Ortak.OrtakDil.K("E {0:F0} MPa (ELLE)", EElleKpa / 1000.0);
    }

    /// <summary>Aynı kazık tipi ve malzeme özelliklerini yeni çap/boya klonlar; baş düşüşü kadar üst kot aşağı ötelenir.</summary>
    public KazikTanimi TipKopyasi(double capM, double boyM, double basDususuM = 0)
        => new()
        {
            Tip = Tip,
            CapM = capM,
            UstKotM = UstKotM - System.Math.Max(0, basDususuM),
            AltKotM = UstKotM - System.Math.Max(0, basDususuM) - boyM,
            BetonSinifi = BetonSinifi,
            EKpa = EKpa, EElleKpa = EElleKpa,
            EtKalinligiMm = EtKalinligiMm,
            CelikBoruIcDolu = CelikBoruIcDolu,
            CelikSinifi = CelikSinifi,
            CelikFyKpa = CelikFyKpa,
            AtaletElleM4 = AtaletElleM4, MikroAderansKpa = MikroAderansKpa, AkmaMomentiKnM = AkmaMomentiKnM, UcDirenciElleKpa = UcDirenciElleKpa,
            MikroCelikBoru = MikroCelikBoru, MikroBoruDisCapMm = MikroBoruDisCapMm, MikroBoruEtMm = MikroBoruEtMm,
            MikroSerbetIcDolu = MikroSerbetIcDolu, MikroSerbetDisDolu = MikroSerbetDisDolu,
            Donati = Donati
        };

    /// <summary>Dairesel brüt kesit alanı A = π·D²/4 (m²).</summary>
    public double AlanM2 => System.Math.PI * CapM * CapM / 4.0;
    /// <summary>Kazık çevresi C = π·D (m).</summary>
    public double CevreM => System.Math.PI * CapM;

    /// <summary>Elle verilen atalet momenti I (m⁴); 0'dan büyükse hesaplanan değerin yerine kullanılır.</summary>
    public double AtaletElleM4 { get => _atalet; set => _atalet = value; }
    /// <summary>Çelik boru kazığın içi beton dolu mu? Doluysa iç beton, modül oranıyla I'ya eklenir.</summary>
    public bool CelikBoruIcDolu { get => _celikIc; set => _celikIc = value; }
    /// <summary>Çakma çelik boru kazıkta true (halka kesiti: I = π(D⁴−d⁴)/64, W = I/(D/2)).</summary>
    public bool CelikBoruMu => Tip == KazikTipi.CakmaCelikBoru;
    /// <summary>Çelik borunun İÇ çapı = D − 2·et (m); et=0/bilinmiyorsa 0.</summary>
    public double BoruIcCapM
    {
        get
        {
            double etM = System.Math.Max(0, EtKalinligiMm) / 1000.0;
            // A zero or unknown wall thickness returns 0, and AtaletM4 then falls back to the
            // gross circle.
            if (etM <= 1e-9) return 0;
            // Clamped to 0 when 2·wall ≥ D.
            return System.Math.Max(0, CapM - 2 * etM);
        }
    }
    /// <summary>Atalet momenti I (m⁴): elle değer, mikro kazık kesiti, brüt daire veya çelik halka (+ isteğe bağlı iç beton).</summary>
    public double AtaletM4
    {
        get
        {
            if (AtaletElleM4 > 1e-12) return AtaletElleM4;
            if (MikroBoruMu)
                return MikroBoruKesiti().EiKnM2 / System.Math.Max(1.0, EKpa);   // EI → eşdeğer I
            double gross = System.Math.PI * System.Math.Pow(CapM, 4) / 64.0;
            if (!CelikBoruMu) return gross;
            double ic = BoruIcCapM;
            if (ic <= 1e-9) return gross;
            // Ring inertia of the pipe wall. For example, D = 0.8 m with a 20 mm wall gives d =
            // 0.76 m and I = π(0.4096 − 0.3336)/64 ≈ 0.00373 m⁴, against a gross 0.0201 m⁴.
            double halka = System.Math.PI * (System.Math.Pow(CapM, 4) - System.Math.Pow(ic, 4)) / 64.0;
            if (!CelikBoruIcDolu) return halka;
            // Modular ratio n = Ec/Es turns the inner concrete into an equivalent steel area. For
            // example, Ec = 32 000 000 kPa gives n = 32e6/2e8 = 0.16.
            double n = Beton.EKpa(string.IsNullOrWhiteSpace(BetonSinifi) ? Beton.VarsayilanSinif : BetonSinifi) / CelikEKpa;
            double icBeton = System.Math.PI * System.Math.Pow(ic, 4) / 64.0;
            return halka + n * icBeton;
        }
    }

    public string KesitKarariSatiri()
    {
        if (AtaletElleM4 > 1e-12)
            return $"Kullanıcı elle I = {AtaletElleM4:E4} m⁴ → EI/EA BÖYLE";
        if (MikroBoruMu)
            return MikroBoruKesiti().Ozet;
        if (!CelikBoruMu) return $"Beton/dolu gross I = πD⁴/64 = {AtaletM4:E4} m⁴";
        double idia = BoruIcCapM;
        if (idia <= 1e-9) return "Boru et kalınlığı/çapı yok — beton gross.";
        if (!CelikBoruIcDolu)
            return $"Halka: D={CapM*1000:F0} mm, et={EtKalinligiMm:F0} mm, iç={idia*1000:F0} mm → I={AtaletM4:E4} m⁴ (iç boş, geometrik halka, Ea={200.0:F0} GPa)";
        return $"Halka + iç beton: D={CapM*1000:F0} mm, et={EtKalinligiMm:F0} mm, iç={idia*1000:F0} mm → I_eş={AtaletM4:E4} m⁴ (halka + n·I_iç dolu beton katkısı, Ea={200.0:F0} GPa)";
    }

    public (double wM3, double mRkKnM) CelikBoruKesitDayanimi()
    {
        // Non-steel-pipe types and a zero diameter return (0, 0).
        if (!CelikBoruMu || CapM <= 1e-9) return (0, 0);
        double wm = AtaletM4 / (CapM / 2.0);
        return (wm, wm * CelikFyKpa);
    }

    private double _mikroD, _mikroT;
    /// <summary>
    /// Both grout zones count as filled unless switched off.
    /// </summary>
    private bool _mikroCelik, _mikroIcDolu = true, _mikroDisDolu = true;
    private double _mikroAderans, _akmaMoment;
    /// <summary>Mikro kazıkta çelik boru + grout bileşik kesiti kullanılsın mı?</summary>
    public bool MikroCelikBoru { get => _mikroCelik; set => _mikroCelik = value; }
    /// <summary>Borunun DIŞ çapı (mm).</summary>
    public double MikroBoruDisCapMm { get => _mikroD; set => _mikroD = value; }
    /// <summary>Boru et kalınlığı (mm).</summary>
    public double MikroBoruEtMm { get => _mikroT; set => _mikroT = value; }
    /// <summary>Boru içi grout dolu mu? False→boru içi katkı vermez.</summary>
    public bool MikroSerbetIcDolu { get => _mikroIcDolu; set => _mikroIcDolu = value; }
    /// <summary>Boru ile delgi çeperi arası grout dolu mu? False→dış grout göz ardı edilir.</summary>
    public bool MikroSerbetDisDolu { get => _mikroDisDolu; set => _mikroDisDolu = value; }

    /// <summary>Mikro kazık bileşik kesit modeli geçerli mi (mikro kazık tipi, çelik boru seçili, geçerli çap ve et)?</summary>
    public bool MikroBoruMu => Tip == KazikTipi.MicroPile && MikroCelikBoru && MikroBoruDisCapMm > 1e-9 && MikroBoruEtMm > 1e-9
        && 2 * MikroBoruEtMm < MikroBoruDisCapMm;

    /// <summary>Mikro kazığın çelik boru + grout bileşik kesitini hesaplar (alanlar, atalet, EA, EI, dayanımlar, özet).</summary>
    public MikroKesit MikroBoruKesiti()
    {
        double ds = System.Math.Max(0, MikroBoruDisCapMm) / 1000.0;
        // Negative inputs are clamped, and the inner diameter stops at zero if the wall exceeds
        // the radius. This method can run even when MikroBoruMu is false.
        double dd = System.Math.Max(0, ds - 2 * System.Math.Max(0, MikroBoruEtMm) / 1000.0);
        // The outer grout reaches the larger of the design diameter and the pipe OD. When the pipe
        // is wider, the outer annulus becomes zero instead of negative, and the case is flagged
        // below.
        double keynak = System.Math.Max(CapM, ds);
        double s = System.Math.PI * (ds * ds - dd * dd) / 4.0;
        double i = System.Math.PI * (System.Math.Pow(ds, 4) - System.Math.Pow(dd, 4)) / 64.0;
        double sG = (MikroSerbetIcDolu ? System.Math.PI * dd * dd / 4.0 : 0.0) + (MikroSerbetDisDolu ? System.Math.PI * (keynak * keynak - ds * ds) / 4.0 : 0.0);
        double iG = (MikroSerbetIcDolu ? System.Math.PI * System.Math.Pow(dd, 4) / 64.0 : 0.0) + (MikroSerbetDisDolu ? System.Math.PI * (System.Math.Pow(keynak, 4) - System.Math.Pow(ds, 4)) / 64.0 : 0.0);
        string cinsi = string.IsNullOrWhiteSpace(BetonSinifi) ? Beton.VarsayilanSinif : BetonSinifi;
        // An undefined class falls back to the default class modulus, and fck falls back to 30
        // MPa.
        double eGrout = Beton.Tanimli(cinsi) ? Beton.EKpa(cinsi) : Beton.EKpa(Beton.VarsayilanSinif); // grout modülü beton sınıfından
        double fck = Beton.Tanimli(cinsi) ? Beton.FckMpa(cinsi) : 30.0;
        // Akma dayanımı: seçili boru çelik sınıfı varsa o, yoksa CelikFyKpa.
        double fyBoruAdatif = CelikFyKpa;
        CelikSinifi r;
        if (!string.IsNullOrWhiteSpace(CelikSinifi))
        {
            r = CelikSinifleri.Bul(CelikSinifi);
            if (r != null) fyBoruAdatif = r.FyKpa;
        }
        double ea = CelikEKpa * s + eGrout * sG;
        double ei = CelikEKpa * i + eGrout * iG;
        // Compression uses 0.85·fck/1.5 on the grout plus fy/1.15 on the steel. fck in MPa ×1000
        // gives kPa, so kPa·m² gives kN. For example, fck = 30 gives 0.85·20 000 = 17 000 kPa on
        // the grout.
        double nrk = 0.85 * (fck * 1000.0 / 1.5) * sG + fyBoruAdatif / 1.15 * s;
        // Tension is carried by the steel pipe alone, with the grout ignored.
        double nre = fyBoruAdatif / 1.15 * s;
        // The elastic section modulus uses only the pipe's I, so the grout adds nothing to the
        // yield moment.
        double wel = ds > 1e-9 ? i / (ds / 2.0) : 0.0;
        double myK = wel * fyBoruAdatif;
        // The 1e-9 tolerance keeps a pipe equal to the design diameter from being flagged.
        bool deler = ds > CapM + 1e-9;
        string ozet = System.FormattableString.Invariant($"Mikro kazık serbest kesit: D={ds*1000:F1} mm, et={MikroBoruEtMm:F1} mm, fy={fyBoruAdatif/1000:F0} MPa, tasarım D={CapM*1000:F0} mm, iç grout {(MikroSerbetIcDolu?"dolu":"boş")}, dış grout {(MikroSerbetDisDolu?"dolu":"boş")}, beton={cinsi}")
            + System.FormattableString.Invariant($" → As={s*10000:F2} cm², Ag={sG*10000:F2} cm², Is={i*1e8:F1} cm⁴, Ig={iG*1e8:F1} cm⁴, EA={ea:F1} kN, EI={ei:F2} kN m²")
            + System.FormattableString.Invariant($", NRd basınç={nrk:F1} kN, NRd çekme={nre:F1} kN, My={wel*fyBoruAdatif:F1} kN m.")
            + (deler ? " ⚠ BORU AÇIK DELGİ (ds>D) — EA/EI geçersiz (Madde 31 çökme izlemesi!)" : "");
        return new MikroKesit(s, sG, i, iG, CelikEKpa, eGrout, ea, ei, nrk, nre, wel, myK, deler, ozet);
    }

    /// <summary>Eksenel rijitlik EA (kN): mikro kazıkta bileşik kesitten, diğerlerinde E·A.</summary>
    public double EaKn => MikroBoruMu ? MikroBoruKesiti().EaKn : EKpa * AlanM2;

    /// <summary>Mikro kazık grout–zemin aderansı (kPa).</summary>
    public double MikroAderansKpa { get => _mikroAderans; set => _mikroAderans = value; }
    /// <summary>Akma momenti (kN·m).</summary>
    public double AkmaMomentiKnM { get => _akmaMoment; set => _akmaMoment = value; }

    public KazikDonatisi Donati { get => _donati; set => _donati = value; }
    private KazikDonatisi _donati = new();

    /// <summary>Beton sınıfının "/" öncesindeki kısmı (ör. "C30/37" → "C30"); "/" yoksa metin olduğu gibi, boşsa varsayılan.</summary>
    public string PMBetonSinifi()
    {
        string s = (BetonSinifi ?? "").Trim();
        int sl = s.IndexOf('/');
        // sl > 0 means a leading "/" keeps the whole text.
        if (sl > 0) s = s.Substring(0, sl);
        return s.Length > 0 ? s : Beton.VarsayilanSinif;
    }

    /// <summary>Elle verilen uç direnci (kPa).</summary>
    private double _ucDirenci;
    public double UcDirenciElleKpa { get => _ucDirenci; set => _ucDirenci = value; }

    /// <summary>Mikro kazık çelik boru + grout bileşik kesit sonuçları.</summary>
    public sealed record MikroKesit(
        double AsM2,
        double AgM2,
        double IsM4,
        double IgM4,
        double EsKpa,
        double EgKpa,
        double EaKn,
        double EiKnM2,
        double NrBasincKn,
        double NrCekmeKn,
        double WelM3,
        double MyKnM,
        bool BoruDelgiyeSigmiyor,
        string Ozet);
}
