/*
 * Builds one corrosion-protection row per anchor and a list of project-level notes. Hesapla reads
 * the environment aggressiveness once from GlobalSettings and walks each section's anchors in
 * depth order. For each anchor, Duzey turns the wall's permanent flag and that aggressiveness into
 * a protection level. UygunSistemler then filters the Sistemler decision table by the anchor's
 * passive flag and that level. Notes are added only after rows exist, and each note depends on the
 * finished row set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// One decision-table entry: each flag tells whether the system is acceptable for a prestressed or
/// passive anchor at single- or double-barrier protection.
/// </summary>
public sealed record KorumaSistemi(
    string Ad,
    bool OngermeliTekBariyer,
    bool OngermeliCiftBariyer,
    bool PasifTekBariyer,
    bool PasifCiftBariyer);

/// <summary>
/// One output row per anchor, holding the inputs that chose its level together with the resulting
/// systems.
/// </summary>
public sealed class KorozyonKorumaSatiri
{
    public string CepheAdi { get; init; } = string.Empty;
    public int AnkrajNo { get; init; }
    public bool Pasif { get; init; }
    public bool Kalici { get; init; }
    public OrtamAgresifligi Agresiflik { get; init; }
    public KorumaDuzeyi Duzey { get; init; }
    /// <summary>
    /// System names in Sistemler table order; empty when the level is ZorunluDegil.
    /// </summary>
    public IReadOnlyList<string> UygunSistemler { get; init; } = Array.Empty<string>();
    /// <summary>
    /// 2 for double barrier, 1 for single barrier, 0 when protection is not required.
    /// </summary>
    public int GerekenSistemAdedi { get; init; }
}

public sealed class KorozyonKorumaSonucu
{
    public List<KorozyonKorumaSatiri> Satirlar { get; } = new();
    public List<string> Notlar { get; } = new();
}

/// <summary>
/// Ankrajlarda korozyon koruma kapsamı; karar tablosundan seçilir.
/// Kalıcı iksa (<c>Wall.PermanentShoring</c>) ankrajları çift bariyer, agresif
/// ortamdaki geçici ankrajlar tek bariyer korumaya tabidir.
/// </summary>
public static class KorozyonKorumaEngine
{
    /// <summary>Karar tablosu.</summary>
    public static readonly IReadOnlyList<KorumaSistemi> Sistemler =
    [
        new KorumaSistemi("PVC + büzülebilir geçmeli boru (SGP, kalıcı)",
            OngermeliTekBariyer: true, OngermeliCiftBariyer: true, PasifTekBariyer: true, PasifCiftBariyer: true),
        new KorumaSistemi("PVC + büzülebilir geçmeli boru (SGP, geçici)",
            OngermeliTekBariyer: false, OngermeliCiftBariyer: false, PasifTekBariyer: true, PasifCiftBariyer: true),
        new KorumaSistemi("PVC ±128 mm çap + yerinde dökme beton (SSP, kalıcı)",
            OngermeliTekBariyer: true, OngermeliCiftBariyer: true, PasifTekBariyer: true, PasifCiftBariyer: true),
        new KorumaSistemi("PVC ±128 mm çap + yerinde dökme beton (SSP, geçici)",
            OngermeliTekBariyer: false, OngermeliCiftBariyer: false, PasifTekBariyer: true, PasifCiftBariyer: true),
        new KorumaSistemi("RTRP boru + tabaka 1'e bonded + diyafram plakası",
            OngermeliTekBariyer: true, OngermeliCiftBariyer: false, PasifTekBariyer: true, PasifCiftBariyer: false),
        new KorumaSistemi("RTRP boru + tabaka 1'e bonded + diyafram plakası + tabaka 3",
            OngermeliTekBariyer: true, OngermeliCiftBariyer: true, PasifTekBariyer: true, PasifCiftBariyer: true),
    ];

    /// <summary>Koruma düzeyi: kalıcı → çift bariyer; geçici ve agresif ortam →
    /// tek bariyer; aksi hâlde zorunlu değil.</summary>
    public static KorumaDuzeyi Duzey(bool kalici, OrtamAgresifligi agresiflik)
    {
        // A permanent wall wins regardless of aggressiveness.
        if (kalici)
        {
            return KorumaDuzeyi.CiftBariyerli;
        }

        // Only a temporary wall in an Agresif environment gets a single barrier; every other
        // aggressiveness value yields ZorunluDegil.
        return agresiflik == OrtamAgresifligi.Agresif
            ? KorumaDuzeyi.TekBariyerli
            : KorumaDuzeyi.ZorunluDegil;
    }

    public static IReadOnlyList<string> UygunSistemler(bool pasif, KorumaDuzeyi duzey)
    {
        if (duzey == KorumaDuzeyi.ZorunluDegil)
        {
            return Array.Empty<string>();
        }

        // The switch covers all four combinations, so every table row is tested against exactly
        // one flag. Example: a passive anchor at double barrier keeps five of the six entries,
        // dropping only the RTRP entry without layer 3. A prestressed anchor at single barrier
        // keeps the two permanent PVC entries and both RTRP entries, four in all.
        bool veyaCift = duzey == KorumaDuzeyi.CiftBariyerli;
        return Sistemler
            .Where(sistem => (pasif, veyaCift) switch
            {
                (pasif: false, veyaCift: false) => sistem.OngermeliTekBariyer,
                (pasif: false, veyaCift: true) => sistem.OngermeliCiftBariyer,
                (pasif: true, veyaCift: false) => sistem.PasifTekBariyer,
                (pasif: true, veyaCift: true) => sistem.PasifCiftBariyer,
            })
            .Select(sistem => sistem.Ad)
            .ToList();
    }

    public static KorozyonKorumaSonucu Hesapla(ProjectModel project)
    {
        var sonuc = new KorozyonKorumaSonucu();
        // Loaded once per call, so every row in the result carries the same aggressiveness.
        OrtamAgresifligi agresiflik = GlobalSettings.Load().OrtamAgresifligiSecimi;

        foreach (ShoringSection section in project.Sections)
        {
            bool kalici = section.Wall.PermanentShoring;
            // Sections keep project order; within a section, anchors are listed shallowest first.
            foreach (AnchorModel anchor in section.Anchors.OrderBy(a => a.Depth))
            {
                // The level depends only on section-wide inputs, so all anchors of one section
                // share it.
                KorumaDuzeyi duzey = Duzey(kalici, agresiflik);
                sonuc.Satirlar.Add(new KorozyonKorumaSatiri
                {
                    CepheAdi = section.Name,
                    AnkrajNo = anchor.Number,
                    Pasif = anchor.Passive,
                    Kalici = kalici,
                    Agresiflik = agresiflik,
                    Duzey = duzey,
                    UygunSistemler = UygunSistemler(anchor.Passive, duzey),
                    GerekenSistemAdedi = duzey == KorumaDuzeyi.CiftBariyerli ? 2 :
                        duzey == KorumaDuzeyi.TekBariyerli ? 1 : 0,
                });
            }
        }

        // An empty project returns no rows and no notes.
        if (sonuc.Satirlar.Count == 0)
        {
            return sonuc;
        }

        // Added when the Zorunlu option is selected and no row comes from a permanent wall.
        if (agresiflik == OrtamAgresifligi.Zorunlu &&
            sonuc.Satirlar.All(satir => !satir.Kalici))
        {
            sonuc.Notlar.Add(
                "'Zorunlu korozyon koruması' seçildi ancak tüm ankrajlar \"geçici\" işaretli — PDF'e, kalıcı ankrajlar için pilot gözetiminde kontrol uyarısı yazıldı.");
        }

        // Triggered by any double-barrier row, which happens exactly when at least one section is
        // permanent.
        if (sonuc.Satirlar.Any(satir => satir.Duzey == KorumaDuzeyi.CiftBariyerli))
        {
            sonuc.Notlar.Add(
                "Kalıcı ankrajlar için çelik çekme halatının (tüm mesafelerde) O.N.R 80120 /'PTI.ELL/Post-Tensioned Tendons. Austria 2020.02'ye uygun korozyon koruma önlemi alınmalıdır.");
        }

        return sonuc;
    }
}
