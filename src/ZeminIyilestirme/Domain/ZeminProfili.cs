namespace ZeminIyilestirme.Domain;

/// <summary>
/// Dikey zemin profili: tabakalar üstten alta doğru sıralıdır.
/// </summary>
public sealed class ZeminProfili
{
    /// <summary>
    /// <para><b>Zemin tabakaları.</b></para>
    /// <para><b>Ne işe yarar:</b> Profilin tabakaları üstten alta sıralıdır; kotlar <see cref="KotlariZincirle"/> ile
    /// kalınlıklara göre yeniden yazılır.</para>
    /// </summary>
    public List<ZeminTabakasi> Tabakalar { get; set; } = [];

    /// <summary>Sondaj kayıtları — kot ve SPT değerleri.</summary>
    public List<SptKaydi> SptKayitlari { get; set; } = [];

    /// <summary>Sondaj kotuyla aynı referansta su kotu (m); yoksa <c>double.NaN</c>.</summary>
    public double SuKotuM { get; set; } = double.NaN;

    public bool SuVar => !double.IsNaN(SuKotuM);
    public bool Var => Tabakalar.Count > 0;

    /// <summary>Tüm tabakaların üstkotunu ustKotM'den başlayarak kalınlıklara göre yeniden yazar (basitçe zincirleme).</summary>
    public void KotlariZincirle(double ustKotM)
    {
        var kot = ustKotM;
        foreach(var t in Tabakalar)
        {
            t.UstKotM = kot;
            // A negative thickness counts as zero, so levels never rise down the profile; a
            // zero-thickness layer shares the next layer's top.
            kot -= Math.Max(0, t.KalinlikM);
        }
    }

    /// <summary>Verilen kotu içeren tabaka (kotlar zincirlenmiş olmalı); kot profil dışıysa null.</summary>
    public ZeminTabakasi? KottakiTabaka(double kotM) => Tabakalar.FirstOrDefault(t => t.Icinde(kotM));

    /// <summary>Profil üstkotu (= en üst tabakanın üstkotu). Tabaka yoksa 0.</summary>
    public double UstKotM => Tabakalar.Count == 0 ? 0 : Tabakalar.Max(t => t.UstKotM);
    /// <summary>Profil alt kotu (= en alt tabakanın alt kotu). Tabaka yoksa 0.</summary>
    public double AltKotM => Tabakalar.Count == 0 ? 0 : Tabakalar.Min(t => t.AltKotM);

    /// <summary>Kotun "profil üst kotundan ne kadar aşağıda olduğu" (aşağı pozitif).</summary>
    public double Derinlik(double kotM) => UstKotM - kotM;

    /// <summary>Verilen kotta toplam düşey gerilme (kPa). Su seviyesinin üstünde doğal, altında doygun birim hacim ağırlık kullanılır.</summary>
    public double ToplamGerilmeKpa(double kotM)
    {
        double toplam = 0;
        foreach(var t in Tabakalar.OrderByDescending(z => z.UstKotM))
        {
            var ustK = t.UstKotM;
            // Each layer is cut off at the query level, and a layer wholly below it is skipped. A
            // level above the profile therefore gives 0, and one below the bottom stops adding at
            // the profile bottom.
            var altK = Math.Max(t.AltKotM, kotM);
            if(altK >= ustK) continue;
            double suSeviye = SuVar ? SuKotuM : double.NegativeInfinity;
            double ortaAlt = ustK;
            // The dry part runs from the layer top down to the water level, or to the query level
            // if that is higher. With no water the level is negative infinity, so the whole slice
            // is dry. Example: top 0, bottom −5, γ 18, γsat 20, water −2, query −4 gives 2×18 +
            // 2×20 = 76 kPa.
            double ortaUst = Math.Max(altK, Math.Min(ustK, suSeviye));
            if(ortaUst < ortaAlt) toplam += (ortaAlt - ortaUst) * t.GamaKnM3;
            double altPar = Math.Min(ustK, suSeviye);
            double altDoy = altK;
            if(altDoy < altPar) toplam += (altPar - altDoy) * t.GamaDoyguKnM3;
        }
        return toplam;
    }

    /// <summary>Su basıncı (kPa) — su seviyesinin altında γ_su × derinlik. Su yoksa 0.</summary>
    public double SuBasinciKpa(double kotM, double suBirimAgirligiKnM3 = 9.807)
        => SuVar && kotM < SuKotuM ? (SuKotuM - kotM) * suBirimAgirligiKnM3 : 0;

    /// <summary>Efektif düşey gerilme (kPa) = toplam gerilme − su basıncı (en az 0). Su yoksa toplam gerilmedir.</summary>
    public double EfektifGerilmeKpa(double kotM, double suBirimAgirligiKnM3 = 9.807)
        => Math.Max(0, ToplamGerilmeKpa(kotM) - SuBasinciKpa(kotM, suBirimAgirligiKnM3));

    /// <summary>
    /// Profil üstünden aşağı sabit aralıkla (en az 0,25 m) gezilir; her noktaya o kottaki tabakanın SPT ve
    /// direnç değerleri atanır. Alt sınır verilmezse profilin alt kotu kullanılır.
    /// </summary>
    public void SptUret(double aralikM, double? altSinirKotM = null)
    {
        double aralik = Math.Max(0.25, aralikM);
        var ust = UstKotM;
        var alt = altSinirKotM ?? AltKotM;
        SptKayitlari.Clear();
        int n = 1;
        // The first point is one step below the top, not at the top. The 1e-9 slack keeps a last
        // point that lands on the lower limit despite accumulated rounding. Points with no layer
        // get zero values.
        for(double d = aralik; ust - d >= alt - 1e-9; d += aralik)
        {
            var k = ust - d;
            var t = KottakiTabaka(k);
            SptKayitlari.Add(new SptKaydi { No = n++, KotM = k, N = t?.Spt ?? 0, TrKpa = t?.TrKpa ?? 0, TDepremKpa = t?.TDepremKpa ?? 0 });
        }
    }

    /// <summary>Yukarıdan aşağı sıraya göre No'ları yeniden atar (düzenleme sonrası numara boşluklarını önlemek için).</summary>
    public void SptNumaralariTazele()
    {
        // A new sorted list replaces the old one, so anything still holding the previous list
        // keeps the old order.
        SptKayitlari = SptKayitlari.OrderByDescending(k => k.KotM).ToList();
        for(int i = 0; i < SptKayitlari.Count; i++)
            SptKayitlari[i].No = i + 1;
    }

    /// <summary>Tabakanın üst-alt aralığındaki sondaj kayıtlarının ORTALAMASI (tek değer). Kayıt yoksa tabakanın kendi SPT'si.</summary>
    public double OrtalamaSpt(ZeminTabakasi t)
    {
        // Bounds are inclusive, so a record exactly on a shared boundary counts in both adjacent
        // layers.
        var k = SptKayitlari.Where(k => k.KotM <= t.UstKotM + 1e-9 && k.KotM >= t.AltKotM - 1e-9).ToList();
        return k.Count > 0 ? k.Average(x => x.N) : t.Spt;
    }

    /// <summary>Belirtilen kot aralığındaki SPT'lerin ORTALAMASI; kayıt yoksa varsayılan değer.</summary>
    public double OrtalamaSpt(double ustKotM, double altKotM, double varsayilan)
    {
        var k = SptKayitlari.Where(k => k.KotM <= ustKotM + 1e-9 && k.KotM >= altKotM - 1e-9).ToList();
        return k.Count > 0 ? k.Average(x => x.N) : varsayilan;
    }

    /// <summary>
    /// Layers and records are copied through their own Kopyala, so the copy gets separate lists.
    /// </summary>
    public ZeminProfili Kopyala() => new()
    {
        Tabakalar = Tabakalar.Select(t => t.Kopyala()).ToList(),
        SptKayitlari = SptKayitlari.Select(k => k.Kopyala()).ToList(),
        SuKotuM = SuKotuM,
    };
}
