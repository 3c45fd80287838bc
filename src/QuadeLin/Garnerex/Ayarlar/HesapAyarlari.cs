/*
 * Holds the engineer's calculation settings: seven option codes defaulting from AyarKaydi, numeric
 * time, mesh, safety and flow-line values, and nullable optional inputs that JSON writing skips
 * when null or default. The Etkin members turn a missing or invalid optional input into a usable
 * fallback. Duzelt repairs out-of-range values in place and returns its notes, while
 * BaslangicKosuluMetni and RaporSatirlari render the state as text. RaporSatiri finds the stored
 * code with First, so a code that matches no option throws there.
 */
using System.Text.Json.Serialization;
using QuadeLin.Ortak;

namespace QuadeLin.Garnerex.Ayarlar;

/// <summary>
/// Mühendisin seçtiği hesap ayarları.
/// </summary>
public sealed partial class HesapAyarlari
{
private const double ToleransVarsayilani = 1e-10;
private const int IterasyonVarsayilani = 20000;

public const string BaslangicSuTablasiKodu = "SuTablasiEmmeSinirli";

public HesapAyarlari()
{
}

public string TasarimYonetmeligi { get; set; } = uj.wa.tO();

public string AkisRejimi { get; set; } = AyarKaydi.AkisRejimi.Varsayilan;

public string Cozucu { get; set; } = AyarKaydi.Cozucu.Varsayilan;

public string AgTuru { get; set; } = AyarKaydi.AgTuru.Varsayilan;

public string KuyuYontemi { get; set; } = AyarKaydi.KuyuYontemi.Varsayilan;

public string KabarmaOlcutu { get; set; } = AyarKaydi.KabarmaOlcutu.Varsayilan;

public string DusurmeOturmasi { get; set; } = AyarKaydi.DusurmeOturmasi.Varsayilan;

public string HasarOlcutu { get; set; } = AyarKaydi.HasarOlcutu.Varsayilan;

public double ZamanToplamGun { get; set; } = 30;

public int ZamanAdimSayisi { get; set; } = 40;

public List<double> RaporZamanlariGun { get; set; } = new();

public double OturmaIstasyonAraligiM { get; set; } = 1.0;

public double OturmaAltTabakaM { get; set; } = 0.25;

public double HedefKenarM { get; set; } = 0.5;

public double YakinsamaToleransi { get; set; } = ToleransVarsayilani;

public int EnCokIterasyon { get; set; } = IterasyonVarsayilani;

public double IstenenKabarmaGuvenligi { get; set; } = 1.5;

public double HydGammaDst { get; set; } = 1.35;

public double HydGammaStb { get; set; } = 0.9;

public int AkimCizgisiSayisi { get; set; } = 10;

/// <summary>
/// WhenWritingDefault leaves false out of the JSON, and a missing property reads back as false.
/// </summary>
[JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
public bool DoygunOlmayanAkis { get; set; }

[JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
public bool RenvefenEmmeAktarimi { get; set; }

/// <summary>
/// A null value is left out of the JSON, and a missing value falls back to 0.5 in
/// EtkinRenvefenEmmeCarpani.
/// </summary>
[JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
public double? RenvefenEmmeCarpani { get; set; }

[JsonIgnore]
public double EtkinRenvefenEmmeCarpani
{
    get
    {
        var deger = RenvefenEmmeCarpani;
        // Examples: null or NaN gives 0.5, 1.4 gives 1.0 and -0.2 gives 0.0. The clamp holds even
        // before Duzelt has cleared a bad stored value.
        return System.Math.Clamp(deger is null || double.IsNaN(deger.Value) ? 0.5 : deger.Value, 0.0, 1.0);
    }
}

[JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
public string? DoygunOlmayanYontem { get; set; }

/// <summary>
/// This is true only when the text equals uj.wa.KZ(), so null gives false.
/// </summary>
[JsonIgnore]
public bool NewtonYontemi => DoygunOlmayanYontem == uj.wa.KZ();

[JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
public string? ZamanBaslangici { get; set; }

[JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
public double? BaslangicSuTablasiKotuM { get; set; }

[JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
public double? BaslangicEmmeSiniriKpa { get; set; }

[JsonIgnore]
public bool SuTablasiBaslangici => ZamanBaslangici == uj.wa.Kz();

/// <summary>
/// A stored finite level wins. Null, NaN or infinity fall back to projeBaslangici exactly as
/// passed, even NaN, which BaslangicKosuluMetni checks for.
/// </summary>
public double EtkinBaslangicSuTablasiM(double projeBaslangici)
{
double? deger = BaslangicSuTablasiKotuM;
return deger is not null && double.IsFinite(deger.Value) ? deger.Value : projeBaslangici;
}

[JsonIgnore]
public double EtkinBaslangicEmmeSiniriKpa
{
    get
    {
        var deger = BaslangicEmmeSiniriKpa;
        // Only a finite positive value is used. Null, zero, a negative value or NaN all become
        // positive infinity, which BaslangicKosuluMetni renders with fixed wording instead of a
        // number.
        return deger is not null && double.IsFinite(deger.Value) && deger.Value > 0d
            ? deger.Value
            : double.PositiveInfinity;
    }
}

[JsonIgnore]
public double SuBirimAgirligiKnM3 => 9.807;

/// <summary>
/// Works in two stages: the seven option codes go through their definitions' Duzelt, then numeric
/// and optional fields are range-checked. Every numeric reset uses a value that passes its own
/// check. The two station fields and a non-finite water-table level are reset without a note.
/// </summary>
public List<string> Duzelt()
{
var notlar = new List<string>();

// A note is added only when form.Duzelt reports a repair. The note is formatted with the old value
// before it is overwritten.
static void Onar(SecenekTanimi form, ref string deger, string ad, List<string> notlar)
{
    var onarilan = form.Duzelt(deger, out var onarim);
    if (!onarim)
    {
        return;
    }

    notlar.Add(OrtakDil.K(uj.wa.to(), ad, deger, onarilan));
    deger = onarilan;
}

    // Properties cannot be ref arguments, so each one is copied to a local, repaired, and written
    // back, even when unchanged.
    string akis = AkisRejimi; Onar(AyarKaydi.AkisRejimi, ref akis, AyarKaydi.AkisRejimi.Baslik, notlar); AkisRejimi = akis;
    string cozucu = Cozucu; Onar(AyarKaydi.Cozucu, ref cozucu, AyarKaydi.Cozucu.Baslik, notlar); Cozucu = cozucu;
    string ag = AgTuru; Onar(AyarKaydi.AgTuru, ref ag, AyarKaydi.AgTuru.Baslik, notlar); AgTuru = ag;
    string kuyu = KuyuYontemi; Onar(AyarKaydi.KuyuYontemi, ref kuyu, AyarKaydi.KuyuYontemi.Baslik, notlar); KuyuYontemi = kuyu;
    string kabarma = KabarmaOlcutu; Onar(AyarKaydi.KabarmaOlcutu, ref kabarma, AyarKaydi.KabarmaOlcutu.Baslik, notlar); KabarmaOlcutu = kabarma;
    string ot = DusurmeOturmasi; Onar(AyarKaydi.DusurmeOturmasi, ref ot, AyarKaydi.DusurmeOturmasi.Baslik, notlar); DusurmeOturmasi = ot;
    string hasar = HasarOlcutu; Onar(AyarKaydi.HasarOlcutu, ref hasar, AyarKaydi.HasarOlcutu.Baslik, notlar); HasarOlcutu = hasar;

    if (ZamanToplamGun <= 0)
    {
        ZamanToplamGun = 30;
        notlar.Add(uj.wa.ta());
    }

    // Accepts 1 through 5000 steps, so 0 or 5001 reset to 40.
    if (ZamanAdimSayisi is < 1 or > 5000)
    {
        ZamanAdimSayisi = 40;
        notlar.Add(uj.wa.tB());
    }

    if (OturmaIstasyonAraligiM <= 0)
    {
        OturmaIstasyonAraligiM = 1.0;
    }

    if (OturmaAltTabakaM <= 0)
    {
        OturmaAltTabakaM = 0.25;
    }

    if (HedefKenarM <= 0)
    {
        HedefKenarM = 0.5;
        notlar.Add(uj.wa.tb());
    }

    // HydGammaDst must lie in (0, 5] and HydGammaStb in (0, 2]. For example, 5.0 stays while 5.01
    // becomes 1.35.
    if (HydGammaDst <= 0 || HydGammaDst > 5)
    {
        HydGammaDst = 1.35;
        notlar.Add(uj.wa.tC());
    }

    if (HydGammaStb <= 0 || HydGammaStb > 2)
    {
        HydGammaStb = 0.9;
        notlar.Add(uj.wa.tc());
    }

    // Zero flow lines are allowed here, unlike the lower bound of 1 on ZamanAdimSayisi.
    if (AkimCizgisiSayisi is < 0 or > 200)
    {
        AkimCizgisiSayisi = 10;
        notlar.Add(uj.wa.tD());
    }

    // An out-of-range factor is cleared rather than clamped, so EtkinRenvefenEmmeCarpani then
    // yields 0.5.
    if (RenvefenEmmeCarpani is { } renvefenEmmeCarpani && (double.IsNaN(renvefenEmmeCarpani) || renvefenEmmeCarpani < 0 || renvefenEmmeCarpani > 1))
    {
        RenvefenEmmeCarpani = null;
        notlar.Add(uj.wa.td());
    }

    // Only null or the uj.wa.Kz() code survives. Any other text is dropped with a note, leaving
    // SuTablasiBaslangici false.
    if (ZamanBaslangici is not null && ZamanBaslangici != uj.wa.Kz())
    {
        notlar.Add(OrtakDil.Sec(uj.wa.tE(), uj.wa.te()));
        ZamanBaslangici = null;
    }

    if (BaslangicSuTablasiKotuM is { } baslangicKotu && !double.IsFinite(baslangicKotu))
    {
        BaslangicSuTablasiKotuM = null;
    }

    // Zero, negative and non-finite limits are cleared, which EtkinBaslangicEmmeSiniriKpa turns
    // into infinity.
    if (BaslangicEmmeSiniriKpa is { } emmeSiniri && (!double.IsFinite(emmeSiniri) || emmeSiniri <= 0))
    {
        BaslangicEmmeSiniriKpa = null;
        notlar.Add(OrtakDil.Sec(uj.wa.tF(), uj.wa.tf()));
    }

    // Any value other than uj.wa.KZ() is cleared. The uj.wa.QE() value is cleared without a note,
    // and every other value gets one.
    if (DoygunOlmayanYontem is not null && DoygunOlmayanYontem != uj.wa.KZ())
    {
        if (DoygunOlmayanYontem != uj.wa.QE())
        {
            notlar.Add(OrtakDil.Sec(uj.wa.tG(), uj.wa.tg()));
        }
        DoygunOlmayanYontem = null;
    }

    return notlar;
}

/// <summary>
/// Builds one sentence from fixed fragments chosen through OrtakDil.Sec, with numbers formatted in
/// OrtakDil.Kultur. A NaN level and an infinite limit each get fixed wording.
/// </summary>
public string BaslangicKosuluMetni(double projeBaslangici)
{
    var ci = OrtakDil.Kultur;
    double tabla = EtkinBaslangicSuTablasiM(projeBaslangici);
    string tablaMetni = double.IsNaN(tabla) ? OrtakDil.Sec(uj.wa.tH(), uj.wa.th()) : tabla.ToString(uj.wa.Cz(), ci) + uj.wa.bu();
    double emme = EtkinBaslangicEmmeSiniriKpa;
    string emmeMetni = double.IsInfinity(emme)
        ? OrtakDil.Sec(uj.wa.tK(), uj.wa.tk())
        : OrtakDil.Sec(uj.wa.tI(), uj.wa.ti()) + emme.ToString(uj.wa.Cz(), ci) + OrtakDil.Sec(uj.wa.tJ(), uj.wa.tj());

    return OrtakDil.Sec(uj.wa.tL(), uj.wa.tl())
        + tablaMetni + OrtakDil.Sec(uj.wa.tM(), uj.wa.tm())
        + emmeMetni + OrtakDil.Sec(uj.wa.tN(), uj.wa.tn());
}

/// <summary>
/// This is a lazy iterator, so each row reads its property when enumerated rather than when the
/// method is called.
/// </summary>
public IEnumerable<(string Baslik, string Deger, bool Varsayilan, string Kaynak)> RaporSatirlari()
{
    yield return RaporSatiri(AyarKaydi.AkisRejimi, AkisRejimi);
    yield return RaporSatiri(AyarKaydi.Cozucu, Cozucu);
    yield return RaporSatiri(AyarKaydi.AgTuru, AgTuru);
    yield return RaporSatiri(AyarKaydi.KuyuYontemi, KuyuYontemi);
    yield return RaporSatiri(AyarKaydi.KabarmaOlcutu, KabarmaOlcutu);
    yield return RaporSatiri(AyarKaydi.DusurmeOturmasi, DusurmeOturmasi);
    yield return RaporSatiri(AyarKaydi.HasarOlcutu, HasarOlcutu);
}

/// <summary>
/// Varsayilan is true when the code equals the definition's default. First throws
/// InvalidOperationException if no option has the code.
/// </summary>
internal static (string Baslik, string Deger, bool Varsayilan, string Kaynak) RaporSatiri(SecenekTanimi form, string deger)
{
    var secilen = form.Secenekler.First(secenek => secenek.Kod == deger);
    return (form.Baslik, secilen.Ad, deger == form.Varsayilan, secilen.Kaynak);
}
}
