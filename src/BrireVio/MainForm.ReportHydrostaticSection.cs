/*
 * Writes two report sections into a RaporDocx. Each section is anchored at a placeholder paragraph
 * or table, and its content is inserted after that anchor through SonrayaEkle with a ref node that
 * moves forward after every insert. The first section is a per-borehole liquefaction table based
 * on shear-wave velocity. It splits each Vs interval at layer and water-table boundaries, then
 * screens or computes each sub-interval. The second is a hydrostatic uplift section: input table,
 * short- and long-term pressure table, a note, a drawn mechanism image and, only when a check
 * fails, an evaluation with measures. KaldirmaDurumMetni supplies the status text shared by the
 * table.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO.Compression;
using System.Xml.Linq;
using QuadeLin.Cizim;
using QuadeLin.Ortak;
using BrireVio.Models;

namespace BrireVio;

public partial class MainForm : Form
{
    private void VsSivilasmaTablosuEkle(RaporDocx belge,ProjectData project,BoreholeData borehole)
    {
        // Returns without inserting anything when the placeholder paragraph is missing or the
        // project has no Vs profile.
        var para=ParagrafBul(belge,"Vs ve Düzeltilmiş Vs");if(para==null||project.Soil.VsProfile.Count==0)return;
        // The header row is always present, so the later rows.Count <= 1 test means no data row
        // was produced.
        var rows=new List<string[]>{new[]{"Derinlik (m)","Zemin","Vs (m/s)","σ′v (kPa)","Vs₁ (m/s)","Vs₁* (m/s)","CSR","CRR₇,₅","FS","Sonuç"}};
        // _currentBorehole is switched to the given borehole for the loop and restored in finally,
        // even if a calculation throws.
        var previous=_currentBorehole;
        try
        {
            _currentBorehole=borehole;
            var gw=GroundWaterFor(borehole);
            // VsProfile derinliğe göre sıralanır; her aralık tabaka sınırları ve YASS ile alt aralıklara bölünür.
            foreach(var vs in project.Soil.VsProfile.OrderBy(v=>v.StartDepth))
            {
                // Each interval is clipped to 0–20 m; for example 18–25 becomes 18–20. Empty
                // intervals and non-positive velocities are skipped.
                var top=Math.Max(0m,vs.StartDepth);var bottom=Math.Min(20m,vs.EndDepth);if(bottom<=top||vs.ShearWaveVelocity<=0)continue;
                // The SortedSet keeps boundaries sorted and drops duplicates. Only layer tops and
                // bottoms strictly inside the interval split it.
                var boundaries=new SortedSet<decimal>{top,bottom};foreach(var s in borehole.Layers){if(s.TopElevation>top&&s.TopElevation<bottom)boundaries.Add(s.TopElevation);if(s.BottomElevation>top&&s.BottomElevation<bottom)boundaries.Add(s.BottomElevation);}
                // gw.Item1 true means no groundwater; otherwise a level strictly inside the
                // interval adds a split. For example, interval 2–8 with a layer boundary at 5 and
                // water at 3.5 gives 2–3.5, 3.5–5 and 5–8.
                if(!gw.Item1&&gw.Item2>top&&gw.Item2<bottom)boundaries.Add(gw.Item2);
                var points=boundaries.ToList();
                for(var k=0;k<points.Count-1;k++)
                {
                    // Every property is taken at the sub-interval midpoint z0. A missing layer
                    // yields model "—", and fines below zero are clamped to 0. The third stress
                    // value, scaled by Birim.Gm, is what the row reports as σ′v and what feeds Vs₁
                    // and Kσ.
                    var start=points[k];var end=points[k+1];if(end<=start)continue;var z0=(start+end)/2m;var layer=GetLayerAtDepth(z0);var model=layer?.SoilCode??"—";var pi=ParsePlasticityIndex(layer?.PlasticityIndex);var fines=Math.Max(0m,layer?.FineContent??0m);var (sigmaV,_,u)=CalculateVerticalStresses(z0);var sigmaKPa=u*Birim.Gm;
                    // Exclusion reasons accumulate, so a row can list several, joined by commas.
                    var excluded = new List<string>();
                    if (layer == null || !SoilLayerRules.IsLiquefiableSoil(model, layer.UseEscs))
                        excluded.Add("sıvılaşmaya yatkın zemin değil");
                    if (pi >= 12) excluded.Add("PI ≥ 12");
                    // A point exactly at the water level (z0 == gw.Item2) also counts as above it.
                    if (gw.Item1 || z0 <= gw.Item2) excluded.Add("YASS üstü");
                    // Excluded rows and the Vs₁ ≥ Vs₁* case keep "—" in the columns they do not
                    // compute.
                    string vs1="—",vs1Crit="—",csr="—",crr="—",fs="—",result;
                    if(excluded.Count>0)
                    {
                        result="Kapsam dışı ("+string.Join(", ", excluded)+")";
                    }
                    else
                    {
                        var vs1Value=AnalysisMath.CalculateVs1(vs.ShearWaveVelocity,sigmaKPa);var vc=AnalysisMath.CalculateVs1Critical(fines);
                        vs1=RF(vs1Value,"0.#");vs1Crit=RF(vc,"0.#");
                        // When Vs₁ reaches Vs₁*, CRR, CSR and FS are not computed at all.
                        if(vs1Value>=vc) result="Sıvılaşma yok (Vs₁ ≥ Vs₁*)";
                        else
                        {
                            var crrValue=AnalysisMath.CalculateVsCrr75(vs1Value,vc);var csrValue=AnalysisMath.CalculateLiquefactionCsr(sigmaV,u,project.Soil.Sds,z0,project.Settings.LiquefactionMethod);
                            // Kσ is computed in double from the same stress used for Vs₁ and cast
                            // back to decimal.
                            var ks=(decimal)SivilasmaOlcutleri.KSigma((double)sigmaKPa, SivilasmaOlcutleri.RolatifSikilik(0));
                            var factor=AnalysisMath.CalculateVsLiquefactionSafetyFactor(crrValue,project.Soil.Mw,csrValue,ks);
                            csr=RF(csrValue,"0.###");crr=RF(crrValue,"0.###");
                            fs=factor<=0?"—":RF(factor,"0.###");
                            // FS ≤ 0 gives "Değerlendirilemedi"; only FS strictly above 1.10 is
                            // safe, so FS = 1.10 reads as risk and 1.11 as no liquefaction.
                            result=factor<=0?"Değerlendirilemedi":factor>1.10m?"Sıvılaşma yok":"Sıvılaşma riski";
                        }
                    }
                    // The column order must match the header row built above.
                    rows.Add(new[]{RF(start,"0.00")+" – "+RF(end,"0.00"),model,RF(vs.ShearWaveVelocity,"0"),RF(sigmaKPa,"0.#"),vs1,vs1Crit,csr,crr,fs,result});
                }
            }
        }
        finally{_currentBorehole=previous;}
        // Insertion starts right after the placeholder; the placeholder itself stays in the
        // document.
        if (rows.Count <= 1) return;var node=para;
        SonrayaEkle(ref node, Yazi("Tablo", borehole.Name + " — Vs ile sıvılaşma hesap tablosu (Andrus–Stokoe 2000)"));
        SonrayaEkle(ref node, Tablo(rows, 1, null, null, 9638));
        SonrayaEkle(ref node, Par("Vs₁ = Vs·(Pa/σ′v)^0,25 · Vs₁*: ince dane oranına bağlı üst sınır · FS = CRR₇,₅·MSF·Kσ / CSR; FS ≤ 1,10 sıvılaşma riski kabul edilir.", false, false, true, punto2: 16));
    }
    /// <summary>
    /// Missing groundwater short-circuits to the no-check text. Otherwise the long- or short-term
    /// rule is applied with the result's own GuvenlikSayisi.
    /// </summary>
    internal static string KaldirmaDurumMetni(HydrostaticUpliftResult r, bool uzunDonem)
        => r.SuYok
            ? "Yeraltı suyu yok — tahkik gerekmez"
            : !(uzunDonem
                  ? KaldirmaKurali.UzunDonemYeterli(r.LongStabilizingPressure, r.LongWaterPressure, r.GuvenlikSayisi)
                  : KaldirmaKurali.KisaDonemYeterli(r.ShortStabilizingPressure, r.ShortWaterPressure, r.GuvenlikSayisi))
                ? "Risk var (olumsuz koşulların birlikte oluşması hâlinde)"
                : "Yeterli";
    /// <summary>
    /// Fills the hydrostatic uplift section after the table containing "q stabilizan", then removes
    /// that table's anchor.
    /// </summary>
    private static void HidrostatikBolumunuKur(RaporDocx belge,ProjectData project,BoreholeData borehole)
    {
        var uplift=project.HydrostaticUplift;
        var para=TabloBul(belge,new[]{"q stabilizan"});
        // Nothing is written when the anchor is missing or the uplift result is absent or not
        // calculated.
        if(para==null||uplift==null||!uplift.Calculated)return;
        var gw=GroundWaterFor(project,borehole);
        // The validated GS from GecerliGs is what both tables print and what the failure checks
        // below use.
        var gs=KaldirmaKurali.GecerliGs(uplift.GuvenlikSayisi);
        // creep is printed in the data table and in the long-term criterion text; it is applied
        // only to the displayed ratio.
        var creep=0.9m;
        // Four columns hold two parameter/value pairs per row.
        var p=new List<string[]>
        {
            new[]{"Parametre","Değer","Parametre","Değer"},
            new[] {
                "Bodrum kat adedi",
                uplift.BasementCount.ToString(RTr),
                "Temel derinliği Df (m)",
                RF(uplift.FoundationDepth,"0.00")
            },
            new[] {
                "Bodrum kat yüksekliği (m)",
                RF(uplift.BasementStoreyHeight,"0.00"),
                "Temel (radye) kalınlığı (m)",
                RF(uplift.FoundationThickness,"0.00")
            },
            new[] {
                "Perde kalınlığı (m)",
                RF(uplift.WallThickness,"0.00"),
                "Temel oturma alanı (m²)",
                RF(uplift.FoundationArea,"0.#")
            },
            new[] {
                "Döşeme kalınlığı (m)",
                RF(uplift.SlabThickness,"0.00"),
                "YASS derinliği (m)",
                gw.Item1 ? "Yok" : RF(gw.Item2,"0.00")
            },
            new[] {
                "Toplam perde yüksekliği H (m)",
                RF(uplift.WallHeight,"0.00"),
                "γbeton / γsu (t/m³)",
                $"{RF(project.Settings.ConcreteUnitWeight,"0.##")} / {RF(project.Settings.WaterUnitWeight,"0.##")}"
            },
            new[] {
                "Kaldırma güvenlik sayısı GS",
                RF(gs,"0.00"),
                "Kalıcı yük azaltma çarpanı (uzun dönem)",
                RF(creep,"0.00")
            }
        };
        // The q/u ratio shows "—" when the water pressure is zero. For the long term the shown
        // value is creep × ratio; for example, LongRatio 1.50 prints 0.9 × 1.50 = 1.35 against GS.
        var calc=new List<string[]>
        {
            new[]{"Durum","Ortalama stabilize edici basınç q (t/m²)","Su basıncı u (t/m²)","Oran q/u","Ölçüt","Değerlendirme"},
            new[] {
                "Kısa dönem (inşaat — yalnız temel, perde, döşeme)",
                RF(uplift.ShortStabilizingPressure,"0.00"),
                RF(uplift.ShortWaterPressure,"0.00"),
                uplift.ShortWaterPressure > 0?RF(uplift.ShortRatio,"0.00"):"—",
                "q/u ≥ GS = " + RF(gs,"0.00"),KaldirmaDurumMetni(uplift,false)
            },
            new[] {
                "Uzun dönem (işletme — yapı ağırlığı)",
                RF(uplift.LongStabilizingPressure,"0.00"),
                RF(uplift.LongWaterPressure,"0.00"),
                uplift.LongWaterPressure > 0?RF(uplift.LongRatio,"0.00"):"—",
                uplift.LongWaterPressure > 0?$"{RF(creep,"0.00")}·q/u = {RF(creep*uplift.LongRatio,"0.00")} ≥ GS = {RF(gs,"0.00")}":RF(creep,"0.00")+"·q/u ≥ GS = "+RF(gs,"0.00"),KaldirmaDurumMetni(uplift,true)
            }
        };
        var node=para;
        SonrayaEkle(ref node, Yazi("Tablo", "Hidrostatik kaldırma kontrolü — veriler"));
        SonrayaEkle(ref node, Tablo(p, 1, null, null, 9638));
        // An empty paragraph separates the two tables.
        SonrayaEkle(ref node, Par(""));
        SonrayaEkle(ref node, Yazi("Tablo", "Hidrostatik kaldırma kontrolü — yapısal yüklerden hesaplanan ortalama basınçlar"));
        SonrayaEkle(ref node, Tablo(calc, 1, null, null, 9638));
        SonrayaEkle(
            ref node,
            Par(
                "q: kısa dönemde temel + bodrum perdeleri + döşemelerin ağırlığının temel oturma alanına bölünmesiyle; uzun dönemde yapı ağırlığının temel oturma alanına bölünmesiyle bulunan ORTALAMA basınçtır. u = γsu·hw; hw temel tabanının su seviyesi altındaki derinliğidir. " +
                    $"Kısa dönemde q ≥ GS·u, uzun dönemde kalıcı yapı ağırlığı {RF(creep,"0.00")} ile azaltılarak {RF(creep,"0.00")}·q ≥ GS·u aranır (EC7 UPL yaklaşımı; GS = {RF(gs,"0.00")}). " +
                    "Perde ağırlığı eksen çevresi 2(B+L−2t) ile hesaplanır (köşeler bir kez sayılır).",
                false, false, true, punto2: 16));
        // When there is no groundwater a null level is passed, so the drawing omits the water
        // line.
        var png=KaldirmaMekanizmasiPng(uplift,gw.Item1?null:gw.Item2);
        SonrayaEkle(ref node,ResimParagrafi(belge,png,13.5));
        SonrayaEkle(ref node, Yazi("Şekil", "Hidrostatik kaldırma mekanizması"));

        // SuYok short-circuits both checks, so a dry site never triggers the evaluation block.
        var kisaYetersiz = !uplift.SuYok && !KaldirmaKurali.KisaDonemYeterli(uplift.ShortStabilizingPressure, uplift.ShortWaterPressure, gs);
        var uzunYetersiz = !uplift.SuYok && !KaldirmaKurali.UzunDonemYeterli(uplift.LongStabilizingPressure, uplift.LongWaterPressure, gs);
        // The evaluation, likelihood text and measures appear only if the short- or long-term
        // check fails.
        if (kisaYetersiz || uzunYetersiz)
        {
            SonrayaEkle(ref node, Par("Değerlendirme", true));
            SonrayaEkle(ref node, Par(GrRaporKurallari.KaldirmaDegerlendirmesi(kisaYetersiz, uzunYetersiz)));
            SonrayaEkle(ref node, Par("Olasılık değerlendirmesi: ölçülen yeraltı su seviyesi, mevsimsel değişimler, kısa dönem durumunun yalnız inşaat süresince geçerli olması ve kazı tabanında drenajın sağlanması birlikte düşünüldüğünde, bu durumun gerçekleşme olasılığı çok düşüktür. Katlar yükseldikçe yapı ağırlığı hızla arttığından risk inşaatın ilerlemesiyle ortadan kalkar."));
            SonrayaEkle(ref node, Par("Alınabilecek önlemler:", true));
            foreach (var action in new[]
                     {
                         "• Kazı ve bodrum inşaatı süresince kazı içine gelen suyun pompaj ile tahliye edilmesi; gerekirse yeraltı suyunun geçici olarak düşürülmesi.",
                         "• Temel altına drenaj tabakası ve çevre drenaj sistemi yapılması; drenaj sularının güvenli şekilde uzaklaştırılması.",
                         "• İnşaat programının yapı ağırlığını kısa sürede artıracak biçimde (kesintisiz kat ilerlemesi) düzenlenmesi.",
                         "• Gerekirse geçici balast yükü veya çekme kazığı / ankraj ile kaldırmaya karşı ek direnç sağlanması.",
                         "• İnşaat süresince yeraltı su seviyesinin piyezometre ile izlenmesi; su seviyesi yükselirse pompaj önlemlerinin devreye alınması."
                     })
                SonrayaEkle(ref node, Par(action));
        }
        // The anchor is removed last, because it is the node the first insertion was placed after.
        para.Remove();
    }
    /// <summary>
    /// Draws a 1500×980 schematic, scaled to the foundation depth, and returns it as PNG bytes.
    /// </summary>
    private static byte[] KaldirmaMekanizmasiPng(HydrostaticUpliftResult u,decimal?yass)
    {
        using var bmp=new Bitmap(1500,980);using var g=Graphics.FromImage(bmp);g.Clear(Color.White);g.SmoothingMode=SmoothingMode.AntiAlias;
        using var title=new Font("Arial",22,FontStyle.Bold);using var font=new Font("Arial",15);using var small=new Font("Arial",13);
        g.DrawString(QuadeLin.Ortak.OrtakDil.Metin("Hidrostatik Kaldırma Mekanizması"),title,Brushes.Black,40,25);
        // Depth is at least 1 m, and the pixels per metre are 430 / max(3, depth + 1.5). For Df =
        // 6 that gives 57.3 px/m and a base at y ≈ 564. For Df = 0.5 it gives 143.3 px/m and a
        // base at y ≈ 363.
        float groundY=220,depth=(float)Math.Max(1,u.FoundationDepth),scale=430f/Math.Max(3f,depth+1.5f),foundY=groundY+depth*scale,left=360f,right=1060f;
        using (var soil = new HatchBrush(
                   HatchStyle.Percent20,
                   Color.FromArgb(150, 120, 80),
                   Color.FromArgb(235, 222, 195))) {
            // Soil is filled on both sides and below the base, leaving a 60 px bottom margin for
            // the caption.
            g.FillRectangle(soil, 40, groundY, left - 40, 980 - groundY - 60);
            g.FillRectangle(soil, right, groundY, 1500 - right - 40, 980 - groundY - 60);
            g.FillRectangle(soil, left, foundY, right - left, 980 - foundY - 60);
        }
        g.DrawLine(new Pen(Color.FromArgb(110, 80, 40), 3), 40, groundY, 1460, groundY);
        // The structure box extends 120 px above ground to suggest the superstructure.
        using (var conc = new SolidBrush(Color.FromArgb(225, 228, 232)))
            g.FillRectangle(conc, left, groundY - 120, right - left, foundY - groundY + 120);
        using (var structure = new Pen(Color.FromArgb(60, 60, 60), 5))
            g.DrawRectangle(structure, left, groundY - 120, right - left, foundY - groundY + 120);
        // The raft is drawn at least 0.3 m thick so it stays visible.
        float slabY=(float)Math.Max(0.3m,u.FoundationThickness)*scale;
        using (var raft = new HatchBrush(
                   HatchStyle.BackwardDiagonal,
                   Color.FromArgb(80, 80, 80),
                   Color.FromArgb(200, 200, 200)))
            g.FillRectangle(raft, left, foundY - slabY, right - left, slabY);
        // Storey lines split the height from raft top to ground into at least one storey, with the
        // last line at ground level. For example, nb = 2, raft top 500 and ground 220 give lines
        // at 360 and 220.
        int nb=Math.Max(1,u.BasementCount);for(int i=1;i<=nb;i++){g.DrawLine(new Pen(Color.FromArgb(90,90,90),3),left,foundY-slabY-(foundY-slabY-groundY)*i/nb,right,foundY-slabY-(foundY-slabY-groundY)*i/nb);}
        // Water lines are drawn only outside the structure. The soil is tinted only when the water
        // level lies above the foundation base.
        if(yass.HasValue){float yy=groundY+(float)yass.Value*scale;using(var blue=new Pen(Color.FromArgb(0,140,200),3){DashStyle=DashStyle.Dash}){g.DrawLine(blue,40,yy,left,yy);g.DrawLine(blue,right,yy,1460,yy);g.DrawString("YASS ▽",font,Brushes.SteelBlue,60,yy-30);using(var wt=new SolidBrush(Color.FromArgb(40,0,140,200)))if(yy<foundY){g.FillRectangle(wt,40,yy,left-40,980-yy-60);g.FillRectangle(wt,right,yy,1500-right-40,980-yy-60);}}}
        using var arrow=new Pen(Color.FromArgb(0,110,190),4){CustomEndCap=new AdjustableArrowCap(6,7)};
        // Upward arrows every 80 px under the base show the uplift pressure.
        for(float x=left+40;x<right-20;x+=80)g.DrawLine(arrow,x,foundY+120,x,foundY+8);
        g.DrawString(QuadeLin.Ortak.OrtakDil.Metin("u = γsu · hw  (kaldırma basıncı)"),font,Brushes.SteelBlue,left+120,foundY+128);
        // A downward arrow centred above the structure shows the weight.
        using var total=new Pen(Color.FromArgb(170,40,40),7){CustomEndCap=new AdjustableArrowCap(6,7)};float cx=(left+right)/2;g.DrawLine(total,cx,groundY-210,cx,groundY-60);g.DrawString(QuadeLin.Ortak.OrtakDil.Metin("W = yapı ağırlığı → q = W / A"),font,Brushes.Firebrick,cx+18,groundY-200);
        g.DrawString(QuadeLin.Ortak.OrtakDil.Metin("Df = "+RF(u.FoundationDepth,"0.00")+" m"),small,Brushes.Black,right+20,(groundY+foundY)/2);g.DrawString(QuadeLin.Ortak.OrtakDil.Metin("Güvenlik koşulu: q ≥ u"),font,Brushes.Black,40,930);
        return Png(bmp);
    }

    // 2B oturma çözüm metni: adlandırma yalnız kullanılan çözüm dalını yansıtır.
    private static string IkiBCozumMetni(TwoDSettlementResult s2d)
        => s2d.FiniteRaftUsed
            ? $"Doğrusal elastik, sonlu rijitlikli radye–zemin etkileşimi (Mindlin plak, MITC4 elemanları); radye kalınlığı t = {RF(s2d.FiniteRaftThicknessM, "0.##")} m, " +
                $"beton elastisite modülü Ec = {RF(s2d.FiniteRaftConcreteEcMpa, "#,0")} MPa. Ani oturma elastik, konsolidasyon oturması nihai (∞) ve " +
                (s2d.TimeDependentAvailable ? RF(s2d.TimeYears, "0.#") + " yıl sonrası için " : "") +
                "net basınca göre hesaplanmıştır. Açısal distorsiyon ön değerlendirme niteliğindedir."
            : s2d.RigidCompatibilityUsed
                ? "Rijit radye uyumluluk çözümü."
                : "Tanımlı dış yük altında zeminin oturma cevabı (temel rijitliği hesaba katılmamıştır).";
}
