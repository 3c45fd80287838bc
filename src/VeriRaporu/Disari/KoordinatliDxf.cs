/*
 * Builds DXF text of the site plan in the project's own ground coordinates. Uret first writes
 * every entity into one buffer through local helpers that also count them, reading parcel and
 * building corners, contours, spot heights, boreholes, pits, geophysical spreads and section lines
 * from the project. Only when at least one entity exists does it wrap that buffer with a header, a
 * TABLES section (text style, line types, layers) and the ENTITIES section. Text and symbol sizes
 * follow the drawing scale taken from the site plan, which falls back to 1/500.
 */
using System.Globalization;
using System.Text;
using QuadeLin.Ortak;
using VeriRaporu.Cizim;
using VeriRaporu.Hesap;
using VeriRaporu.Model;

namespace VeriRaporu.Disari;

/// <summary>
/// Veri paftasını koordinatlı DXF olarak dışarı verir: parsel/yapı sınırları,
/// sondaj/çukur/jeofizik konumları, topografik çizgiler ve nokta kotları, kesit hat(ları). Her
/// şey girdiyle aynı zemin koordinat sisteminde. Katmanlar CAD'de
/// gizlenip/gösterilebilsin diye ayrı ayrı tanımlanır.
/// </summary>
public static class KoordinatliDxf
{
    public const string KParsel = "VR-PARSEL", KYapi = "VR-YAPI", KSondaj = "VR-SONDAJ",
        KCukur = "VR-CUKUR", KJeofizik = "VR-JEOFIZIK", KKesit = "VR-KESITHATTI",
        KEgri = "VR-TOPO-EGRI", KNokta = "VR-TOPO-NOKTA", KYazi = "VR-YAZI";

    /// <summary>
    /// Invariant culture keeps the decimal separator a point whatever the machine locale is;
    /// "0.###" rounds to three decimals and drops trailing zeros, so 3.14159 becomes "3.142" and
    /// 12.5 stays "12.5".
    /// </summary>
    static readonly CultureInfo Kultur = System.Globalization.CultureInfo.InvariantCulture;
    private static string Sayi(double b) =>
        b.ToString("0.###", Kultur);

    public static DisariSonucu Uret(VeriRaporuProjesi p)
    {
        StringBuilder varliklar = new();
        List<string> uyarilar = new();
        int olcek = 500;
        // If building the plan returns null or throws, the scale stays at 500.
        try { var paftaZ = VaziyetCizimi.Kur(p); if (paftaZ != null) olcek = paftaZ.Olcek; } catch { }
        // At 1/500 this gives 1 m, so a borehole circle has a 0.6 m radius and its name is 1 m
        // high.
        double boy = 2.0 * olcek / 1000.0;   // ölçüye bağlı metin/sembol boyu (1000 → 2 m)
        int varlikSayisi = 0;   // üretilen varlık sayısı

        // Parsel / yapı sınırları
        var parsel = VaziyetHesabi.Noktalar(p.Vaziyet.ParselKoseleri);
        if (parsel.Count >= 3) Kapali(KParsel, parsel, true);
        var yapi = VaziyetHesabi.Noktalar(p.Vaziyet.YapiKoseleri);
        if (yapi.Count >= 3) Kapali(KYapi, yapi, true);
        // Topografik eğriler + nokta kotları
        foreach (var e in p.Vaziyet.Topo.Egriler)
        {
            if (e.NoktaSayisi < 2) continue;
            // Contours are written as plain polylines, with the curve's elevation in group 30 on
            // the header and on every vertex; whether the line is closed comes from the curve
            // itself.
            Kapali(KEgri, Enumerable.Range(0, e.NoktaSayisi).Select(e.Nokta), e.Kapali, e.Z, false);
        }
        // Spot heights come from both point lists; each one gets a POINT at its elevation and a
        // label offset by 0.3 of the text size, showing the elevation to one decimal.
        foreach (var n in p.Vaziyet.Topo.Noktalar.Concat(p.Vaziyet.TopoNoktalari))
        {
            // The model's Y goes to DXF group 10 and X to group 20, the same swap used for every
            // entity below.
            Nokta(KNokta, n.Y, n.X, n.Z);
                    MetinVarlik(KNokta, n.Y + 0.3 * boy, n.X + 0.3 * boy, 0.7 * boy, n.Z.ToString("0.0", Kultur));
        }
        // Sondajlar
        foreach (var sd in p.Sondajlar)
        {
            // A borehole without a resolvable position is reported in the warnings, while pits and
            // spreads below are skipped silently.
            if (VaziyetHesabi.Konum(p, sd) is not { } k) { uyarilar.Add(OrtakDil.K("{0}: konumu çözümlenemedi, DXF'e alınmadı.", sd.Ad)); continue; }
            Nokta(KSondaj, k.Y, k.X, sd.AgizKotuM);
            Daire(KSondaj, k.Y, k.X, 0.6 * boy);
            MetinVarlik(KSondaj, k.Y + 0.9 * boy, k.X + 0.2 * boy, boy, sd.Ad);
                    MetinVarlik(KSondaj, k.Y + 0.9 * boy, k.X - 1.1 * boy, 0.75 * boy, "Kot " + sd.AgizKotuM.ToString("0.0", Kultur));
        }
        // Çukurlar (kare + merkez)
        foreach (var c in p.Cukurlar)
        {
            if (VaziyetHesabi.Konum(p, c) is not { } k) continue;
            double h = 0.6 * boy;
            // A square with half-side h around the pit centre, at elevation 0.
            Kapali(KCukur, [(k.Y - h, k.X - h), (k.Y + h, k.X - h), (k.Y + h, k.X + h), (k.Y - h, k.X + h)], true, 0, false);
            Nokta(KCukur, k.Y, k.X, c.AgizKotuM);
            MetinVarlik(KCukur, k.Y + 0.9 * boy, k.X + 0.2 * boy, boy, c.Ad);
        }
        // Jeofizik seri çizgileri
        foreach (var s in p.Jeofizik)
        {
            if (VaziyetHesabi.SerimKonumu(p, s) is not { } uc) continue;
            Kapali(KJeofizik, [(uc.Item1.Y, uc.Item1.X), (uc.Item2.Y, uc.Item2.X)], false, 0, true);
            // Alignment 2 writes group 72 = 2, which right-justifies the spread name at its first
            // end.
            MetinVarlik(KJeofizik, uc.Item1.Y - 0.4 * boy, uc.Item1.X + 0.3 * boy, 0.9 * boy, s.Ad, 2);
        }
        // Kesit hat(ları)
        foreach (var h in p.Vaziyet.KesitHatlari)
        {
            var m = KesitBaglama.Kur(p, h);
            // A section line is drawn, and its end names placed, only when its plan has at least
            // two points.
            if (m.HatPlani.Count >= 2)
            {
                        Kapali(KKesit, m.HatPlani.Select(q => (q.Item1, q.Item2)), false, 0, true);
                var (solUstYonAdi, sagAltYonAdi) = VaziyetCizimi.HatUcAdlari(h.Ad);
                        KesitUcadi(0, 1, solUstYonAdi);
                        KesitUcadi(m.HatPlani.Count - 1, m.HatPlani.Count - 2, sagAltYonAdi);
            }

            // Places an end name beyond vertex indis, along the direction from its neighbour, 1.6
            // of the text size out, shifted 0.5 down and centred. For example, with the end at
            // (100, 50), the neighbour at (90, 50) and a size of 1, dy=10, dx=0 and u=10, so the
            // label sits at (101.6, 49.5). The 1e-9 floor avoids dividing by zero when two
            // vertices coincide.
            void KesitUcadi(int indis, int karsiIndisi, string ad)
            {
                var (ry, rx, _) = m.HatPlani[indis];
                var (kok, kokk, _) = m.HatPlani[karsiIndisi];
                double dy = ry - kok, dx = rx - kokk;
                double u = Math.Max(1e-9, Math.Sqrt(dy * dy + dx * dx));
                MetinVarlik(KKesit, ry + dy / u * 1.6 * boy, rx + dx / u * 1.6 * boy - 0.5 * boy, 1.3 * boy, ad, 1);
            }
        }
        // With nothing drawn, the result has no DXF text and carries only this message.
        if (varlikSayisi == 0) return new DisariSonucu(null, new[] { OrtakDil.Metin("Dışarı verilecek koordinatlı varlık yok.") });

        // Katman adları ve renkleri
        (string Ad, int R)[] tabloAdlari =
        {
            (KParsel,3),(KYapi,8),(KSondaj,1),(KCukur,30),(KJeofizik,5),
            (KKesit,1),(KEgri,34),(KNokta,34),(KYazi,7),
        };
        // Sections are written in this order: header, then TABLES (style, line types, layers),
        // then ENTITIES holding the buffered entities, then EOF.
        var snlar = new StringBuilder();
        snlar.Append(DxfLogYazici.DxfBaslik(6));
        snlar.Append("0\nSECTION\n2\nTABLES\n").Append(DxfLogYazici.StilTablosu());
        // The declared entry count of 2 matches the two LTYPE records written below.
        snlar.Append("0\nTABLE\n2\nLTYPE\n70\n2\n");
        snlar.Append("0\nLTYPE\n2\nCONTINUOUS\n70\n0\n3\nSolid line\n72\n65\n73\n0\n40\n0.0\n");
        // At 1/500, kg=2, so the pattern is 3 long: a 2 dash and a 1 gap (written as -1).
        double kg = Math.Max(0.5, 4.0 * olcek / 1000.0);   // ölçeğe uygun kesik çizgi deseni boyu
        snlar.Append("0\nLTYPE\n2\nKESIK\n70\n0\n3\n__ __ __\n72\n65\n73\n2\n40\n").Append(Sayi(1.5 * kg))
             .Append("\n49\n").Append(Sayi(kg)).Append("\n49\n").Append(Sayi(-0.5 * kg)).Append('\n');
        snlar.Append("0\nENDTAB\n");
        // The layer count comes from the array, so adding a layer to the list keeps the table
        // header correct.
        snlar.Append("0\nTABLE\n2\nLAYER\n70\n").Append(tabloAdlari.Length).Append('\n');
        foreach (var (ad, r) in tabloAdlari)
            snlar.Append("0\nLAYER\n2\n").Append(ad).Append("\n70\n0\n62\n")
                 .Append(r).Append("\n6\nCONTINUOUS\n");
        snlar.Append("0\nENDTAB\n0\nENDSEC\n");
        snlar.Append("0\nSECTION\n2\nENTITIES\n"); snlar.Append(varliklar);
        snlar.Append("0\nENDSEC\n0\nEOF\n");
        // The summary goes to index 0 so it precedes the per-borehole warnings.
        uyarilar.Insert(0, OrtakDil.K("{0} varlık yazıldı (ölçek 1/{1}).", varlikSayisi, olcek));
        return new DisariSonucu(snlar.ToString(), uyarilar);

        // --- yardımcılar: POLYLINE/TEXT/POINT/CIRCLE varlıklarını üretir
        void Kapali(string katman, IEnumerable<(double e, double k)> nokt, bool kapa, double z = 0, bool egri = false)
        {
            // Writes an old-style POLYLINE: a header with 66=1 (vertices follow), the elevation,
            // and the closed flag in group 70; then one VERTEX per point, each carrying the same
            // z; then SEQEND. The whole sequence counts as one entity.
            varliklar.Append("0\nPOLYLINE\n8\n").Append(katman);
            if (egri) varliklar.Append("\n100\nAcDb3dPolyline");
            varliklar.Append("\n66\n1\n30\n").Append(Sayi(z)).Append("\n70\n").Append(kapa ? 1 : 0).Append('\n');
            foreach (var (e, kk) in nokt)
                varliklar.Append("0\nVERTEX\n8\n").Append(katman).Append("\n10\n").Append(Sayi(e)).Append("\n20\n")
                   .Append(Sayi(kk)).Append("\n30\n").Append(Sayi(z)).Append('\n');
            varliklar.Append("0\nSEQEND\n8\n").Append(katman).Append('\n');
            varlikSayisi++;
        }
        void MetinVarlik(string katman, double e, double kk, double yukseklik, string metin, int hiza = 0)
        {
            // The text is passed through DxfMetni and uses the VR_STD style from the style table.
            varliklar.Append("0\nTEXT\n8\n").Append(katman).Append("\n10\n").Append(Sayi(e)).Append("\n20\n")
               .Append(Sayi(kk)).Append("\n30\n0\n40\n").Append(Sayi(yukseklik)).Append("\n1\n")
               .Append(DxfLogYazici.DxfMetni(metin)).Append("\n7\nVR_STD").Append('\n');
            // A non-zero alignment requires a second alignment point (11/21/31), which is set to
            // the same point as the insertion point.
            if (hiza != 0)
                varliklar.Append("72\n").Append(hiza).Append("\n11\n").Append(Sayi(e)).Append("\n21\n").Append(Sayi(kk)).Append("\n31\n0\n");
            varlikSayisi++;
        }
        void Nokta(string katman, double e, double kk, double z)
        {
                    varliklar.Append("0\nPOINT\n8\n").Append(katman).Append("\n10\n").Append(Sayi(e)).Append("\n20\n")
               .Append(Sayi(kk)).Append("\n30\n").Append(Sayi(z)).Append('\n');
            varlikSayisi++;
        }
        void Daire(string katman, double e, double kk, double boyut)
        {
            // Group 40 here is the circle radius, at elevation 0.
            varliklar.Append("0\nCIRCLE\n8\n").Append(katman).Append("\n10\n").Append(Sayi(e)).Append("\n20\n")
               .Append(Sayi(kk)).Append("\n30\n0\n40\n").Append(Sayi(boyut)).Append('\n');
            varlikSayisi++;
        }
    }

}
