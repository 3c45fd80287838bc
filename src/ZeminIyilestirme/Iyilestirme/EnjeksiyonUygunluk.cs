/*
 * Checks whether a project is suitable for injection improvement and returns a status, a summary
 * and a message for each check. The target layer's Idi value comes from the layers inside the
 * injection depth window, then from any layer, then from the injection parameters. Each check
 * yields a neutral message, a borderline one or a negative one. The borderline and negative
 * messages are also gathered separately so the summary can list them. One negative result makes
 * the project unsuitable, and otherwise one borderline result makes it borderline.
 */
namespace ZeminIyilestirme.Iyilestirme;

using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Domain.Yontemler;

/// <summary>Enjeksiyon uygunluk denetimi (enjekte edilebilirlik oranı, ince/kaba dane oranları ve basınç sınırı).</summary>
public static class EnjeksiyonUygunluk
{
    public static UygunlukSonucu Degerlendir(ProjeModeli p)
    {
        EnjeksiyonParametreleri e = p.Enjeksiyon;
        var r = new UygunlukSonucu();

        // An injection rule is preferred, then the first rule of any method. When there are no
        // rules, the window runs from the foundation bottom downward.
        YerlesimKurali? k = p.Kurallar.FirstOrDefault(c => c.Yontem == IyilestirmeYontemi.Enjeksiyon) ?? p.Kurallar.FirstOrDefault();
        double ust = k?.UstKotM ?? p.Temel.TemelAltKotuM;
        // With no rule and no layers, the window is taken as 15 m deep below the top.
        double alt = k?.AltKotM ?? (p.Zemin.Tabakalar.Count > 0 ? p.Zemin.Tabakalar.Min(c => c.AltKotM) : ust - 15.0);

        // Only layers with a positive Idi whose elevation range overlaps the window by more than
        // 1e-6 m are kept.
        List<ZeminTabakasi> kesisen = p.Zemin.Tabakalar
            .Where(b => b.Idi > 1e-9 && Math.Min(b.UstKotM, ust) - Math.Max(b.AltKotM, alt) > 1e-6)
            .ToList();
        string hedefAd;
        double idiHedefRaw;
        if (kesisen.Count > 0)
        {
            // The layer with the highest Idi in the window governs, because the Idi bands below
            // get stricter as the value rises.
            ZeminTabakasi hedefTabaka = kesisen.OrderByDescending(c => c.Idi).First();
            idiHedefRaw = hedefTabaka.Idi;
            hedefAd = ZiDil.K(rn.sz.jN(), ZiDil.C(hedefTabaka.Ad));
        }
        else
        {
            ZeminTabakasi? enIdili = p.Zemin.Tabakalar.Where(c => c.Idi > 1e-9).OrderByDescending(c => c.Idi).FirstOrDefault();
            if (enIdili is not null)
            {
                idiHedefRaw = enIdili.Idi;
                hedefAd = ZiDil.K(rn.sz.jn(), ZiDil.C(enIdili.Ad));
            }
            else
            {
                // With no layer carrying Idi, the fines percentage entered in the injection
                // parameters stands in as the target value.
                idiHedefRaw = e.InceOraniYuzde;
                hedefAd = idiHedefRaw > 1e-9 ? ZiDil.K(rn.sz.jO()) : rn.sz.i();
            }
        }

        // When D15, Idi and the coarse ratio are all zero, no check can run, so the result is
        // marked not checked and returns early.
        if (e.ZeminD15Mm <= 1e-9 && idiHedefRaw <= 1e-9 && e.KabaOraniYuzde <= 1e-9)
        {
            r.Durum = UygunlukDurumu.Denetlenmedi;
            r.Ozet = OrtakDil.K(rn.sz.jo());
            r.Mesajlar.Add(OrtakDil.K(rn.sz.jP()));
            return r;
        }
        int iOlumsuz = 0, iSinirda = 0;
        var ol = new List<string>();
        var sl = new List<string>();

        // Both grain sizes must be positive to form N. For example, D15 = 0.6 mm and D85 = 0.04 mm
        // give N = 15, which falls in the 11–24 borderline band.
        if (e.ZeminD15Mm > 1e-9 && e.SerbetD85Mm > 1e-9)
        {
            r.N = e.ZeminD15Mm / e.SerbetD85Mm;
            if (r.N > 24.0)
            {
                r.Mesajlar.Add(OrtakDil.K(rn.sz.jp(), r.N));
            }
            else if (r.N >= 11.0 && r.N <= 24.0)
            {
                iSinirda++;
                r.Mesajlar.Add(OrtakDil.K(rn.sz.jQ(), r.N));
                sl.Add(r.Mesajlar[^1]);
            }
            else
            {
                iOlumsuz++;
                r.Mesajlar.Add(OrtakDil.K(rn.sz.jq(), r.N));
                ol.Add(r.Mesajlar[^1]);
            }
        }
        else
        {
            r.Mesajlar.Add(ZiDil.K(rn.sz.jR()));
        }

        double idiHedef = idiHedefRaw;
        if (idiHedef > 1e-9)
        {
            // Idi below 10 is neutral, 10 up to 20 is borderline, and 20 or more is negative.
            if (idiHedef < 10.0)
                r.Mesajlar.Add(OrtakDil.K(rn.sz.jr(), idiHedef, hedefAd));
            else if (idiHedef >= 10.0 && idiHedef < 20.0)
            {
                iSinirda++;
                r.Mesajlar.Add(OrtakDil.K(rn.sz.jS(), idiHedef, hedefAd));
                sl.Add(r.Mesajlar[^1]);
            }
            else
            {
                iOlumsuz++;
                r.Mesajlar.Add(OrtakDil.K(rn.sz.js(), idiHedef, hedefAd));
                ol.Add(r.Mesajlar[^1]);
            }
        }
        else
        {
            r.Mesajlar.Add(ZiDil.K(rn.sz.jT()));
        }

        if (e.KabaOraniYuzde > 1e-9)
        {
            // A coarse ratio above 15 % is neutral, a positive ratio up to 15 % is borderline, and
            // zero skips this check.
            if (e.KabaOraniYuzde > 15.0)
            {
                r.Mesajlar.Add(OrtakDil.K(rn.sz.jt(), e.KabaOraniYuzde));
            }
            else
            {
                iSinirda++;
                r.Mesajlar.Add(OrtakDil.K(rn.sz.jU(), e.KabaOraniYuzde));
                sl.Add(r.Mesajlar[^1]);
            }
        }

        // The 1e-9 tolerance makes a pressure equal to the limit count as negative. Both values
        // are divided by 100 only for the message.
        if (e.EnjeksiyonBasinciKpa >= e.SinirBasinciKpa - 1e-9)
        {
            iOlumsuz++;
            double pKpa = e.EnjeksiyonBasinciKpa / 100.0;
            double sinK = e.SinirBasinciKpa / 100.0;
            r.Mesajlar.Add(OrtakDil.K(rn.sz.ju(), pKpa, sinK));
            ol.Add(r.Mesajlar[^1]);
        }

        // A negative count outranks a borderline count.
        r.Durum = iOlumsuz > 0
            ? UygunlukDurumu.Uygunsuz
            : iSinirda > 0
                ? UygunlukDurumu.Sinirda
                : UygunlukDurumu.Uygun;

        // The borderline and negative summaries append the messages collected for that level,
        // joined by a separator.
        r.Ozet = r.Durum switch
        {
            UygunlukDurumu.Uygun => ZiDil.K(rn.sz.jV(), r.N),
            UygunlukDurumu.Sinirda => ZiDil.K(rn.sz.jv()) + string.Join(rn.sz.aj(), sl),
            _ => ZiDil.K(rn.sz.jW()) + string.Join(rn.sz.aj(), ol),
        };
        return r;
    }
}
