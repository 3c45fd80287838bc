/*
 * Builds the CPT report's Word template as WordprocessingML strings, packs them into a new zip
 * archive, and lists the <|key|> tokens that the template text carries. Govde writes every
 * paragraph, table and section through small helpers that all append to one shared StringBuilder,
 * and nearly all of them escape their text through Kapsul. The two marker paragraphs, SondajBas
 * and SondajSon, bound the block that CptSablonCogalt later repeats. The token lists are split by
 * that same region. Each call rebuilds the body from scratch, and nothing is cached between calls.
 */
using System.IO.Compression;
using QuadeLin;
using QuadeLin.Ortak;
using System.Text;
using System.Text.RegularExpressions;

namespace QuadeLin.Cpt.Rapor;

/// <summary>
/// CPT raporu için Word (docx) şablonunu üretir ve şablondaki token envanterini verir.
/// </summary>
public static class CptSablon
{
    public const string Surum = "0201";

    public const string ModulAdi = "CPT";
    public const string ModulSurumu = "0.2.0";

    /// <summary>Sondaj bölgesinin başlangıç ve bitiş işaretleri.
    /// Bu ikisi arasındaki gövde, çok sondajlı şablonda sondaj sayısı kadar çoğaltılır.</summary>
    public const string SondajBas = "|sondaj:bas|";
    /// <summary>
    /// Both markers are plain text with no XML special characters. HamParagraf can therefore write
    /// them unescaped, and an ordinal IndexOf finds them in the built body, which SondajTokenlari
    /// and CptSablonCogalt both depend on.
    /// </summary>
    public const string SondajSon = "|sondaj:son|";

    /// <summary>Şablonun bölüm adları.</summary>
    public static readonly string[] Bolumler = [im.jl.bh(), im.jl.bR(), im.jl.CB(), im.jl.Cp(), im.jl.cg(), im.jl.GB()];

    /// <summary>Gövdeden ayıklanan tüm <|token|> anahtarları.</summary>
    public static IReadOnlyCollection<string> TumTokenlar() => Ayikla(Govde() + KapakXml());

    /// <summary>Sondaj bölgesinin (<see cref="SondajBas"/>..<see cref="SondajSon"/>) içindeki tokenlar.</summary>
    public static IReadOnlyCollection<string> SondajTokenlari()
    {
        // The body is rebuilt on every call, and only the first occurrence of each marker is used.
        string govde = Govde();
        int bas = govde.IndexOf(SondajBas, StringComparison.Ordinal);
        int son = govde.IndexOf(SondajSon, StringComparison.Ordinal);
        // The slice starts at the opening marker and stops just before the closing one. If either
        // marker is missing, or the closing one comes first, the result is an empty set rather
        // than an error.
        return bas >= 0 && son >= bas
            ? Ayikla(govde[bas..son])
            : new HashSet<string>(StringComparer.Ordinal);
    }

    /// <summary>Sondaj bölgesi dışında kalan tokenlar.</summary>
    public static IReadOnlyCollection<string> GenelTokenlar()
    {
        // A key found both inside and outside the region counts only as a sondaj token, because
        // anything in this set is dropped below. Each call builds the body twice, once for each of
        // the two token lists.
        IReadOnlyCollection<string> haric = SondajTokenlari();
        return new HashSet<string>(TumTokenlar().Where(anahtar => !haric.Contains(anahtar)), StringComparer.Ordinal);
    }

    private static HashSet<string> Ayikla(string govde)
    {
        HashSet<string> bulunan = new(StringComparer.Ordinal);

        // The pattern captures the text between <| and |> that contains no |, < or >. For example,
        // <|proje|> yields proje, while a key broken by XML markup between its delimiters is not
        // matched.
        foreach (Match eslesme in Regex.Matches(govde, @"<\|([^|<>]+)\|>"))
        {
            string anahtar = eslesme.Groups[1].Value;
            // The net effect is that a key such as metin:x is skipped, since it starts with metin:
            // and therefore contains a colon. Any key that does not start with metin: is added.
            if (!anahtar.StartsWith("metin:", StringComparison.Ordinal) || !anahtar.Contains(':'))
                bulunan.Add(anahtar);
        }
        return bulunan;
    }

    /// <summary>
    /// Writes a fresh template archive at yol containing six entries. The last entry holds Govde()
    /// under the same entry name that CptSablonCogalt reads and rewrites.
    /// </summary>
    public static void Varsayilan(string yol)
    {
        // ZipFile.Open in Create mode creates the file as new and fails if it already exists, so
        // any old file is removed first.
        if (File.Exists(yol)) File.Delete(yol);

        // The archive is disposed when the method ends, and that is when the zip central directory
        // is written; until then the file is incomplete.
        using var arsiv = ZipFile.Open(yol, ZipArchiveMode.Create);
        Ekle(arsiv, im.jl.Bc(), im.jl.DI());
        Ekle(arsiv, im.jl.Di(), im.jl.DJ());
        Ekle(arsiv, im.jl.Ba(), im.jl.Dj());
        Ekle(arsiv, im.jl.DK(), KapakXml());
        Ekle(arsiv, im.jl.Dk(), EkParcaXml());
        Ekle(arsiv, im.jl.ax(), Govde());
    }

    /// <summary>
    /// Two texts are escaped with Kapsul and given the same extra replacement that TokenParcasi and
    /// EtiketliParagraf apply. They are then set between three fixed pieces. TumTokenlar also scans
    /// this output.
    /// </summary>
    private static string KapakXml()
    {
        string baslik = Kapsul(im.jl.DL()).Replace(im.jl.Dl(), im.jl.DM());
        string surum = Kapsul(im.jl.Dm()).Replace(im.jl.Dl(), im.jl.DM());
        return im.jl.DN() + baslik + im.jl.Dn() + surum + im.jl.DO();
    }

    private static string EkParcaXml() => im.jl.Do();

    /// <summary>
    /// Builds the whole body as one string in a fixed order: an opening piece, the title
    /// paragraphs, the tables and sections, and finally a closing piece. The helpers only append,
    /// so the order of the calls here is the order of the content in the document.
    /// </summary>
    public static string Govde()
    {
        StringBuilder xml = new();
        xml.Append(im.jl.DP());

        // Başlık
        StilliParagraf(xml, im.jl.Dp(), im.jl.DQ());
        StilliParagraf(xml, im.jl.Dq(), im.jl.DR());
        StilliParagraf(xml, im.jl.Dp(), im.jl.Dr());
        StilliParagraf(xml, im.jl.Dp(), im.jl.DS());
        Paragraf(xml, im.jl.I());

        BilgiTablosu(xml, [im.jl.Ds(), im.jl.DT()], [
            (im.jl.Dt(), im.jl.DU()), (im.jl.Du(), im.jl.DV()), (im.jl.Dv(), im.jl.DW()), (im.jl.Dw(), im.jl.DQ()),
            (im.jl.DX(), im.jl.Dx()), (im.jl.DY(), im.jl.Dy()), (im.jl.DZ(), im.jl.Dz()), (im.jl.dA(), im.jl.da()),
            (im.jl.dB(), im.jl.db())
        ]);
        Aciklama(xml, im.jl.dC());
        AltBaslik(xml, im.jl.dc());
        // Because bosSatir is true, the three row tuples are ignored, and one blank row with a
        // cell for each of the three headers is written instead.
        BilgiTablosu(xml, [im.jl.DX(), im.jl.dD(), im.jl.dd()], [
            (im.jl.I(), im.jl.I()), (im.jl.I(), im.jl.I()), (im.jl.I(), im.jl.I())
        ], true);
        Aciklama(xml, im.jl.dE());
        Vurgu(xml, im.jl.de());
        Ayrac(xml);

        BolumBasligi(xml, im.jl.dF());
        EtiketliParagraf(xml, im.jl.df(), im.jl.dG());
        BolumBasligi(xml, im.jl.dg());
        EtiketliParagraf(xml, im.jl.dH(), im.jl.dh());
        BolumBasligi(xml, im.jl.dI());
        EtiketliParagraf(xml, im.jl.di(), im.jl.dh());
        Ayrac(xml);

        BolumBasligi(xml, im.jl.dJ());
        UcSutunluTablo(xml, [
            (im.jl.dj(), im.jl.dK(), im.jl.dk()), (im.jl.dL(), im.jl.dl(), im.jl.dM()), (im.jl.dm(), im.jl.dN(), im.jl.dM()),
            (im.jl.dn(), im.jl.dO(), im.jl.dM()), (im.jl.@do(), im.jl.dP(), im.jl.ch()), (im.jl.dp(), im.jl.dQ(), im.jl.dM()),
            (im.jl.dq(), im.jl.dR(), im.jl.H()), (im.jl.dr(), im.jl.dS(), im.jl.H()), (im.jl.ds(), im.jl.dT(), im.jl.H()),
            (im.jl.dt(), im.jl.dU(), im.jl.H()), (im.jl.du(), im.jl.dV(), im.jl.ch()), (im.jl.dv(), im.jl.dW(), im.jl.H()),
            (im.jl.dw(), im.jl.dX(), im.jl.dM()), (im.jl.dx(), im.jl.dY(), im.jl.H()), (im.jl.dy(), im.jl.dZ(), im.jl.H()),
            (im.jl.dz(), im.jl.EA(), im.jl.H()), (im.jl.Ea(), im.jl.EB(), im.jl.Eb()), (im.jl.EC(), im.jl.Ec(), im.jl.ch()),
            (im.jl.ED(), im.jl.Ed(), im.jl.dk())
        ]);
        Aciklama(xml, im.jl.EE());
        Paragraf(xml, im.jl.Ee());
        Ayrac(xml);

        BolumBasligi(xml, im.jl.EF());
        Paragraf(xml, im.jl.Ef());
        Paragraf(xml, im.jl.EG());
        Paragraf(xml, im.jl.Eg());

        // Sondaj bölgesi başlangıcı
        xml.Append(HamParagraf(SondajBas));
        BolumBasligi(xml, im.jl.EH());
        BilgiTablosu(xml, [im.jl.Eh(), im.jl.EI()], [
            (im.jl.Ei(), im.jl.EJ()), (im.jl.Ej(), im.jl.EK()), (im.jl.Ek(), im.jl.EL()), (im.jl.El(), im.jl.EM()),
            (im.jl.Em(), im.jl.EN()), (im.jl.En(), im.jl.EO()), (im.jl.Eo(), im.jl.EP()), (im.jl.Ep(), im.jl.EQ()),
            (im.jl.Eq(), im.jl.ER())
        ]);
        Aciklama(xml, im.jl.Er());

        // Every BolumBasi in this method is closed by a BolumSonu with the same name before the
        // next one opens, so the sections never nest.
        xml.Append(BolumBasi(im.jl.bh()));
        BolumBasligi(xml, im.jl.ES());
        Paragraf(xml, im.jl.Es());
        BilgiTablosu(xml, [im.jl.Ds(), im.jl.DT()], [
            (im.jl.ET(), im.jl.EJ()), (im.jl.Et(), im.jl.EU()), (im.jl.Eu(), im.jl.EV()), (im.jl.Ev(), im.jl.EW()),
            (im.jl.Ew(), im.jl.EX()), (im.jl.Ex(), im.jl.EY()), (im.jl.Ey(), im.jl.EZ()), (im.jl.Ek(), im.jl.Ez()),
            (im.jl.eA(), im.jl.ea()), (im.jl.eB(), im.jl.eb()), (im.jl.eC(), im.jl.ec())
        ]);
        Aciklama(xml, im.jl.eD());
        Vurgu(xml, im.jl.ed());
        xml.Append(BolumSonu(im.jl.bh()));

        xml.Append(BolumBasi(im.jl.bR()));
        BolumBasligi(xml, im.jl.eE());
        Paragraf(xml, im.jl.ee());
        // Every YatayTablo call in this method passes header and value arrays of equal length,
        // ranging from one pair up to eleven. YatayTablo itself does not compare the two lengths.
        YatayTablo(xml,
            [im.jl.eF(), im.jl.ef(), im.jl.eG(), im.jl.eg(), im.jl.eH(), im.jl.dq(), im.jl.eh()],
            [im.jl.eI(), im.jl.ei(), im.jl.eJ(), im.jl.ej(), im.jl.eK(), im.jl.ek(), im.jl.eL()]);
        Aciklama(xml, im.jl.el());
        YatayTablo(xml,
            [im.jl.eM(), im.jl.em(), im.jl.eN()],
            [im.jl.en(), im.jl.eO(), im.jl.eo()]);
        Aciklama(xml, im.jl.eP());
        xml.Append(BolumSonu(im.jl.bR()));

        xml.Append(BolumBasi(im.jl.CB()));
        BolumBasligi(xml, im.jl.ep());
        Paragraf(xml, im.jl.eQ());
        BilgiTablosu(xml, [im.jl.eq(), im.jl.DT()], [
            (im.jl.eR(), im.jl.er()), (im.jl.eS(), im.jl.es()), (im.jl.eT(), im.jl.et()), (im.jl.eU(), im.jl.eu()),
            (im.jl.eV(), im.jl.ev()), (im.jl.eW(), im.jl.ew()), (im.jl.eX(), im.jl.ex())
        ]);
        Aciklama(xml, im.jl.eY());
        YatayTablo(xml,
            [im.jl.eF(), im.jl.dq(), im.jl.ey(), im.jl.eZ(), im.jl.ez(), im.jl.dt(), im.jl.FA(), im.jl.Fa()],
            [im.jl.FB(), im.jl.Fb(), im.jl.FC(), im.jl.Fc(), im.jl.FD(), im.jl.Fd(), im.jl.FE(), im.jl.Fe()]);
        Aciklama(xml, im.jl.FF());
        xml.Append(BolumSonu(im.jl.CB()));

        xml.Append(BolumBasi(im.jl.Cp()));
        BolumBasligi(xml, im.jl.Ff());
        Paragraf(xml, im.jl.FG());
        Paragraf(xml, im.jl.Fg());
        Paragraf(xml, im.jl.FH());
        YatayTablo(xml,
            [im.jl.M(), im.jl.Fh(), im.jl.FI(), im.jl.Fi(), im.jl.FJ(), im.jl.Fj(), im.jl.EI()],
            [im.jl.FK(), im.jl.Fk(), im.jl.FL(), im.jl.Fl(), im.jl.FM(), im.jl.Fm(), im.jl.FN()]);
        Aciklama(xml, im.jl.Fn());
        YatayTablo(xml,
            [im.jl.M(), im.jl.FO(), im.jl.Fo(), im.jl.Fh(), im.jl.FP(), im.jl.Fp(), im.jl.FQ(), im.jl.Fq(), im.jl.FR(), im.jl.Fr(), im.jl.FS()],
            [im.jl.Fs(), im.jl.FT(), im.jl.Ft(), im.jl.FU(), im.jl.Fu(), im.jl.FV(), im.jl.Fv(), im.jl.FW(), im.jl.Fw(), im.jl.FX(), im.jl.Fx()]);
        Aciklama(xml, im.jl.FY());
        YatayTablo(xml,
            [im.jl.M(), im.jl.Fy(), im.jl.FZ(), im.jl.Fz(), im.jl.fA(), im.jl.fa(), im.jl.fB()],
            [im.jl.fb(), im.jl.fC(), im.jl.fc(), im.jl.fD(), im.jl.fd(), im.jl.fE(), im.jl.fe()]);
        Aciklama(xml, im.jl.fF());
        Vurgu(xml, im.jl.ff());
        xml.Append(BolumSonu(im.jl.Cp()));

        xml.Append(BolumBasi(im.jl.cg()));
        BolumBasligi(xml, im.jl.fG());
        Paragraf(xml, im.jl.fg());
        BilgiTablosu(xml, [im.jl.eq(), im.jl.DT()], [
            (im.jl.fH(), im.jl.fh()), (im.jl.fI(), im.jl.fi()), (im.jl.fJ(), im.jl.fj()), (im.jl.fK(), im.jl.fk()),
            (im.jl.fL(), im.jl.fl()), (im.jl.fM(), im.jl.fm()), (im.jl.fN(), im.jl.fn()), (im.jl.fO(), im.jl.fo()),
            (im.jl.fP(), im.jl.fp())
        ]);
        Aciklama(xml, im.jl.fQ());
        YatayTablo(xml,
            [im.jl.fq(), im.jl.fR(), im.jl.fr()],
            [im.jl.fS(), im.jl.fs(), im.jl.fT()]);
        Aciklama(xml, im.jl.ft());
        YatayTablo(xml,
            [im.jl.eF(), im.jl.fU(), im.jl.fu(), im.jl.fV(), im.jl.fv(), im.jl.fW(), im.jl.fw()],
            [im.jl.fX(), im.jl.fx(), im.jl.fY(), im.jl.fy(), im.jl.fZ(), im.jl.fz(), im.jl.GA()]);
        Aciklama(xml, im.jl.Ga());
        xml.Append(BolumSonu(im.jl.cg()));

        // Sondaj bölgesi sonu
        xml.Append(HamParagraf(SondajSon));

        xml.Append(BolumBasi(im.jl.GB()));
        BolumBasligi(xml, im.jl.Gb());
        YatayTablo(xml, [im.jl.GC()], [im.jl.Gc()]);
        Aciklama(xml, im.jl.GD());
        Paragraf(xml, im.jl.Gd());
        Paragraf(xml, im.jl.GE());
        Paragraf(xml, im.jl.Ge());
        Paragraf(xml, im.jl.GF());
        xml.Append(BolumSonu(im.jl.GB()));

        BolumBasligi(xml, im.jl.Gf());
        Paragraf(xml, im.jl.GG());
        Paragraf(xml, im.jl.Gg());
        Paragraf(xml, im.jl.GH());
        Paragraf(xml, im.jl.Gh());
        Paragraf(xml, im.jl.GI());
        Paragraf(xml, im.jl.Gi());
        Paragraf(xml, im.jl.GJ());
        Paragraf(xml, im.jl.Gj());
        Paragraf(xml, im.jl.GK());
        Paragraf(xml, im.jl.Gk());
        BolumBasligi(xml, im.jl.GL());
        Paragraf(xml, im.jl.Gl());
        // The closing piece is appended once, after all other content.
        xml.Append(im.jl.GM());
        return xml.ToString();
    }

    /// <summary>
    /// Writes icerik into a new entry as UTF-8 with no byte order mark. The writer is disposed on
    /// return, which closes the entry before the next one is created; Create mode allows only one
    /// open entry at a time.
    /// </summary>
    private static void Ekle(ZipArchive arsiv, string yol, string icerik)
    {
        using StreamWriter yazici = new(arsiv.CreateEntry(yol).Open(), new UTF8Encoding(false));
        yazici.Write(icerik);
    }

    /// <summary>Metni XML içine yazılabilir hale getirir.</summary>
    private static string Kapsul(string metin) =>
        metin.Replace(im.jl.Gm(), im.jl.GN()).Replace(im.jl.Gn(), im.jl.GO()).Replace(im.jl.Go(), im.jl.GP());

    /// <summary>
    /// Writes one paragraph whose style is set by stil, with the text escaped. BolumBasligi,
    /// AltBaslik, Vurgu and the plain branch of Aciklama differ only in the style value they pass.
    /// </summary>
    private static void StilliParagraf(StringBuilder xml, string stil, string metin)
    {
        xml.Append(im.jl.Gp()).Append(stil).Append(im.jl.GQ())
            .Append(im.jl.Gq()).Append(Kapsul(metin)).Append(im.jl.GR());
    }

    private static void BolumBasligi(StringBuilder xml, string metin)
    {
        StilliParagraf(xml, im.jl.Gr(), metin);
    }

    private static void AltBaslik(StringBuilder xml, string metin)
    {
        StilliParagraf(xml, im.jl.GS(), metin);
    }

    private static void Aciklama(StringBuilder xml, string metin)
    {
        // Only two prefixes receive special output. They are tested in order, so the first
        // matching check wins.
        string? onEk = metin.StartsWith(im.jl.Gs(), StringComparison.Ordinal) ? im.jl.Gs()
            : metin.StartsWith(im.jl.GT(), StringComparison.Ordinal) ? im.jl.GT()
            : null;
        if (onEk == null)
        {
            StilliParagraf(xml, im.jl.Gt(), metin);
            return;
        }

        // The remainder runs from the first colon anywhere in the text, with the colon included.
        // For text "P: rest", the output is P written unescaped, then the token built from P, then
        // ": rest" escaped. Any characters between the prefix and that colon are not written. If
        // there is no colon, a fixed piece is used as the remainder instead.
        int ayrac = metin.IndexOf(':');
        string kalan = ayrac < 0 ? im.jl.I() : metin[ayrac..];
        xml.Append(im.jl.GU())
            .Append(im.jl.Gu()).Append(onEk).Append(im.jl.GV())
            .Append(TokenParcasi(onEk))
            .Append(im.jl.Gu()).Append(Kapsul(kalan)).Append(im.jl.Gv())
            .Append(im.jl.GW());
    }

    /// <summary>
    /// Places anahtar between two fixed pieces, escapes the result, applies the same extra
    /// replacement as KapakXml, and wraps it. Because it is internal, code outside this class in
    /// the assembly can build matching token XML.
    /// </summary>
    internal static string TokenParcasi(string anahtar)
    {
        string token = Kapsul(im.jl.Gw() + anahtar + im.jl.GX()).Replace(im.jl.Dl(), im.jl.DM());
        return im.jl.Gx() + token + im.jl.GY();
    }

    private static void Vurgu(StringBuilder xml, string metin)
    {
        StilliParagraf(xml, im.jl.Gy(), metin);
    }

    private static void Paragraf(StringBuilder xml, string metin)
    {
        // Writes a paragraph with no style piece and escaped text. It uses the same opening and
        // closing pieces as HamParagraf, except that HamParagraf skips Kapsul.
        xml.Append(im.jl.GZ()).Append(Kapsul(metin)).Append(im.jl.GR());
    }

    private static void Ayrac(StringBuilder xml)
    {
        // CptSablonCogalt inserts this same piece between the repeated copies of the region.
        xml.Append(im.jl.Gz());
    }

    private static void EtiketliParagraf(StringBuilder xml, string etiket, string metin)
    {
        // The label gets the same escape and replacement as the texts in KapakXml. The body text
        // passes through OrtakDil.C before Kapsul.
        string etiketXml = Kapsul(etiket).Replace(im.jl.Dl(), im.jl.DM());
        xml.Append(im.jl.gA()).Append(etiketXml).Append(im.jl.ga())
            .Append(im.jl.Gq()).Append(Kapsul(OrtakDil.C(metin))).Append(im.jl.gB());
    }

    /// <summary>
    /// The header row always has three bold cells built from fixed texts, so each tuple supplies
    /// the three values for one row. An empty array still produces the header row.
    /// </summary>
    private static void UcSutunluTablo(StringBuilder xml, (string, string, string)[] satirlar)
    {
        TabloBaslat(xml);
        xml.Append(im.jl.gb());
        Hucre(xml, im.jl.gC(), true);
        Hucre(xml, im.jl.gc(), true);
        Hucre(xml, im.jl.gD(), true);
        xml.Append(im.jl.gd());
        foreach (var (birinci, ikinci, ucuncu) in satirlar)
        {
            xml.Append(im.jl.gE());
            Hucre(xml, birinci);
            Hucre(xml, ikinci);
            Hucre(xml, ucuncu);
            xml.Append(im.jl.gd());
        }
        xml.Append(im.jl.ge());
    }

    /// <summary>
    /// Data rows always have two cells, a label and a value. With more than two headers, only the
    /// bosSatir form fills every column, and the one three-header call in Govde uses that form.
    /// </summary>
    private static void BilgiTablosu(StringBuilder xml, string[] basliklar, (string Etiket, string Deger)[] satirlar, bool bosSatir = false)
    {
        TabloBaslat(xml);
        xml.Append(im.jl.gb());
        foreach (string baslik in basliklar)
            Hucre(xml, baslik, true);
        xml.Append(im.jl.gd());

        if (bosSatir)
        {
            xml.Append(im.jl.gE());
            for (int i = 0; i < basliklar.Length; i++)
                Hucre(xml, im.jl.I());
            xml.Append(im.jl.gd());
        }
        else
        {
            foreach (var (etiket, deger) in satirlar)
            {
                xml.Append(im.jl.gE());
                Hucre(xml, etiket);
                Hucre(xml, deger);
                xml.Append(im.jl.gd());
            }
        }
        xml.Append(im.jl.ge());
    }

    /// <summary>
    /// Writes a header row from basliklar and a single value row from degerler, with every cell's
    /// text escaped.
    /// </summary>
    private static void YatayTablo(StringBuilder xml, string[] basliklar, string[] degerler)
    {
        TabloBaslat(xml);
        xml.Append(im.jl.gb());
        foreach (string baslik in basliklar)
            Hucre(xml, baslik, true);
        xml.Append(im.jl.gF());
        foreach (string deger in degerler)
            Hucre(xml, deger);
        xml.Append(im.jl.gf());
    }

    private static void TabloBaslat(StringBuilder xml)
    {
        xml.Append(im.jl.gG());
    }

    /// <summary>
    /// A header cell gets a bold piece and one fill piece; any other cell gets an empty bold piece
    /// and a different fill. The text is always escaped.
    /// </summary>
    private static void Hucre(StringBuilder xml, string metin, bool baslik = false)
    {
        string kalin = baslik ? im.jl.gg() : im.jl.I();
        string dolgu = baslik ? im.jl.gh() : im.jl.gH();
        xml.Append(im.jl.gI()).Append(dolgu).Append(im.jl.gi()).Append(kalin)
            .Append(im.jl.Gq()).Append(Kapsul(metin)).Append(im.jl.gJ());
    }

    /// <summary>
    /// BolumBasi and BolumSonu both put ad between two fixed strings and share the same closing
    /// piece, so a matching pair differs only in its opening piece.
    /// </summary>
    private static string BolumBasi(string ad) => im.jl.gj() + ad + im.jl.gK();

    private static string BolumSonu(string ad) => im.jl.gk() + ad + im.jl.gK();

    /// <summary>
    /// Writes icerik unescaped inside a plain paragraph. This is how the two region markers are
    /// placed.
    /// </summary>
    internal static string HamParagraf(string icerik) => im.jl.GZ() + icerik + im.jl.GR();
}
