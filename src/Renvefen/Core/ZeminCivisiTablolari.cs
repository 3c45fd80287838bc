/*
 * Converts calculation results and inputs into lists of string-array rows for display tables, and
 * combines several results into one overall verdict. Each table method starts its list with a
 * header row and then appends one row per value or per item; several of them stop after a single
 * reason row when the result is flagged invalid or not applicable. Numbers go through Bicimle,
 * which formats finite values with the caller's provider (the invariant culture when none is
 * given) and returns baa.bdm.de() for NaN or infinity. The A overloads supply the shared texts for
 * missing values and yes/no/unknown states. The methods keep no state between calls, and
 * GenelHukum only reads its three inputs and returns a fresh ZeminCivisiGenelHukum.
 */
namespace Renvefen.Core;

/// <summary>
/// Sihirbazın sonuç tablolarının satırlarını ve genel hükmü tek yerde üretir.
/// </summary>
public static class ZeminCivisiTablolari
{
    /// <summary>
    /// Only finite values reach double.ToString; NaN and both infinities return baa.bdm.de(). A
    /// failed or undefined computation therefore shows that text in a cell, not the framework's own
    /// NaN or infinity text.
    /// </summary>
    private static string Bicimle(double deger, string bicim, System.IFormatProvider saglayici)
        => double.IsFinite(deger) ? deger.ToString(bicim, saglayici) : baa.bdm.de();

    /// <summary>ULS özetini hüküm sütunlarıyla tablo satırlarına çevirir.</summary>
    public static List<string[]> UlsSatirlari(UlsOzeti o,
        System.IFormatProvider? c = null)
    {
        // A null provider falls back to the invariant culture. The value is kept in a local so
        // that the Deger function below can use it too.
        System.IFormatProvider saglayici = c ?? System.Globalization.CultureInfo.InvariantCulture;
        // The header has nine cells, and every data row added in the loop also has nine, in the
        // same order: number, mode, Ed, Rd, ratio, unit, verdict, clause and note.
        var satirlar = new List<string[]>
        {
            new[]
            {
                baa.bdm.lZ(), Diagnostics.Pick(baa.bdm.lz(), baa.bdm.MA()),
                baa.bdm.Ma(), baa.bdm.MB(), Diagnostics.Pick(baa.bdm.Mb(), baa.bdm.MC()), Diagnostics.Pick(baa.bdm.Mc(), baa.bdm.MD()),
                Diagnostics.Pick(baa.bdm.Md(), baa.bdm.ME()), Diagnostics.Pick(baa.bdm.Me(), baa.bdm.MF()), Diagnostics.Pick(baa.bdm.Mf(), baa.bdm.MG()),
            },
        };
        // Rows follow the order of o.Satirlar with no sorting or filtering. An empty summary
        // yields only the header row.
        foreach (UlsSatiri satir in o.Satirlar)
        {
            // Row number 9 gets the fixed text baa.bdm.gH() instead of its number. Every other
            // number is written with the invariant culture, whatever provider the caller passed.
            satirlar.Add(new[]
            {
                satir.No == 9 ? baa.bdm.gH() : satir.No.ToString(System.Globalization.CultureInfo.InvariantCulture),
                satir.Mod, Deger(satir.Ed), Deger(satir.Rd), Bicimle(satir.Oran, baa.bdm.O(), saglayici), satir.Birim,
                satir.Hukum, satir.Madde, satir.Not,
            });
        }

        return satirlar;

        // Picks the format by magnitude: an absolute value of 100 or more uses baa.bdm.io(), and
        // anything smaller uses baa.bdm.O(). For example, Ed = 245.7 takes the first format and Ed
        // = -12.4 (absolute value 12.4) takes the second. Non-finite values give baa.bdm.de().
        string Deger(double deger)
            => double.IsFinite(deger)
                ? deger.ToString(System.Math.Abs(deger) >= 100 ? baa.bdm.io() : baa.bdm.O(), saglayici) : baa.bdm.de();
    }

    /// <summary>Tabanda kayma sonucunun bölüm dökümü.</summary>
    public static List<string[]> KaymaAyrintilari(TabandaKaymaSonucu s,
        TabandaKaymaGirdisi g, System.IFormatProvider? c = null)
    {
        c ??= System.Globalization.CultureInfo.InvariantCulture;
        // This table has three columns. Every row below, including the single reason row, also has
        // three cells.
        var satirlar = new List<string[]>
        {
            new[] { Diagnostics.Pick(baa.bdm.Mg(), baa.bdm.MH()), Diagnostics.Pick(baa.bdm.Mh(), baa.bdm.MI()), Diagnostics.Pick(baa.bdm.Mi(), baa.bdm.MJ()) },
        };
        // An invalid result yields only the header plus one row carrying s.Gecersizlik. None of
        // the numeric rows are produced.
        if (!s.Gecerli)
        {
            satirlar.Add(new[] { Diagnostics.Pick(baa.bdm.Mj(), baa.bdm.MK()), Diagnostics.Pick(baa.bdm.Mk(), baa.bdm.ML()), s.Gecersizlik });
            return satirlar;
        }

        // From here the rows mix result fields (s) with input fields (g). The face slope, the
        // back-slope note, the Ka method and the surcharge kind come from the input; everything
        // else comes from the result.
        satirlar.Add(new[]
        {
            Diagnostics.Pick(baa.bdm.Ml(), baa.bdm.MM()), Bicimle(s.BlokGenisligiM, baa.bdm.al(), c) + baa.bdm.EM(),
            Diagnostics.Pick(baa.bdm.Mm(), baa.bdm.MN()),
        });
        satirlar.Add(new[]
        {
            Diagnostics.Pick(baa.bdm.Mn(), baa.bdm.MO()), Bicimle(s.BlokAgirligiKnM, baa.bdm.io(), c) + baa.bdm.Mo(), baa.bdm.MP(),
        });
        satirlar.Add(new[]
        {
            Diagnostics.Pick(baa.bdm.Mp(), baa.bdm.MQ()), Bicimle(g.YuzEgimiDerece, baa.bdm.io(), c) + baa.bdm.Mq(),
            Diagnostics.Pick(baa.bdm.MR(), baa.bdm.Mr()),
        });
        // The note cell appends baa.bdm.MT() and the user's back-slope note only when that note
        // has non-whitespace text. Otherwise the cell is just baa.bdm.Ms().
        satirlar.Add(new[]
        {
            baa.bdm.MS(), Bicimle(s.BetaEqDerece, baa.bdm.io(), c) + baa.bdm.Mq(),
            baa.bdm.Ms() + (string.IsNullOrWhiteSpace(g.ArkaEgimNotu) ? string.Empty : baa.bdm.MT() + g.ArkaEgimNotu),
        });
        satirlar.Add(new[] { baa.bdm.Mt(), Bicimle(s.H1M, baa.bdm.al(), c) + baa.bdm.EM(), baa.bdm.Ms() });
        satirlar.Add(new[] { baa.bdm.MU(), Bicimle(s.DeltaDerece, baa.bdm.io(), c) + baa.bdm.Mq(), baa.bdm.Mu() });
        // The third cell depends on the Ka method selected in the input. RankineEgimli gets
        // baa.bdm.Mw(), and any other method gets the Pick pair.
        satirlar.Add(new[]
        {
            baa.bdm.MV(), Bicimle(s.KaKullanilan, baa.bdm.O(), c), g.KaYontemi == KaymaKaYontemi.RankineEgimli
                ? baa.bdm.Mw() : Diagnostics.Pick(baa.bdm.Mv(), baa.bdm.MW()),
        });
        satirlar.Add(new[] { baa.bdm.MX(), Bicimle(s.PaKnM, baa.bdm.io(), c) + baa.bdm.Mo(), baa.bdm.Mx() });
        // The Kae and Pae rows appear only when KaeKullanilan is finite. A NaN value drops both
        // rows, so the row count of this table is not fixed.
        if (double.IsFinite(s.KaeKullanilan))
        {
            satirlar.Add(new[] { baa.bdm.MY(), Bicimle(s.KaeKullanilan, baa.bdm.O(), c), baa.bdm.My() });
            satirlar.Add(new[] { baa.bdm.MZ(), Bicimle(s.PaeKnM, baa.bdm.io(), c) + baa.bdm.Mo(), baa.bdm.Mz() });
        }

        // The note for this row is chosen by whether the input surcharge is LoadKind.Permanent.
        // Any other load kind gets the second Pick pair.
        satirlar.Add(new[]
        {
            Diagnostics.Pick(baa.bdm.mA(), baa.bdm.ma()), Bicimle(s.EsKnM, baa.bdm.io(), c) + baa.bdm.Mo(),
            g.SursarjTuru == LoadKind.Permanent
                ? Diagnostics.Pick(baa.bdm.mC(), baa.bdm.mc()) : Diagnostics.Pick(baa.bdm.mB(), baa.bdm.mb()),
        });
        satirlar.Add(new[] { Diagnostics.Pick(baa.bdm.mD(), baa.bdm.md()), Bicimle(s.AtaletKnM, baa.bdm.io(), c) + baa.bdm.Mo(), Diagnostics.Pick(baa.bdm.mE(), baa.bdm.me()) });
        satirlar.Add(new[] { Diagnostics.Pick(baa.bdm.mF(), baa.bdm.mf()), Bicimle(s.SursarjDuseyKnM, baa.bdm.io(), c) + baa.bdm.Mo(), Diagnostics.Pick(baa.bdm.mG(), baa.bdm.mg()) });
        satirlar.Add(new[] { baa.bdm.mH(), Bicimle(s.RsKnM, baa.bdm.io(), c) + baa.bdm.Mo(), baa.bdm.mh() });
        satirlar.Add(new[] { baa.bdm.mI(), Bicimle(s.GammaRe, baa.bdm.al(), c), Diagnostics.Pick(baa.bdm.mi(), baa.bdm.mJ()) });
        // The driving and resisting rows leave their third cell empty, which keeps the
        // three-column shape.
        satirlar.Add(new[] { Diagnostics.Pick(baa.bdm.mj(), baa.bdm.mK()), Bicimle(s.DeviriciKnM, baa.bdm.io(), c) + baa.bdm.Mo(), string.Empty });
        satirlar.Add(new[] { Diagnostics.Pick(baa.bdm.mk(), baa.bdm.mL()), Bicimle(s.DirencKnM, baa.bdm.io(), c) + baa.bdm.Mo(), string.Empty });
        // Joins the computed safety factor and the required one with baa.bdm.mm(), each in its own
        // format. The verdict cell follows s.Yeterli only; it does not compare the two numbers
        // again here.
        satirlar.Add(new[]
        {
            Diagnostics.Pick(baa.bdm.ml(), baa.bdm.mM()), Bicimle(s.GuvenlikSayisi, baa.bdm.O(), c) + baa.bdm.mm() + Bicimle(s.GerekliGuvenlik, baa.bdm.al(), c),
            s.Yeterli ? Diagnostics.Pick(baa.bdm.lm(), baa.bdm.lU()) : Diagnostics.Pick(baa.bdm.lM(), baa.bdm.lt()),
        });
        return satirlar;
    }

    /// <summary>Taban kabarması sonucunun bölüm dökümü.</summary>
    public static List<string[]> KabarmaAyrintilari(TabanKabarmasiSonucu s,
        TabanKabarmasiGirdisi g, System.IFormatProvider? c = null)
    {
        c ??= System.Globalization.CultureInfo.InvariantCulture;
        // This table has two columns, and each row below has two cells.
        var satirlar = new List<string[]>
        {
            new[] { Diagnostics.Pick(baa.bdm.Mg(), baa.bdm.MH()), Diagnostics.Pick(baa.bdm.Mh(), baa.bdm.MI()) },
        };
        // Applicability is checked before validity. A non-applicable result therefore reports the
        // reason taken from the input (g.UygulanmazNedeni), even if s.Gecerli is also false.
        if (!s.Uygulanir)
        {
            satirlar.Add(new[] { Diagnostics.Pick(baa.bdm.Mj(), baa.bdm.MK()), Diagnostics.Pick(baa.bdm.mN(), baa.bdm.mn()) + g.UygulanmazNedeni });
            return satirlar;
        }

        // For an applicable but invalid result, the reason comes from the result itself
        // (s.Gecersizlik), behind its own prefix.
        if (!s.Gecerli)
        {
            satirlar.Add(new[] { Diagnostics.Pick(baa.bdm.Mj(), baa.bdm.MK()), Diagnostics.Pick(baa.bdm.mO(), baa.bdm.mo()) + s.Gecersizlik });
            return satirlar;
        }

        satirlar.Add(new[] { baa.bdm.mP(), Bicimle(g.SuKpa, baa.bdm.io(), c) + baa.bdm.cu() });
        // The excavation length is shown only when it is greater than 0. For example, a width of 6
        // and a length of 0 give the width, baa.bdm.mm() and then baa.bdm.de().
        satirlar.Add(new[] { baa.bdm.mp(), Bicimle(g.KaziGenisligiM, baa.bdm.al(), c) + baa.bdm.mm()
            + (g.KaziBoyuM > 0 ? Bicimle(g.KaziBoyuM, baa.bdm.al(), c) : baa.bdm.de()) + baa.bdm.EM() });
        // An infinite or NaN hard-layer depth means no depth is formatted. A Pick text is shown in
        // its place.
        satirlar.Add(new[] { baa.bdm.mQ(), double.IsFinite(g.SertTabakaDerinligiM) ? Bicimle(g.SertTabakaDerinligiM, baa.bdm.al(), c) + baa.bdm.EM() : Diagnostics.Pick(baa.bdm.mq(), baa.bdm.mR()) });
        // The suffix depends on whether the hard layer set the width (s.SertTabakaBelirledi).
        satirlar.Add(new[] { Diagnostics.Pick(baa.bdm.mr(), baa.bdm.mS()), Bicimle(s.GenislikM, baa.bdm.al(), c) + baa.bdm.EM() + (s.SertTabakaBelirledi ? baa.bdm.mT() : baa.bdm.ms()) });
        satirlar.Add(new[] { baa.bdm.mt(), Bicimle(s.QKpa, baa.bdm.io(), c) + baa.bdm.cu() });
        satirlar.Add(new[] { baa.bdm.mU(), Bicimle(s.EdKpa, baa.bdm.io(), c) + baa.bdm.cu() });
        // Packs PhiBH, Nc and RdKpa into one cell, separated by baa.bdm.hN() and baa.bdm.mV().
        satirlar.Add(new[] { baa.bdm.mu(), Bicimle(s.PhiBH, baa.bdm.al(), c) + baa.bdm.hN() + Bicimle(s.Nc, baa.bdm.al(), c) + baa.bdm.mV() + Bicimle(s.RdKpa, baa.bdm.io(), c) + baa.bdm.cu() });
        satirlar.Add(new[]
        {
            Diagnostics.Pick(baa.bdm.Mb(), baa.bdm.MC()), Bicimle(s.Oran, baa.bdm.O(), c) + baa.bdm.mv()
            + (s.Yeterli ? Diagnostics.Pick(baa.bdm.lm(), baa.bdm.lU()) : Diagnostics.Pick(baa.bdm.lM(), baa.bdm.lt())),
        });
        // Shows the computed and required safety factors. The trailing text depends on whether the
        // case is long-term (s.UzunSureli).
        satirlar.Add(new[]
        {
            baa.bdm.mW(), Bicimle(s.FsDenk516, baa.bdm.al(), c) + baa.bdm.mm() + Bicimle(s.FsGerekli, baa.bdm.io(), c)
            + (s.UzunSureli ? Diagnostics.Pick(baa.bdm.mx(), baa.bdm.mY()) : Diagnostics.Pick(baa.bdm.mw(), baa.bdm.mX())),
        });
        return satirlar;
    }

    /// <summary>SLS sonucunun bölüm dökümü.</summary>
    public static List<string[]> SlsSatirlari(SlsTahminSonucu s, HesapYaklasimiSonucu? y,
        System.IFormatProvider? c = null)
    {
        c ??= System.Globalization.CultureInfo.InvariantCulture;
        var satirlar = new List<string[]>
        {
            new[] { Diagnostics.Pick(baa.bdm.Mg(), baa.bdm.MH()), Diagnostics.Pick(baa.bdm.Mh(), baa.bdm.MI()) },
        };
        // The approach row is added only when a HesapYaklasimiSonucu is given. Asd shows
        // baa.bdm.NA(), and every other approach shows baa.bdm.mz().
        if (y != null)
        {
            satirlar.Add(new[]
            {
                Diagnostics.Pick(baa.bdm.my(), baa.bdm.mZ()),
                y.Yaklasim == HesapYaklasimi.Asd ? baa.bdm.NA() : baa.bdm.mz(),
            });
        }

        // Even an invalid result still reports the limit. The limit is multiplied by 1000 before
        // formatting, so a value of 0.05 shows as 50.
        if (!s.Gecerli)
        {
            satirlar.Add(new[] { Diagnostics.Pick(baa.bdm.Na(), baa.bdm.NB()), s.Gecersizlik });
            satirlar.Add(new[] { Diagnostics.Pick(baa.bdm.Nb(), baa.bdm.NC()), Bicimle(s.SinirM * 1000.0, baa.bdm.io(), c) + baa.bdm.Nc() });
            return satirlar;
        }

        // Shows the reciprocal of s.Oran after a prefix. For example, Oran = 0.002 gives 1.0 /
        // 0.002 = 500. An Oran of 0 gives infinity, which Bicimle turns into baa.bdm.de().
        satirlar.Add(new[] { baa.bdm.ND(), baa.bdm.Ix() + Bicimle(1.0 / s.Oran, baa.bdm.BA(), c) });
        // Like the limit, the displacement is scaled by 1000, so 0.032 shows as 32.
        satirlar.Add(new[] { baa.bdm.Nd(), Bicimle(s.DeltaHM * 1000.0, baa.bdm.io(), c) + baa.bdm.Nc() });
        satirlar.Add(new[]
        {
            Diagnostics.Pick(baa.bdm.Nb(), baa.bdm.NC()), Bicimle(s.SinirM * 1000.0, baa.bdm.io(), c) + baa.bdm.NE() + (s.SinirSaglaniyor
                ? Diagnostics.Pick(baa.bdm.Nf(), baa.bdm.NG()) : Diagnostics.Pick(baa.bdm.Ne(), baa.bdm.NF())),
        });
        satirlar.Add(new[] { baa.bdm.gd(), Bicimle(s.C, baa.bdm.al(), c) });
        satirlar.Add(new[] { baa.bdm.Ng(), Bicimle(s.DdefM, baa.bdm.al(), c) + baa.bdm.EM() });
        // States whether the relation used for the estimate is valid. This same flag decides the
        // SLS sentence in GenelHukum.
        satirlar.Add(new[] { Diagnostics.Pick(baa.bdm.NH(), baa.bdm.Nh()), s.BagintiGecerli ? Diagnostics.Pick(baa.bdm.NJ(), baa.bdm.Nj()) : Diagnostics.Pick(baa.bdm.NI(), baa.bdm.Ni()) });
        return satirlar;
    }

    /// <summary>Deney sayımı özetini kontrol listesi satırlarına çevirir.</summary>
    public static List<string[]> DeneySayimi(DeneyProgrami p,
        System.IFormatProvider? c = null)
    {
        c ??= System.Globalization.CultureInfo.InvariantCulture;
        var satirlar = new List<string[]>
        {
            new[] { Diagnostics.Pick(baa.bdm.Mg(), baa.bdm.MH()), Diagnostics.Pick(baa.bdm.Mh(), baa.bdm.MI()) },
        };
        // Only Kategori2 and Kategori3 have their own texts. Any other enum value falls to the
        // default Pick.
        satirlar.Add(new[]
        {
            Diagnostics.Pick(baa.bdm.NK(), baa.bdm.Nk()),
            p.Kategori switch
            {
                KaziKategorisi.Kategori2 => Diagnostics.Pick(baa.bdm.NL(), baa.bdm.Nl()),
                KaziKategorisi.Kategori3 => Diagnostics.Pick(baa.bdm.NM(), baa.bdm.Nm()),
                _ => Diagnostics.Pick(baa.bdm.NN(), baa.bdm.Nn()),
            },
        });
        // These counts are written with the provider through their own ToString, not through
        // Bicimle.
        satirlar.Add(new[] { Diagnostics.Pick(baa.bdm.NO(), baa.bdm.No()), p.ZeminCinsiSayisi.ToString(c) });
        satirlar.Add(new[] { Diagnostics.Pick(baa.bdm.NP(), baa.bdm.Np()), p.KaziAsamasiSayisi.ToString(c) });
        satirlar.Add(new[] { Diagnostics.Pick(baa.bdm.NQ(), baa.bdm.Nq()), p.EnAzKbdSayisi.ToString(c) });
        // A finite acceptance rate gets prefix baa.bdm.KN(), and a NaN or infinite rate becomes
        // baa.bdm.de(). The minimum count is always appended after baa.bdm.mm().
        satirlar.Add(new[]
        {
            Diagnostics.Pick(baa.bdm.NR(), baa.bdm.Nr()),
            (double.IsFinite(p.KabulOraniYuzde)
                ? baa.bdm.KN() + Bicimle(p.KabulOraniYuzde, baa.bdm.Dj(), c) : baa.bdm.de()) + baa.bdm.mm() + p.KabulEnAzAdet.ToString(c),
        });
        // A total of 0 or less shows a Pick text instead of a number.
        satirlar.Add(new[]
        {
            Diagnostics.Pick(baa.bdm.NS(), baa.bdm.Ns()),
            p.ToplamCiviAdedi > 0 ? Bicimle(p.ToplamCiviAdedi, baa.bdm.BA(), c) : Diagnostics.Pick(baa.bdm.NT(), baa.bdm.Nt()),
        });
        // This count goes through Bicimle, so a non-finite value yields baa.bdm.de().
        satirlar.Add(new[] { Diagnostics.Pick(baa.bdm.NU(), baa.bdm.Nu()), Bicimle(p.KabulDeneyiAdedi, baa.bdm.BA(), c) });
        return satirlar;
    }

    /// <summary>Deney programının kapasite ve kabul deneyi satırları.</summary>
    public static List<string[]> DeneyProgramiSatirlari(DeneyProgrami p,
        System.IFormatProvider? c = null)
    {
        c ??= System.Globalization.CultureInfo.InvariantCulture;
        // The nine header cells match the nine cells built by DeneySatiriHucreleri.
        var satirlar = new List<string[]>
        {
            new[]
            {
                Diagnostics.Pick(baa.bdm.NV(), baa.bdm.Nv()), Diagnostics.Pick(baa.bdm.NW(), baa.bdm.Nw()), Diagnostics.Pick(baa.bdm.er(), baa.bdm.NX()), baa.bdm.Nx(),
                baa.bdm.NY(), baa.bdm.Ny(), baa.bdm.NZ(), Diagnostics.Pick(baa.bdm.Nz(), baa.bdm.nA()), baa.bdm.na(),
            },
        };
        // Capacity rows come first, labelled baa.bdm.nB(), followed by acceptance rows labelled
        // baa.bdm.nb(). Each group keeps its list order.
        foreach (DeneySatiri satir in p.KapasiteBelirleme) satirlar.Add(DeneySatiriHucreleri(baa.bdm.nB(), satir, c));
        foreach (DeneySatiri satir in p.Kabul) satirlar.Add(DeneySatiriHucreleri(baa.bdm.nb(), satir, c));
        return satirlar;
    }

    /// <summary>
    /// Builds the nine cells for one test row. When the structural check fails, baa.bdm.nC() is
    /// appended to the structural-limit cell; the row is never omitted.
    /// </summary>
    private static string[] DeneySatiriHucreleri(string tur, DeneySatiri satir, System.IFormatProvider saglayici) => new[]
    {
        tur, satir.SiraNo.ToString(saglayici), satir.ZeminBirimi, Bicimle(satir.TdMaksKn, baa.bdm.io(), saglayici),
        Bicimle(satir.TestYukuKn, baa.bdm.io(), saglayici), Bicimle(satir.TauBdKpa, baa.bdm.io(), saglayici), Bicimle(satir.KokBoyuM, baa.bdm.al(), saglayici),
        Bicimle(satir.YapisalSinirKn, baa.bdm.io(), saglayici) + (satir.YapisalYeterli ? string.Empty : baa.bdm.nC()), Bicimle(satir.DeltaNMinMm, baa.bdm.al(), saglayici),
    };

    /// <summary>Kabul deneyi yük çizelgesini tablo satırlarına çevirir.</summary>
    public static List<string[]> CizelgeSatirlari(
        System.Collections.Generic.IEnumerable<YuklemeKademesi> cizelge,
        System.IFormatProvider? c = null)
    {
        c ??= System.Globalization.CultureInfo.InvariantCulture;
        // This table has five columns, and each stage row below has five cells.
        var satirlar = new List<string[]>
        {
            new[] { Diagnostics.Pick(baa.bdm.nc(), baa.bdm.nD()), Diagnostics.Pick(baa.bdm.nd(), baa.bdm.nE()), baa.bdm.ne(), baa.bdm.nF(), Diagnostics.Pick(baa.bdm.nf(), baa.bdm.nG()) },
        };
        // The sequence is enumerated once, here. A lazily produced schedule is evaluated at this
        // point, and an empty one yields only the header.
        foreach (YuklemeKademesi kademe in cizelge)
        {
            // An unloading stage shows a Pick text in the last column in place of its holding time
            // in minutes.
            satirlar.Add(new[]
            {
                kademe.Devir.ToString(c), kademe.No.ToString(c), Bicimle(kademe.YukKn, baa.bdm.io(), c), Bicimle(kademe.Oran, baa.bdm.al(), c),
                kademe.Bosaltma ? Diagnostics.Pick(baa.bdm.ng(), baa.bdm.nH()) : Bicimle(kademe.BeklemeDk, baa.bdm.BA(), c),
            });
        }

        return satirlar;
    }

    /// <summary>Deney sonucunun bölüm dökümü.</summary>
    public static List<string[]> DeneyDegerlendirmeSatirlari(DeneyDegerlendirmeSonucu s,
        System.IFormatProvider? c = null)
    {
        c ??= System.Globalization.CultureInfo.InvariantCulture;
        // The header has eight cells. Both branches at the row below also build eight cells, so
        // invalid tests keep the table rectangular.
        var satirlar = new List<string[]>
        {
            new[]
            {
                Diagnostics.Pick(baa.bdm.nh(), baa.bdm.nI()), Diagnostics.Pick(baa.bdm.NV(), baa.bdm.Nv()), baa.bdm.ni(),
                baa.bdm.nJ(), baa.bdm.nj(), baa.bdm.nK(), baa.bdm.nk(), Diagnostics.Pick(baa.bdm.nL(), baa.bdm.nl()),
            },
        };
        foreach (CekmeDeneyiSonucu deney in s.Deneyler)
        {
            // The type label reuses the same two members as DeneyProgramiSatirlari: Kd gets
            // baa.bdm.nB() and every other type gets baa.bdm.nb(). A null Kabul shows
            // baa.bdm.de(), and true or false picks a text. An invalid test shows baa.bdm.de() in
            // its five numeric cells and its reason in the last cell.
            satirlar.Add(deney.Gecerli ? new[]
            {
                deney.Ad, deney.Tur == CiviDeneyTuru.Kd ? baa.bdm.nB() : baa.bdm.nb(),
                Bicimle(deney.EnBuyukYukKn, baa.bdm.io(), c), Bicimle(deney.PresKn, baa.bdm.io(), c), Bicimle(deney.PcrKn, baa.bdm.io(), c),
                Bicimle(deney.PultKn, baa.bdm.io(), c), Bicimle(deney.TauBuKpa, baa.bdm.io(), c),
                deney.Kabul == null ? baa.bdm.de() : deney.Kabul.Value ? Diagnostics.Pick(baa.bdm.NJ(), baa.bdm.Nj()) : Diagnostics.Pick(baa.bdm.nM(), baa.bdm.cx()),
            } : new[]
            {
                deney.Ad, deney.Tur == CiviDeneyTuru.Kd ? baa.bdm.nB() : baa.bdm.nb(),
                baa.bdm.de(), baa.bdm.de(), baa.bdm.de(), baa.bdm.de(), baa.bdm.de(), deney.Gecersizlik,
            });
        }

        return satirlar;
    }

    /// <summary>Nihâî kaplama sonucunun bölüm dökümü.</summary>
    public static List<string[]> NihaiKaplamaSatirlari(NihaiKaplamaSonucu n,
        PuskurtmeBetonKaplama k, System.IFormatProvider? c = null)
    {
        // The provider is kept in a local because the Olcu and Alan functions below also use it.
        System.IFormatProvider saglayici = c ?? System.Globalization.CultureInfo.InvariantCulture;
        // A missing final-lining definition is replaced by a default-constructed one so that the
        // rows below still render. Blank texts then show A() through A(string), and sizes of 0 or
        // less show A() through Olcu.
        NihaiKaplamaTanimi tanim = k.Nihai ?? new NihaiKaplamaTanimi();
        var satirlar = new List<string[]>
        {
            new[] { Diagnostics.Pick(baa.bdm.Mg(), baa.bdm.MH()), Diagnostics.Pick(baa.bdm.Mh(), baa.bdm.MI()) },
        };
        // The thickness is multiplied by 100 before formatting, so 0.25 shows as 25. The concrete
        // class and mesh name follow, each replaced by A() when blank.
        satirlar.Add(new[] { Diagnostics.Pick(baa.bdm.nm(), baa.bdm.nN()), Bicimle(k.KaliciKalinlikM * 100.0, baa.bdm.Dj(), saglayici) + baa.bdm.nn()
            + A(tanim.BetonSinifi) + baa.bdm.hN() + A(tanim.HasirTanimi) });
        satirlar.Add(new[] { Diagnostics.Pick(baa.bdm.nO(), baa.bdm.no()), Bicimle(tanim.PasPayiMm, baa.bdm.BA(), saglayici) + baa.bdm.Nc() });
        // Stud count, then shaft and head diameters, separated by baa.bdm.hN(). A diameter of 0 or
        // less shows A().
        satirlar.Add(new[] { Diagnostics.Pick(baa.bdm.nP(), baa.bdm.np()), tanim.SaplamaSayisi.ToString(saglayici) + baa.bdm.hN()
            + Olcu(tanim.SaplamaGovdeCapiMm) + baa.bdm.hN() + Olcu(tanim.SaplamaBasCapiMm) });
        satirlar.Add(new[] { baa.bdm.nQ(), Olcu(tanim.SaplamaBoyuMm) + baa.bdm.hN() + Olcu(tanim.SaplamaBasKalinligiMm)
            + baa.bdm.hN() + Olcu(tanim.SaplamaAraligiMm) });
        // The yield strength is shown with its suffix only when it is greater than 0. Otherwise
        // A() is shown.
        satirlar.Add(new[] { baa.bdm.nq(), tanim.SaplamaFyMpa > 0
            ? Bicimle(tanim.SaplamaFyMpa, baa.bdm.BA(), saglayici) + baa.bdm.kd() : A() });

        // Mesh rows need both n.Egilme and its Hasir, since the null-conditional yields null if
        // either is missing. They are added before the validity check, so they appear even when
        // the lining result is invalid.
        HasirDegerlendirme hasir = n.Egilme?.Hasir;
        if (hasir != null)
        {
            // With no mesh type read, an empty reading shows A() and a failed reading shows its
            // error after a prefix. With a type, its name is followed by its diameter text in
            // baa.bdm.nS()…baa.bdm.DE(), but only when that text is non-empty.
            HasirTipi tip = hasir.Okuma.Hasir;
            satirlar.Add(new[]
            {
                Diagnostics.Pick(baa.bdm.nR(), baa.bdm.nr()),
                tip == null ? (hasir.Okuma.Bos ? A() : Diagnostics.Pick(baa.bdm.LI(), baa.bdm.Li()) + hasir.Okuma.Hata)
                    : tip.Ad + (tip.CapMetni(saglayici).Length > 0 ? baa.bdm.nS() + tip.CapMetni(saglayici) + baa.bdm.DE() : string.Empty),
            });
            // Provided versus required area, followed by a verdict. With no mesh type, NaN is
            // passed as the provided area, so that cell becomes baa.bdm.de(). The verdict uses
            // A(bool?), so a null adequacy shows baa.bdm.de().
            satirlar.Add(new[] { Diagnostics.Pick(baa.bdm.ns(), baa.bdm.nT()), Alan(tip?.AsDuseyMm2PerM ?? double.NaN) + baa.bdm.mm()
                + Alan(hasir.GerekliDuseyMm2PerM) + baa.bdm.nt() + A(hasir.DuseyYeterli) });
            satirlar.Add(new[] { Diagnostics.Pick(baa.bdm.nU(), baa.bdm.nu()), Alan(tip?.AsYatayMm2PerM ?? double.NaN) + baa.bdm.mm()
                + Alan(hasir.GerekliYatayMm2PerM) + baa.bdm.nt() + A(hasir.YatayYeterli) });
            // Prefers the name of the suggested mesh. When there is no suggestion, OneriNotu is
            // shown instead.
            satirlar.Add(new[] { Diagnostics.Pick(baa.bdm.nV(), baa.bdm.nv()), hasir.Oneri?.Ad ?? hasir.OneriNotu });
        }

        // An invalid lining result ends the table with a reason row after any mesh rows.
        if (!n.Gecerli)
        {
            satirlar.Add(new[] { Diagnostics.Pick(baa.bdm.Mj(), baa.bdm.MK()), n.Gecersizlik });
            return satirlar;
        }

        KaplamaSonucu egilme = n.Egilme;
        // The bending-ratio row needs a non-null Egilme whose Gecerli is true. Otherwise it is
        // skipped and the punching rows follow directly.
        if (egilme is { Gecerli: true })
        {
            satirlar.Add(new[] { Diagnostics.Pick(baa.bdm.nW(), baa.bdm.nw()), Bicimle(egilme.DuseyEgilmeOrani, baa.bdm.O(), saglayici) + baa.bdm.mm()
                + Bicimle(egilme.YatayEgilmeOrani, baa.bdm.O(), saglayici) });
        }

        // Punching and stud rows share one pattern: demand, baa.bdm.mm(), capacity, baa.bdm.ny(),
        // then the ratio.
        satirlar.Add(new[] { baa.bdm.nX(), Bicimle(n.HcMm, baa.bdm.BA(), saglayici) + baa.bdm.hN() + Bicimle(n.DcMm, baa.bdm.BA(), saglayici) + baa.bdm.Nc() });
        satirlar.Add(new[] { Diagnostics.Pick(baa.bdm.nx(), baa.bdm.nY()), Bicimle(n.ZimbalamaYukuKn, baa.bdm.io(), saglayici) + baa.bdm.mm() + Bicimle(n.ZimbalamaKapasitesiKn, baa.bdm.io(), saglayici)
            + baa.bdm.ny() + Bicimle(n.ZimbalamaOrani, baa.bdm.O(), saglayici) });
        satirlar.Add(new[] { Diagnostics.Pick(baa.bdm.nZ(), baa.bdm.nz()), Bicimle(n.SaplamaYukuKn, baa.bdm.io(), saglayici) + baa.bdm.mm() + Bicimle(n.RfhTasarimKn, baa.bdm.io(), saglayici)
            + baa.bdm.ny() + Bicimle(n.SaplamaOrani, baa.bdm.O(), saglayici) });
        satirlar.Add(new[] { Diagnostics.Pick(baa.bdm.OA(), baa.bdm.Oa()), n.BasAlaniYeterli ? Diagnostics.Pick(baa.bdm.Nf(), baa.bdm.NG()) : Diagnostics.Pick(baa.bdm.id(), baa.bdm.OB()) });
        satirlar.Add(new[] { Diagnostics.Pick(baa.bdm.Ob(), baa.bdm.OC()), n.BasKalinligiYeterli ? Diagnostics.Pick(baa.bdm.Nf(), baa.bdm.NG()) : Diagnostics.Pick(baa.bdm.id(), baa.bdm.OB()) });
        satirlar.Add(new[] { Diagnostics.Pick(baa.bdm.Oc(), baa.bdm.OD()), n.Yeterli ? Diagnostics.Pick(baa.bdm.lm(), baa.bdm.lU()) : Diagnostics.Pick(baa.bdm.lM(), baa.bdm.lt()) });
        return satirlar;

        // Values greater than 0 get format baa.bdm.Dj() and suffix baa.bdm.Nc(). A value of 0, a
        // negative value or NaN (since NaN > 0 is false) shows A().
        string Olcu(double deger)
            => deger > 0 ? Bicimle(deger, baa.bdm.Dj(), saglayici) + baa.bdm.Nc() : A();

        // Non-finite areas, such as the NaN used when no mesh type was read, give baa.bdm.de().
        string Alan(double deger)
            => double.IsFinite(deger) ? Bicimle(deger, baa.bdm.BA(), saglayici) : baa.bdm.de();
    }

    /// <summary>
    /// Genel hükmü oluşturur: yetersiz bulunan ve değerlendirilemeyen maddeleri ve SLS cümlesini toplar.
    /// </summary>
    public static ZeminCivisiGenelHukum GenelHukum(ZeminCivisiSihirbazGirdisi g,
        ZeminCivisiKosumSonucu kosum, ZeminCivisiTasarimCiktisi cikti)
    {
        var hukum = new ZeminCivisiGenelHukum();

        // The overall run flag is checked first, so its item leads the Yetersizler list.
        if (!kosum.HepsiYeterli) hukum.Yetersizler.Add(Diagnostics.Pick(baa.bdm.Od(), baa.bdm.OE()));
        // Only an explicit false counts; null KdyyYeterli values are ignored. A null Belirleyen
        // makes the whole expression null, which is not true, so the item is skipped.
        if (kosum.Belirleyen?.SiraSonuclari.Any(s => s.KdyyYeterli == false) == true)
        {
            hukum.Yetersizler.Add(Diagnostics.Pick(baa.bdm.Oe(), baa.bdm.OF()));
        }

        UlsOzeti uls = cikti.Uls;
        // When a ULS summary exists, only its rows decide ULS items. The lining and base-sliding
        // results are consulted only when the summary is null.
        if (uls != null)
        {
            // Yalnızca `Yeterli == false` "yetersiz" sayılır.
            foreach (UlsSatiri satir in uls.Satirlar.Where(s => s.No != 9))
            {
                // A null Yeterli goes to Edilmeyenler only when its Hukum differs from
                // UlsOzeti.OlmadanBicimlendir() and its Mod is not listed there yet. Row 2 is
                // added only if no other row is false or unevaluated in that same sense. Because
                // that inner check excludes only row 2, row 9 also counts there. Example: row 2
                // null and row 5 false puts row 5's Mod in Yetersizler and leaves row 2 out.
                if (satir.Yeterli == false)
                {
                    // The Contains check keeps a mode listed once, even when several rows share
                    // the same Mod text.
                    if (!hukum.Yetersizler.Contains(satir.Mod)) hukum.Yetersizler.Add(satir.Mod);
                }
                else if (satir.Yeterli == null && satir.Hukum != UlsOzeti.OlmadanBicimlendir() && !hukum.Edilmeyenler.Contains(satir.Mod)
                    && (satir.No != 2 || !uls.Satirlar.Any(t => t.No != 2 && (t.Yeterli == false
                        || (t.Yeterli == null && t.Hukum != UlsOzeti.OlmadanBicimlendir()))))) hukum.Edilmeyenler.Add(satir.Mod);
            }
        }
        else
        {
            // A lining that is not adequate counts as failing if it was valid, and as unevaluated
            // if not. A null lining, or one with Yeterli true, adds nothing.
            if (cikti.Kaplama is { Yeterli: false } kp)
            {
                (kp.Gecerli ? hukum.Yetersizler : hukum.Edilmeyenler).Add(Diagnostics.Pick(baa.bdm.Of(), baa.bdm.OG()));
            }

            // Base sliding follows the same rule: valid and not adequate means failing, invalid
            // means unevaluated.
            if (cikti.TabandaKayma is { Yeterli: false } ky)
            {
                (ky.Gecerli ? hukum.Yetersizler : hukum.Edilmeyenler).Add(Diagnostics.Pick(baa.bdm.Og(), baa.bdm.OH()));
            }
        }

        // A missing approach result is treated as requiring the extra analysis.
        bool gdaGerekli = cikti.Yaklasim?.GdaZorunlu ?? true;
        // A finite computed displacement from the input takes precedence over every other SLS
        // branch. The criterion supplies the sentence, and only a sinir above 1.000000000001 adds
        // an item; a null sinir or exactly 1.0 adds nothing.
        if (double.IsFinite(g.HesaplananYatayDeplasmanM))
        {
            (double oran, double? sinir, string cumle) = ZeminCivisiTahkik.DeplasmanKriteri(
                    g.KaziDerinligiM, g.HesaplananYatayDeplasmanM);
            hukum.SlsCumlesi = cumle;
            if (sinir is > 1.000000000001) hukum.Yetersizler.Add(Diagnostics.Pick(baa.bdm.Oh(), baa.bdm.OI()));
        }
        else if (gdaGerekli)
        {
            // With no displacement given and the analysis required, the Sls result is not read at
            // all. Only the flag and a fixed sentence are set.
            hukum.GdaGerekli = true;
            hukum.SlsCumlesi = Diagnostics.Pick(baa.bdm.Oi(), baa.bdm.OJ());
        }
        else if (cikti.Sls is { Gecerli: true } sls)
        {
            // The displacement and limit are scaled by 1000 before being inserted. This
            // string.Format call passes no provider, so it formats the numbers with the current
            // culture.
            hukum.SlsCumlesi = sls.BagintiGecerli
                ? string.Format(Diagnostics.Pick(baa.bdm.Ok(), baa.bdm.OL()), sls.DeltaHM * 1000, sls.SinirM * 1000, sls.SinirSaglaniyor
                    ? Diagnostics.Pick(baa.bdm.Nf(), baa.bdm.NG()) : Diagnostics.Pick(baa.bdm.Ne(), baa.bdm.NF()))
                : Diagnostics.Pick(baa.bdm.Oj(), baa.bdm.OK());
            // A failed limit counts as inadequate only when the relation is valid. An invalid
            // relation instead sets GdaGerekli, as the next line does.
            if (sls.BagintiGecerli && !sls.SinirSaglaniyor) hukum.Yetersizler.Add(Diagnostics.Pick(baa.bdm.Ol(), baa.bdm.OM()));
            if (!sls.BagintiGecerli) hukum.GdaGerekli = true;
        }
        else
        {
            // With no displacement, no required analysis and no valid Sls result, SLS is reported
            // as unevaluated.
            hukum.SlsCumlesi = Diagnostics.Pick(baa.bdm.Om(), baa.bdm.ON());
            hukum.Edilmeyenler.Add(Diagnostics.Pick(baa.bdm.On(), baa.bdm.OO()));
        }

        return hukum;
    }

    /// <summary>
    /// One shared text marks values that were not given. UlsOzeti.OlmadanBicimlendir() is compared separately in
    /// GenelHukum.
    /// </summary>
    internal static string A() => Diagnostics.Pick(baa.bdm.Oo(), baa.bdm.OP());
    /// <summary>
    /// Null, empty or whitespace-only text becomes A(). Any other text is returned unchanged.
    /// </summary>
    internal static string A(string c) => string.IsNullOrWhiteSpace(c) ? A() : c;

    /// <summary>
    /// true and false each map to their Pick pair, and null maps to baa.bdm.de(). This matches the
    /// verdict texts used by the table methods.
    /// </summary>
    internal static string A(bool? c) => c == true ? Diagnostics.Pick(baa.bdm.lm(), baa.bdm.lU()) : c == false ? Diagnostics.Pick(baa.bdm.lM(), baa.bdm.lt()) : baa.bdm.de();
}
