/*
 * Builds a one-page site-plan sheet for a project as a list of drawing commands, or returns null
 * when nothing has a plan position. Kur gathers plan points for the parcel, building, boreholes,
 * pits, geophysical spreads and section lines, and picks a scale that fits them all. It then adds
 * command groups in a fixed order: frames, a shaded elevation background, grid, contours,
 * features, compass, scale bar, legend and title block. The private Durum class holds the project,
 * sheet, scale, command list, building outline and pending contour labels, so its fields must be
 * filled before the helpers that read them run.
 */
using QuadeLin.Ortak;
using VeriRaporu.Hesap;
using VeriRaporu.Model;

namespace VeriRaporu.Cizim;

/// <summary>Vaziyet planı paftasını kurar: topografya, parsel, yapı, sondajlar, araştırma
/// çukurları, jeofizik serimler ve kesit hatları; ızgara, pusula, ölçek çubuğu, lejant ve antet.</summary>
public static class VaziyetCizimi
{
  #region Yapısal değerler
  /// <summary>
  /// Colours used both on the map and for the matching legend swatches, so changing one keeps the
  /// legend in step with the map.
  /// </summary>
  private static readonly (byte r, byte g, byte b) topoCizgi = (150, 100, 55);
  private static readonly (byte r, byte g, byte b) kesitRenk = (200, 30, 30);
  private static readonly (byte r, byte g, byte b) parselRenk = (20, 120, 60);
  private static readonly (byte r, byte g, byte b) izgaraRenk = (200, 200, 200);
  private static readonly (byte r, byte g, byte b) serimRenk = (30, 90, 200);
  #endregion

  /// <summary>Harita alanının sınırları (mm).</summary>
  private const double HaritaSol = 14, HaritaSag = 195, HaritaUst = 17, HaritaAlt = 199;

  /// <summary>Projenin vaziyet planı paftasını kurar; plana düşecek hiçbir nokta yoksa null döner.</summary>
  public static VaziyetPaftasi Kur(VeriRaporuProjesi p)
  {
    // Proje is set at once because the location and section-model helpers read it through d.
    var d = new Durum { Proje = p };
    List<string> uyarı = [];
    // Parcel and building corners come back as pairs whose first item goes through XMm and second
    // through YMm, the same order as the (k.Y, k.X) pairs built from plan positions below.
    List<(double, double)> parselNok = VaziyetHesabi.Noktalar(d.Proje.Vaziyet.ParselKoseleri);
    List<(double, double)> yapiNok = VaziyetHesabi.Noktalar(d.Proje.Vaziyet.YapiKoseleri);
    List<(Sondaj s, PlanKonumu k)> plan = [];
    foreach (Sondaj sondaj in d.Proje.Sondajlar)
    {
      // A borehole without a resolvable plan position is left off the map, and its name goes into
      // the warning list stored on the sheet.
      PlanKonumu? konum = VaziyetHesabi.Konum(d.Proje, sondaj);
      if (konum is PlanKonumu k) plan.Add((sondaj, k));
      else uyarı.Add(OrtakDil.K("S_vaziyet_sondaj_konum_yok", sondaj.Ad));
    }
    // Araştırma çukuru: koordinatlı olan plana düşer.
    List<(ArastirmaCukuru c, PlanKonumu k)> cukurlar = [];
    foreach (ArastirmaCukuru c in d.Proje.Cukurlar)
    { PlanKonumu? ck = VaziyetHesabi.Konum(d.Proje, c);
      // Pits and spreads without a position are dropped with no warning, unlike boreholes.
      if (ck is PlanKonumu ckk) cukurlar.Add((c, ckk));
    }
    // Jeofizik serim: açılım hattı konumu verilince plana düşer.
    List<(JeofizikSerimi j, PlanKonumu a1, PlanKonumu a2)> serimler = [];
    foreach (JeofizikSerimi j in d.Proje.Jeofizik)
    { (PlanKonumu a1, PlanKonumu a2)? sk = VaziyetHesabi.SerimKonumu(d.Proje, j);
      if (sk is (PlanKonumu a1, PlanKonumu a2)) serimler.Add((j, a1, a2));
    }
    // Kesit hatları: en az iki plan noktası olanlar çizilir.
    List<(KesitHatti h, KesitModeli mo)> kesitModeller = [.. d.Proje.Vaziyet.KesitHatlari.Select(d.KesitModelKur).Where(x => x.Item2.HatPlani.Count >= 2)];
    IEnumerable<(double y, double x)> kesitNok = kesitModeller.SelectMany(x => x.mo.HatPlani.Select(q => (q.Item1, q.Item2)));
    // Every plotted point goes into one list of (first, second) pairs; only their extent matters,
    // and it drives both the scale and the centre of the sheet.
    List<(double x, double y)> tumYy = [.. parselNok.Concat(yapiNok).Concat(plan.Select(x => (x.k.Y, x.k.X))).Concat(cukurlar.Select(x => (x.k.Y, x.k.X))).Concat(serimler.SelectMany(x => new[] { (x.a1.Y, x.a1.X), (x.a2.Y, x.a2.X) })).Concat(kesitNok)];
    // With no points there is nothing to centre or scale on, so no sheet is made.
    if (tumYy.Count == 0) return null;
    double yMin = tumYy.Min(x => x.x), yMax = tumYy.Max(x => x.x);
    double xMin = tumYy.Min(x => x.y), xMax = tumYy.Max(x => x.y);
    // En az 10 m'lik plan aralığı korunur; ölçek bu aralığa göre seçilir.
    double dy = Math.Max(10, yMax - yMin), dx = Math.Max(10, xMax - xMin);
    // Each extent gets an 8% margin and is fitted to the 181 mm wide and 182 mm high map area; the
    // larger of the two results wins so both directions fit, and it is never below 100.
    d.Olcek = Math.Max(PaftaOrtak.Sigdir(dy * 1.08, 181), PaftaOrtak.Sigdir(dx * 1.08, 182));
    if (d.Olcek < 100) d.Olcek = 100;
    // The sheet is landscape A4; 104.5 and 108 are the midpoints of the map-area bounds (14 to 195
    // and 17 to 199), passed together with the midpoint of the plotted extent.
    d.Pafta = new VaziyetPaftasi(new CizimSayfasi { No = 1, Toplam = 1, GenislikMm = 297, YukseklikMm = 210 },
                      d.Olcek, (yMin + yMax) / 2.0, (xMin + xMax) / 2.0, 104.5, 108, uyarı);
    CizimSayfasi s = d.Pafta.Sayfa;
    d.Komutlar = s.Komutlar;
    // Outer border sits 5 mm inside the page edge; the second rectangle is the map frame from x 10
    // to 199 and y 13 to 201, which the grid ticks and Zemin calls below refer to.
    d.Komutlar.Add(new Dikdortgen(Metinler.VP_cerceve, 5, 5, s.GenislikMm - 10, s.YukseklikMm - 10, null, true, 0.5));
    d.Komutlar.Add(new Dikdortgen(Metinler.VP_cerceve, 10, 13, 189, 188, null, true, 0.25));
    string pBaslik = OrtakDil.Sec(Metinler.VP_baslik, Metinler.VP_baslikI);
    d.Komutlar.Add(new Yazi(Metinler.VP_lejant, 104.5, 7.2, 3.6, pBaslik, YaziHiza.Orta, false, true));
    (double, double)? esNok = YukseltiZemini(d.Proje, d.Pafta, d.Komutlar);
    // ------------------------------------------------------ koordinat ızgara çizgileri --
    double v = new double[] { 5, 10, 20, 25, 50, 100, 200, 250, 500, 1000 }.First(a => a * 1000.0 / d.Olcek >= 22);
    // Zemin turns the frame's lower-left and upper-right paper corners into ground coordinates;
    // the loops assume the lower-left values are the smaller ones.
    var altSol = d.Pafta.Zemin(10, 201); double liSx = altSol.Item1, liSy = altSol.Item2;
    var ustSag = d.Pafta.Zemin(199, 13); double laSx = ustSag.Item1, laSy = ustSag.Item2;
    // Boy ızgarası: harita alanı içinde; dışa taşan çizgi basılmaz.
    for (double bx = Math.Ceiling(liSx / v) * v; bx <= laSx; bx += v)
    {
      double sx = d.XMm(bx);
      if (sx < 17 || sx > 192) continue;
      d.Komutlar.Add(new Cizgi(Metinler.VP_izgara, sx, 201, sx, 203, 0.18));
      d.Komutlar.Add(new Yazi(Metinler.VP_izgara, sx, 203.3, 1.4, Metinler.VP_izgaraOn + PaftaOrtak.F(bx, Metinler.Sifir), YaziHiza.Orta));
      // Ara işaretleri (haç, çerçeve içinde)
      for (double ay = Math.Ceiling(liSy / v) * v; ay <= laSy; ay += v)
      {
        // The inner loop places small crosses at every grid intersection along this column; these
        // are not filtered by the frame bounds.
        double ayS = d.YMm(ay);
        d.Komutlar.Add(new Cizgi(Metinler.VP_izgara, sx - 1.2, ayS, sx + 1.2, ayS, 0.12, false, izgaraRenk));
        d.Komutlar.Add(new Cizgi(Metinler.VP_izgara, sx, ayS - 1.2, sx, ayS + 1.2, 0.12, false, izgaraRenk));
      }
    }
    // Yön ızgarası: üstten/alttan taşanlar çizilmez.
    for (double ay = Math.Ceiling(liSy / v) * v; ay <= laSy; ay += v)
    {
      double ayS = d.YMm(ay);
      // Rows within 12 mm of the top of the frame or 10 mm of its bottom are skipped so their
      // labels stay clear of the frame corners.
      if (ayS < 25 || ayS > 191) continue;
      d.Komutlar.Add(new Cizgi(Metinler.VP_izgara, 8, ayS, 10, ayS, 0.18));
      d.Komutlar.Add(new Yazi(Metinler.VP_izgara, 7.6, ayS, 1.4, Metinler.VP_izgaraDon + PaftaOrtak.F(ay, Metinler.Sifir), YaziHiza.Orta, true));
    }
    // ---------------------------------------------------------------- eş yükseltiler --
    var egrMVaz = d.Proje.Vaziyet.Topo.Egriler;
    // Contour interval is the most common gap between levels, or 0 when there are fewer than two
    // levels.
    double arMaz = EsYukseltiAraligi(egrMVaz);
    // When there are 12 or fewer distinct levels, every contour gets a label; otherwise only index
    // contours do.
    bool verilisMVaz = egrMVaz.Select(f => Math.Round(f.Z, 2)).Distinct().Count() <= 12;
    d.Etiketler = [];
    // The building outline in millimetres must exist before any contour piece is finished, because
    // label placement tests points against it.
    d.YapiMm = [.. yapiNok.Select(q => d.Mm(q))];
    foreach (EsYukselti e in egrMVaz)
    {
      // A level is an index contour when it is a whole multiple of five intervals; example with a
      // 0.5 m interval: 7.5 / 2.5 = 3, so 7.5 is an index line and 8.0 is not.
      bool anaMVaz = arMaz > 0 && Math.Abs(e.Z / (5 * arMaz) - Math.Round(e.Z / (5 * arMaz))) < 1e-6;
      bool etiketli = anaMVaz || verilisMVaz;
      List<(double, double)> par = [];
      // A closed contour visits its first point again at the end so the drawn line closes; any
      // point outside the map area ends the current piece, so a contour crossing the frame becomes
      // several separate polylines.
      for (int i = 0; i < e.NoktaSayisi + (e.Kapali ? 1 : 0); i++)
      { var (nx, ny) = e.Nokta(i % e.NoktaSayisi); double sx = d.XMm(nx), sy = d.YMm(ny);
        if (HaritaIcinde(sx, sy)) par.Add((sx, sy)); else ParcayiBitir(d, e, par, anaMVaz, etiketli); }
      // Flushes whatever piece is left after the last point.
      ParcayiBitir(d, e, par, anaMVaz, etiketli);
    }
    // Spot heights come from both the topography set and the site's own list; here Y maps to the
    // paper x axis and X to the paper y axis.
    foreach (TopoNoktasi np in d.Proje.Vaziyet.Topo.Noktalar.Concat(d.Proje.Vaziyet.TopoNoktalari))
    { double sx = d.XMm(np.Y), sy = d.YMm(np.X);
      if (!HaritaIcinde(sx, sy)) continue;
      d.Komutlar.Add(new Cizgi(Metinler.VP_eyunokta, sx - 0.8, sy, sx + 0.8, sy, 0.15, false, topoCizgi));
      d.Komutlar.Add(new Cizgi(Metinler.VP_eyunokta, sx, sy - 0.8, sx, sy + 0.8, 0.15, false, topoCizgi));
      d.Komutlar.Add(new Yazi(Metinler.VP_eyunokta, sx + 1, sy - 2.2, 1.4, PaftaOrtak.F(np.Z, Metinler.KotBicimi), YaziHiza.Sol, false, false, 0, topoCizgi));
    }
    // -------------------------------------------------------------- parsel / yapı --
    if (parselNok.Count >= 3)
    {
      // A parcel needs at least three corners to form a closed outline.
      d.Komutlar.Add(new Cokgen(Metinler.VP_parsel, d.Mm(parselNok), true, null, 0.6, parselRenk));
      // Köşe numaraları: adı verilen köşe kendi adıyla, adsız olan P1, P2 ... olarak yazılır.
      for (int k = 0; k < parselNok.Count; k++)
      { string aKoseA = d.Proje.Vaziyet.ParselKoseleri[k].Ad.Length > 0 ? d.Proje.Vaziyet.ParselKoseleri[k].Ad : Metinler.P + (k + 1);
        d.Komutlar.Add(new Yazi(Metinler.VP_parsel, d.XMm(parselNok[k].Item1) + 1.2, d.YMm(parselNok[k].Item2) - 3, 1.6, aKoseA, YaziHiza.Sol, false, false, 0, parselRenk)); }
    }
    if (yapiNok.Count >= 3)
    {
      // Building is filled light grey; its label sits at the plain average of the corner
      // coordinates, not the area centroid, with a heading line above and an area and
      // bounding-size line below.
      d.Komutlar.Add(new Cokgen(Metinler.VP_yapi, d.Mm(yapiNok), true, (225, 225, 225), 0.4));
      var (yGen, xGen) = VaziyetHesabi.SaranDikdortgen(yapiNok);
      double cx = yapiNok.Average(q => q.Item1), cy = yapiNok.Average(q => q.Item2);
      d.Komutlar.Add(new Yazi(Metinler.VP_yapi, d.XMm(cx), d.YMm(cy) - 2.6, 2.2, OrtakDil.Sec(Metinler.VP_yapiAnahtar, Metinler.VP_yapiAnahtarI), YaziHiza.Orta, false, true));
      string aDogal = OrtakDil.K("S_fmt_parsel_yapi_alan", PaftaOrtak.F(VaziyetHesabi.Alan(yapiNok), Metinler.Sifir), PaftaOrtak.F(yGen, Metinler.OlcuBicimi), PaftaOrtak.F(xGen, Metinler.OlcuBicimi));
      d.Komutlar.Add(new Yazi(Metinler.VP_yapi, d.XMm(cx), d.YMm(cy) + 0.4, 1.6, aDogal, YaziHiza.Orta));
    }
    // -------------------------------------------------- parsel ada/parsel/alan etiketi --
    if (parselNok.Count >= 3)
    {
      // The block and parcel label is centred on the average first coordinate and placed 3.5 mm
      // below, on the page, the corner with the smallest second coordinate; empty block or parcel
      // numbers are replaced by a placeholder.
      var (xB, yB) = parselNok.MinBy(q => q.Item2);
      d.Komutlar.Add(new Yazi(Metinler.VP_parsel, d.XMm(parselNok.Average(q => q.Item1)), d.YMm(yB) + 3.5, 1.8, OrtakDil.K("S_fmt_parsel_plan_etiket", d.Proje.Kunye.Ada.Length > 0 ? d.Proje.Kunye.Ada : Metinler.Bo, d.Proje.Kunye.Parsel.Length > 0 ? d.Proje.Kunye.Parsel : Metinler.Bo, PaftaOrtak.F(VaziyetHesabi.Alan(parselNok), Metinler.Sifir)), YaziHiza.Orta, false, false, 0, parselRenk));
    }
    // Contour labels saved during the contour pass are drawn only now, after the parcel and
    // building, each on a white box 1 mm wider than its text so the line beneath is masked.
    foreach ((double sx, double sy, string m) in d.Etiketler)
    { double gen = PaftaOrtak.MetinGenisligi(m, 1.4) + 1;
      d.Komutlar.Add(new Dikdortgen(Metinler.VP_eyunokta, sx - gen / 2, sy - 1.2, gen, 2.4, (255, 255, 255), false, 0.18));
      d.Komutlar.Add(new Yazi(Metinler.VP_eyunokta, sx, sy - 1.0, 1.4, m, YaziHiza.Orta, false, false, gen + 4, topoCizgi)); }
    // Each spread is a line between its two end positions with a small disc at each end; its name
    // is right-aligned just left of the first end.
    foreach ((JeofizikSerimi ser, PlanKonumu a1, PlanKonumu a2) in serimler)
    { d.Komutlar.Add(new Cizgi(Metinler.VP_jeo, d.XMm(a1.Y), d.YMm(a1.X), d.XMm(a2.Y), d.YMm(a2.X), 0.35, true, serimRenk));
      foreach (PlanKonumu ck in new[] { a1, a2 })
        d.Komutlar.Add(new Daire(Metinler.VP_jeo, d.XMm(ck.Y), d.YMm(ck.X), 0.6, serimRenk));
      d.Komutlar.Add(new Yazi(Metinler.VP_jeo, d.XMm(a1.Y) - 1.2, d.YMm(a1.X) - 1.0, 1.8, ser.Ad, YaziHiza.Sag, false, true, 0, serimRenk)); }
    // Kesit hatları: uçları uzatılmış kesikli hat, uçlarda bakış yönü okları ve uç adları.
    foreach ((KesitHatti hat, KesitModeli mo) in kesitModeller)
    { List<(double, double)> yol = [.. mo.HatPlani.Select(q => d.Mm(q))];
      (double, double) ek1 = UcUzat(yol[0], yol[1]), ek2 = UcUzat(yol[^1], yol[^2]);
      List<(double, double)> tam = [ek1, .. yol, ek2];
      d.Komutlar.Add(new Cokgen(Metinler.VP_kesithat, tam, false, null, 0.45, kesitRenk, true));
      foreach (var ((tx, ty), _) in new[] { (ek1, yol[0]), (ek2, yol[^1]) })
      { (double px, double py) = tam.Count >= 2 ? (yol[^1].Item1 - yol[0].Item1, yol[^1].Item2 - yol[0].Item2) : (1, 0);
        // If the first and last points coincide, no direction exists and the arrows are skipped.
        double gu = Math.Sqrt((px * px) + (py * py)); if (gu < 1e-9) { continue; }
        // The normal is the direction turned by (dy, -dx); the arrow is a 4.5 mm stem along it and
        // a triangle with its tip at 6.2 mm and a 2.6 mm base at 3.6 mm.
        double d1x = px / gu, d1y = py / gu; double enx = d1y, eny = -d1x;
        d.Komutlar.Add(new Cizgi(Metinler.VP_kesithat, tx, ty, tx + (enx * 4.5), ty + (eny * 4.5), 0.45, false, kesitRenk));
        d.Komutlar.Add(new Cokgen(Metinler.VP_kesithat, [(tx + (enx * 6.2), ty + (eny * 6.2)), (tx + (enx * 3.6) + (d1x * 1.3), ty + (eny * 3.6) + (d1y * 1.3)), (tx + (enx * 3.6) - (d1x * 1.3), ty + (eny * 3.6) - (d1y * 1.3))], true, kesitRenk, 0.1, kesitRenk)); }
      (string ucAdu, string ucBadu) = HatUcAdlari(hat.Ad);
      (double c1x, double c1y) = UcEtiketi(yol[0], yol[1]);
      (double c2x, double c2y) = UcEtiketi(yol[^1], yol[^2]);
      d.Komutlar.Add(new Yazi(Metinler.VP_kesithat, c1x, c1y, 2.6, ucAdu, YaziHiza.Orta, false, true, 0, kesitRenk));
      d.Komutlar.Add(new Yazi(Metinler.VP_kesithat, c2x, c2y, 2.6, ucBadu, YaziHiza.Orta, false, true, 0, kesitRenk));
    }
    // -------------------------------------------------------- araştırma çukurları --
    foreach ((ArastirmaCukuru c, PlanKonumu k) in cukurlar)
    { double sx = d.XMm(k.Y), sy = d.YMm(k.X);
      // White-filled 3 mm square, with the name in bold up and to the right.
      d.Komutlar.Add(new Dikdortgen(Metinler.VP_cukur, sx - 1.5, sy - 1.5, 3, 3, (255, 255, 255), true, 0.35));
      d.Komutlar.Add(new Yazi(Metinler.VP_cukur, sx + 2.2, sy - 3.6, 1.9, c.Ad, YaziHiza.Sol, false, true)); }
    // Sondaj etiketleri yapının (yoksa tüm noktaların) ortasına göre sola ya da sağa yazılır.
    double pcMerkezL = yapiNok.Count >= 3 ? yapiNok.Average(q => q.Item1) : tumYy.Average(q => q.x);
    foreach ((Sondaj sDelki, PlanKonumu ko3) in plan)
    { double sxK = d.XMm(ko3.Y), syK = d.YMm(ko3.X);
      bool kGeotik = ko3.Y < pcMerkezL;
      // The white disc masks whatever lies under the symbol before the ring, centre dot and 4.8 mm
      // cross are added.
      d.Komutlar.Add(new Daire(Metinler.VP_sondaj, sxK, syK, 1.5, (255, 255, 255)));
      d.Komutlar.Add(new Daire(Metinler.VP_sondaj, sxK, syK, 1.5));
      d.Komutlar.Add(new Daire(Metinler.VP_sondaj, sxK, syK, 0.55, (0, 0, 0)));
      d.Komutlar.Add(new Cizgi(Metinler.VP_sondaj, sxK - 2.4, syK, sxK + 2.4, syK, 0.2));
      d.Komutlar.Add(new Cizgi(Metinler.VP_sondaj, sxK, syK - 2.4, sxK, syK + 2.4, 0.2));
      double tXY = kGeotik ? sxK - 2.6 : sxK + 2.6; YaziHiza baskY = kGeotik ? YaziHiza.Sag : YaziHiza.Sol;
      d.Komutlar.Add(new Yazi(Metinler.VP_sondaj, tXY, syK - 4.6, 2.1, sDelki.Ad, baskY, false, true));
      // The second line shows the collar elevation and then the depth; when DerinlikM is zero or
      // less, TabakaDerinligiM is used.
      d.Komutlar.Add(new Yazi(Metinler.VP_sondaj, tXY, syK + 0.6, 1.5, PaftaOrtak.Kot(sDelki.AgizKotuM) + Metinler.En + PaftaOrtak.F(sDelki.DerinlikM > 0 ? sDelki.DerinlikM : sDelki.TabakaDerinligiM, Metinler.KotBicimi) + Metinler.CM, baskY, false, false));
    }
    // --------------------------------------------------------------- pusula --
    double puX = 185; double puY = 24;
    d.Komutlar.Add(new Daire(Metinler.VP_cerceve, puX, puY + 6, 6.2, (255, 255, 255)));
    d.Komutlar.Add(new Daire(Metinler.VP_cerceve, puX, puY + 6, 6.2));
    d.Komutlar.Add(new Cokgen(Metinler.VP_cerceve, [(puX, puY + 0.6), (puX - 3, puY + 10.5), (puX, puY + 8.2)], true, (31, 55, 79), 0.15, null, false, false, 255));
    d.Komutlar.Add(new Cokgen(Metinler.VP_cerceve, [(puX, puY + 0.6), (puX + 3, puY + 10.5), (puX, puY + 8.2)], true, (255, 255, 255), 0.15, null, false, false, 255));
    d.Komutlar.Add(new Yazi(Metinler.VP_cerceve, puX, puY - 4.2, 2.8, OrtakDil.Sec(Metinler.VP_kuzey, Metinler.VP_kuzeyI), YaziHiza.Orta, false, true));
    // ----------------------------------------------------------- ölçek çubuğu --
    double cubukBirim = new double[] { 5, 10, 20, 25, 50, 100, 200, 500 }.LastOrDefault(a => a * 1000.0 / d.Olcek <= 45, 5);
    double cubukMm = cubukBirim * 1000.0 / d.Olcek;
    double ucSol = 18, ucUst = 193;
    // Four quarters alternate black and white, starting with black.
    for (int h = 0; h < 4; h++)
      d.Komutlar.Add(new Dikdortgen(Metinler.VP_cerceve, ucSol + (h * cubukMm / 4), ucUst, cubukMm / 4, 1.6, h % 2 == 0 ? ((byte, byte, byte))(0, 0, 0) : ((byte, byte, byte))(255, 255, 255), true, 0.18));
    d.Komutlar.Add(new Yazi(Metinler.VP_cerceve, ucSol, ucUst - 3.2, 1.6, Metinler.Sifir, YaziHiza.Orta));
    d.Komutlar.Add(new Yazi(Metinler.VP_cerceve, ucSol + cubukMm, ucUst - 3.2, 1.6, PaftaOrtak.F(cubukBirim, Metinler.Sifir) + Metinler.CM, YaziHiza.Orta));
    // ---------------------------------------------------------------- lejant --
    d.LejantX = 204; double lj = 14;
    d.Komutlar.Add(new Yazi(Metinler.VP_lejant, d.LejantX, lj, 2.4, OrtakDil.Sec(Metinler.VP_lejant0, Metinler.VP_lejant0I), YaziHiza.Sol, false, true));
    double ljy = lj + 7;
    // Sondaj: haritadaki işaretle aynı (halka, dolu nokta, haç).
    d.Komutlar.Add(new Daire(Metinler.VP_lejant, d.LejantX + 3, ljy, 1.5));
    d.Komutlar.Add(new Daire(Metinler.VP_lejant, d.LejantX + 3, ljy, 0.55, (0, 0, 0)));
    d.Komutlar.Add(new Cizgi(Metinler.VP_lejant, d.LejantX + 0.6, ljy, d.LejantX + 5.4, ljy, 0.2));
    d.Komutlar.Add(new Cizgi(Metinler.VP_lejant, d.LejantX + 3, ljy - 2.4, d.LejantX + 3, ljy + 2.4, 0.2));
    d.LejantYazisi(ljy, OrtakDil.Sec(Metinler.VP_lejant1, Metinler.VP_lejant1I));
    // Araştırma çukuru
    ljy += 6.5;
    d.Komutlar.Add(new Dikdortgen(Metinler.VP_lejant, d.LejantX + 1.5, ljy - 1.5, 3d, 3d, null, true, 0.35));
    d.LejantYazisi(ljy, OrtakDil.Sec(Metinler.VP_lejant2, Metinler.VP_lejant2I));
    ljy += 6.5; d.Komutlar.Add(new Cizgi(Metinler.VP_lejant, d.LejantX, ljy, d.LejantX + 6, ljy, 0.35, true, serimRenk));
    d.LejantYazisi(ljy, OrtakDil.Sec(Metinler.VP_lejant3, Metinler.VP_lejant3I));
    ljy += 6.5; d.Komutlar.Add(new Cizgi(Metinler.VP_lejant, d.LejantX, ljy, d.LejantX + 6, ljy, 0.45, true, kesitRenk));
    d.LejantYazisi(ljy, OrtakDil.Sec(Metinler.VP_lejant4, Metinler.VP_lejant4I));
    ljy += 6.5; d.Komutlar.Add(new Cizgi(Metinler.VP_lejant, d.LejantX, ljy, d.LejantX + 6, ljy, 0.6, false, parselRenk));
    d.LejantYazisi(ljy, OrtakDil.Sec(Metinler.VP_lejant5, Metinler.VP_lejant5I));
    ljy += 6.5; d.Komutlar.Add(new Dikdortgen(Metinler.VP_lejant, d.LejantX, ljy - 1.5, 6, 3, (225, 225, 225), true, 0.35));
    d.LejantYazisi(ljy, OrtakDil.Sec(Metinler.VP_lejant7, Metinler.VP_lejant7I));
    ljy += 6.5;
    // Eş yükselti: aralık biliniyorsa aralıkla birlikte yazılır.
    if (egrMVaz.Count > 0)
    { d.Komutlar.Add(new Cizgi(Metinler.VP_lejant, d.LejantX, ljy, d.LejantX + 6, ljy, 0.18, false, topoCizgi));
      d.LejantYazisi(ljy, arMaz > 0
        ? OrtakDil.K("S_etek_lejant_esyuk_interp", PaftaOrtak.F(arMaz, Metinler.Ondalik))
        : OrtakDil.Sec(Metinler.VP_lejant8, Metinler.VP_lejant8I));
      ljy += 6.5; }
    // The colour ramp appears only when the background was drawn; it uses 20 swatches of 2.4 mm
    // for 48 mm in total, and q / 19 runs from exactly 0 to 1 so the end swatches are the
    // palette's end colours.
    if (esNok is (double rmin, double rmax))
    {
      // Eş yükselti renk şeridi
      for (int q = 0; q < 20; q++)
      { (byte r, byte g, byte b) = RenkPaleti(q / 19.0);
        d.Komutlar.Add(new Dikdortgen(Metinler.VP_lejant, d.LejantX + (q * 2.4), ljy - 1.5, 2.4, 3, (r, g, b), false, 0.18)); }
      d.Komutlar.Add(new Dikdortgen(Metinler.VP_lejant, d.LejantX, ljy - 1.5, 48, 3, null, true, 0.12));
      ljy += 3.2;
      // End labels are the minimum and maximum of the smoothed grid, not of the raw contour
      // levels.
      d.Komutlar.Add(new Yazi(Metinler.VP_lejant, d.LejantX, ljy, 1.5, PaftaOrtak.F(rmin, Metinler.BukluKot) + Metinler.CM, YaziHiza.Sol));
      d.Komutlar.Add(new Yazi(Metinler.VP_lejant, d.LejantX + 48, ljy, 1.5, PaftaOrtak.F(rmax, Metinler.BukluKot) + Metinler.CM, YaziHiza.Sag));
      d.Komutlar.Add(new Yazi(Metinler.VP_lejant, d.LejantX + 24, ljy, 1.5, OrtakDil.Sec(Metinler.VP_lejant10, Metinler.VP_lejant10I), YaziHiza.Orta));
      ljy += 4.5;
    }
    ljy += 2.5;
    // A positive value adds a zone note to the coordinate line; zero or less adds only Metinler.E.
    int dilim = VaziyetHesabi.Dilim(d.Proje);
    d.Komutlar.Add(new Yazi(Metinler.VP_lejant, d.LejantX, ljy, 1.8, OrtakDil.Sec(Metinler.VP_ifade, Metinler.VP_ifadeI), YaziHiza.Sol, false, true));
    ljy += 3.6; d.Komutlar.Add(new Yazi(Metinler.VP_lejant, d.LejantX, ljy, 1.8, Metinler.VP_ifadeD + (dilim > 0 ? OrtakDil.K("S_fmt_dilim_blok", dilim) : Metinler.E), YaziHiza.Sol));
    ljy += 3.6;
    // The footnote appears only when at least one borehole position has the source marked by
    // VP_kaynak.
    if (plan.Any(x => x.k.Kaynak == Metinler.VP_kaynak))
    { d.Komutlar.Add(new Yazi(Metinler.VP_lejant, d.LejantX, ljy, 1.5, OrtakDil.Sec(Metinler.VP_lejant11, Metinler.VP_lejant11I), YaziHiza.Sol, false, false, 62));
      ljy += 3.4; }
    if (d.Proje.Vaziyet.KesitHatlari.Count > 0)
    { ljy += 2.0; d.Komutlar.Add(new Yazi(Metinler.VP_lejant, d.LejantX, ljy, 1.8, OrtakDil.Sec(Metinler.VP_lejant12, Metinler.VP_lejant12I), YaziHiza.Sol, false, true));
      // At most six section lines are listed, each with its boreholes joined; lines dropped
      // earlier for having too few plan points are still listed.
      ljy += 3.6; foreach (KesitHatti kx in d.Proje.Vaziyet.KesitHatlari.Take(6))
      { d.Komutlar.Add(new Yazi(Metinler.VP_lejant, d.LejantX, ljy, 1.6, kx.Ad + Metinler.GH + string.Join(Metinler.ToH, kx.Sondajlar), YaziHiza.Sol, false, false, 62)); ljy += 3.2; }
    }
    // ------------------------------------------------------------------ antet --
    PaftaOrtak.Antet(s, Metinler.VP_cerceve, d.Proje, pBaslik, OrtakDil.K("S_fmt_kirilim_harita", d.Olcek));
    return d.Pafta;
  }

  /// <summary>Eş yükselti renk paleti: yeşilden sarıya, oradan kahverengiye.</summary>
  public static (byte r, byte g, byte b) RenkPaleti(double t)
  {
    (double at, double r, double g, double b)[] nokIK = [(0, 168, 208, 160), (0.35, 214, 228, 170), (0.65, 238, 222, 168), (1, 214, 176, 140)];
    // Input is clamped so values outside 0 to 1 take the end colours; the loop finds the first
    // stop at or above t and interpolates linearly. Example t = 0.5 falls between 0.35 and 0.65
    // with u = 0.5, giving (226, 225, 169); byte casts truncate toward zero.
    t = Math.Clamp(t, 0, 1);
    for (int k = 0; k + 1 < nokIK.Length; k++)
      if (t <= nokIK[k + 1].at)
      { double u = (t - nokIK[k].at) / (nokIK[k + 1].at - nokIK[k].at);
        return ((byte)(nokIK[k].r + (nokIK[k + 1].r - nokIK[k].r) * u), (byte)(nokIK[k].g + (nokIK[k + 1].g - nokIK[k].g) * u), (byte)(nokIK[k].b + (nokIK[k + 1].b - nokIK[k].b) * u)); }
    return ((byte)nokIK[^1].r, (byte)nokIK[^1].g, (byte)nokIK[^1].b);
  }

  /// <summary>Eş yükseltilerden kurulan kot ızgarasını iki kez komşu ortalamasıyla yumuşatır ve
  /// kabartma gölgeli renkli zemin olarak çizer; kot aralığını döndürür.</summary>
  private static (double, double)? YukseltiZemini(VeriRaporuProjesi p, VaziyetPaftasi kurs, List<CizimKomutu> s)
  {
    // Without contours there is no surface, so no background or ramp is drawn.
    if (p.Vaziyet.Topo.Egriler.Count == 0) return null;
    // The grid has 72 by 72 cells of 2.5 mm, covering 180 mm in each direction from the lower-left
    // corner of the map area.
    const int nx = 72, ny = 72;
    var (sx0, sy0) = kurs.Zemin(HaritaSol, HaritaAlt);
    var (sxA, syA) = kurs.Zemin(HaritaSol + (nx * 2.5), HaritaAlt - (ny * 2.5));
    var mat = Topografya.Izgara(p.Vaziyet, sx0, sy0, sxA, syA, ny, nx);
    // Each pass reads the previous grid and writes a new one, so every cell is smoothed from
    // unsmoothed neighbours; empty cells stay empty and are left out of averages.
    for (int gecis = 0; gecis < 2; gecis++)
    { var y = new double?[ny, nx];
      for (int i = 0; i < ny; i++)
        for (int j = 0; j < nx; j++)
        {
          double? cur = mat[i, j]; if (cur == null) continue;
          double u = 0; int n = 0;
          for (int a = -1; a <= 1; a++)
            for (int b2 = -1; b2 <= 1; b2++)
            {
              int x = i + a, yy = j + b2; if (x < 0 || yy < 0 || x >= ny || yy >= nx) continue;
              double? w = mat[x, yy]; if (w == null) continue;
              double nw = (double)w; u += nw; n++;
            }
          // n is at least 1 here because the cell itself is counted.
          y[i, j] = u / n;
        }
      mat = y;
    }
    double ymin = double.MaxValue, ymax = double.MinValue;
    foreach (double? vv in mat)
    { if (vv == null) continue;
      double v = (double)vv; ymin = Math.Min(ymin, v); ymax = Math.Max(ymax, v); }
    // Still holding the start values means every cell was empty, so the background is dropped.
    if (ymin > ymax) return null;
    // Example: at scale 500 a 2.5 mm cell spans 1.25 m; the threefold vertical exaggeration makes
    // the shading stronger.
    double dd = 2.5 * kurs.Olcek / 1000.0, dh = 3.0;   // hücre boyu (m) / düşey abartı
    // Kabartma (hillshade): kuzeybatıdan ışık.
    for (int i = 0; i < ny; i++)
      for (int j = 0; j < nx; j++)
      {
        if (mat[i, j] is not double eu) continue;
        // Slopes come from central differences across the two neighbours; Yukseklik clamps to the
        // grid edge and uses the cell's own height when a neighbour is empty.
        double dzy = ((Yukseklik(i, j, 0, 1) - Yukseklik(i, j, 0, -1)) / (2 * dd)) * dh, dzx = ((Yukseklik(i, j, -1, 0) - Yukseklik(i, j, 1, 0)) / (2 * dd)) * dh;
        // Brightness is the cosine between the surface normal and a fixed light vector; flat
        // ground gives 0.7071.
        double tur = 1 / Math.Sqrt(1 + (dzy * dzy) + (dzx * dzx)), isik = ((-dzy * -0.5) + (-dzx * 0.5) + 0.7071) * tur;
        // Flat ground gives 0.78 + 0.32 × 0.7071 ≈ 1.006, almost the plain palette colour; the
        // factor stays between 0.55 and 1.1, and channels are clamped to 255 after scaling.
        double isa = Math.Clamp(0.78 + (0.32 * isik), 0.55, 1.1);
        // A surface with no height range takes the middle palette colour.
        var (r, g, b) = RenkPaleti(ymax - ymin < 1e-9 ? 0.5 : (eu - ymin) / (ymax - ymin));
        byte D(byte l) => (byte)Math.Clamp(l * isa, 0, 255);
        // Cells are 2.55 mm on a 2.5 mm pitch so neighbours overlap slightly; rows start at y = 19
        // (17 plus the 2 mm left over from 182 − 180).
        s.Add(new Dikdortgen(Metinler.VP_etek, 14 + (j * 2.5), 17 + ((182 - (ny * 2.5)) + (i * 2.5)), 2.55, 2.55, (D(r), D(g), D(b)), false, 0.18)); }
    return (ymin, ymax);
    double Yukseklik(int satir, int sutun, int ds, int dk)
    {
      var v = mat[Math.Clamp(satir + ds, 0, ny - 1), Math.Clamp(sutun + dk, 0, nx - 1)];
      return v ?? (double)mat[satir, sutun]!;
    }
  }

  /// <summary>Eş yükselti aralığı = ardışık farklı kotlar arasındaki farkların en sık değeri.</summary>
  public static double EsYukseltiAraligi(IEnumerable<EsYukselti> egriler)
  {
    // Levels are rounded to centimetres before removing duplicates, so 10.001 and 10.004 count as
    // one level.
    List<double> zler = [.. egriler.Select(f => Math.Round(f.Z, 2)).Distinct().OrderBy(z => z)];
    if (zler.Count < 2) return 0;
    // Ties between gap sizes go to the smaller gap. Example: levels 10, 10.5, 11, 12 give gaps
    // 0.5, 0.5, 1, so the result is 0.5.
    return zler.Zip(zler.Skip(1), (u, v) => Math.Round(v - u, 2)).Where(a => a > 0).GroupBy(a => a).OrderByDescending(k => k.Count()).ThenBy(k => k.Key).First().Key;
  }

  /// <summary>Kesit hattının uç adları: ad tireyle ayrılmışsa iki parçası, değilse ad ve ad + ek.</summary>
  public static (string ad, string badu) HatUcAdlari(string? ad)
  {
    // The dash only splits the name when it is neither the first nor the last character, so "-A"
    // and "A-" are kept whole.
    string k = (ad ?? Metinler.E).Trim(); int i = k.IndexOf('-');
    if (i > 0 && i < k.Length - 1) return (k[..i].Trim(), k[(i + 1)..].Trim());
    return (k, k + Metinler.HatEki);
  }

  /// <summary>Noktanın harita alanı içinde olup olmadığı (mm).</summary>
  internal static bool HaritaIcinde(double x, double y) => x is >= HaritaSol and <= HaritaSag && y is >= HaritaUst and <= HaritaAlt;

  /// <summary>
  /// Returns u moved 7 mm further along the direction from v to u; coincident points return u
  /// unchanged.
  /// </summary>
  internal static (double x, double y) UcUzat((double x, double y) u, (double x, double y) v)
  { double gen = Math.Sqrt(((u.x - v.x) * (u.x - v.x)) + ((u.y - v.y) * (u.y - v.y))); if (gen < 1e-9) return u; return (u.x + ((u.x - v.x) / gen * 7), u.y + ((u.y - v.y) / gen * 7)); }
  /// <summary>
  /// Same as UcUzat but 10 mm out and 1.4 mm higher on the page, used for the end labels.
  /// </summary>
  internal static (double x, double y) UcEtiketi((double x, double y) u, (double x, double y) v)
  { double gen = Math.Sqrt(((u.x - v.x) * (u.x - v.x)) + ((u.y - v.y) * (u.y - v.y))); if (gen < 1e-9) return u; return (u.x + ((u.x - v.x) / gen * 10), u.y + ((u.y - v.y) / gen * 10) - 1.4); }

  /// <summary>Eş yükselti parçasını çizer; etiketli ise yapı dışında, parçanın ortasına en yakın
  /// noktaya kot etiketi kaydeder. Parça listesi boşaltılır.</summary>
  private static void ParcayiBitir(Durum d, EsYukselti e, List<(double, double)> par, bool ana, bool etiketli)
  {
    // Pieces of a single point are discarded without drawing; either way the list is cleared so
    // the caller can reuse it for the next piece.
    if (par.Count >= 2)
    {
      d.Komutlar.Add(new Cokgen(Metinler.VP_eyunokta, par.ToList(), false, null, ana ? 0.25 : 0.12, topoCizgi));
      if (etiketli)
      {
        (double ex, double ey) = par.Select((st, i) => (st, i)).Where(t => d.YapiDisinda(t.st)).OrderBy(t => Math.Abs(t.i - par.Count / 2)).Select(t => t.st).FirstOrDefault((double.NaN, double.NaN));
        if (!double.IsNaN(ex))
          d.Etiketler.Add((ex, ey, PaftaOrtak.F(e.Z, Metinler.Ondalik)));
      }
    }
    par.Clear();
  }

  /// <summary>Pafta kurulurken paylaşılan durum ve koordinat dönüşümleri.</summary>
  private sealed class Durum
  {
    /// <summary>
    /// The null-forgiving defaults stand until Kur assigns each field; Pafta and Komutlar must be
    /// set before any conversion or drawing helper is called.
    /// </summary>
    public VeriRaporuProjesi Proje = null!;
    public VaziyetPaftasi Pafta = null!;
    public int Olcek;
    public List<CizimKomutu> Komutlar = null!;
    public List<(double, double)> YapiMm = null!;
    public List<(double, double, string)> Etiketler = null!;
    public double LejantX;

    public (KesitHatti, KesitModeli) KesitModelKur(KesitHatti h) => (h, KesitBaglama.Kur(Proje, h));
    public double XMm(double v) => Pafta.XMm(v);
    public double YMm(double v) => Pafta.YMm(v);
    public List<(double, double)> Mm(IEnumerable<(double, double)> c) => [.. c.Select(q => Mm(q))];
    public (double, double) Mm((double, double) q) => (XMm(q.Item1), YMm(q.Item2));
    /// <summary>
    /// Three-value points are converted using only their first two values.
    /// </summary>
    public (double, double) Mm((double, double, double) q) => (XMm(q.Item1), YMm(q.Item2));
    /// <summary>
    /// With fewer than three building corners, every point counts as outside.
    /// </summary>
    public bool YapiDisinda((double, double) p) => YapiMm.Count < 3 || !VaziyetHesabi.IcindeMi(p, YapiMm);
    /// <summary>
    /// Legend text starts 9 mm right of the symbol column, 1 mm above the row, and is limited to 55
    /// mm in width.
    /// </summary>
    public void LejantYazisi(double y, string metin) =>
      Komutlar.Add(new Yazi(Metinler.VP_lejant, LejantX + 9, y - 1, 1.8, metin, YaziHiza.Sol, false, false, 55));
  }
}
