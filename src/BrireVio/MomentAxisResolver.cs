using static BrireVio.SimpleXlsx;

namespace BrireVio;

/// <summary>
/// İç kuvvet zarfındaki M2/M3 sütunlarının hangi yerel eksene (Mx/My) ait olduğunu
/// <b>dosyanın kendi sayılarından</b> çözer.
///
/// NEYİ DEĞİŞTİRMEZ: F2/F3/M2/M3 işaretleri, zarflanmış bütün değerler, hiçbir ham satır.
/// Buradan çıkan yalnız iki şeydir: (1) hangi moment sütununun hangi yerel eksene ait olduğu,
/// (2) kullanıcının ayrı olarak doğrulayabilmesi için dayanağın kendisi.
///
/// TÜRETME İLKESİ. Her kombinasyon ve eleman için en uzak iki kesit arasındaki moment gradyanı
/// (dM/dx) ilk kesitteki kesme kuvvetiyle karşılaştırılır: M2↔F3 ve M3↔F2 bir eşlemeyi,
/// M2↔F2 ve M3↔F3 karşıt eşlemeyi destekler. Kazanan eşleme karşıtının en az
/// <see cref="WinRatio"/> katı ve en az <see cref="MinPairs"/> ölçüm almalıdır.
///
/// Deprem kombinasyonları dışarıda tutulur: spektral deprem satırlarında raporlanan değerler
/// tek bir denge hâli değil, işareti kaybolmuş tepe değerlerdir.
/// </summary>
internal static class MomentAxisResolver
{
    /// <summary>Destekleyici kesit çifti en az bu sayıda gerekir.</summary>
    private const int MinPairs = 4;

    /// <summary>Kazandığı sayı karşıtının en az bu katı olmalı; değilse eşleme türetilmez.</summary>
    private const int WinRatio = 3;

    /// <summary>
    /// Relative tolerance for comparing the gradient with the shear: a gradient of 10.4 against a
    /// shear of 10 gives a ratio of 1.04, within 5%. It also supplies the percentage printed in the
    /// explanation.
    /// </summary>
    private static readonly decimal Tolerance = 0.05m;

    /// <param name="Resolved">Türetme sınamayı geçti.</param>
    /// <param name="M2IsMx">True ise M2 sütunu Mx'e, hayır My'ye aittir.</param>
    /// <param name="Explanation">Rapora ve kullanıcıya çıkan açıklama. Geçmemiş türetme için NEDEN.</param>
    internal sealed record Result(
        bool Resolved,
        bool M2IsMx,
        int SupportingPairs,
        int OpposingPairs,
        int UsedCombinations,
        string Explanation);

    internal static Result Resolve(IReadOnlyList<StructuralReactionRow>? rows)
    {
        // Every unresolved result still carries M2IsMx = true as a placeholder, so callers must
        // check Resolved before using it.
        if (rows == null || rows.Count == 0)
            return new Result(false, true, 0, 0, 0, "Satır yok — eksen eşlemesi türetilemedi.");

        // Deprem kombinasyonları bilerek dışarıda: spektral deprem satırlarında raporlanan
        // değer bir denge hâli değildir, dM/dx = ±V orada geçerli olmaz.
        var combinations = rows.Where(r => IsGravityCombination(r.Combination)).ToList();
        if (combinations.Count == 0)
            return new Result(false, true, 0, 0, 0,
                "Dosyada deprem içermeyen (G/Q) kombinasyon yok. Eksen eşlemesi yalnız düşey " +
                "kombinasyonlardan türetilebilir: spektral deprem satırlarında raporlanan değerler " +
                "tek bir denge hâli değil, işareti kaybolmuş tepe değerlerdir ve dM/dx = ±V özdeşliği " +
                "geçerli olmaz.");
        // Counted case-insensitively, so it agrees with the upper-cased grouping key below.
        int usedCombinations = combinations.Select(r => r.Combination).Distinct(StringComparer.OrdinalIgnoreCase).Count();

        int mxVotes = 0, myVotes = 0;
        // Each group is one element under one combination; upper-casing merges names that differ
        // only in letter case.
        foreach (var group in combinations.GroupBy(r => (r.Combination.ToUpperInvariant(), r.Element.ToUpperInvariant())))
        {
            // Sorting by location makes the first and last rows the two farthest sections.
            var ordered = group.OrderBy(r => r.Location).ToList();
            // A single section cannot give a gradient.
            if (ordered.Count < 2) continue;

            var p = ordered[0];
            var q = ordered[^1];
            decimal deltaX = q.Location - p.Location;
            // Also keeps the division below away from zero.
            if (deltaX <= 0.10m) continue; // kesitler birbirine çok yakın

            // Example: M2 going from 12 to 2 over 4 m gives -2.5; a first-section F3 of 2.5 or
            // -2.5 then counts as a match.
            decimal ddx2 = (q.M2 - p.M2) / deltaX;
            decimal ddx3 = (q.M3 - p.M3) / deltaX;
            // A group can add up to two votes to each side, and to both sides at once when F2 and
            // F3 are nearly equal.
            if (Matches(ddx2, p.F3)) mxVotes++;
            if (Matches(ddx3, p.F2)) mxVotes++;
            if (Matches(ddx2, p.F2)) myVotes++;
            if (Matches(ddx3, p.F3)) myVotes++;
        }

        int hi = Math.Max(mxVotes, myVotes);
        int lo = Math.Min(mxVotes, myVotes);
        // Needs hi ≥ 4 and hi ≥ 3 × max(1, lo): 9 against 3 passes, 8 against 3 fails, and 4
        // against 0 passes because lo is treated as 1.
        if (hi < MinPairs || hi < WinRatio * Math.Max(1, lo))
        {
            return new Result(false, true, hi, lo, usedCombinations,
                $"Eksen eşlemesi TÜRETİLEMEDİ: dM/dx = ±V sınamasında M2↔F3 için {mxVotes}, M2↔F2 için {myVotes} " +
                $"destekleyici ölçüm çıktı — birbirinden ayırt edilecek kadar belirgin değil. " +
                $"Dosyada eleman başına iki KONUM (temel ucu ve üst uç) bulunması gerekir.");
        }

        // A tie cannot reach this line, because hi = lo ≥ 4 fails the ratio test.
        var M2IsMx = mxVotes >= myVotes;
        var mapping = M2IsMx ? "M2 → Mx, M3 → My" : "M2 → My, M3 → Mx";
        return new Result(true, M2IsMx, hi, lo, usedCombinations,
            $"EKSEN EŞLEMESİ VERİDEN TÜRETİLDİ: {mapping}. Yöntem dM/dx = ±V: {usedCombinations} düşey kombinasyonda " +
            $"{(M2IsMx ? "M2'nin gradyanı F3 (Y kesmesi) ile, M3'ün gradyanı F2 (X kesmesi) ile " : "M2'nin gradyanı F2 (X kesmesi) ile, M3'ün gradyanı F3 (Y kesmesi) ile ")}" +
            $"{hi} ölçümde %{Tolerance * 100:0} içinde örtüştü; karşıt eşleme " +
            $"yalnız {lo} ölçüm aldı. Kullanıcıya SORULMADI — veri söyledi. " +
            $"(Türetme yalnız depremsiz kombinasyonlarda yapılır: spektral deprem satırları tek bir " +
            $"denge hâli taşımaz.) İşaret düzeni türetilmez, sözleşmedir; " +
            $"gerekirse çevirme kutularıyla düzeltilir.");
    }

    private static bool Matches(decimal gradient, decimal shear)
    {
        // Kesme ya da gradyan sıfıra yakınsa ölçme yapılmamış sayılır.
        var shearMag = Math.Abs(shear);
        // Sections with near-zero shear cast no vote, and this also prevents a division by zero
        // below.
        if (shearMag < 0.05m) return false;
        var gradMag = Math.Abs(gradient);
        if (gradMag < 0.05m) return false;
        // İŞARET: dM/dx = +V ya da dM/dx = −V — yalnız büyüklükler karşılaştırılır.
        return Math.Abs(gradMag / shearMag - 1m) <= Tolerance;
    }

    /// <summary>
    /// Verilen kombinasyon adı <b>depremsiz</b> (düşey, G/Q) bir durumu mu gösteriyor?
    /// Zarf ve deprem adları reddedilir; kalan ad G ya da Q içeriyorsa kabul edilir.
    /// </summary>
    internal static bool IsGravityCombination(string? name)
    {
        if (string.IsNullOrWhiteSpace(name)) return false;
        // Folds the Turkish dotted capital İ to I, so names written with it still match the ASCII
        // keywords.
        string n = name.ToUpperInvariant().Replace("İ", "I");
        // Zarflar depremsiz DEĞİL.
        if (n.Contains("ZARF") || n.Contains("ENVELOPE") || n.Contains("KAPSAM")) return false;
        // Plain substring test: a name such as "G+Q+EX" is rejected here even though it also
        // contains G.
        if (n.Contains("EX") || n.Contains("EY") || n.Contains("EZ")) return false;
        if (n.Contains("DEPREM") || n.Contains("SEISMIC")) return false;
        // Any G or Q anywhere in the remaining name is enough.
        return n.Contains('G') || n.Contains('Q');
    }
}
