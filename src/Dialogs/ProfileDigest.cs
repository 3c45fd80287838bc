/*
 * Turns a settings object into one stamp per component group and compares stamp sets to report
 * which groups changed. BuildSettingsMap converts the object into a JSON node through OrtakDamga,
 * prunes it, then splits its top-level keys among ComponentDefinitions and stamps each slice with
 * OrtakDamga.Ozet. ComputeDigest and DigestFromMap fold those per-group stamps into one.
 * CollectMismatches and SelectByStamp compare stamps, and BuildStatusText turns their name lists
 * into a warning text. All state sits in static readonly fields.
 */
using Resources = GarbeRia.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;

namespace Dialogs;

/// <summary>Ayar profilini bileşen gruplarına bölerek her grup için damga üretir ve damgaları karşılaştırır.</summary>
internal static class ProfileDigest
{
    /// <summary>
    /// Each entry is a group: the key its stamp is stored under, a title and a second text that
    /// CollectMismatches passes to OrtakDil.Sec, and the top-level keys the group claims. The last
    /// entry claims no keys; in BuildSettingsMap it collects every key that no other group lists.
    /// </summary>
    internal static readonly IReadOnlyList<(string DosyaAdi, string Baslik, string BaslangicAnahtari, string[] KapiAnahtarlari)> ComponentDefinitions =
    [
    (Resources.Messages.fe(), Resources.Messages.fF(), Resources.Messages.ff(), [
        Resources.Messages.fG(), Resources.Messages.fg(), Resources.Messages.fH(), Resources.Messages.fh(),
        Resources.Messages.fI(), Resources.Messages.fi(), Resources.Messages.fJ(), Resources.Messages.fj(),
        Resources.Messages.fK(), Resources.Messages.fk(), Resources.Messages.fL(), Resources.Messages.fl()]),
    (Resources.Messages.fM(), Resources.Messages.fm(), Resources.Messages.fN(), [
        Resources.Messages.fn(), Resources.Messages.fO(), Resources.Messages.fo(),
        Resources.Messages.fP(), Resources.Messages.fp(), Resources.Messages.fQ()]),
    (Resources.Messages.fq(), Resources.Messages.fR(), Resources.Messages.fr(), [
        Resources.Messages.FK(), Resources.Messages.fS(), Resources.Messages.fs()]),
    (Resources.Messages.fT(), Resources.Messages.ft(), Resources.Messages.fU(), [
        Resources.Messages.fu(), Resources.Messages.fV(), Resources.Messages.fv(),
        Resources.Messages.fW(), Resources.Messages.fw(), Resources.Messages.fX(),
        Resources.Messages.fx(), Resources.Messages.fY(), Resources.Messages.fy(),
        Resources.Messages.fZ(), Resources.Messages.fz()]),
    (Resources.Messages.GA(), Resources.Messages.Ga(), Resources.Messages.GB(), [
        Resources.Messages.Gb(), Resources.Messages.GC(), Resources.Messages.Gc(),
        Resources.Messages.GD(), Resources.Messages.Fj(), Resources.Messages.fD(),
        Resources.Messages.fd(), Resources.Messages.fE()]),
    (Resources.Messages.FL(), Resources.Messages.Gd(), Resources.Messages.GE(), [])
    ];

    /// <summary>Ayar nesnesinden her bileşen grubu için ayrı damga üretir. kosulanKayitlar verilirse yalnız o kayıtlar tutulur.</summary>
    public static Dictionary<string, string> BuildSettingsMap(object aa, IEnumerable<string>? kosulanKayitlar = null)
    {
        ArgumentNullException.ThrowIfNull(aa, Resources.Messages.Fi());
        // Builds the node from the object using ExcludedMembers, then hands it with StrippedKeys
        // to OrtakDamga.HerYerdenCikar; every group is cut from this result.
        var ab = OrtakDamga.HerYerdenCikar(OrtakDamga.Dugum(aa, ExcludedMembers), StrippedKeys);
        // A result that is not a JSON object is wrapped under a single key, so the grouping below
        // can treat it like any other object.
        if (ab is not System.Text.Json.Nodes.JsonObject ac)
        {
            ac = new ();
            ac[Resources.Messages.FJ()] = ab.DeepClone();
        }
        // Only an explicit boolean false under this key drops DisabledFlagKeys; a missing, null or
        // non-boolean value keeps them. The same key calls also appear in the fifth group's list,
        // so turning the flag off changes that group's stamp.
        if (ac[Resources.Messages.Fj()] is System.Text.Json.Nodes.JsonValue ad &&
            ad.TryGetValue<bool>(out var ae) && !ae)
        {
            foreach (var af in DisabledFlagKeys)
            {
                ac.Remove(af);
            }
        }
        // With kosulanKayitlar null the array is left whole; with an empty sequence every element
        // is removed.
        if (kosulanKayitlar != null &&
            ac[Resources.Messages.FK()] is System.Text.Json.Nodes.JsonArray ag)
        {
            var ah = new HashSet<string>(kosulanKayitlar, StringComparer.OrdinalIgnoreCase);
            // Walks backward so RemoveAt does not shift elements not yet visited. An element stays
            // only when its property holds a non-null string found in the set, compared
            // case-insensitively; null elements and non-string values are removed.
            for (var ai = ag.Count - 1; ai >= 0; ai--)
            {
                if (ag[ai]?[Resources.Messages.Fk()] is not System.Text.Json.Nodes.JsonValue aj ||
                    !aj.TryGetValue<string>(out var ak) || ak == null || !ah.Contains(ak))
                {
                    ag.RemoveAt(ai);
                }
            }
        }
        // Union of every group's claimed keys; anything outside it falls to the catch-all group.
        var al = new HashSet<string>(
            ComponentDefinitions.SelectMany(k => k.KapiAnahtarlari),
            StringComparer.Ordinal);
        var am = new Dictionary<string, string>(StringComparer.Ordinal);
        foreach (var (ar, _, _, asA) in ComponentDefinitions)
        {
            var at = new System.Text.Json.Nodes.JsonObject ();
            // Ordinary groups take their listed keys in listing order, skipping absent ones. The
            // catch-all group takes the remaining keys sorted ordinally, so its content does not
            // depend on the object's key order. A key listed by two groups is copied into both.
            var au = ar != Resources.Messages.FL()
                ? [.. asA.Where(ac.ContainsKey)]
                : ac.Select(aw => aw.Key)
                    .Where(aw => !al.Contains(aw)).OrderBy(aw => aw, StringComparer.Ordinal)
                    .ToList();
            foreach (var ax in au)
            {
                // DeepClone is needed because a JsonNode can have only one parent; adding the
                // original node to a second object would throw.
                at[ax] = ac[ax]?.DeepClone();
            }
            // A group with no matching keys still gets a stamp, taken from an empty object.
            am[ar] = OrtakDamga.Ozet(at);
        }
        return am;
    }

    /// <summary>Ayar nesnesinin tüm bileşen damgalarından tek bir birleşik damga üretir.</summary>
    public static string ComputeDigest(object aa, IEnumerable<string>? kosulanKayitlar = null) =>
        DigestFromMap(BuildSettingsMap(aa, kosulanKayitlar));

    /// <summary>Bileşen damgaları sözlüğünden birleşik damgayı döner.</summary>
    public static string DigestFromMap(IReadOnlyDictionary<string, string> aa) => OrtakDamga.Ozet(
        [.. ComponentDefinitions.Select(x => System.Text.Json.Nodes.JsonValue.Create(
            x.DosyaAdi + Resources.Messages.bcn() +
            (aa.TryGetValue(x.DosyaAdi, out var ay) ? ay : Resources.Messages.ai())))]);

    /// <summary>Koşul açık, sonuç damgası var ve güncel damgadan farklı ise true döner.</summary>
    public static bool IsDifferent(bool aa, string? sonucDamgasi, string ab) =>
        aa && sonucDamgasi != null && sonucDamgasi != ab;

    /// <summary>Damgası eksik ya da farklı olan bileşen gruplarının başlıklarını listeler.</summary>
    public static List<string> CollectMismatches(
        IReadOnlyDictionary<string, string>? sonuc,
        IReadOnlyDictionary<string, string> aa)
    {
        var ab = new List<string>();
        // A null result map means there is nothing to compare, so no group is reported.
        if (sonuc == null)
        {
            return ab;
        }
        foreach (var (ad, ae, af, _) in ComponentDefinitions)
        {
            // A group counts as mismatched when either map lacks its key or the two stamps differ;
            // titles come out in ComponentDefinitions order.
            if (!sonuc.TryGetValue(ad, out var ag) ||
                !aa.TryGetValue(ad, out var ah) || ag != ah)
            {
                ab.Add(OrtakDil.Sec(ae, af));
            }
        }
        return ab;
    }

    /// <summary>Damgası analiz damgasından farklı olan durumların adlarını sıralı döner.</summary>
    public static List<string> SelectByStamp(IEnumerable<(string Ad, string? Damga)> durumlar,
        string? analizDamgasi) => analizDamgasi == null
        ? []
        : durumlar.Where(d => d.Damga != null && d.Damga != analizDamgasi )
        .Select(d => d.Ad)
        .OrderBy(d => d, StringComparer.Ordinal)
        .ToList();

    /// <summary>
    /// Heading for the group part of BuildStatusText; which of the two texts is used is left to
    /// OrtakDil.Sec.
    /// </summary>
    public static string GetHeading() => OrtakDil.Sec(
        Resources.Messages.Fl(), Resources.Messages.FM());

    /// <summary>Değişen bileşen grupları ve eski tasarım durumları için uyarı metni üretir.</summary>
    public static string BuildStatusText(IReadOnlyCollection<string> aa,
        IReadOnlyCollection<string>? eskiTasarimDurumlari = null)
    {
        // With no changed groups this part stays empty and no heading is shown. Otherwise it is
        // the heading, a separator, the chosen intro text and the group names joined with the Fn()
        // separator.
        var ab = aa.Count == 0
            ? string.Empty
            : GetHeading() + Resources.Messages.Dj() +
                OrtakDil.Sec(Resources.Messages.Fm(), Resources.Messages.FN()) +
                $"{string.Join(Resources.Messages.Fn(), aa)}{Resources.Messages.FO()}";
        // The legacy-state part is added only for a non-empty list, preceded by the separator only
        // when the group part is present, and formatted with the invariant culture. When both
        // lists are empty the result is string.Empty.
        return eskiTasarimDurumlari != null && eskiTasarimDurumlari.Count > 0
            ? ab + (ab.Length > 0 ? Resources.Messages.Dj() : Resources.Messages.ai()) +
                string.Format(System.Globalization.CultureInfo.InvariantCulture,
                OrtakDil.Sec(Resources.Messages.Fo(), Resources.Messages.FP()),
                string.Join(Resources.Messages.Fn(), eskiTasarimDurumlari))
            : ab;
    }
    /// <summary>
    /// Member names passed to OrtakDamga.Dugum when the settings object is turned into a node.
    /// </summary>
    private static readonly string[] ExcludedMembers =
    [
        Resources.Messages.Fp(), Resources.Messages.FQ(), Resources.Messages.Fq(), Resources.Messages.FR(),
        Resources.Messages.Fr(), Resources.Messages.FS(), Resources.Messages.Fs(), Resources.Messages.FT(),
        Resources.Messages.Ft(), Resources.Messages.FU(), Resources.Messages.Fu(), Resources.Messages.FV(),
        Resources.Messages.Fv(), Resources.Messages.FW(), Resources.Messages.Fw(), Resources.Messages.FX(),
        Resources.Messages.Fx(), Resources.Messages.FY(), Resources.Messages.Fy(), Resources.Messages.FZ(),
        Resources.Messages.Fz(), Resources.Messages.fA(), Resources.Messages.fa(), Resources.Messages.fB()
    ];
    /// <summary>
    /// Keys handed to OrtakDamga.HerYerdenCikar together with the node.
    /// </summary>
    private static readonly string[] StrippedKeys =
    [
        Resources.Messages.fb(), Resources.Messages.fC(), Resources.Messages.fc()
    ];
    /// <summary>
    /// Top-level keys removed when the flag checked in BuildSettingsMap is false.
    /// </summary>
    private static readonly string[] DisabledFlagKeys =
    [
        Resources.Messages.fD(), Resources.Messages.fd(), Resources.Messages.fE()
    ];
}
