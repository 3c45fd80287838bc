using System.Xml.Linq;
using RX = VeriRaporu.Rapor.DocxOgeleri;

namespace VeriRaporu.Rapor;

public static partial class SablonKurucu
{
    /// <summary>
    /// Kapak: kurum başlığı (varsa), kapak bölümünün başlığı ve değer satırları büyük puntolu iki
    /// sütunlu tablo olarak; metin satırları gövde paragrafı olarak.
    /// </summary>
    static IEnumerable<XElement> KapakOgeleri(SablonSecimi secim, SablonBolum kapak)
    {
        var ogeler = new List<XElement>();
        if (secim.KurumBasligi.Length > 0)
            ogeler.Add(BicimliParagraf(secim.KurumBasligi, 12, true, BaslikRengi, 12));
        ogeler.Add(BicimliParagraf(kapak.Baslik, 16, true, BaslikRengi, 18));
        var degerler = new List<SablonSatir>();
        foreach (var satir in kapak.Satirlar)
        {
            if (satir.Cins == SatirCinsi.Deger) { degerler.Add(satir); continue; }
            if (degerler.Count > 0) { ogeler.AddRange(DegerTablosu(degerler, 100, true)); degerler = new List<SablonSatir>(); }
            ogeler.Add(satir.Cins == SatirCinsi.Not ? NotParagrafi(satir.Token) : GovdeParagrafi(satir.Token));
        }
        if (degerler.Count > 0) ogeler.AddRange(DegerTablosu(degerler, 100, true));
        return ogeler;
    }

    /// <summary>Ekler giriş listesi: seçili her ek bölümün başlığı birer gövde paragrafı.</summary>
    static IEnumerable<XElement> EkListesi(IEnumerable<SablonBolum> ekler)
        => ekler.Select(b => GovdeParagrafi(b.Baslik)).ToList();

    /// <summary>Ön sayfaların sonu: programın bu noktada yazdığı sayfanın içeriği bu sürümde yok.</summary>
    static IEnumerable<XElement> OnSayfalarSonu() => Array.Empty<XElement>();

    /// <summary>Bölüm sonu eki: programın bu bölümün sonuna yazdığı içerik bu sürümde yok.</summary>
    static IEnumerable<XElement> BolumSonuEki() => Array.Empty<XElement>();

    /// <summary>
    /// Word alanı (ör. içindekiler) taşıyan paragraf: alan belgeyi açarken güncellenir.
    /// </summary>
    static IEnumerable<XElement> AlanParagrafi(string talimat)
    {
        var p = new XElement(RX.W + "p");
        p.Add(AlanKosulari(talimat, null));
        return new[] { p };
    }

    /// <summary>Üst/alt bilgide alan koşuları (ör. sayfa numarası), küçük puntoda verilen renkte.</summary>
    static IEnumerable<XElement> UstAltAlanKosulari(string talimat, string renk) => AlanKosulari(talimat, renk);

    private static IEnumerable<XElement> AlanKosulari(string talimat, string? renk)
    {
        XElement? Ozellik() => renk == null ? null : RunOzellikleri(8, false, renk);
        yield return new XElement(RX.W + "r", Ozellik(), new XElement(RX.W + "fldChar", new XAttribute(RX.W + "fldCharType", "begin"), new XAttribute(RX.W + "dirty", "true")));
        yield return new XElement(RX.W + "r", Ozellik(), new XElement(RX.W + "instrText", new XAttribute(XNamespace.Xml + "space", "preserve"), " " + talimat + " "));
        yield return new XElement(RX.W + "r", Ozellik(), new XElement(RX.W + "fldChar", new XAttribute(RX.W + "fldCharType", "separate")));
        yield return new XElement(RX.W + "r", Ozellik(), new XElement(RX.W + "t", "1"));
        yield return new XElement(RX.W + "r", Ozellik(), new XElement(RX.W + "fldChar", new XAttribute(RX.W + "fldCharType", "end")));
    }
}
