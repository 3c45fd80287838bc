/*
 * Writes a DOCX report template as a ZIP archive of six XML parts, and lists the placeholder
 * tokens that the template contains. BelgeXml builds the main document body by calling small
 * appenders in document order, all on one StringBuilder. The appenders write headings, paragraphs,
 * equations, three table layouts, placeholders and named section markers, and they pass every free
 * text through XmlKacis first. Varsayilan writes the generated parts to disk. TumTokenlar
 * regenerates the same XML and reads the tokens back out with a regex, so the token list always
 * matches what Varsayilan would write. Bolumler holds the nine section names that BelgeXml wraps
 * in open/close marker pairs.
 */
using System.IO.Compression;
using System.Text;

namespace QuadeLin.Garnerex.Rapor;

/// <summary>
/// Dahili DOCX rapor sablonunu uretir.
/// </summary>
public static class GarnerexSablon
{
    public const string Surum = "0293";

    /// <summary>
    /// Each name here is used in exactly one BolumAc/BolumKapat pair in BelgeXml, and in the same
    /// order, so renaming a section means changing both places.
    /// </summary>
    public static readonly string[] Bolumler =
    [
        uj.wa.cQ(),
        uj.wa.De(),
        uj.wa.DI(),
        uj.wa.Dl(),
        uj.wa.dB(),
        uj.wa.dz(),
        uj.wa.Ee(),
        uj.wa.EM(),
        uj.wa.ET()
    ];

    /// <summary>
    /// The XML is rebuilt on every call, with nothing cached, and group 1 of each regex match is
    /// taken as the token.
    /// </summary>
    public static IReadOnlyCollection<string> TumTokenlar()
    {
        // The comparison is ordinal, so tokens that differ only in case stay separate, and
        // repeated tokens collapse to one entry.
        var tokenlar = new HashSet<string>(StringComparer.Ordinal);
        foreach (string donusmus in new[] { BelgeXml(), GovdeXml() })
            foreach (System.Text.RegularExpressions.Match eslesme in System.Text.RegularExpressions.Regex.Matches(donusmus, uj.wa.aM()))
            {
                string token = eslesme.Groups[1].Value;
                // A token is dropped only when it both starts with the prefix and contains a
                // colon. A token that meets just one of those conditions is kept.
                if (!token.StartsWith(uj.wa.FU(), System.StringComparison.Ordinal) || !token.Contains(':'))
                    tokenlar.Add(token);
            }
        // The set is returned as is, so the order of its entries follows no rule.
        return tokenlar;
    }

    public static void Varsayilan(string yol)
    {
        // ZipArchiveMode.Create opens the file as a new file and throws if the file already
        // exists, so any old file is deleted first.
        if (File.Exists(yol)) File.Delete(yol);
        // The archive writes its central directory when it is disposed at the end of the method.
        // Until then the file on disk is not a readable ZIP.
        using var arsiv = ZipFile.Open(yol, ZipArchiveMode.Create);
        IcerigeEkle(arsiv, uj.wa.C(), uj.wa.Fu());
        IcerigeEkle(arsiv, uj.wa.FV(), uj.wa.Fv());
        IcerigeEkle(arsiv, uj.wa.b(), uj.wa.FW());
        // The body and header/footer parts come from the same builders that TumTokenlar scans,
        // which keeps the token list in step with the file.
        IcerigeEkle(arsiv, uj.wa.ae(), GovdeXml());
        IcerigeEkle(arsiv, uj.wa.Fw(), BelgeIliskisiXml());
        IcerigeEkle(arsiv, uj.wa.B(), BelgeXml());
    }

    private static string GovdeXml()
    {
        // The replacement runs after escaping, so whatever the replacement inserts reaches the XML
        // without being escaped.
        string ustBilgi = XmlKacis(uj.wa.FX()).Replace(uj.wa.q(), uj.wa.R());
        string altBilgi = XmlKacis(uj.wa.Fx()).Replace(uj.wa.q(), uj.wa.R());
        // The result is the escaped header text and the escaped footer text, placed between three
        // fixed fragments.
        return uj.wa.FY() + ustBilgi + uj.wa.Fy() + altBilgi + uj.wa.FZ();
    }

    private static string BelgeIliskisiXml()
    {
        return uj.wa.Fz();
    }

    private static string BelgeXml()
    {
        // The builder starts with the opening fragment and ends with the fragment appended before
        // return. Every call in between adds to the body in the exact order the content should
        // appear.
        var b = new StringBuilder(uj.wa.fA());
        StilliParagraf(b, uj.wa.fa(), uj.wa.fB());
        StilliParagraf(b, uj.wa.fb(), uj.wa.fC());
        StilliParagraf(b, uj.wa.fa(), uj.wa.fc());
        StilliParagraf(b, uj.wa.fa(), uj.wa.fD());
        Paragraf(b, uj.wa.A());
        Tablo(b, new[] { uj.wa.fd(), uj.wa.fE() }, new[] { (uj.wa.fe(), uj.wa.fF()), (uj.wa.ff(), uj.wa.fG()), (uj.wa.fg(), uj.wa.fH()), (uj.wa.fh(), uj.wa.fI()), (uj.wa.fi(), uj.wa.fJ()), (uj.wa.fj(), uj.wa.fK()), (uj.wa.fk(), uj.wa.fL()), (uj.wa.fl(), uj.wa.fM()) });
        // A placeholder follows each table, so any table that is added needs its own YerTutucu
        // call.
        YerTutucu(b, uj.wa.fm());
        H2(b, uj.wa.fN());
        // With bosSatir set, the rows given here are ignored. One empty row is written with one
        // cell per header, which makes three cells here.
        Tablo(b, new[] { uj.wa.fg(), uj.wa.fn(), uj.wa.fO() }, new[] { (uj.wa.A(), uj.wa.A()), (uj.wa.A(), uj.wa.A()), (uj.wa.A(), uj.wa.A()) }, bosSatir: true);
        YerTutucu(b, uj.wa.fo());
        NotParagrafi(b, uj.wa.fP());
        NotParagrafi(b, uj.wa.fp());
        SayfaSonu(b);
        H1(b, uj.wa.fQ());
        Denklem(b, uj.wa.fq(), uj.wa.fR());
        H1(b, uj.wa.fr());
        Denklem(b, uj.wa.fS(), uj.wa.fs());
        H1(b, uj.wa.fT());
        Denklem(b, uj.wa.ft(), uj.wa.fs());
        SayfaSonu(b);
        H1(b, uj.wa.fU());
        // This overload uses its own fixed three-cell header row, and each tuple becomes one
        // three-cell row.
        Tablo(b, new[]
        {
            (uj.wa.fu(), uj.wa.fV(), uj.wa.fv()),
            (uj.wa.fW(), uj.wa.fw(), uj.wa.fX()),
            (uj.wa.fx(), uj.wa.fY(), uj.wa.fy()),
            (uj.wa.Bz(), uj.wa.fZ(), uj.wa.fz()),
            (uj.wa.GA(), uj.wa.Ga(), uj.wa.GB()),
            (uj.wa.Gb(), uj.wa.GC(), uj.wa.Be()),
            (uj.wa.Gc(), uj.wa.GD(), uj.wa.Be()),
            (uj.wa.Gd(), uj.wa.GE(), uj.wa.Be()),
            (uj.wa.Ge(), uj.wa.GF(), uj.wa.Gf()),
            (uj.wa.GG(), uj.wa.Gg(), uj.wa.Be()),
            (uj.wa.GH(), uj.wa.Gh(), uj.wa.fX()),
            (uj.wa.GI(), uj.wa.Gi(), uj.wa.fX()),
            (uj.wa.GJ(), uj.wa.Gj(), uj.wa.GK()),
            (uj.wa.Gk(), uj.wa.GL(), uj.wa.Gl()),
            (uj.wa.GM(), uj.wa.Gm(), uj.wa.Be()),
            (uj.wa.GN(), uj.wa.Gn(), uj.wa.Be()),
            (uj.wa.GO(), uj.wa.Go(), uj.wa.GP()),
            (uj.wa.Gp(), uj.wa.GQ(), uj.wa.Gq())
        });
        YerTutucu(b, uj.wa.GR());
        Paragraf(b, uj.wa.Gr());
        SayfaSonu(b);
        H1(b, uj.wa.GS());
        Paragraf(b, uj.wa.Gs());
        Paragraf(b, uj.wa.GT());
        Paragraf(b, uj.wa.Gt());
        H2(b, uj.wa.GU());
        Tablo(b, new[] { uj.wa.Gu(), uj.wa.GV() }, new[]
        {
            (uj.wa.Gv(), uj.wa.GW()),
            (uj.wa.Gw(), uj.wa.GX()),
            (uj.wa.Gx(), uj.wa.GY()),
            (uj.wa.Gy(), uj.wa.GZ()),
            (uj.wa.Gz(), uj.wa.gA()),
            (uj.wa.ga(), uj.wa.gB()),
            (uj.wa.gb(), uj.wa.gC()),
            (uj.wa.gc(), uj.wa.gD()),
            (uj.wa.gd(), uj.wa.gE())
        });
        YerTutucu(b, uj.wa.ge());
        H1(b, uj.wa.gF());
        Paragraf(b, uj.wa.gf());
        // The overload that takes two string arrays writes a header row and then a single row of
        // values, one cell per element.
        Tablo(b,
            new[] { uj.wa.gG(), uj.wa.gg(), uj.wa.gH(), uj.wa.gh(), uj.wa.gI(), uj.wa.gi(), uj.wa.gJ(), uj.wa.gj() },
            new[] { uj.wa.gK(), uj.wa.gk(), uj.wa.gL(), uj.wa.gl(), uj.wa.gM(), uj.wa.gm(), uj.wa.gN(), uj.wa.gn() });
        YerTutucu(b, uj.wa.gO());
        Tablo(b,
            new[] { uj.wa.gh(), uj.wa.go(), uj.wa.gP(), uj.wa.gp(), uj.wa.gQ(), uj.wa.gq(), uj.wa.gR(), uj.wa.gr() },
            new[] { uj.wa.gS(), uj.wa.gs(), uj.wa.gT(), uj.wa.gt(), uj.wa.gU(), uj.wa.gu(), uj.wa.gV(), uj.wa.gv() });
        YerTutucu(b, uj.wa.gW());
        H1(b, uj.wa.gw());
        Paragraf(b, uj.wa.gX());
        Tablo(b, new[] { uj.wa.fd(), uj.wa.fE() }, new[]
        {
            (uj.wa.gx(), uj.wa.gY()),
            (uj.wa.gy(), uj.wa.gZ()),
            (uj.wa.gz(), uj.wa.GX()),
            (uj.wa.HA(), uj.wa.Ha()),
            (uj.wa.HB(), uj.wa.GY()),
            (uj.wa.Hb(), uj.wa.HC()),
            (uj.wa.Hc(), uj.wa.HD()),
            (uj.wa.Hd(), uj.wa.HE())
        });
        YerTutucu(b, uj.wa.He());
        Tablo(b, new[] { uj.wa.HF(), uj.wa.Hf(), uj.wa.fE() }, new[] { uj.wa.HG(), uj.wa.Hg(), uj.wa.HH() });
        YerTutucu(b, uj.wa.Hh());
        // Section markers must stay balanced. Every BolumAc here is closed by BolumKapat with the
        // same name before the next section opens, and no section is nested.
        b.Append(BolumAc(uj.wa.cQ()));
        H2(b, uj.wa.HI());
        Paragraf(b, uj.wa.Hi());
        Tablo(b,
            new[] { uj.wa.HJ(), uj.wa.Hj(), uj.wa.HK(), uj.wa.Hk(), uj.wa.HL(), uj.wa.Hl(), uj.wa.HM(), uj.wa.Hm() },
            new[] { uj.wa.HN(), uj.wa.Hn(), uj.wa.HO(), uj.wa.Ho(), uj.wa.HP(), uj.wa.Hp(), uj.wa.HQ(), uj.wa.Hq() });
        YerTutucu(b, uj.wa.HR());
        b.Append(BolumKapat(uj.wa.cQ()));
        H1(b, uj.wa.Hr());
        Paragraf(b, uj.wa.HS());
        Paragraf(b, uj.wa.Hs());
        Tablo(b, new[] { uj.wa.HF(), uj.wa.HT(), uj.wa.Ht() }, new[] { uj.wa.HU(), uj.wa.Hu(), uj.wa.HV() });
        YerTutucu(b, uj.wa.Hv());
        Paragraf(b, uj.wa.HW());
        Paragraf(b, uj.wa.Hw());
        b.Append(BolumAc(uj.wa.De()));
        H2(b, uj.wa.HX());
        Paragraf(b, uj.wa.Hx());
        Tablo(b, new[] { uj.wa.HY(), uj.wa.Hy(), uj.wa.HZ() }, new[] { uj.wa.Hz(), uj.wa.hA(), uj.wa.ha() });
        YerTutucu(b, uj.wa.hB());
        b.Append(BolumKapat(uj.wa.De()));
        b.Append(BolumAc(uj.wa.DI()));
        H1(b, uj.wa.hb());
        Paragraf(b, uj.wa.hC());
        b.Append(BolumKapat(uj.wa.DI()));
        b.Append(BolumAc(uj.wa.Dl()));
        H1(b, uj.wa.hc());
        Paragraf(b, uj.wa.hD());
        Tablo(b,
            new[] { uj.wa.hd(), uj.wa.hE(), uj.wa.he(), uj.wa.hF(), uj.wa.hf(), uj.wa.hG(), uj.wa.hg(), uj.wa.hH(), uj.wa.hh() },
            new[] { uj.wa.hI(), uj.wa.hi(), uj.wa.hJ(), uj.wa.hj(), uj.wa.hK(), uj.wa.hk(), uj.wa.hL(), uj.wa.hl(), uj.wa.hM() });
        YerTutucu(b, uj.wa.hm());
        Paragraf(b, uj.wa.hN());
        Paragraf(b, uj.wa.hn());
        Tablo(b,
            new[] { uj.wa.hO(), uj.wa.ho(), uj.wa.hP(), uj.wa.hp(), uj.wa.hQ(), uj.wa.hq(), uj.wa.hR() },
            new[] { uj.wa.hr(), uj.wa.hS(), uj.wa.hs(), uj.wa.hT(), uj.wa.ht(), uj.wa.hU(), uj.wa.hu() });
        YerTutucu(b, uj.wa.hV());
        b.Append(BolumKapat(uj.wa.Dl()));
        b.Append(BolumAc(uj.wa.dB()));
        H1(b, uj.wa.hv());
        Paragraf(b, uj.wa.hW());
        Tablo(b, new[] { uj.wa.fd(), uj.wa.fE() }, new[]
        {
            (uj.wa.hw(), uj.wa.hX()),
            (uj.wa.hx(), uj.wa.hY()),
            (uj.wa.hy(), uj.wa.hZ()),
            (uj.wa.hz(), uj.wa.IA()),
            (uj.wa.HF(), uj.wa.Ia()),
            (uj.wa.IB(), uj.wa.Ib()),
            (uj.wa.IC(), uj.wa.Ic())
        });
        YerTutucu(b, uj.wa.ID());
        Tablo(b,
            new[] { uj.wa.HJ(), uj.wa.Hj(), uj.wa.Id(), uj.wa.IE(), uj.wa.Ie(), uj.wa.IF(), uj.wa.If() },
            new[] { uj.wa.IG(), uj.wa.Ig(), uj.wa.IH(), uj.wa.Ih(), uj.wa.II(), uj.wa.Ii(), uj.wa.IJ() });
        YerTutucu(b, uj.wa.Ij());
        Tablo(b, new[] { uj.wa.IK(), uj.wa.Hj(), uj.wa.Id(), uj.wa.Ik() }, new[] { uj.wa.IL(), uj.wa.Il(), uj.wa.IM(), uj.wa.Im() });
        YerTutucu(b, uj.wa.IN());
        Paragraf(b, uj.wa.In());
        NotParagrafi(b, uj.wa.IO());
        b.Append(BolumKapat(uj.wa.dB()));
        b.Append(BolumAc(uj.wa.dz()));
        H1(b, uj.wa.Io());
        Paragraf(b, uj.wa.IP());
        Paragraf(b, uj.wa.Ip());
        Paragraf(b, uj.wa.IQ());
        Tablo(b, new[] { uj.wa.Iq(), uj.wa.IR(), uj.wa.Ir(), uj.wa.IS() }, new[] { uj.wa.Is(), uj.wa.IT(), uj.wa.It(), uj.wa.IU() });
        YerTutucu(b, uj.wa.Iu());
        b.Append(BolumKapat(uj.wa.dz()));
        b.Append(BolumAc(uj.wa.Ee()));
        H1(b, uj.wa.IV());
        Paragraf(b, uj.wa.Iv());
        Paragraf(b, uj.wa.IW());
        Tablo(b,
            new[] { uj.wa.Hj(), uj.wa.gg(), uj.wa.Iw(), uj.wa.IX(), uj.wa.Ix(), uj.wa.IY() },
            new[] { uj.wa.Iy(), uj.wa.IZ(), uj.wa.Iz(), uj.wa.iA(), uj.wa.ia(), uj.wa.iB() });
        YerTutucu(b, uj.wa.ib());
        Tablo(b, new[] { uj.wa.iC(), uj.wa.IX(), uj.wa.Ix() }, new[] { uj.wa.ic(), uj.wa.iD(), uj.wa.id() });
        YerTutucu(b, uj.wa.iE());
        b.Append(BolumKapat(uj.wa.Ee()));
        b.Append(BolumAc(uj.wa.EM()));
        H1(b, uj.wa.ie());
        Paragraf(b, uj.wa.iF());
        Tablo(b,
            new[] { uj.wa.@if(), uj.wa.iG(), uj.wa.ig(), uj.wa.iH(), uj.wa.GM(), uj.wa.ih(), uj.wa.iI(), uj.wa.ii(), uj.wa.iJ() },
            new[] { uj.wa.ij(), uj.wa.iK(), uj.wa.ik(), uj.wa.iL(), uj.wa.il(), uj.wa.iM(), uj.wa.im(), uj.wa.iN(), uj.wa.@in() });
        YerTutucu(b, uj.wa.iO());
        NotParagrafi(b, uj.wa.io());
        b.Append(BolumKapat(uj.wa.EM()));
        b.Append(BolumAc(uj.wa.ET()));
        H1(b, uj.wa.iP());
        Paragraf(b, uj.wa.ip());
        b.Append(BolumKapat(uj.wa.ET()));
        H1(b, uj.wa.iQ());
        Paragraf(b, uj.wa.iq());
        Tablo(b, new[] { uj.wa.iR(), uj.wa.ir(), uj.wa.iS(), uj.wa.gj() }, new[] { uj.wa.@is(), uj.wa.iT(), uj.wa.it(), uj.wa.iU() });
        YerTutucu(b, uj.wa.iu());
        H1(b, uj.wa.iV());
        Paragraf(b, uj.wa.iv());
        H2(b, uj.wa.iW());
        Paragraf(b, uj.wa.iw());
        Tablo(b, new[] { uj.wa.iX() }, new[] { uj.wa.ix() });
        YerTutucu(b, uj.wa.iY());
        H1(b, uj.wa.iy());
        Paragraf(b, uj.wa.iZ());
        Paragraf(b, uj.wa.iz());
        Paragraf(b, uj.wa.JA());
        Paragraf(b, uj.wa.Ja());
        Paragraf(b, uj.wa.JB());
        Paragraf(b, uj.wa.Jb());
        Paragraf(b, uj.wa.JC());
        Paragraf(b, uj.wa.Jc());
        Paragraf(b, uj.wa.JD());
        Paragraf(b, uj.wa.Jd());
        Paragraf(b, uj.wa.JE());
        Paragraf(b, uj.wa.Je());
        H1(b, uj.wa.JF());
        Paragraf(b, uj.wa.Jf());
        // This closing fragment must come last, because nothing appended after it would fall
        // inside the document body.
        b.Append(uj.wa.JG());
        return b.ToString();
    }

    private static void IcerigeEkle(ZipArchive arsiv, string ad, string icerik)
    {
        // UTF8Encoding(false) writes no byte-order mark. The using closes the entry stream before
        // the next CreateEntry call, which matters because Create mode lets only one entry be open
        // at a time.
        using var yazici = new StreamWriter(arsiv.CreateEntry(ad).Open(), new UTF8Encoding(false));
        yazici.Write(icerik);
    }

    private static string XmlKacis(string metin)
    {
        // The three replacements run in sequence, so the text produced by one is scanned again by
        // the ones after it. Changing their order can change the output. A null argument throws.
        return metin.Replace(uj.wa.n(), uj.wa.O()).Replace(uj.wa.o(), uj.wa.P()).Replace(uj.wa.p(), uj.wa.Q());
    }

    private static void StilliParagraf(StringBuilder b, string stil, string text)
    {
        // Only the text is escaped here. The style name is inserted as given.
        b.Append(uj.wa.u()).Append(stil).Append(uj.wa.V()).Append(uj.wa.v()).Append(XmlKacis(text)).Append(uj.wa.U());
    }

    /// <summary>
    /// H1, H2 and NotParagrafi differ only in the style name they pass.
    /// </summary>
    private static void H1(StringBuilder b, string text){StilliParagraf(b, uj.wa.G(), text);}
    private static void H2(StringBuilder b, string text){StilliParagraf(b, uj.wa.M(), text);}
    private static void NotParagrafi(StringBuilder b, string text){StilliParagraf(b, uj.wa.H(), text);}

    private static void YerTutucu(StringBuilder b, string token)
    {
        // The first prefix is checked before the second, so a token that starts with both is
        // treated as having the first prefix.
        string? onek = token.StartsWith(uj.wa.s(), StringComparison.Ordinal) ? uj.wa.s()
            : token.StartsWith(uj.wa.Jg(), StringComparison.Ordinal) ? uj.wa.Jg() : null;
        if (onek == null)
        {
            // A token with neither prefix is written as an ordinary styled paragraph.
            StilliParagraf(b, uj.wa.JH(), token);
            return;
        }
        // The suffix starts at the first colon and keeps the colon, so a token like "ab:cd" gives
        // ":cd". A token with no colon gets the fallback value instead.
        int ayrac = token.IndexOf(':');
        string ek = ayrac < 0 ? uj.wa.A() : token.Substring(ayrac);
        // The prefix is appended without escaping, both on its own and through MadenMetalSekli.
        // Only the suffix passes through XmlKacis.
        b.Append(uj.wa.Jh())
            .Append(uj.wa.JI()).Append(onek).Append(uj.wa.Ji())
            .Append(MadenMetalSekli(onek))
            .Append(uj.wa.JI()).Append(XmlKacis(ek)).Append(uj.wa.JJ())
            .Append(uj.wa.ak());
    }

    internal static string MadenMetalSekli(string ikon)
    {
        // The icon is wrapped before escaping, and the same post-escape replacement as in GovdeXml
        // is applied after it. The result is then enclosed in two fixed fragments.
        string metin = XmlKacis(uj.wa.Jj() + ikon + uj.wa.JK()).Replace(uj.wa.q(), uj.wa.R());
        return uj.wa.Jk() + metin + uj.wa.JL();
    }

    /// <summary>
    /// This writes an unstyled paragraph that ends with the same closing fragment that
    /// StilliParagraf uses.
    /// </summary>
    private static void Paragraf(StringBuilder b, string text){b.Append(uj.wa.Jl()).Append(XmlKacis(text)).Append(uj.wa.U());}
    private static void SayfaSonu(StringBuilder b){b.Append(uj.wa.JM());}

    private static void Denklem(StringBuilder b, string ifade, string aciklama)
    {
        // The expression gets the same post-escape replacement as GovdeXml. The description is
        // passed through OrtakDil.C first, and the result is then escaped.
        string kacisli = XmlKacis(ifade).Replace(uj.wa.q(), uj.wa.R());
        b.Append(uj.wa.Jm()).Append(kacisli).Append(uj.wa.JN()).Append(uj.wa.v())
            .Append(XmlKacis(QuadeLin.Ortak.OrtakDil.C(aciklama))).Append(uj.wa.Jn());
    }

    private static void Tablo(StringBuilder b, (string, string, string)[] satirlar)
    {
        TabloAc(b);
        b.Append(uj.wa.JO());
        Hucre(b, uj.wa.Jo(), true);
        Hucre(b, uj.wa.JP(), true);
        Hucre(b, uj.wa.Jp(), true);
        b.Append(uj.wa.JQ());
        // An empty row array produces a table that has only the fixed header row.
        foreach ((string kavram, string ana, string ek) in satirlar) { b.Append(uj.wa.Jq()); Hucre(b, kavram, false); Hucre(b, ana, false); Hucre(b, ek, false); b.Append(uj.wa.JQ()); }
        b.Append(uj.wa.JR());
    }
    /// <summary>
    /// The header width comes from basliklar, but each data row always has two cells. When the row
    /// width should match the headers, only the bosSatir path does that.
    /// </summary>
    private static void Tablo(StringBuilder b, string[] basliklar, (string, string)[] satirlar, bool bosSatir = false)
    {
        TabloAc(b);
        b.Append(uj.wa.JO());
        foreach (string baslik in basliklar) Hucre(b, baslik, true);
        b.Append(uj.wa.JQ());
        if (bosSatir)
        {
            b.Append(uj.wa.Jq());
            foreach (string _ in basliklar) Hucre(b, uj.wa.A(), false);
            b.Append(uj.wa.JQ());
        }
        else
        {
            foreach ((string yazi, string degisken) in satirlar)
            {
                b.Append(uj.wa.Jq());
                Hucre(b, yazi, false);
                Hucre(b, degisken, false);
                b.Append(uj.wa.JQ());
            }
        }
        b.Append(uj.wa.JR());
    }
    /// <summary>
    /// The header row and the value row are written between other fragments than in the other
    /// overloads. The two arrays may differ in length, because each one is written element by
    /// element.
    /// </summary>
    private static void Tablo(StringBuilder b, string[] ustHucreler, string[] degerler)
    {
        TabloAc(b);
        b.Append(uj.wa.JO());
        foreach (string hucre in ustHucreler) Hucre(b, hucre, true);
        b.Append(uj.wa.Jr());
        foreach (string deger in degerler) Hucre(b, deger, false);
        b.Append(uj.wa.JS());
    }
    private static void TabloAc(StringBuilder b){b.Append(uj.wa.Js());}
    /// <summary>
    /// The baslik flag picks both the cell property fragment and the paragraph fragment, and it
    /// defaults to a data cell.
    /// </summary>
    private static void Hucre(StringBuilder b, string text, bool baslik = false)
    {
        string ozellik = baslik ? uj.wa.JT() : uj.wa.A();
        string paragraf = baslik ? uj.wa.JU() : uj.wa.Jt();
        b.Append(uj.wa.Ju()).Append(paragraf).Append(uj.wa.JV()).Append(ozellik).Append(uj.wa.v()).Append(XmlKacis(text)).Append(uj.wa.Jv());
    }

    /// <summary>
    /// The name is inserted without escaping. BolumKapat differs from this method only in its
    /// leading fragment, so each matching pair is built from the same name.
    /// </summary>
    private static string BolumAc(string ad)
    {
        return uj.wa.JW() + ad + uj.wa.Jw();
    }

    private static string BolumKapat(string ad)
    {
        return uj.wa.JX() + ad + uj.wa.Jw();
    }
}
