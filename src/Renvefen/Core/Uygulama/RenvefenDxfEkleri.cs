/*
 * Draws extra DXF annotations for a slope excavation: dimension lines and face heights for the
 * wizard's stepped cross-section, elevation markers, a framed notes box, an optional plan sheet
 * and shotcrete lining strips. Ciz is the entry point. It checks the ground profile, registers
 * layers, then places blocks from left to right: section dimensions above the profile, elevation
 * markers to its right, the notes box after them and the plan after the notes box. Each block
 * returns its right edge so the next block starts beyond it. DuzenliKazi and PlanKaynagi return
 * the wizard input or plan source only when its stored ground line matches the model's ground
 * (AraziOrtusuyor). Every drawn extent is reported through the sinir callback so the caller can
 * grow the drawing bounds.
 */
using System.Globalization;
using QuadeLin.Ortak;

namespace Renvefen.Core.Uygulama;

/// <summary>
/// Şev kazısı DXF eklerini çizer: kesit ölçüleri, kot işaretleri, kazı notları,
/// plan eki ve püskürtme beton kaplaması.
/// </summary>
public static class RenvefenDxfEkleri
{
    // --- Katman sabitleri ---
    /// <summary>Profil ve kot ölçüleri.</summary>
    public const string KatOlcu = "RENVEFEN_KAZI_OLCU";

    /// <summary>Profil kotlarının altındaki kazı sevi.</summary>
    public const string KatKaziSevi = "RENVEFEN_KAZI_SEVI";

    /// <summary>DXF sayfasına sığan kazı açıklamaları.</summary>
    public const string KatNot = "RENVEFEN_KAZI_NOT";

    /// <summary>Planda esyükseltileri taşıyan katman.</summary>
    public const string KatPlanEgri = "PLAN_ESYUKSELTI";

    /// <summary>Esyükselti eğrilerinin kot etiketleri.</summary>
    public const string KatPlanKot = "PLAN_KOT";

    /// <summary>Kotu olmayan plan çizgileri.</summary>
    public const string KatPlanDiger = "PLAN_DIGER";

    /// <summary>Kesit doğrusu ve A–A′ etiketleri.</summary>
    public const string KatPlanKesit = "PLAN_KESIT";

    /// <summary>Plan başlık çerçevesi.</summary>
    public const string KatPlanCerceve = "PLAN_CERCEVE";

    /// <summary>
    /// Kritik kayma yüzeyinin kesitteki giriş–çıkış noktaları arasında planda çizilen bölge.
    /// </summary>
    public const string KatGocmeBolgesi = "RENVEFEN-GOCME-BOLGESI";

    /// <summary>Plan lejantındaki göçme bölgesi açıklaması.</summary>
    public const string GocmeLejanti = "Olası göçme bölgesi (kritik kayma yüzeyi giriş–çıkış)";

    /// <summary>Renk-GS eşleşmesini okuyucuya yazılı açıklar.</summary>
    public const string GocmeRenkAciklamasi = "Yeşil: GS ≥ gerekli GS · Kırmızı: GS < gerekli GS";

    /// <summary>Lejantta kesitin güvenlik sayılarını gösteren kalıp.</summary>
    public const string GocmeGsKalibi = "(bu kesit: GS = {0}, gerekli GS = {1})";

    /// <summary>AutoCAD ACI 3 = yeşil.</summary>
    public const int GocmeYesil = 3;

    /// <summary>AutoCAD ACI 1 = kırmızı.</summary>
    public const int GocmeKirmizi = 1;

    public const string NotBasligi = "KAZI BİLGİLERİ ve KAZI SIRASINDA DİKKAT EDİLMESİ GEREKENLER";

    /// <summary>Kazı sevi/püskürtme beton kaplamasının katmanı.</summary>
    public const string KatKaplama = "RENVEFEN_PUSKURTME_KAPLAMA";

    /// <summary>Not kutusunun başlık satırları.</summary>
    public static readonly string[] BaslikSatirlari = { baa.bdm.aLn(), baa.bdm.aLO() };

    /// <summary>Her not kutusunda yer alan sabit paragraflar.</summary>
    public static readonly string[] SabitParagraflar = { baa.bdm.aLo(), baa.bdm.aLP(), baa.bdm.aLp() };

    /// <summary>
    /// Numbers written into the DXF use the invariant culture so the decimal separator does not
    /// depend on the machine; Kot and IlkCumleler format with the culture named by baa.bdm.aLB()
    /// instead.
    /// </summary>
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>
    /// Tolerance for treating a length as zero; Ciz also uses it as the smallest accepted text
    /// height.
    /// </summary>
    private const double Eps = 1e-9;

    /// <summary>
    /// <paramref name="beklenen"/> noktalarının modeldeki arazi eğrisiyle örtüşüp örtüşmediğini
    /// doğrular: uç x'ler aynı olmalı, her beklenen nokta arazinin üstünde ve her arazi köşesi
    /// beklenen çizginin üstünde olmalıdır.
    /// </summary>
    public static bool AraziOrtusuyor(
        SlopeModel model, IReadOnlyList<Pt> beklenen)
    {
        // A polyline needs at least two points to cover an x range, so a null or shorter list
        // never matches.
        if (beklenen is null || beklenen.Count < 2)
        {
            return false;
        }

        var arazi = model.GroundSurface.Points;
        if (arazi.Count < 2)
        {
            return false;
        }

        // Both lines must start and end at the same x within 0.001, so they cover the same range.
        if (Math.Abs(arazi[0].X - beklenen[0].X) > 0.001
            || Math.Abs(arazi[^1].X - beklenen[^1].X) > 0.001)
        {
            return false;
        }

        // The check runs both ways: every expected vertex must lie on the ground and every ground
        // vertex on the expected line. Vertex sets may differ. Example: expected (0,0),(10,-5) and
        // ground (0,0),(5,-2.5),(10,-5) match, because CizgiY gives -2.5 at x=5.
        foreach (var p in beklenen)
        {
            // A NaN from YAt counts as a mismatch, like a height difference over 0.001.
            var y = model.GroundSurface.YAt(p.X);
            if (double.IsNaN(y) || Math.Abs(y - p.Y) > 0.001)
                return false;
        }

        foreach (var p in arazi)
        {
            var y = CizgiY(beklenen, p.X);
            if (double.IsNaN(y) || Math.Abs(y - p.Y) > 0.001)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Sihirbaz girdisini, yüzleri varsa ve sihirbaz zemini modelin arazisiyle örtüşüyorsa döndürür.
    /// </summary>
    public static SlopeWizardSpec? DuzenliKazi(
        WorkspaceState durum, SlopeModel model)
    {
        // Null when there is no wizard input, no faces, or the wizard ground differs from the
        // model ground; Ciz then skips the section dimensions and elevation markers and writes no
        // face sentences in the notes box.
        var sg = durum.SihirbazGirdisi;
        if (sg is null || sg.Faces is not { Count: > 0 }
            || !AraziOrtusuyor(model, durum.SihirbazZemini))
        {
            return null;
        }

        return sg;
    }

    /// <summary>
    /// Plan kaynağını, arazisi modelin arazisiyle örtüşüyorsa döndürür.
    /// </summary>
    /// <param name="durum">Çalışma alanı durumu.</param>
    /// <param name="model">Kesit/arazi (örtüşme doğrulaması için).</param>
    public static PlanKesitKaynagi? PlanKaynagi(
        WorkspaceState durum, SlopeModel model)
    {
        // Null when there is no plan source or its section ground differs from the model ground;
        // Ciz then skips the plan sheet and the end letters.
        var kaynak = durum.PlanKaynagi;
        if (kaynak is null
            || !AraziOrtusuyor(model, kaynak.Arazi))
        {
            return null;
        }

        return kaynak;
    }

    /// <summary>
    /// Kesit ölçülerini, kot işaretlerini, not kutusunu, plan ekini ve kaplamayı çizer;
    /// her çizilen sınır noktası <paramref name="sinir"/> ile bildirilir.
    /// </summary>
    public static void Ciz(DxfWriter dxf, SlopeModel model, SlopeWizardSpec? sihirbaz,
        PlanKesitKaynagi? plan, double h, Action<double, double> sinir, int payda = 0,
        PlanCizimSecenekleri? secenek = null)
    {
        // With fewer than two ground points nothing is drawn and sinir is never called.
        var arazi = model.GroundSurface.Points;
        if (arazi.Count < 2)
        {
            return;
        }

        // Written as a negated comparison so NaN also falls back to the 0.25 default. Every offset
        // and text size below scales with h.
        if (!(h > Eps))
        {
            h = 0.25;
        }

        // The second argument is the layer's ACI color.
        dxf.AddLayer(KatOlcu, 3);
        dxf.AddLayer(KatKaziSevi, 30);
        dxf.AddLayer(KatNot, 7);

        var minX = arazi.Min(d => d.X);
        var maxX = arazi.Max(d => d.X);
        var maxY = arazi.Max(d => d.Y);
        // The width is at least 1, so the percentage gaps below stay non-zero even for a very
        // narrow profile.
        var en = Math.Max(maxX - minX, 1d);
        // Default left edge of the notes box: 6% of the width past the ground. Example: ground x
        // 0..50 gives en 50 and ofset 53.
        var ofset = maxX + en * 0.06;

        if (sihirbaz is not null)
        {
            Kesit(dxf, sihirbaz, h, sinir);
            // Markers start at maxX plus the larger of 4% of the width and 4h. Example: width 50,
            // h 0.25 gives max(2, 1) = 2. The notes box is then pushed past the marker text by
            // another 4% of the width.
            var yazı = Payda(dxf, sihirbaz, arazi, maxX + Math.Max(en * 0.04, h * 4d), h, sinir);
            ofset = Math.Max(ofset, yazı + en * 0.04);
        }

        // The notes box top sits 4h above the highest ground point. The plan starts 6% of the
        // width to the right of the box's right edge.
        var notSagi = NotKutusu(dxf, sihirbaz, ofset, maxY + h * 4d, h, sinir);
        if (plan is not null)
        {
            PlanProjesi(dxf, plan, notSagi + en * 0.06, maxY + h * 4d,
                h, sinir, payda, secenek);
        }

        if (model.Kaplama is { Etkin: true } kaplama)
        {
            KaplamaCiz(dxf, model, kaplama, h, sinir);
        }

        if (plan is not null)
        {
            // The end letters go above the ground at section x 0 and x = section length (UcXleri),
            // 2.5h up. A letter is skipped where the ground has no height at that x.
            var (ust, alt) = UcHarfleri(plan.Cizgi);
            var (solX, sagX) = UcXleri(plan.Cizgi);
            var solY = model.GroundSurface.YAt(solX);
            var sagY = model.GroundSurface.YAt(sagX);
            if (!double.IsNaN(solY))
            {
                dxf.Text(KatOlcu, solX - h * 0.5, solY + h * 2.5, ust, h * 2d);
                sinir.Invoke(solX, solY + h * 4.5);
            }

            if (!double.IsNaN(sagY))
            {
                dxf.Text(KatOlcu, sagX - h * 0.5, sagY + h * 2.5, alt, h * 2d);
                sinir.Invoke(sagX, sagY + h * 4.5);
            }
        }
    }

    /// <summary>
    /// Püskürtme beton kaplamasını yüz parçalarının kazı tarafına kalınlığı kadar çizer ve
    /// kaplama bilgisini ilk parçanın yanına yazar.
    /// </summary>
    public static void KaplamaCiz(DxfWriter dxf, SlopeModel model, RenvefenKaplamaGirdisi kaplama,
        double h, Action<double, double> sinir)
    {
        // Layer color 5.
        dxf.AddLayer(KatKaplama, 5);
        var kalinlik = kaplama.KalinlikM;
        var toplamBoy = 0d;
        Pt? etiket = null;
        // The ground is sampled 0.05 to each side of a segment's midpoint to find which side is
        // lower.
        const double adim = 0.05;

        foreach (var (bas, son) in RenvefenKaplama.YuzParcalari(model, kaplama))
        {
            var dx = son.X - bas.X;
            var dy = son.Y - bas.Y;
            var boy = Math.Sqrt(dx * dx + dy * dy);
            // Unit normal of the segment, (-dy, dx) divided by its length.
            var nx = -dy / boy;
            var ny = dx / boy;
            var ortaX = (bas.X + son.X) / 2d;
            var solY = model.GroundSurface.YAt(ortaX - adim);
            var sagY = model.GroundSurface.YAt(ortaX + adim);
            if (double.IsNaN(solY) || double.IsNaN(sagY))
            {
                continue;
            }

            // yon is +1 when the ground falls toward +x. The normal is turned so its x part points
            // that way, toward the lower, excavated side. A normal with nx of 0 is never flipped.
            var yon = solY > sagY ? 1d : -1d;
            if (nx * yon < 0d)
            {
                nx = -nx;
                ny = -ny;
            }

            var basDis = new Pt(bas.X + nx * kalinlik, bas.Y + ny * kalinlik);
            var sonDis = new Pt(son.X + nx * kalinlik, son.Y + ny * kalinlik);
            // Closed strip: the face segment and the same segment moved out by the lining
            // thickness.
            dxf.Polyline(KatKaplama, new List<Pt> { bas, son, sonDis, basDis }, true, 0d);
            sinir.Invoke(basDis.X, basDis.Y);
            sinir.Invoke(sonDis.X, sonDis.Y);
            toplamBoy += boy;
            // The label is anchored only at the first drawn segment, 1.5h beyond its outer edge
            // along the normal. toplamBoy keeps adding the lengths of all drawn segments.
            etiket ??= new Pt((basDis.X + sonDis.X) / 2d + nx * h * 1.5,
                (basDis.Y + sonDis.Y) / 2d + ny * h * 1.5);
        }

        // If every segment was skipped, no label is written.
        if (etiket is not { } konum)
        {
            return;
        }

        // The format from baa.bdm.akz() receives thickness in cm, concrete class, mesh text and
        // total length.
        var metin = string.Format(CultureInfo.InvariantCulture, baa.bdm.akz(),
            kaplama.KalinlikCm, kaplama.BetonSinifi, kaplama.HasirTanimi, toplamBoy);
        dxf.Text(KatKaplama, konum.X, konum.Y, metin, h);
        // The right extent is estimated at 0.6h per character.
        sinir.Invoke(konum.X + metin.Length * h * 0.6, konum.Y + h);
    }

    /// <summary>Sihirbaz kesitinin yüzlerini ve yatay/düşey ölçülerini çizer.</summary>
    private static void Kesit(DxfWriter dxf, SlopeWizardSpec s, double h, Action<double, double> sinir)
    {
        // The section is drawn in local coordinates: crest edge at (0,0), each face moving
        // Horizontal to the right and Vertical down. Dimension lines sit 2.2h above each step's
        // start.
        var x = 0d;
        var y = 0d;
        var olcuYuksekligi = h * 2.2;
        if (s.CrestLength > Eps)
        {
            YatayOlcu(dxf, 0d, s.CrestLength, y, y + olcuYuksekligi, h, sinir);
            x = s.CrestLength;
        }

        // Example: crest 3 and faces (H 2, V 4, berm 1.5) then (H 2, V 4) give crest 0..3, face
        // 3..5 from y 0 to -4, berm 5..6.5, face 6.5..8.5 down to -8, then the toe.
        for (var i = 0; i < s.Faces.Count; i++)
        {
            var yuz = s.Faces[i];
            var x0 = x;
            var y0 = y;
            var x1 = x + yuz.Horizontal;
            var y1 = y - yuz.Vertical;
            // Face lines get a polyline width of 0.15h.
            dxf.Polyline(KatKaziSevi, new List<Pt> { new Pt(x0, y0), new Pt(x1, y1) }, false, h * 0.15);
            if (yuz.Horizontal > Eps)
            {
                YatayOlcu(dxf, x0, x1, y0, y0 + olcuYuksekligi, h, sinir);
            }

            EgikOlcu(dxf, x0, y0, x1, y1, h, sinir);
            x = x1;
            y = y1;
            // A berm width on the last face is ignored; the toe length follows it instead.
            if (i < s.Faces.Count - 1 && yuz.BermWidth > Eps)
            {
                YatayOlcu(dxf, x, x + yuz.BermWidth, y, y + olcuYuksekligi, h, sinir);
                x += yuz.BermWidth;
            }
        }

        if (s.ToeLength > Eps)
        {
            YatayOlcu(dxf, x, x + s.ToeLength, y, y + olcuYuksekligi, h, sinir);
        }

        // Title line above the dimension row.
        dxf.Text(KatOlcu, 0d, olcuYuksekligi + h * 2.6, baa.bdm.aLA(), h * 0.9);
        sinir.Invoke(0d, olcuYuksekligi + h * 3.6);
    }

    /// <summary>İki x arasında, <paramref name="olcuY"/> yüksekliğinde cm cinsinden yatay ölçü çizer.</summary>
    private static void YatayOlcu(DxfWriter dxf, double x1, double x2, double y, double olcuY,
        double h, Action<double, double> sinir)
    {
        // A zero-length dimension draws nothing and reports no bounds.
        if (Math.Abs(x2 - x1) < 1e-6)
        {
            return;
        }

        // Extension lines run from 0.3h above the object up past the dimension line by the tick
        // size. Each end gets a 45° slash tick.
        var tik = h * 0.45;
        dxf.Line(KatOlcu, x1, y + h * 0.3, x1, olcuY + tik);
        dxf.Line(KatOlcu, x2, y + h * 0.3, x2, olcuY + tik);
        dxf.Line(KatOlcu, x1, olcuY, x2, olcuY);
        dxf.Line(KatOlcu, x1 - tik, olcuY - tik, x1 + tik, olcuY + tik);
        dxf.Line(KatOlcu, x2 - tik, olcuY - tik, x2 + tik, olcuY + tik);
        var metin = Cm(x2 - x1);
        // The text is shifted left by 0.33h per character, about half its width. Example: "250"
        // with h 0.25 moves it 0.2475 left of the middle.
        dxf.Text(KatOlcu, (x1 + x2) / 2d - metin.Length * h * 0.33, olcuY + h * 0.35, metin, h);
        sinir.Invoke(x1, olcuY + h * 1.5);
        sinir.Invoke(x2, olcuY + h * 1.5);
    }

    /// <summary>Eğik yüzün yanına, yüz doğrultusunda düşey yüksekliği yazar.</summary>
    private static void EgikOlcu(DxfWriter dxf, double x1, double y1, double x2, double y2,
        double h, Action<double, double> sinir)
    {
        var dx = x2 - x1;
        var dy = y2 - y1;
        var boy = Math.Sqrt(dx * dx + dy * dy);
        // Degenerate or horizontal faces get no height label.
        if (boy < 1e-6 || Math.Abs(dy) < 1e-6)
        {
            return;
        }

        var ux = dx / boy;
        var uy = dy / boy;
        var nx = -uy;
        var ny = ux;
        // The normal is forced upward so the text sits above the face. The direction is forced
        // left-to-right so the rotated text never reads upside down.
        if (ny < 0d)
        {
            nx = -nx;
            ny = -ny;
        }

        if (ux < 0d)
        {
            ux = -ux;
            uy = -uy;
        }

        // Prefix from baa.bdm.aLa() followed by the vertical drop in cm.
        var metin = baa.bdm.aLa() + Cm(y1 - y2);
        // Text length is estimated at 0.72h per character and centered on the face midpoint,
        // lifted 0.9h along the normal.
        var uzunluk = metin.Length * h * 0.72;
        var ortaX = (x1 + x2) / 2d + nx * h * 0.9;
        var ortaY = (y1 + y2) / 2d + ny * h * 0.9;
        var tx = ortaX - ux * uzunluk / 2d;
        var ty = ortaY - uy * uzunluk / 2d;
        // Rotation in degrees. Example: face (3,0)→(5,-4) gives ux 0.447, uy -0.894 and about
        // -63.4°.
        var aci = Math.Atan2(uy, ux) * 180d / Math.PI;
        dxf.Text(KatOlcu, tx, ty, metin, h, aci);
        sinir.Invoke(tx, ty);
        sinir.Invoke(tx + ux * uzunluk + nx * h, ty + uy * uzunluk + ny * h);
    }

    /// <summary>Metre cinsinden uzunluğu yuvarlanmış santimetre metnine çevirir.</summary>
    private static string Cm(double metre)
    {
        // Sign is dropped and meters become whole centimeters, so 1.5 becomes 150 before the
        // baa.bdm.BA() format is applied.
        return Math.Round(Math.Abs(metre) * 100d).ToString(baa.bdm.BA(), Inv);
    }

    /// <summary>
    /// Kesitin her kot seviyesine kesikli çizgi ve kot üçgeni çizer; yazıların en sağ x'ini döndürür.
    /// </summary>
    private static double Payda(DxfWriter dxf, SlopeWizardSpec s, IReadOnlyList<Pt> zemin,
        double x, double h, Action<double, double> sinir)
    {
        // Each level holds an elevation and the x where its flat part ends. The first level is the
        // crest at 0, ending at the crest length.
        var seviyeler = new List<(double Kot, double X)>();
        var xSon = s.CrestLength > Eps ? s.CrestLength : 0d;
        var kot = 0d;
        seviyeler.Add((0d, xSon));
        for (var i = 0; i < s.Faces.Count; i++)
        {
            var yuz = s.Faces[i];
            xSon += yuz.Horizontal;
            kot -= yuz.Vertical;
            // A face's level reaches to the end of its berm, or for the last face to the end of
            // the toe.
            if (i < s.Faces.Count - 1 && yuz.BermWidth > Eps)
            {
                xSon += yuz.BermWidth;
            }
            else if (i == s.Faces.Count - 1 && s.ToeLength > Eps)
            {
                xSon += s.ToeLength;
            }

            // A face with no vertical drop keeps the same elevation, so it only extends the
            // previous level's x instead of adding a level. Example above: (0,3), (-4,6.5),
            // (-8,8.5 plus toe).
            if (Math.Abs(kot - seviyeler[^1].Kot) > 1e-6)
            {
                seviyeler.Add((kot, xSon));
            }
            else
            {
                seviyeler[^1] = (kot, xSon);
            }
        }

        // With only the crest level there is nothing to mark, and x is returned unchanged.
        if (seviyeler.Count < 2)
        {
            return x;
        }

        // With UseElevations, local 0 is the crest, so ToeElevation + TotalHeight turns levels
        // into absolute elevations. Example: toe 100 and height 8 label the -4 level as 104.
        var taban = s.UseElevations ? s.ToeElevation + s.TotalHeight : 0d;
        var ucgen = h * 0.7;
        var cizgi = h * 0.8;
        var bosluk = h * 0.5;
        var sag = x;
        // Vertical guide line from above the top triangle to just below the lowest level.
        dxf.Line(KatOlcu, x, seviyeler[0].Kot + ucgen * 1.5, x, seviyeler[^1].Kot - ucgen * 0.5);
        foreach (var seviye in seviyeler)
        {
            var y = seviye.Kot;
            var xBas = seviye.X;
            // The dashed leader starts at the right-most ground vertex lying on this level (within
            // 0.001) when it is right of the level's x, so dashes begin where the ground leaves
            // the level.
            foreach (var p in zemin)
            {
                if (Math.Abs(p.Y - y) < 0.001 && p.X > xBas)
                {
                    xBas = p.X;
                }
            }

            var cx = xBas + h * 0.3;
            // Dashes of 0.8h with 0.5h gaps, the last one clipped at the guide line.
            while (cx < x - Eps)
            {
                dxf.Line(KatOlcu, cx, y, Math.Min(x, cx + cizgi), y);
                cx += cizgi + bosluk;
            }

            // A level tick, then a point-down triangle with its apex on the level, 2·ucgen wide
            // and 1.4·ucgen tall.
            dxf.Line(KatOlcu, x - ucgen * 1.5, y, x + ucgen * 1.5, y);
            dxf.Line(KatOlcu, x, y, x - ucgen, y + ucgen * 1.4);
            dxf.Line(KatOlcu, x - ucgen, y + ucgen * 1.4, x + ucgen, y + ucgen * 1.4);
            dxf.Line(KatOlcu, x + ucgen, y + ucgen * 1.4, x, y);
            var metin = Kot(y + taban);
            var tx = x + ucgen * 1.5 + h * 0.4;
            dxf.Text(KatOlcu, tx, y + h * 0.25, metin, h);
            // The text's right end is estimated at 0.72h per character, and the largest one is
            // returned so the notes box clears it.
            var txSon = tx + metin.Length * h * 0.72;
            sag = Math.Max(sag, txSon);
            sinir.Invoke(xBas, y);
            sinir.Invoke(txSon, y + ucgen * 1.4 + h * 0.2);
        }

        sinir.Invoke(x, seviyeler[^1].Kot - ucgen);
        return sag;
    }

    /// <summary>Kotu iki ondalıkla, işaretiyle birlikte metne çevirir.</summary>
    public static string Kot(double v)
    {
        // Rounded to two decimals, then formatted by magnitude. The prefix is chosen by sign:
        // baa.bdm.aLb() above zero, baa.bdm.CY() below, baa.bdm.aLC() when the rounded value is
        // zero.
        var yuvarlak = Math.Round(v, 2);
        var metin = Math.Abs(yuvarlak).ToString(baa.bdm.al(), CultureInfo.GetCultureInfo(baa.bdm.aLB()));
        if (!(Math.Abs(yuvarlak) < 0.005))
        {
            return (yuvarlak > 0d ? baa.bdm.aLb() : baa.bdm.CY()) + metin;
        }

        return baa.bdm.aLC() + metin;
    }

    /// <summary>Her şev yüzü için not kutusunun giriş cümlesini üretir.</summary>
    public static List<string> IlkCumleler(SlopeWizardSpec s)
    {
        var cumleler = new List<string>();
        for (var i = 0; i < s.Faces.Count; i++)
        {
            var yuz = s.Faces[i];
            // With one face the step label is baa.bdm.bj(); otherwise it is the 1-based face
            // number followed by baa.bdm.aLc().
            var kademe = s.Faces.Count <= 1 ? baa.bdm.bj() : $"{i + 1}{baa.bdm.aLc()}";
            var aci = yuz.AngleDeg.ToString(baa.bdm.Dj(), CultureInfo.GetCultureInfo(baa.bdm.aLB()));
            cumleler.Add(
                $"{baa.bdm.aLD()}{kademe}{baa.bdm.aLd()}{Cm(yuz.Horizontal)}{baa.bdm.aLE()}{Cm(yuz.Vertical)}{baa.bdm.aLe()}{aci}{baa.bdm.aLF()}");
        }

        // A single-face sentence also has the text from baa.bdm.aLf() replaced by baa.bdm.aLG().
        if (s.Faces.Count == 1)
        {
            cumleler[0] = cumleler[0].Replace(baa.bdm.aLf(), baa.bdm.aLG());
        }

        return cumleler;
    }

    /// <summary>Başlık ve kazı notlarını çerçeveli bir kutuya yazar; kutunun sağ x'ini döndürür.</summary>
    private static double NotKutusu(DxfWriter dxf, SlopeWizardSpec? s, double x, double ustY,
        double h, Action<double, double> sinir)
    {
        var satirAraligi = h * 1.6;
        // Box width fits 72 characters at 0.72h each. It widens when the longest header, at 1.25h
        // height, needs 0.85 of that height per character plus 2h margin.
        var genislik = 72d * h * 0.72;
        var y = ustY - h * 2.2;
        var baslikH = h * 1.25;
        genislik = Math.Max(genislik,
            BaslikSatirlari.Max(b => OrtakDil.Metin(b).Length) * baslikH * 0.85 + 2d * h);

        foreach (var baslik in BaslikSatirlari)
        {
            var metin = OrtakDil.Metin(baslik);
            dxf.Text(KatNot, x + h, y, metin, baslikH);
            y -= baslikH * 1.45;
        }

        // Adding back the last step gives the last header's baseline; the separator line goes 0.9h
        // below it.
        var ayiriciY = y + baslikH * 1.45 - h * 0.9;
        y = ayiriciY - satirAraligi * 1.1;
        var paragraflar = new List<string>();
        if (s is not null)
        {
            paragraflar.AddRange(IlkCumleler(s));
        }

        // Face sentences, when present, come before the fixed paragraphs.
        paragraflar.AddRange(SabitParagraflar);
        foreach (var paragraf in paragraflar)
        {
            // Wrapping at 72 characters matches the 72-character width estimate above.
            foreach (var satir in Sar(OrtakDil.Metin(paragraf), 72))
            {
                dxf.Text(KatNot, x + h, y, satir, h);
                y -= satirAraligi;
            }

            y -= satirAraligi * 0.5;
        }

        // Undoes the trailing half-line gap, then leaves an h margin for the bottom edge.
        var altY = y + satirAraligi * 0.5 - h;
        dxf.Line(KatNot, x, ustY, x + genislik, ustY);
        dxf.Line(KatNot, x + genislik, ustY, x + genislik, altY);
        dxf.Line(KatNot, x + genislik, altY, x, altY);
        dxf.Line(KatNot, x, altY, x, ustY);
        dxf.Line(KatNot, x, ayiriciY, x + genislik, ayiriciY);
        sinir.Invoke(x, ustY);
        sinir.Invoke(x + genislik, altY);
        // The right edge is returned so the plan sheet can start after it.
        return x + genislik;
    }

    /// <summary>Metni kelime sınırlarından en fazla <paramref name="en"/> karakterlik satırlara böler.</summary>
    public static List<string> Sar(string metin, int en)
    {
        var satirlar = new List<string>();
        var satir = baa.bdm.bj();
        // Greedy wrap: repeated spaces vanish, and a word that would push the line past en starts
        // a new line. The length check counts one separator character. A word longer than en stays
        // whole on its own line. Example: "ab cd ef" at 5 gives "ab cd" and "ef".
        foreach (var kelime in metin.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            if (satir.Length > 0 && satir.Length + 1 + kelime.Length > en)
            {
                satirlar.Add(satir);
                satir = kelime;
            }
            else
            {
                satir = satir.Length == 0 ? kelime : satir + baa.bdm.Q() + kelime;
            }
        }

        if (satir.Length > 0)
        {
            satirlar.Add(satir);
        }

        return satirlar;
    }

    /// <summary>Kesit etiketini (ör. A–A′) baş ve son harflerine ayırır.</summary>
    public static (string, string) UcHarfleri(SectionLine cizgi)
    {
        // Primes and right single quotes become apostrophes. The label is split on en dash, em
        // dash or hyphen, and exactly two non-empty parts are needed, so "A–A′" gives ("A", "A'").
        var etiket = cizgi.Label.Replace('′', '\'').Replace('’', '\'');
        // net48 has no StringSplitOptions.TrimEntries: parts are trimmed and empty ones dropped.
        var parcalar = etiket.Split(new[] { '–', '—', '-' }, StringSplitOptions.RemoveEmptyEntries)
            .Select(p => p.Trim()).Where(p => p.Length > 0).ToArray();
        if (parcalar.Length != 2)
        {
            // Any other label becomes the start text, with baa.bdm.cA() appended to form the end
            // text.
            return (etiket, etiket + baa.bdm.cA());
        }

        return (parcalar[0], parcalar[1]);
    }

    /// <summary>Kesit boyunca <paramref name="x"/> uzaklığındaki plan noktası.</summary>
    public static Pt PlanNoktasi(SectionLine cizgi, double x)
    {
        // Linear interpolation from A toward B by distance along the line. x beyond the length
        // extrapolates past B, and a zero-length line always gives A.
        var boy = cizgi.Length;
        if (!(boy > Eps))
        {
            return cizgi.A;
        }

        var oran = x / boy;
        return new Pt(cizgi.A.X + oran * (cizgi.B.X - cizgi.A.X), cizgi.A.Y + oran * (cizgi.B.Y - cizgi.A.Y));
    }

    /// <summary>Kesitin baş ve son x'i.</summary>
    public static (double, double) UcXleri(SectionLine cizgi)
    {
        // Section x runs from 0 at A to the line's length at B, the same measure PlanNoktasi uses.
        return (0d, cizgi.Length);
    }

    /// <summary>Göçme bölgesinin giriş ve çıkış noktalarının plandaki karşılıkları.</summary>
    public static (Pt, Pt) GocmeBolgesiPlanda(SectionLine cizgi, GocmeBolgesi gocme)
    {
        return (PlanNoktasi(cizgi, gocme.XGiris), PlanNoktasi(cizgi, gocme.XCikis));
    }

    /// <summary>Merkezden geçen, verilen açıdaki kuzey okunun kuyruk ve uç noktaları.</summary>
    public static (Pt, Pt) KuzeyOkuEkseni(Pt merkez, double boy, double aciDerece)
    {
        var (sx, sy) = KuzeyYonu(aciDerece);
        return (new Pt(merkez.X - sx * boy / 2d, merkez.Y - sy * boy / 2d),
            new Pt(merkez.X + sx * boy / 2d, merkez.Y + sy * boy / 2d));
    }

    /// <summary>Kuzey açısının birim yön vektörü; geçersiz açıda tam yukarı.</summary>
    public static (double, double) KuzeyYonu(double aciDerece)
    {
        // Angle is measured clockwise from straight up: x takes the sine, y the cosine, so 90°
        // gives (1,0). A non-finite angle counts as 0.
        var radyan = double.IsFinite(aciDerece) ? aciDerece * Math.PI / 180d : 0d;
        return (Math.Sin(radyan), Math.Cos(radyan));
    }

    /// <summary>
    /// Plan ekini çizer: esyükselti eğrileri, kesit doğrusu ve kesişimleri, göçme bölgesi
    /// ve lejantı, çerçeve, ölçek çubuğu ve kuzey oku.
    /// </summary>
    private static void PlanProjesi(DxfWriter dxf, PlanKesitKaynagi kaynak, double x0, double ustY,
        double h, Action<double, double> sinir, int payda = 0, PlanCizimSecenekleri? secenek = null)
    {
        var plan = kaynak.Plan;
        // The bounding box covers every contour point, both section ends and, when given, both
        // failure-zone ends.
        var noktalar = plan.Contours.SelectMany(e => e.Points).ToList();
        noktalar.Add(kaynak.Cizgi.A);
        noktalar.Add(kaynak.Cizgi.B);
        var gocme = secenek?.Gocme;
        (Pt, Pt)? gocmeUclari = gocme is not null ? GocmeBolgesiPlanda(kaynak.Cizgi, gocme) : null;
        if (gocmeUclari is { } uclar)
        {
            noktalar.Add(uclar.Item1);
            noktalar.Add(uclar.Item2);
        }

        if (noktalar.Count < 2)
        {
            return;
        }

        var minX = noktalar.Min(p => p.X);
        var maxX = noktalar.Max(p => p.X);
        var minY = noktalar.Min(p => p.Y);
        var maxY = noktalar.Max(p => p.Y);
        var boyut = Math.Max(Math.Max(maxX - minX, maxY - minY), 1d);
        // With a scale denominator, symbol size equals h. Otherwise it follows the plan extent /
        // 110, but not below h/2. Example: extent 220 and h 0.25 give 2.
        var birim = payda > 0 ? h : Math.Max(boyut / 110d, h * 0.5);
        var kenar = birim * 4d;
        dxf.AddLayer(KatPlanEgri, 8);
        dxf.AddLayer(KatPlanKot, 8);
        dxf.AddLayer(KatPlanDiger, 9);
        dxf.AddLayer(KatPlanKesit, 1);
        dxf.AddLayer(KatPlanCerceve, 7);
        var baslikH = birim * 4d;
        // Tasi only translates: the plan's minX lands at x0 + margin and its maxY just under the
        // title band. Plan geometry is not scaled.
        var dx = x0 + kenar - minX;
        var dy = ustY - baslikH - kenar - maxY;

        Pt Tasi(Pt p) => new Pt(p.X + dx, p.Y + dy);

        foreach (var egri in plan.Contours)
        {
            if (egri.Points.Count < 2)
            {
                continue;
            }

            var cizgi = egri.Points.Select(Tasi).ToList();
            // Contours with an elevation are labeled at their middle vertex; the others go to the
            // other layer without a label.
            if (egri.HasElevation)
            {
                dxf.Polyline(KatPlanEgri, cizgi, false, 0d);
                var orta = cizgi[cizgi.Count / 2];
                dxf.Text(KatPlanKot, orta.X + birim * 0.3, orta.Y + birim * 0.3,
                    egri.Elevation.ToString(baa.bdm.cU(), Inv), birim * 0.8);
            }
            else
            {
                dxf.Polyline(KatPlanDiger, cizgi, false, 0d);
            }
        }

        // Only crossings of the section line with contours that have no elevation are circled and
        // labeled with their distance. Their count is written below the plan's lower-left corner.
        var kesisimler = ContourTools.FindCrossings(kaynak.Cizgi.A, kaynak.Cizgi.B, plan.Contours)
            .Where(k => !k.Contour.HasElevation)
            .ToList();
        foreach (var kesisim in kesisimler)
        {
            var p = Tasi(kesisim.PlanPoint);
            dxf.Circle(KatPlanKesit, p.X, p.Y, birim * 0.9);
            dxf.Text(KatPlanKesit, p.X + birim, p.Y + birim * 0.4,
                baa.bdm.aLJ() + kesisim.Distance.ToString(baa.bdm.Dj(), Inv) + baa.bdm.EM(), birim * 0.7);
        }

        if (kesisimler.Count > 0)
        {
            var p = Tasi(new Pt(minX, minY));
            dxf.Text(KatPlanKesit, p.X, p.Y - birim * 2.5,
                $"{baa.bdm.aBv()}{kesisimler.Count}{baa.bdm.aLj()}", birim * 0.8);
        }

        var bas = Tasi(kaynak.Cizgi.A);
        var son = Tasi(kaynak.Cizgi.B);
        dxf.Polyline(KatPlanKesit, new List<Pt> { bas, son }, false, birim * 0.2);
        // The length is kept at least Eps to avoid dividing by zero.
        var uzunluk = Math.Max(Math.Sqrt((son.X - bas.X) * (son.X - bas.X) + (son.Y - bas.Y) * (son.Y - bas.Y)), Eps);
        var ux = (son.X - bas.X) / uzunluk;
        var uy = (son.Y - bas.Y) / uzunluk;
        var nx = -uy;
        var ny = ux;
        var (ust, alt) = UcHarfleri(kaynak.Cizgi);
        // At each end an arrow of 3 units is drawn along the normal to the left of A→B, with two
        // head strokes. The letter sits 1.5 units outward along the line: before A (-1) and past B
        // (+1).
        foreach (var (p, yon, harf) in new[] { (bas, -1d, ust), (son, 1d, alt) })
        {
            var okBoyu = birim * 3d;
            var uc = new Pt(p.X + nx * okBoyu, p.Y + ny * okBoyu);
            dxf.Line(KatPlanKesit, p.X, p.Y, uc.X, uc.Y);
            dxf.Line(KatPlanKesit, uc.X, uc.Y, uc.X - nx * birim + ux * birim * 0.5, uc.Y - ny * birim + uy * birim * 0.5);
            dxf.Line(KatPlanKesit, uc.X, uc.Y, uc.X - nx * birim - ux * birim * 0.5, uc.Y - ny * birim - uy * birim * 0.5);
            var tx = p.X + ux * yon * birim * 1.5 - birim * 0.5;
            var ty = p.Y + uy * yon * birim * 1.5 - birim * 0.5;
            dxf.Text(KatPlanKesit, tx, ty, harf, birim * 1.6);
        }

        // Red is set only when the zone is insufficient. Otherwise the color is left null and the
        // zone uses its layer's green.
        int? gocmeRengi = gocme is not null && gocme.Yetersiz ? GocmeKirmizi : null;
        var gocmeKalinligi = birim * 0.8;
        if (gocmeUclari is { } bolge)
        {
            dxf.AddLayer(KatGocmeBolgesi, GocmeYesil);
            dxf.Polyline(KatGocmeBolgesi, new List<Pt> { Tasi(bolge.Item1), Tasi(bolge.Item2) },
                false, gocmeKalinligi, gocmeRengi);
        }

        // Legend space of 6.2 units is reserved only when there is a failure zone.
        var lejantYuksekligi = gocmeUclari.HasValue ? birim * 6.2 : 0d;
        var solX = x0;
        var sagX = maxX + dx + kenar;
        var ustKenar = ustY;
        // Bottom edge: below the plan by the margin, 4 units for the scale bar, and the legend.
        var altKenar = minY + dy - kenar - birim * 4d - lejantYuksekligi;
        var gsMetni = string.Empty;
        if (gocme is not null)
        {
            var kultur = OrtakDil.Kultur;
            // A non-finite safety factor shows baa.bdm.de() instead of a number.
            var gs = double.IsFinite(gocme.Gs) ? gocme.Gs.ToString(baa.bdm.O(), kultur) : baa.bdm.de();
            var gerekliGs = double.IsFinite(gocme.GerekliGs)
                ? gocme.GerekliGs.ToString(baa.bdm.al(), kultur)
                : baa.bdm.de();
            gsMetni = string.Format(Inv, GocmeGsKalibi, gs, gerekliGs);
            // Legend width is estimated from the longest of the three texts with a 0.72 character
            // factor, and the frame widens to fit it.
            var lejantSagi = solX + kenar + birim * 3.8 + new[]
            {
                GocmeLejanti.Length * birim * 0.8,
                GocmeRenkAciklamasi.Length * birim * 0.7,
                gsMetni.Length * birim * 0.7,
            }.Max() * 0.72;
            sagX = Math.Max(sagX, lejantSagi + kenar);
        }

        dxf.Line(KatPlanCerceve, solX, altKenar, sagX, altKenar);
        dxf.Line(KatPlanCerceve, sagX, altKenar, sagX, ustKenar);
        dxf.Line(KatPlanCerceve, sagX, ustKenar, solX, ustKenar);
        dxf.Line(KatPlanCerceve, solX, ustKenar, solX, altKenar);
        dxf.Line(KatPlanCerceve, solX, ustKenar - baslikH, sagX, ustKenar - baslikH);
        dxf.Text(KatPlanCerceve, solX + birim, ustKenar - baslikH * 0.65,
            baa.bdm.aLM() + kaynak.Cizgi.Label.Replace('′', '\''), birim * 1.3);
        sinir.Invoke(solX, altKenar);
        sinir.Invoke(sagX, ustKenar);

        if (gocme is not null)
        {
            var lx = solX + kenar;
            // Legend rows sit 4.9, 3.1 and 1.5 units above the bottom edge; the sample line is
            // drawn at the first row.
            var y1 = altKenar + birim * 4.9;
            var y2 = altKenar + birim * 3.1;
            var y3 = altKenar + birim * 1.5;
            dxf.Polyline(KatGocmeBolgesi,
                new List<Pt> { new Pt(lx, y1 + birim * 0.35), new Pt(lx + birim * 3d, y1 + birim * 0.35) },
                false, gocmeKalinligi, gocmeRengi);
            dxf.Text(KatPlanCerceve, lx + birim * 3.8, y1, GocmeLejanti, birim * 0.8);
            dxf.Text(KatPlanCerceve, lx + birim * 3.8, y2, GocmeRenkAciklamasi, birim * 0.7);
            dxf.Text(KatPlanCerceve, lx + birim * 3.8, y3, gsMetni, birim * 0.7);
        }

        // The scale bar length is 1, 2 or 5 times a power of ten, not over a quarter of the plan
        // width. Example: width 180 gives 45, base 10, 4.5 ≥ 2, so 20. It sits just above the
        // legend.
        var hedef = (maxX - minX) / 4d;
        var basamak = Math.Pow(10d, Math.Floor(Math.Log10(Math.Max(hedef, 0.001))));
        var olcekBoyu = hedef / basamak >= 5d ? 5d * basamak : hedef / basamak >= 2d ? 2d * basamak : basamak;
        var sx = solX + kenar;
        var sy = altKenar + lejantYuksekligi + birim * 2d;
        dxf.Line(KatPlanCerceve, sx, sy, sx + olcekBoyu, sy);
        dxf.Line(KatPlanCerceve, sx, sy + birim * 0.6, sx + olcekBoyu, sy + birim * 0.6);
        foreach (var oran in new[] { 0d, 0.5, 1d })
        {
            dxf.Line(KatPlanCerceve, sx + olcekBoyu * oran, sy, sx + olcekBoyu * oran, sy + birim * 0.6);
        }

        // Only the left half of the bar is filled.
        dxf.SolidHatch(KatPlanCerceve, new List<Pt>
        {
            new Pt(sx, sy),
            new Pt(sx + olcekBoyu * 0.5, sy),
            new Pt(sx + olcekBoyu * 0.5, sy + birim * 0.6),
            new Pt(sx, sy + birim * 0.6),
        });
        dxf.Text(KatPlanCerceve, sx, sy - birim * 1.2, baa.bdm.BA(), birim * 0.8);
        dxf.Text(KatPlanCerceve, sx + olcekBoyu - birim, sy - birim * 1.2,
            olcekBoyu.ToString(baa.bdm.cU(), Inv) + baa.bdm.EM(), birim * 0.8);
        // With a denominator, the text from baa.bdm.aLN() and the number are written at full size;
        // otherwise baa.bdm.aLm() is written smaller.
        dxf.Text(KatPlanCerceve, sx, sy + birim * 1d,
            payda > 0 ? baa.bdm.aLN() + payda.ToString(Inv) : baa.bdm.aLm(),
            payda > 0 ? birim : birim * 0.7);

        // The north arrow sits in the top-right corner inside the frame, below the title band.
        var kuzeyX = sagX - kenar;
        var kuzeyY = ustKenar - baslikH - kenar;
        var okUzunlugu = birim * 4d;
        var kuzeyAcisi = secenek?.KuzeyAcisiDerece ?? 0d;
        var merkez = new Pt(kuzeyX, kuzeyY - okUzunlugu / 2d);
        var (kuyruk, tepe) = KuzeyOkuEkseni(merkez, okUzunlugu, kuzeyAcisi);
        var (sin, cos) = KuzeyYonu(kuzeyAcisi);

        // Each wing ends 1.6 units back from the tip along the arrow and 0.8 units to one side.
        Pt Kanat(double taraf) => new Pt(
            tepe.X - sin * birim * 1.6 + cos * birim * 0.8 * taraf,
            tepe.Y - cos * birim * 1.6 - sin * birim * 0.8 * taraf);

        var solKanat = Kanat(-1d);
        var sagKanat = Kanat(1d);
        dxf.Line(KatPlanCerceve, kuyruk.X, kuyruk.Y, tepe.X, tepe.Y);
        dxf.Line(KatPlanCerceve, tepe.X, tepe.Y, solKanat.X, solKanat.Y);
        dxf.Line(KatPlanCerceve, tepe.X, tepe.Y, sagKanat.X, sagKanat.Y);
        // The letter goes one unit beyond the tip, in the arrow's direction.
        var harfUzakligi = okUzunlugu / 2d + birim;
        dxf.Text(KatPlanCerceve, merkez.X + sin * harfUzakligi - birim * 0.45,
            merkez.Y + cos * harfUzakligi - birim * 0.6, baa.bdm.aEN(), birim * 1.2);
    }

    /// <summary>Kırık çizginin <paramref name="x"/> konumundaki y değeri; kapsam dışında NaN.</summary>
    private static double CizgiY(IReadOnlyList<Pt> cizgi, double x)
    {
        // The first segment whose x range contains x (within Eps) gives the result. A vertical
        // segment yields its higher end, and an x outside every segment yields NaN, which
        // AraziOrtusuyor treats as a mismatch.
        for (var i = 0; i + 1 < cizgi.Count; i++)
        {
            var a = cizgi[i];
            var b = cizgi[i + 1];
            if (x >= Math.Min(a.X, b.X) - Eps && x <= Math.Max(a.X, b.X) + Eps)
            {
                if (Math.Abs(b.X - a.X) < 1e-12)
                {
                    return Math.Max(a.Y, b.Y);
                }

                return a.Y + (x - a.X) * (b.Y - a.Y) / (b.X - a.X);
            }
        }

        return double.NaN;
    }
}
