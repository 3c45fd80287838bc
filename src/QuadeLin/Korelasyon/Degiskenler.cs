/*
 * Holds the table of input variable definitions and answers lookups on it. Taban lists each
 * definition, built through Dt, and Sozluk indexes that list by symbol for Bul. Kaynak records
 * which symbols a derived result draws on, and TabanKaynaklari walks it recursively through
 * TabanAc to collect the Taban symbols behind a result. Etiket and Kisa turn a symbol into display
 * text, checking a few hard-coded cases before any fallback. All lookups compare symbols
 * ordinally, so case and exact characters matter.
 */
namespace QuadeLin.Korelasyon;

/// <summary>
/// Bir değişkenin tanımı: sembol, tür, varsayılan değer ve iki dilli ad ile ipucu.
/// </summary>
public sealed class DegiskenTanim
{
    /// <summary>
    /// Key used by Sozluk. It must be unique within Taban, because building Sozluk fails on a
    /// repeat.
    /// </summary>
    public string Sembol { get; init; } = string.Empty;
    public string AdTr { get; init; } = string.Empty;
    public string AdEn { get; init; } = string.Empty;
    public DegiskenTuru Tur { get; init; }
    /// <summary>
    /// Null when the variable has no default; only some Taban entries set one.
    /// </summary>
    public double? Varsayilan { get; init; }
    public string IpucuTr { get; init; } = string.Empty;
    public string IpucuEn { get; init; } = string.Empty;
    /// <summary>
    /// Computed on every read through Dil.Sec rather than stored, so it follows whatever Dil.Sec
    /// picks at call time. Ipucu works the same way with the two hint texts.
    /// </summary>
    public string Ad => Dil.Sec(AdTr, AdEn);
    public string Ipucu => Dil.Sec(IpucuTr, IpucuEn);
}

/// <summary>Değişken sözlüğü ve gösterim etiketi.</summary>
public static class Degiskenler
{
    /// <summary>
    /// Short factory for Taban entries: the positional arguments map onto the init properties. The
    /// default value and both hints are optional, so entries without hints get empty strings and
    /// entries without a default get null.
    /// </summary>
    private static DegiskenTanim Dt(
        string s,
        string aT,
        string aE,
        DegiskenTuru t,
        double? v = null,
        string iT = "",
        string iE = "") => new()
    {
        Sembol = s,
        AdTr = aT,
        AdEn = aE,
        Tur = t,
        Varsayilan = v,
        IpucuTr = iT,
        IpucuEn = iE,
    };

    /// <summary>
    /// This list is the only place the order of definitions is kept, since Sozluk does not preserve
    /// it. A few entries pass the same text for both languages (D50, D10, LL, Pl, CaCO3, Rd), and
    /// Ip uses its own symbol all three times, so their names read the same either way.
    /// </summary>
    public static readonly IReadOnlyList<DegiskenTanim> Taban =
    [
        Dt(Kn.Z, UiMetinleri.TabDepth, UiMetinleri.TabDepthEn, DegiskenTuru.Metre),
        Dt(Kn.GammaN, UiMetinleri.TabGammaN, UiMetinleri.TabGammaNEn, DegiskenTuru.KNm3),
        Dt(Kn.Gamma, UiMetinleri.TabGamma, UiMetinleri.TabGammaEn, DegiskenTuru.KNm3,
            null,
            UiMetinleri.TabGammaHint,
            UiMetinleri.TabGammaHintEn),
        Dt(Kn.Zw, UiMetinleri.TabZw, UiMetinleri.TabZwEn, DegiskenTuru.Metre,
            null,
            UiMetinleri.TabZwHint,
            UiMetinleri.TabZwHintEn),
        Dt(Kn.Svk, UiMetinleri.TabSVk, UiMetinleri.TabSVkEn, DegiskenTuru.Gerilim,
            null,
            UiMetinleri.TabSigmaHint,
            UiMetinleri.TabSigmaHintEn),
        Dt(Kn.Sv, UiMetinleri.TabSV, UiMetinleri.TabSVEn, DegiskenTuru.Gerilim,
            null,
            UiMetinleri.TabSigmaHint,
            UiMetinleri.TabSigmaHintEn),
        Dt(Kn.KO, UiMetinleri.TabK0, UiMetinleri.TabK0En, DegiskenTuru.Boyutsuz),
        Dt(Kn.Fc,
            UiMetinleri.TabFines,
            UiMetinleri.TabFinesEn,
            DegiskenTuru.Yuzde,
            60,
            UiMetinleri.TabFinesHint,
            UiMetinleri.TabFinesHintEn),
        Dt(Kn.Cu, UiMetinleri.TabCu, UiMetinleri.TabCuEn, DegiskenTuru.Metre,
            null,
            UiMetinleri.TabCuHint,
            UiMetinleri.TabCuHintEn),
        Dt(Kn.Es, UiMetinleri.TabEs, UiMetinleri.TabEsEn, DegiskenTuru.Boyutsuz, 1,
            UiMetinleri.TabEsHint,
            UiMetinleri.TabEsHintEn),
        Dt(Kn.Ea, UiMetinleri.TabEa, UiMetinleri.TabEaEn, DegiskenTuru.Boyutsuz, 1,
            UiMetinleri.TabEaHint,
            UiMetinleri.TabEaHintEn),
        Dt(Kn.Ce, UiMetinleri.TabCe, UiMetinleri.TabCeEn, DegiskenTuru.Boyutsuz,
            null,
            UiMetinleri.TabCeHint,
            UiMetinleri.TabCeHintEn),
        Dt(Kn.Cc, UiMetinleri.TabCc, UiMetinleri.TabCcEn, DegiskenTuru.Boyutsuz,
            null,
            UiMetinleri.TabCcHint,
            UiMetinleri.TabCcHintEn),
        Dt(Kn.Ru, UiMetinleri.TabRu, UiMetinleri.TabRuEn, DegiskenTuru.Yuzde),
        Dt(Kn.D50, UiMetinleri.TabD50, UiMetinleri.TabD50, DegiskenTuru.Mm),
        Dt(Kn.D10, UiMetinleri.TabD10, UiMetinleri.TabD10, DegiskenTuru.Mm),
        Dt(Kn.Garnerex, UiMetinleri.TabAge, UiMetinleri.TabAgeEn, DegiskenTuru.Yil),
        Dt(Kn.Ip, Kn.Ip, Kn.Ip, DegiskenTuru.Boyutsuz),
        Dt(Kn.LL, UiMetinleri.TabLL, UiMetinleri.TabLL, DegiskenTuru.Boyutsuz),
        Dt(Kn.Pl, UiMetinleri.TabPl, UiMetinleri.TabPl, DegiskenTuru.Boyutsuz),
        Dt(Kn.CaCO3, UiMetinleri.TabCaCO3, UiMetinleri.TabCaCO3, DegiskenTuru.Yuzde),
        Dt(Kn.Sf, UiMetinleri.TabFc, UiMetinleri.TabFcEn, DegiskenTuru.Yuzde),
        Dt(Kn.Lateritlik, UiMetinleri.TabLat, UiMetinleri.TabLatEn, DegiskenTuru.Yuzde),
        Dt(Kn.H, UiMetinleri.TabH, UiMetinleri.TabHEn, DegiskenTuru.Yuzde,
            null,
            UiMetinleri.TabHHint,
            UiMetinleri.TabHHintEn),
        Dt(Kn.W, UiMetinleri.TabW, UiMetinleri.TabWEn, DegiskenTuru.Yuzde),
        Dt(Kn.Sr, UiMetinleri.TabSr, UiMetinleri.TabSrEn, DegiskenTuru.Yuzde),
        Dt(Kn.Kappa, UiMetinleri.TabKappa, UiMetinleri.TabKappaEn, DegiskenTuru.Boyutsuz),
        Dt(Kn.Dayaniklilik, UiMetinleri.TabBear, UiMetinleri.TabBearEn, DegiskenTuru.KNm3,
            null,
            UiMetinleri.TabBearHint,
            UiMetinleri.TabBearHintEn),
        Dt(Kn.Alpha, UiMetinleri.TabAlpha, UiMetinleri.TabAlphaEn, DegiskenTuru.Boyutsuz,
            null,
            UiMetinleri.TabAlphaHint,
            UiMetinleri.TabAlphaHintEn),
        Dt(Kn.S, UiMetinleri.TabS, UiMetinleri.TabSEn, DegiskenTuru.Derece),
        Dt(Kn.Cu500, UiMetinleri.TabCu500, UiMetinleri.TabCu500En, DegiskenTuru.Gerilim),
        Dt(Kn.Su, UiMetinleri.TabSu, UiMetinleri.TabSuEn, DegiskenTuru.Boyutsuz),
        Dt(Kn.Kf, UiMetinleri.TabK, UiMetinleri.TabKEn, DegiskenTuru.CptDirenci,
            null,
            UiMetinleri.TabKHint,
            UiMetinleri.TabKHintEn),
        Dt(Kn.Kfnc, UiMetinleri.TabKfnc, UiMetinleri.TabKfncEn, DegiskenTuru.CptDirenci),
        Dt(Kn.Dr, UiMetinleri.TabDr, UiMetinleri.TabDrEn, DegiskenTuru.Boyutsuz,
            null,
            UiMetinleri.TabDrHint,
            UiMetinleri.TabDrHintEn),
        Dt(Kn.Ic, UiMetinleri.TabIc, UiMetinleri.TabIcEn, DegiskenTuru.Yuzde,
            null,
            UiMetinleri.TabIcHint,
            UiMetinleri.TabIcHintEn),
        Dt(Kn.CycleNo, UiMetinleri.TabCycleNo, UiMetinleri.TabCycleNoEn, DegiskenTuru.Boyutsuz,
            null,
            UiMetinleri.TabCycleNoHint,
            UiMetinleri.TabCycleNoHintEn),
        Dt(Kn.Plc,
            UiMetinleri.TabPlc,
            UiMetinleri.TabPlcEn,
            DegiskenTuru.Boyutsuz,
            14,
            UiMetinleri.TabPlcHint,
            UiMetinleri.TabPlcHintEn),
        Dt(Kn.Tutarlilik,
            UiMetinleri.TabTutarli,
            UiMetinleri.TabTutarliEn,
            DegiskenTuru.Boyutsuz,
            null,
            UiMetinleri.TabTutarliHint,
            UiMetinleri.TabTutarliHintEn),
        Dt(Kn.Rd, UiMetinleri.TabRd, UiMetinleri.TabRd, DegiskenTuru.Boyutsuz, 0.33,
            UiMetinleri.TabRdHint,
            UiMetinleri.TabRdHintEn),
        Dt(Kn.Thita,
            UiMetinleri.TabThita,
            UiMetinleri.TabThitaEn,
            DegiskenTuru.Derece,
            33,
            UiMetinleri.TabThitaHint,
            UiMetinleri.TabThitaHintEn),
        Dt(Kn.ThitaNorm, UiMetinleri.TabEtaH, UiMetinleri.TabEtaHEn, DegiskenTuru.Boyutsuz, 1,
            UiMetinleri.TabEtaHHint,
            UiMetinleri.TabEtaHHintEn),
        Dt(Kn.K0d, UiMetinleri.TabK0d, UiMetinleri.TabK0dEn, DegiskenTuru.Boyutsuz, 1),
        Dt(Kn.Kd, UiMetinleri.TabKd, UiMetinleri.TabKdEn, DegiskenTuru.Boyutsuz, 1),
        Dt(Kn.Ks, UiMetinleri.TabKs, UiMetinleri.TabKsEn, DegiskenTuru.Boyutsuz, 1),
    ];

    /// <summary>
    /// Built once when the class initializes. ToDictionary throws on a duplicate Sembol, which
    /// would make every member of Degiskenler fail with a type initialization error, so each Taban
    /// symbol must be distinct.
    /// </summary>
    private static readonly Dictionary<string, DegiskenTanim> Sozluk =
        Taban.ToDictionary(t => t.Sembol, StringComparer.Ordinal);

    // Bileşik bir değişkenin hangi değerlerden hesaplandığı.
    private static readonly Dictionary<string, string[]> Kaynak =
        new(StringComparer.Ordinal)
        {
            [Kn.Svk] = [Kn.Svk, Kn.Z, Kn.GammaN, Kn.Gamma, Kn.Zw],
            [Kn.Sv] = [Kn.Sv, Kn.Z, Kn.GammaN, Kn.Gamma, Kn.Zw],
            [Kn.Ce] = [Kn.Ce, Kn.KO, Kn.Fc, Kn.Cu, Kn.Es, Kn.Ea],
            [Kn.Cc] = [Kn.Cc, Kn.Ce, Kn.Svk],
            [Kn.Qt1] = [Kn.Cc, Kn.Ru],
            [Kn.H] = [Kn.H, Kn.Sf, Kn.Lateritlik],
            [Kn.Dayaniklilik] = [Kn.Dayaniklilik, Kn.GammaN, Kn.W],
            [Kn.Alpha] = [Kn.Alpha, Kn.Kappa, Kn.Dayaniklilik],
            [Kn.Ft] = [Kn.Sf, Kn.Kappa],
            [Kn.Ic] = [Kn.Ic, Kn.Kfnc, Kn.Kf, Kn.Sv],
            [Kn.Dr] = [Kn.Dr, Kn.Kf, Kn.Kfnc, Kn.Sv, Kn.Svk],
            [Kn.CycleNo] = [Kn.CycleNo, Kn.Kf, Kn.Kfnc, Kn.Sv, Kn.Svk],
            [Kn.Kght] = [Kn.CycleNo],
            [Kn.Qe] = [Kn.Kf, Kn.Sv, Kn.Svk],
            [Kn.Mo] = [Kn.Kf, Kn.Svk],
            [Kn.Klim] = [Kn.Mo, Kn.Kght],
        };

    /// <summary>
    /// Returns null for any symbol not in Taban; matching is ordinal and case-sensitive.
    /// </summary>
    public static DegiskenTanim? Bul(string sembol) => Sozluk.GetValueOrDefault(sembol);

    /// <summary>
    /// Bir sonucu besleyen taban değerler; bağımlılıklar özyinelemeli olarak açılır.
    /// </summary>
    public static IReadOnlyCollection<string> TabanKaynaklari(string sembol)
    {
        // Result set: the HashSet keeps out duplicates but guarantees no order, so callers must
        // not rely on the order of the returned symbols.
        HashSet<string> set = new(StringComparer.Ordinal);
        // A separate visited set is passed so that each symbol is expanded at most once. This
        // stops the recursion on self-references in Kaynak (Svk lists Svk) and on any cycle.
        TabanAc(sembol, set, new HashSet<string>(StringComparer.Ordinal));
        return set;
    }

    /// <summary>
    /// Depth-first walk: it marks s visited, adds s to acik only if s is a Taban symbol, then
    /// recurses into the Kaynak list of s. Keys that are not Taban symbols are still expanded but
    /// never appear in the result. Example for Kn.Qt1: Qt1 leads to Cc and Ru. Cc is added and
    /// leads to Ce, which adds KO, Fc, Cu, Es and Ea, and to Svk, which adds Z, GammaN, Gamma and
    /// Zw. Ru is added last. A symbol with neither a Taban entry nor a Kaynak list yields an empty
    /// set.
    /// </summary>
    private static void TabanAc(string s, HashSet<string> acik, HashSet<string> ziyaret)
    {
        // HashSet.Add returns false for a symbol already visited, so a repeat returns at once.
        if (!ziyaret.Add(s))
        {
            return;
        }

        // A composite that is also in Taban, such as Svk, is added here too, so its own entered
        // value is listed alongside the values it is computed from.
        if (Sozluk.ContainsKey(s))
        {
            acik.Add(s);
        }

        // No Kaynak entry means s is a leaf, and the walk stops here.
        if (Kaynak.TryGetValue(s, out string[]? ick))
        {
            foreach (string i in ick)
            {
                TabanAc(i, acik, ziyaret);
            }
        }
    }

    /// <summary>Sembolün sabit sentinel'lerden (n17, g17) biri olup olmadığı.</summary>
    public static bool Sabit(string s) => s == Kn.n17 || s == Kn.g17;

    /// <summary>
    /// Long label. The listed symbols get fixed text: several simply echo the symbol and skip the
    /// Taban name, and three build their text through Dil.Sec. Any other symbol falls back to its
    /// Taban name, and then to the raw symbol.
    /// </summary>
    public static string Etiket(string s)
    {
        switch (s)
        {
            case Kn.Ce: return Kn.Ce;
            case Kn.Cc: return UiMetinleri.SymCc;
            case Kn.Qt1: return UiMetinleri.SymQt1;
            case Kn.Svk: return UiMetinleri.SymSvk;
            case Kn.Sv: return UiMetinleri.SymSv;
            case Kn.H: return Kn.H;
            // Only this case and the next two pass two language texts through Dil.Sec; the other
            // fixed cases return a single value.
            case Kn.Ir: return Dil.Sec(UiMetinleri.SymIr, UiMetinleri.SymIrEn);
            case Kn.Pa: return Dil.Sec("Pa — referans gerilme", "Pa — reference stress");
            case Kn.Kvs: return Dil.Sec("Kvs — çevrilmiş serbest çökme", "Kvs — transformed free collapse");
            case Kn.Dayaniklilik: return UiMetinleri.SymDayaniklilik;
            case Kn.Alpha: return Kn.Alpha;
            case Kn.Ft: return Kn.Ft;
            case Kn.Ic: return Kn.Ic;
            case Kn.Dr: return Kn.Dr;
            case Kn.Qe: return Kn.Qe;
            case Kn.CycleNo: return Kn.CycleNo;
            case Kn.Kght: return Kn.Kght;
            case Kn.Mo: return Kn.Mo;
            case Kn.Klim: return Kn.Klim;
        }

        // When Bul finds nothing, the symbol itself is returned, so an unknown symbol is shown
        // exactly as written.
        return Bul(s)?.Ad ?? s;
    }

    /// <summary>Tablo sütunları için kısa etiket.</summary>
    public static string Kisa(string s)
    {
        // Unlike Etiket, this does no lookup in Taban: symbols outside this list are returned
        // unchanged, even when a longer name exists.
        switch (s)
        {
            case Kn.Cc: return UiMetinleri.SymCc;
            case Kn.Qt1: return UiMetinleri.SymQt1;
            case Kn.Svk: return UiMetinleri.SymSvk;
            case Kn.Sv: return UiMetinleri.SymSv;
            case Kn.GammaN: return UiMetinleri.SymGammaN;
            case Kn.Gamma: return UiMetinleri.SymGamma;
            case Kn.Dayaniklilik: return UiMetinleri.SymDayaniklilik;
            case Kn.S: return UiMetinleri.SymS;
            case Kn.Thita: return UiMetinleri.SymThita;
            case Kn.Zw: return UiMetinleri.SymZw;
            case Kn.Rd: return UiMetinleri.SymRd;
        }

        return s;
    }
}
