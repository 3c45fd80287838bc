/*
 * Builds the injection summary text from the suitability assessment of EnjeksiyonUygunluk and the
 * target rows of VsHedefi. The short and full forms read the same assessment and pick the same
 * target row. The returned record carries the status flag and the target values beside the text.
 */
using System.Text;

namespace ZeminIyilestirme.Iyilestirme;

using QuadeLin.Ortak;

using ZeminIyilestirme.Domain;

/// <summary>Sonuc panelinin enjeksiyon ozeti — tam metin ve kisa metin ayni yerden kurulur, boylece ayni projeye
/// iki farkli rakam gosterilmez.</summary>
public sealed record EnjeksiyonOzetSonucu(string Metin, bool Uygun, double HedefVsMs, double HedefKotM);

public static class EnjeksiyonOzet
{
    /// <param name="kisa">true → kisa panel metni.</param>
    public static EnjeksiyonOzetSonucu Kur(ProjeModeli p, bool kisa = false)
    {
        var u = EnjeksiyonUygunluk.Degerlendir(p);
        string durum = u.Durum switch
        {
            UygunlukDurumu.Uygun => rn.sz.je(),
            UygunlukDurumu.Sinirda => rn.sz.jF(),
            UygunlukDurumu.Uygunsuz => rn.sz.jf(),
            _ => rn.sz.jG()
        };
        var vs = VsHedefi.Hesapla(p);
        // Rows with a zero target are dropped, and the row with the highest target Vs is shown
        // together with its elevation.
        var gosterilebilen = vs.Satirlar.Where(x => x.HedefVsMs > 1e-9).ToList();
        var hedef = gosterilebilen.Count > 0 ? gosterilebilen.OrderByDescending(x => x.HedefVsMs).First() : null;
        // This count appears only in the full text.
        int gosterilemez = vs.Satirlar.Count(x => x.Durum == VsHedefi.SatirDurumu.Gosterilemez);
        var sb = new StringBuilder();

        if (kisa)
        {
            sb.AppendLine(ZiDil.K(rn.sz.jg()));
            sb.AppendLine(ZiDil.K(rn.sz.jH(), durum, u.Ozet));
            sb.AppendLine(hedef != null
                ? ZiDil.K(rn.sz.jI(), hedef.KotM, hedef.HedefVsMs)
                : ZiDil.K(rn.sz.jh()));
            sb.AppendLine();
            sb.Append(ZiDil.K(rn.sz.ji()));
            // Uygun is true only for the Uygun status, so Sinirda counts as unsuitable. With no
            // target row, both Vs and elevation are returned as 0.
            return new EnjeksiyonOzetSonucu(sb.ToString(), u.Durum == UygunlukDurumu.Uygun, hedef?.HedefVsMs ?? 0, hedef?.KotM ?? 0);
        }

        sb.AppendLine(ZiDil.K(rn.sz.jJ(), durum, u.Ozet));
        foreach (var m in u.Mesajlar)
            sb.AppendLine(rn.sz.jj() + m);
        if (u.Durum == UygunlukDurumu.Uygunsuz)
            sb.AppendLine(rn.sz.jK() + ZiDil.K(rn.sz.jk()));
        sb.AppendLine();
        if (hedef != null)
            sb.AppendLine(ZiDil.K(rn.sz.jL(), hedef.KotM, hedef.HedefVsMs));
        else
            sb.AppendLine(ZiDil.K(rn.sz.jl()));
        if (gosterilemez > 0)
            sb.AppendLine(ZiDil.K(rn.sz.jM(), gosterilemez));
        sb.AppendLine();
        sb.Append(ZiDil.K(rn.sz.jm()));
        return new EnjeksiyonOzetSonucu(sb.ToString(), u.Durum == UygunlukDurumu.Uygun, hedef?.HedefVsMs ?? 0, hedef?.KotM ?? 0);
    }
}
