/*
 * Fills the quantity-takeoff section of the retaining wall report. It writes text placeholders
 * into t and row lists into tablolar, all taken from one RetainingMaliyet.Hesapla result. When no
 * wall length is given, the totals refer to a 1 m strip and a note says so. The cost fields and
 * cost table are filled only when cost data exists; otherwise they get dashes and an empty table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

public static partial class RetainingRaporVeri
{
    /// <summary>
    /// Metraj bölümünün toplam uzunluk alanları: duvar uzunluğu, toplam metraj tablosu (d_mt) ve
    /// birim fiyatlar girildiyse maliyet tablosu (d_ml) ile metre ve toplam maliyet.
    /// </summary>
    private static void TurCAlanlari(Dictionary<string, string> t,
        Dictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>> tablolar,
        RetainingWallAlternative wall, RetainingModuleSettings settings)
    {
        var mm = RetainingMaliyet.Hesapla(wall, settings);
        // A length counts only when present and above 1e-9, so zero or missing lengths fall back
        // to per-metre output.
        bool uzunlukVar = mm.DuvarUzunlukM is double L && L > 1e-9;
        t["|d_duvarUzunluk|"] = uzunlukVar ? S(mm.DuvarUzunlukM!.Value, 2) : "—";
        t["|d_mtL|"] = uzunlukVar ? "(L = " + S(mm.DuvarUzunlukM!.Value, 2) + " m)" : OrtakDil.Sec("(1 m)", "(1 m)");
        t["|d_metrajToplamNot|"] = uzunlukVar
            ? string.Empty
            : OrtakDil.Sec("Duvar toplam uzunluğu girilmediği için toplam metraj 1 m şerit içindir.",
                "The total wall length is not given, so the totals are per 1 m strip.");
        // One row per quantity item; the total quantity is used when present, otherwise the
        // per-metre quantity.
        tablolar["d_mt"] = mm.Metraj.Select(k => (IReadOnlyDictionary<string, string>)new Dictionary<string, string>(StringComparer.Ordinal)
        {
            ["|*d_mt_ad|"] = OrtakDil.Metin(k.Ad),
            ["|*d_mt_birim|"] = k.Birim,
            ["|*d_mt_miktar|"] = S(k.Toplam ?? k.MetreBasina, 2),
        }).ToList();
        if (mm.MaliyetVar)
        {
            t["|d_maliyetMetre|"] = S(mm.MaliyetMetre, 2) + " " + mm.ParaBirimi + "/m";
            // The per-metre cost is always written here, but the total shows "—" when there is no
            // total cost.
            t["|d_maliyetToplam|"] = mm.MaliyetToplam is double top ? S(top, 2) + " " + mm.ParaBirimi : "—";
            tablolar["d_ml"] = mm.Maliyet.Select(m => (IReadOnlyDictionary<string, string>)new Dictionary<string, string>(StringComparer.Ordinal)
            {
                ["|*d_ml_kalem|"] = OrtakDil.Metin(m.Kalem),
                ["|*d_ml_birim|"] = m.Birim,
                ["|*d_ml_miktar|"] = S(m.MiktarToplam ?? m.MiktarMetre, 2),
                ["|*d_ml_fiyat|"] = S(m.BirimFiyat, 2),
                ["|*d_ml_tutar|"] = S(m.TutarToplam ?? m.TutarMetre, 2),
            }).ToList();
        }
        else
        {
            t["|d_maliyetMetre|"] = "—";
            t["|d_maliyetToplam|"] = "—";
            // The table key is still set to an empty row list, so d_ml always exists for the
            // template.
            tablolar["d_ml"] = new List<IReadOnlyDictionary<string, string>>();
        }
        // Notes from the cost calculation are joined with spaces into one line, which is empty
        // when there are none.
        t["|d_maliyetNot|"] = string.Join(" ", mm.Notlar);
    }
}
