/*
 * Moves seepage results into other modules and holds constants and small records for the main
 * form. The shoring transfer reads back and front water depths from the bridge, asks the user to
 * confirm, writes the levels into the active shoring section, and can then convert the wall
 * pore-pressure profiles and ask whether they should drive node pressures. Messages from every
 * step are collected and shown together at the end. A separate static helper turns the seepage
 * output's triangle mesh into a pore-water network. The rest are regexes, Open XML namespaces, a
 * Turkish culture and two small records.
 */
using QuadeLin.Cizim;
using QuadeLin.Garnerex.Kopru;
using BrireVio.Models;
using GeoShared;
using System.Globalization;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Linq;
using System.IO.Compression;
using System.Xml.Linq;

namespace BrireVio;

public partial class MainForm : Form
{
    private const decimal WaterUnitWeight = 1.00m;

    /// <summary>
    /// Matches a run of 1 to 100 characters between two pipe characters, with no pipe or line break
    /// inside. For example, "a |Proje Adi| b" matches "|Proje Adi|", but a pair of pipes split
    /// across lines does not match.
    /// </summary>
    private static readonly Regex ReportPlaceholderRegex = new(@"\|[^|\r\n]{1,100}\|", RegexOptions.Compiled | RegexOptions.CultureInvariant);

    /// <summary>
    /// These are the standard Open XML URIs for WordprocessingML, DrawingML, Word drawing
    /// placement, and the document and package relationships.
    /// </summary>
    private static readonly XNamespace WordprocessingNamespace = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
    private static readonly XNamespace DrawingMainNamespace = "http://schemas.openxmlformats.org/drawingml/2006/main";
    private static readonly XNamespace DrawingWordNamespace = "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing";
    private static readonly XNamespace OfficeRelationshipNamespace = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
    private static readonly XNamespace PackageRelationshipNamespace = "http://schemas.openxmlformats.org/package/2006/relationships";

    private static readonly string[] ReportImageShapeDescriptions =
    {
        "kapakss", "tkgmss", "vaziyetss", "binaKesitss", "sondajBilgikesitss", "sondajDss", "zeminKesitss", "vs30ss",
        "afadss", "afadss2", "zeminKesitss2", "tabanPss", "Bds1", "Bds2", "Bds3", "Bds4", "elogPss", "corrCuGraphss",
        "corrCGraphss", "corrMvGraphss", "lpiReportss", "vsLiqReportss", "ec7RockReportss", "settlement2dReportss"
    };

    /// <summary>
    /// Short aliases for the same Open XML namespaces declared above, plus a cached read-only tr-TR
    /// culture for Turkish formatting.
    /// </summary>
    private static readonly XNamespace Rw = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
    private static readonly XNamespace Rr = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
    private static readonly XNamespace Rpr = "http://schemas.openxmlformats.org/package/2006/relationships";
    private static readonly XNamespace Rwp = "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing";
    private static readonly CultureInfo RTr = CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>
    /// Singleline lets the trailing group span line breaks. "Şekil 3 Kesit" gives groups "Şekil",
    /// "3", "Kesit", and "Tablo Özet" leaves the number group empty.
    /// </summary>
    private static readonly Regex YaziKalibi = new(@"^\s*(Şekil|Tablo)\s*(\d+)?\s*(.*)$", RegexOptions.Compiled | RegexOptions.Singleline);
    /// <summary>
    /// Five sizes that fall from 9 to 7 in steps of 0.5.
    /// </summary>
    private static readonly float[] SekmeYaziBoylari = { 9f, 8.5f, 8f, 7.5f, 7f };

    private const decimal LayerSplitMinimumThickness = 0.10m;

    /// <summary>Sızma sonucunu İksa'nın su diyagramına köprüler: perde önü/arkası su seviyeleri +
    /// (isteğe bağlı) perde boyunca u(z). Kullanıcı her adımda onaylar; mevcutsa üzerine yazılır.</summary>
    private void SizmadanIksayaAktar()
    {
        // A null result from the bridge means nothing can be transferred. Its warnings explain why
        // and are shown before returning.
        var c = SizmaCiktisi();
        var su = GarnerexBridge.IksaSuDerinlikleri(c, out var uyarilar, out var onTarafiYok);
        if (su is null)
        {
            QuadeLin.Ortak.Mesaj.Show(this, string.Join("\r\n\r\n", uyarilar), "Sızma → İksa",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        // The shoring module must be prepared before its workspace can be read. If it is still
        // null, the transfer is dropped without a message.
        ModuluHazirla(tabShoring);
        if (_shoringWorkspace is null) return;

        // The wording is chosen by whether the front side has water. With no front water, the
        // second value is the wall tip, stored as the front level.
        var soru = onTarafiYok
            ? QuadeLin.Ortak.OrtakDil.K("İksa'nın AKTİF cephesine ({0}) arka su {1:0.00} m (perde üstünden) yazılacak; ön tarafta su yok (ön seviye perde ucu = {2:0.00} m olarak kaydedilir, etkin ön su yok). Mevcut değerlerin yerine geçer.\r\n\r\nDevam edilsin mi?",
                _shoringWorkspace.Proje.ActiveSection.Name, su.Value.Item1, su.Value.Item2)
            : QuadeLin.Ortak.OrtakDil.K("İksa'nın AKTİF cephesine ({0}) arka su {1:0.00} m, ön su {2:0.00} m (perde üstünden) yazılacak; mevcut değerlerin yerine geçer.\r\n\r\nDevam edilsin mi?",
                _shoringWorkspace.Proje.ActiveSection.Name, su.Value.Item1, su.Value.Item2);
        if (QuadeLin.Ortak.Mesaj.Show(this, soru,
                "Sızma → İksa", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            return;

        // The level-transfer result goes in at index 0 so it is listed ahead of the bridge
        // warnings.
        uyarilar.Insert(0, _shoringWorkspace.SuSeviyeleriniAktar(su.Value.Item1, su.Value.Item2));

        var profil = IksaUProfili(c);
        // The profile step runs only after the levels are written. Answering Yes makes node
        // pressures come from the seepage profile, and No keeps the profile stored alone. Its
        // message goes to index 1.
        if (profil is not null)
        {
            bool ileriAnaliz = QuadeLin.Ortak.Mesaj.Show(this,
                "Sızma'nın perde boyunca hesapladığı su basıncı u(z) de İksa'ya aktarılabilir.\r\n\r\nEVET: düğüm su basıncı Sızma profilinden alınır (ileri analiz).\r\nHAYIR: klasik hesap — yalnız yukarıdaki iki seviyeden İksa'nın kendi su diyagramı (profil saklanır, sonra açılabilir).",
                "Sızma → İksa", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
            uyarilar.Insert(1, _shoringWorkspace.SizmaProfiliniAktar(profil, ileriAnaliz));
        }

        QuadeLin.Ortak.Mesaj.Show(this, string.Join("\r\n\r\n", uyarilar), "Sızma → İksa",
            MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>Sızma çıktısındaki perde su profillerini (arka tarafta en az iki düğüm olanlar) İksa'nın
    /// su profiline çevirir. Uygun profil yoksa null döner.</summary>
    private static Iksa.Core.Domain.SizmaSuProfili? IksaUProfili(QuadeLin.Garnerex.Kopru.GarnerexCikti? c)
    {
        // Only walls with at least two back-side nodes are kept. The result is null if the output,
        // its wall list, or the filtered list is empty.
        var liste = c?.PerdeProfilleri?.Where(x => x.ArkaU.Count > 1).ToList();
        if (liste == null || liste.Count == 0) return null;
        return new Iksa.Core.Domain.SizmaSuProfili
        {
            Damga = c!.Damga,
            Kaynak = c.Kaynak ?? "",
            AktarimZamani = DateTime.Now,
            Rapor = QuadeLin.Garnerex.Rapor.GarnerexRaporOzetiKur.Kur(c, "Iksa"),
            Asamalar = liste.Select(p => new Iksa.Core.Domain.SizmaSuAsamasi
            {
                Ad = p.Asama,
                KaziDerinligiM = p.KaziDerinligiM,
                ArkaZ = p.ArkaU.Select(n => n.Z).ToArray(),
                ArkaU = p.ArkaU.Select(n => n.U).ToArray(),
                OnZ = p.OnU.Select(n => n.Z).ToArray(),
                OnU = p.OnU.Select(n => n.U).ToArray()
            }).ToList()
        };
    }

    // ────────────────────────────────────────────────────────────
    // Sızma analizi köprüsü
    // ────────────────────────────────────────────────────────────
    private static Renvefen.Core.BoslukSuyuAgi? RenvefenUAlani(QuadeLin.Garnerex.Kopru.GarnerexCikti? c)
    {
        // Needs at least three nodes, at least one triangle, and exactly one pressure value per
        // node, or no network is built.
        var a = c?.Alan; if (a == null || a.Dugumler.Count < 3 || a.Ucgenler.Count < 1 || a.UKpa.Count != a.Dugumler.Count) return null;
        var ag = new Renvefen.Core.BoslukSuyuAgi
        {
            X = a.Dugumler.Select(n => n.Item1).ToArray(),
            Y = a.Dugumler.Select(n => n.Item2).ToArray(),
            U = a.UKpa.ToArray(),
            EmmeCarpani = c!.RenvefenEmmeCarpani
        };
        var emme = c.RenvefenEmmeCarpaniUcgen;
        // Per-triangle factors are used only when there is one per triangle. Otherwise they are
        // left null.
        ag.EmmeCarpaniUcgen = (emme is { Count: > 0 } && emme.Count == a.Ucgenler.Count) ? emme.ToArray() : null;
        // Triangle corners are flattened in order, so (0,1,2) and (1,2,3) become [0,1,2,1,2,3].
        ag.Ucgen = a.Ucgenler.SelectMany(t => new[] { t.Item1, t.Item2, t.Item3 }).ToArray();
        ag.Damga = c!.Damga;
        ag.Kaynak = c.Kaynak;
        ag.AktarimZamani = DateTime.Now;
        ag.RaporOzeti = QuadeLin.Garnerex.Rapor.GarnerexRaporOzetiKur.Kur(c, "Renvefen");
        return ag;
    }

    private sealed record LayerParameterBinding(string PropertyName, bool Clearable);

    /// <summary>
    /// Positional sealed records with value equality, so two instances holding the same nine
    /// numbers compare equal.
    /// </summary>
    private sealed record BearingCorrectionFactors(
        double Sc, double Sq, double Sg,
        double Dc, double Dq, double Dg,
        double Ic, double Iq, double Ig);

}
