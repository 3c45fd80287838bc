/*
 * Condenses a reinforcement schedule result into a detailing status, leveled report lines, a
 * one-line card text and a short note, with Turkish or English text chosen through OrtakDil.Sec.
 * Every text builder starts from the status Durum derives. DunyaEkran separately fits a
 * world-coordinate bounding box into a screen area and maps points into it.
 */
using QuadeLin.Cizim;
using QuadeLin.Ortak;
using QuadeLin.Korelasyon.Ui;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace BrireVio.RetainingStructures
{
public sealed record DonatiDetaySatiri(int Duzey, string Metin);

public static class RetainingDonatiDetayOzet
{
    /// <summary>
    /// The checks run in a fixed order, so any warning gives Saglanmadi even when a starter also
    /// needs a hook.
    /// </summary>
    public static DonatiDetayDurum Durum(DemirListesiSonucu dl)
    {
        if (dl.Satirlar.Count == 0)
            return DonatiDetayDurum.Yok;
        if (dl.Uyarilar.Count > 0)
            return DonatiDetayDurum.Saglanmadi;
        if (dl.Filizler.Any(f => !f.TekParca && f.Karar is FilizKarari.KancaSarimGerekli or FilizKarari.KancaGerekli))
            return DonatiDetayDurum.KancaGerekli;
        return DonatiDetayDurum.Saglandi;
    }

    public static string DurumMetni(DonatiDetayDurum d) => d switch
    {
        DonatiDetayDurum.Saglandi => OrtakDil.Sec("SAĞLANDI", "SATISFIED"),
        DonatiDetayDurum.KancaGerekli => OrtakDil.Sec("KANCA GEREKLİ", "HOOK REQUIRED"),
        DonatiDetayDurum.Saglanmadi => OrtakDil.Sec("SAĞLANMADI", "NOT SATISFIED"),
        _ => "—",
    };

    public static IReadOnlyList<DonatiDetaySatiri> Satirlar(DemirListesiSonucu dl)
    {
        var s = new List<DonatiDetaySatiri>();
        foreach (var f in dl.Filizler)
            s.Add(new DonatiDetaySatiri(
                f.Karar == FilizKarari.DuzYeter ? 0 : (f.Karar == FilizKarari.Yetersiz ? 2 : (f.TekParca ? 0 : 1)),
                RetainingDemirListesi.FilizHukmu(f)));
        foreach (var u in dl.Uyarilar)
        {
            var ilgili = dl.Filizler.FirstOrDefault(x => x.Uyari == u);
            // A warning tied to a Yetersiz starter is skipped unless it says the bar does not fit,
            // since that starter already has a level-2 line.
            if (ilgili?.Karar == FilizKarari.Yetersiz
                && !u.Contains("sığmıyor", StringComparison.Ordinal) && !u.Contains("does not fit", StringComparison.Ordinal))
                continue;

            s.Add(new DonatiDetaySatiri(2, u));
        }

        return s;
    }

    public static string KartMetni(DemirListesiSonucu dl)
    {
        var d = Durum(dl);
        if (d == DonatiDetayDurum.Yok)
            return OrtakDil.Sec("donatı pozu yok", "no reinforcement positions");
        // Picks the worst multi-piece starter by the numeric order of FilizKarari.
        var filiz = dl.Filizler.Where(f => !f.TekParca).OrderByDescending(f => (int)f.Karar).FirstOrDefault();
        var tam = filiz is null ? "" : "  •  " + OrtakDil.Sec("filiz: ", "starter: ") + RetainingDemirListesi.FilizHukmuKisa(filiz.Karar)
            + (filiz.Karar == FilizKarari.Yetersiz ? FormattableString.Invariant($" (%{filiz.EksikYuzde:0})") : "");
        var us = dl.Uyarilar.Count > 0 ? "  •  " + OrtakDil.Sec($"{dl.Uyarilar.Count} detay uyarısı", $"{dl.Uyarilar.Count} detailing warning(s)") : "";
        return $"{DurumMetni(d)}{tam}{us}";
    }

    public static string KisaNot(DemirListesiSonucu dl)
    {
        var d = Durum(dl);
        return d == DonatiDetayDurum.Yok ? "" : OrtakDil.Sec("Donatı detayı: ", "Reinforcement detailing: ") + DurumMetni(d);
    }
}

internal sealed class DunyaEkran
{
    public double MinX, MaxX, MinY, MaxY;
    public float Scale, Ox, Oy;

    public void Kaydir(float dx, float dy) { Ox += dx; Oy += dy; }

    public void Kur(float genislik, float yukseklik, float pay)
    {
        // Each span is at least 0.5, so a flat or single-point box still gives a finite scale.
        var gx = Math.Max(0.5, MaxX - MinX); var gy = Math.Max(0.5, MaxY - MinY);
        // The smaller ratio keeps the aspect. For example, a 400×300 area with pay 20 and a 10×5
        // span gives min(36, 52) = 36. Ox is then 20, and Oy is 20 + (260 − 180)/2 = 60.
        Scale = Math.Min((genislik - 2 * pay) / (float)gx, (yukseklik - 2 * pay) / (float)gy);
        if (Scale <= 0 || float.IsNaN(Scale) || float.IsInfinity(Scale)) Scale = 1f;
        // Kur overwrites both offsets, so any Kaydir pan must come after it.
        Ox = pay + (genislik - 2 * pay - Scale * (float)gx) / 2f;
        Oy = pay + (yukseklik - 2 * pay - Scale * (float)gy) / 2f;
    }

    /// <summary>Dünya -> ekran koordinatı; Y ekseni ters çevrilir.</summary>
    public PointF P(double x, double y) => new(Ox + Scale * (float)(x - MinX), Oy + Scale * (float)(MaxY - y));

    public void Genislet(double x, double y)
    {
        // The fields start at zero, so the box keeps the origin unless they are set before the
        // first call.
        MinX = Math.Min(MinX, x); MaxX = Math.Max(MaxX, x);
        MinY = Math.Min(MinY, y); MaxY = Math.Max(MaxY, y);
    }
}
}
