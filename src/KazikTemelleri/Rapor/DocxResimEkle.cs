/*
 * Appends a headed figure section to an existing docx package, editing the archive in place.
 * EkleGruplu reads three entries as UTF-8 text and writes each usable image as a new archive
 * entry. It adds a record per image to the second entry's text and builds heading, drawing and
 * caption markup with the private helpers. It then inserts that markup near the end of the main
 * document and rewrites all three entries through Yaz. Image sizes come from ResimBoyut, and the
 * return value is the count of figures written, or 0 on any early exit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace KazikTemelleri.Rapor;

/// <summary>Mevcut bir docx belgesinin sonuna başlıklı bir şekil bölümü ekler: resimleri pakete yazar,
/// ilişki ve içerik türü kayıtlarını günceller.</summary>
public static class DocxResimEkle
{
    /// <summary>
    /// English Metric Units per centimetre, used to turn the centimetre size into drawing extents.
    /// </summary>
    private const long EmuCmBirim = 360000;

    /// <summary>
    /// Every item gets the group value zt.A(), the same value EkleGruplu starts its previous-group
    /// tracking with, so no group heading is added.
    /// </summary>
    public static int Ekle(string docxYolu,
        IReadOnlyList<(string Baslik, string Aciklama, byte[] Png)> grafikler, string bolumBasligi = "ŞEKİLLER")
        => EkleGruplu(docxYolu, grafikler.Select(x => (zt.A(), x.Baslik, x.Aciklama, x.Png)).ToList(), bolumBasligi);

    /// <summary>Gruplu şekil ekleme: grup adı değiştiğinde önce grup başlığı eklenir.</summary>
    public static int EkleGruplu(string docxYolu,
        IReadOnlyList<(string GrupAdi, string Baslik, string Aciklama, byte[] Png)> grafikler, string bolumBasligi = "ŞEKİLLER")
    {
        if (grafikler.Count == 0) return 0;
        // Update mode lets entries be deleted and recreated in the same archive.
        using var z = ZipFile.Open(docxYolu, ZipArchiveMode.Update);
        var belgeGiris = z.GetEntry(zt.m()); var altgiris = z.GetEntry(zt.N()); var ilgigiris = z.GetEntry(zt.n());
        // A missing second entry is replaced by the default text zt.O(), but a missing main or
        // third entry aborts with 0.
        if (belgeGiris == null || ilgigiris == null) return 0;
        string belge, alt, ilgi;
        using (var r = new StreamReader(belgeGiris.Open(), Encoding.UTF8)) belge = r.ReadToEnd();
        using (var r = new StreamReader(ilgigiris.Open(), Encoding.UTF8)) ilgi = r.ReadToEnd();
        if (altgiris == null) alt = zt.O();
        else using (var r = new StreamReader(altgiris.Open(), Encoding.UTF8)) alt = r.ReadToEnd();

        // Each addition is made only when its text is absent, so repeated calls do not duplicate
        // it.
        if (!ilgi.Contains(zt.o()))
            ilgi = ilgi.Replace(zt.P(), zt.p());
        if (!ilgi.Contains(zt.Q()))
            ilgi = ilgi.Replace(zt.P(), zt.q());

        // Mevcut en büyük ilişki numarası (benzersizlik için).
        int basSeri = 0; foreach (Match m in Regex.Matches(alt, zt.R())) basSeri = Math.Max(basSeri, int.Parse(m.Groups[1].Value));

        var ek = new StringBuilder();
        ek.Append(Paragraf(bolumBasligi, zt.r()));
        ek.Append(Paragraf(zt.S(), zt.s()));
        string onceki = zt.A();
        int yaz = 0;
        for (int i=0;i<grafikler.Count;i++)
        {
            var (grup, baslik, aciklama, png) = grafikler[i];
            // Null or under-16-byte data is skipped, but i still advances, so later names and ids
            // keep their input position.
            if (png is not { Length: >=16 }) continue;
            // Names and ids use the input position i, not the written count, and both start above
            // the largest existing number to stay unique.
            string uz = zt.T()+(basSeri+i+1)+zt.t()+Uzanti(png), rid=zt.U()+(basSeri+i+1);
            // ZipArchive does not reject duplicate names, so an existing entry with this name is
            // deleted first.
            z.GetEntry(zt.u()+uz)?.Delete();
            using (var os = z.CreateEntry(zt.u()+uz).Open()) os.Write(png,0,png.Length);
            alt=alt.Replace(zt.V(),zt.v()+rid+zt.W()+zt.w()+uz+zt.X()+zt.V());
            // Width is pixels at 96 dpi in cm, capped at 16, and height keeps the aspect ratio.
            // For 1200x800 px, 31.75 cm is capped to 16 cm, height is 10.667 cm, and the extents
            // are 5,760,000 by 3,840,000 EMU.
            var (gw,gh)=ResimBoyut(png); double cm=Math.Min(16,gw/96.0*2.54), cy=cm*gh/Math.Max(1,gw); long cx=(long)Math.Round(cm*EmuCmBirim), cy2=(long)Math.Round(cy*EmuCmBirim);
            // onceki changes only when a heading is written, so items with an empty group name
            // leave the current group open.
            if (grup.Length>0 && !string.Equals(grup,onceki,StringComparison.Ordinal))
            { ek.Append(Paragraf(grup,zt.x())); onceki=grup; }
            // The drawing's numeric ids are 900 plus the one-based input position.
            ek.Append(Fikra(rid,cx,cy2,baslik,i+1));
            ek.Append(Altyazi(baslik));
            if (!string.IsNullOrWhiteSpace(aciklama)) ek.Append(Paragraf(aciklama,zt.s()));
            yaz++;
        }
        if (yaz==0) return 0;
        int son=belge.LastIndexOf(zt.Y(),StringComparison.Ordinal);
        if (son<0) return 0;
        int ichiklik=belge.LastIndexOf(zt.y(),StringComparison.Ordinal);
        // The text is inserted before the last zt.y() when that lies before the last zt.Y(),
        // otherwise before the last zt.Y().
        int eklemeNoktasi=ichiklik>0&&ichiklik<son ? ichiklik : son;
        belge=belge.Insert(eklemeNoktasi,ek.ToString());
        Yaz(z,zt.m(),belge); Yaz(z,zt.N(),alt); Yaz(z,zt.n(),ilgi);
        return yaz;
    }

    private static void Yaz(ZipArchive bl, string ad, string icerik)
    {
        bl.GetEntry(ad)?.Delete();
        // Written as UTF-8 without a byte order mark.
        using var w = new StreamWriter(bl.CreateEntry(ad).Open(), new UTF8Encoding(false));
        w.Write(icerik);
    }
    private static string Xml(string m)=>m.Replace(zt.Z(),zt.z()).Replace(zt.aA(),zt.aa()).Replace(zt.aB(),zt.ab()).Replace(zt.aC(),zt.ac());
    private static string Altyazi(string m) => zt.ad()+Xml(zt.aD()).Replace(zt.aC(),zt.ac())+zt.aE()+Xml(m)+zt.ae();
    private static string Paragraf(string m,string stil) => zt.aF()+stil+zt.af()+zt.aG()+Xml(m)+zt.ae();

    private static string Fikra(string rid,long cx,long cy,string aciklama,int seri)
    {
        string t=Xml(aciklama);
        return zt.ag()
            +zt.aH()+cx+zt.ah()+cy+zt.aI()
            +zt.ai()+(900+seri)+zt.aJ()+seri+zt.aj()+t+zt.X()
            +zt.aK()
            +zt.ak()+(900+seri)+zt.aJ()+seri+zt.aj()+t+zt.X()
            +zt.aL()+rid+zt.al()
            +zt.aM()+cx+zt.ah()+cy+zt.am()
            +zt.aN();
    }

    //-------- Boyut okuma: PNG için IHDR, JPEG için SOFn işaretçisi --------

    /// <summary>PNG genişlik/yükseklik (IHDR); 24 bayttan kısa veride 600x400.</summary>
    public static (int w,int h) PngBoyut(byte[] png) => png.Length < 24 ? (600,400) : (BigEndianInt(png,16),BigEndianInt(png,20));
    public static bool JpegMi(byte[] b) => b.Length > 3 && b[0]==0xFF && b[1]==0xD8 && b[2]==0xFF;
    public static bool PngMi(byte[] b) => b.Length > 8 && b[0]==0x89 && b[1]==0x50 && b[2]==0x4E && b[3]==0x47;
    public static string Uzanti(byte[] b) => JpegMi(b) ? zt.aO() : zt.an();
    /// <summary>
    /// Walks JPEG segments from offset 2, skipping fill bytes and length-free markers. It stops at
    /// EOI or SOS and returns (0,0) when no frame header is found.
    /// </summary>
    public static (int w, int h) JpegBoyut(byte[] b)
    {
        if (!JpegMi(b)) return (0,0);
        int i=2;
        while (i+9<b.Length)
        {
            if (b[i]!=0xFF){i++;continue;}
            byte m=b[i+1];
            if (m==0xFF){i++;continue;}
            if (m==0xD8 || m==0x01 || (m>=0xD0&&m<=0xD7)){i+=2;continue;}       // uzunluksuz işaretçiler (SOI, TEM, RSTn)
            if (m==0xD9 || m==0xDA) break;                                       // EOI / SOS: boyut bulunamadı
            int uzunluk=(b[i+2]<<8)|b[i+3];
            if (uzunluk<2) break;
            // C4, C8 and CC share the SOF range but carry no frame size.
            if (m>=0xC0 && m<=0xCF && m!=0xC4 && m!=0xC8 && m!=0xCC && i+9<b.Length)
                return ((b[i+7]<<8)|b[i+8], (b[i+5]<<8)|b[i+6]);                  // SOFn: yükseklik i+5, genişlik i+7
            i+=2+uzunluk;
        }
        return (0,0);
    }
    /// <summary>
    /// A JPEG with either dimension 0 falls back to 600x400, while non-JPEG data is always read as
    /// PNG.
    /// </summary>
    public static (int,int) ResimBoyut(byte[] b) => JpegMi(b) ? (JpegBoyut(b) is ( > 0, > 0) d ? d : (600,400)) : PngBoyut(b);

    private static int BigEndianInt(byte[] k,int i) => (k[i]<<24)|(k[i+1]<<16)|(k[i+2]<<8)|k[i+3];
}
