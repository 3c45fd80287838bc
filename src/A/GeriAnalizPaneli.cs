/*
 * Draws a GeriAnalizSonucu as a chart inside a WinForms panel, with phi on the horizontal axis and
 * c on the vertical axis. OnPaint shows a message instead of a chart when there is nothing it can
 * plot. Otherwise it widens both axis ranges to fit every point it will draw, and AdimBul turns
 * those ranges into round grid steps. The local Nokta function maps data values to pixels for
 * every later step. Layers go grid, band, shaded area, curves, markers, then legend, so later
 * layers sit on top.
 */
using Uygulama = Renvefen.Core.Uygulama;
using Renvefen.Core.Uygulama;
using System.Drawing.Drawing2D;
using System.Linq;
using Renvefen.Core;
using QuadeLin.Ortak;

namespace A;

sealed class GeriAnalizPaneli:System.Windows.Forms.Panel
{
    GeriAnalizSonucu? sonuc;
    public GeriAnalizSonucu? Sonuc{get=>sonuc;set=>sonuc=value;}
    public string Baslik{get=>baslik;set=>baslik=value;}
    string baslik=string.Empty;
    public GeriAnalizPaneli()
    {
        // Double buffering stops flicker during the many separate draw calls, and ResizeRedraw
        // repaints the whole panel on resize, because every pixel position depends on Width and
        // Height.
        DoubleBuffered=true;
        ResizeRedraw=true;
        BackColor=System.Drawing.Color.White;
        BorderStyle=System.Windows.Forms.BorderStyle.FixedSingle;
    }
    /// <summary>
    /// Returns a round step of 1, 2, 2.5, 5 or 10 times a power of ten that is at least
    /// range/parts. For example, 37 over 8 gives 4.625 with base 1, so the result is 5. Both inputs
    /// are clamped so a zero range or zero parts cannot reach Log10 or divide by zero.
    /// </summary>
    private static double AdimBul(double aralik,int bolum)
    {
        double ham=System.Math.Max(aralik,1e-9)/System.Math.Max(bolum,1),taban=System.Math.Pow(10,System.Math.Floor(System.Math.Log10(ham)));
        foreach(double carpan in new[]{1.0,2.0,2.5,5.0,10.0})if(carpan*taban>=ham)return carpan*taban;
        return 10*taban;
    }
    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
        // Sonuc is read once into s, so the whole paint uses one consistent result object.
        base.OnPaint(e);var g=e.Graphics;g.SmoothingMode=SmoothingMode.AntiAlias;var s=Sonuc;
        using var font=new System.Drawing.Font(ama.apx.K(),9);
        if(s==null||s.Noktalar.Count==0){g.DrawString(Uygulama.U.Pick(ama.apx.eW(),ama.apx.ew()),font,System.Drawing.Brushes.Gray,12,12);return;}
        if(s.Bilinmeyen==GeriAnalizBilinmeyen.AcisalAdhezyon){g.DrawString(Uygulama.U.Pick(ama.apx.eX(),ama.apx.ex()),font,System.Drawing.Brushes.Gray,12,12);return;}
        // Only reached points with finite C and Phi count toward the axis ranges; at least two are
        // needed to draw a chart.
        var degerli=s.Noktalar.Where(n=>n.Ulasildi&&double.IsFinite(n.C)&&double.IsFinite(n.Phi)).ToList();
        if(degerli.Count<2){g.DrawString(Uygulama.U.Pick(ama.apx.eY(),ama.apx.ey()),font,System.Drawing.Brushes.Gray,12,12);return;}
        // The phi range also covers the old point and every lab point, so those markers never fall
        // outside the plot.
        var phiMin=System.Math.Min(degerli.Min(n=>n.Phi),s.EskiPhi);var phiMax=System.Math.Max(degerli.Max(n=>n.Phi),s.EskiPhi);
        foreach(var lab in s.LabNoktalari){phiMin=System.Math.Min(phiMin,lab.Phi);phiMax=System.Math.Max(phiMax,lab.Phi);}
        var cMax=System.Math.Max(degerli.Max(n=>n.C),s.EskiC);
        foreach(var lab in s.LabNoktalari)cMax=System.Math.Max(cMax,lab.C);
        // The selected pair widens the c range only when one was chosen, because SeciliC is
        // otherwise not drawn.
        if(s.CiftSecildi)cMax=System.Math.Max(cMax,s.SeciliC);
        // A band that is not visible is treated as absent everywhere below, including its legend
        // entry.
        var bandAdayi=s.KorelasyonBandi;var band=bandAdayi!=null&&bandAdayi.Gorunur?s.KorelasyonBandi:null;
        if(band!=null){if(band.PhiVar){phiMin=System.Math.Min(phiMin,band.PhiAlt);phiMax=System.Math.Max(phiMax,band.PhiUst);}
            if(band.CVar)cMax=System.Math.Max(cMax,band.CUst);}
        // The phi span is floored at 1 so that equal phi values still get a usable step.
        var phiAdim=AdimBul(System.Math.Max(phiMax-phiMin,1),8);var cAdim=AdimBul(System.Math.Max(cMax,1),6);
        var phiAlt=System.Math.Floor(phiMin/phiAdim)*phiAdim;
        var phiUst=System.Math.Ceiling(phiMax/phiAdim)*phiAdim;
        if(phiUst-phiAlt<phiAdim)phiUst=phiAlt+phiAdim;
        // Adds 5% headroom above the largest c before rounding up. For example, cMax 23 gives step
        // 5 and a top of ceil(24.15/5)*5 = 25.
        var cUst=System.Math.Ceiling(cMax*1.05/cAdim)*cAdim;
        if(cUst<cAdim)cUst=cAdim;
        // Margins are 56 px left for the c labels, 16 px right and top, and 40 px bottom for the
        // phi labels.
        float genislik=Width-56-16;
        float yukseklik=Height-16-40;
        // Panels too small for a 40 px plot are left blank apart from the background.
        if(genislik<40||yukseklik<40)return;
        // Pixel y is inverted so that c = 0 sits at the bottom edge of the plot.
        System.Drawing.PointF Nokta(double phi,double c)=>new System.Drawing.PointF((float)(56+(phi-phiAlt)/(phiUst-phiAlt)*genislik),(float)(16f+yukseklik-c/cUst*yukseklik));
        // Curve points keep only reached entries with finite C before they are mapped to pixels.
        System.Drawing.PointF[] Egri(double hedef)=>s.Egri(hedef).Where(n=>n.Ulasildi&&double.IsFinite(n.C)).Select(n=>Nokta(n.Phi,n.C)).ToArray();
        using var gridPen=new System.Drawing.Pen(System.Drawing.Color.Gainsboro);
        // The 1e-9 tolerance keeps the last gridline even when repeated addition of the step lands
        // slightly past the upper bound.
        for(double phi=phiAlt;phi<=phiUst+1e-9;phi+=phiAdim){var alt=Nokta(phi,0);var ust=Nokta(phi,cUst);g.DrawLine(gridPen,alt,ust);g.DrawString(phi.ToString(ama.apx.CB(),OrtakDil.Kultur),font,System.Drawing.Brushes.Black,alt.X-10,alt.Y+4);}
        for(double c=0;c<=cUst+1e-9;c+=cAdim){var sol=Nokta(phiAlt,c);var sag=Nokta(phiUst,c);g.DrawLine(gridPen,sol,sag);g.DrawString(c.ToString(ama.apx.CB(),OrtakDil.Kultur),font,System.Drawing.Brushes.Black,4,sol.Y-8);}
        g.DrawRectangle(System.Drawing.Pens.DimGray,56,16,genislik,yukseklik);
        g.DrawString(ama.apx.EI(),font,System.Drawing.Brushes.Black,56+genislik/2-14,Height-20);
        g.DrawString(ama.apx.EH(),font,System.Drawing.Brushes.Black,2,0);
        if(band!=null)
        {
            // A band without a phi range spans the full width, and one without a c range spans the
            // full height. CAlt and CUst are clamped to 0 so the band cannot extend below the
            // axis.
            var kose1=Nokta(band.PhiVar ? band.PhiAlt:phiAlt,band.CVar ? System.Math.Max(0,band.CAlt):0);var kose2=Nokta(band.PhiVar ? band.PhiUst:phiUst,band.CVar ? System.Math.Max(0,band.CUst):cUst);
            var bandX=System.Math.Min(kose1.X,kose2.X);var bandY=System.Math.Min(kose1.Y,kose2.Y);
            // Width and height are at least 6 px, so a band with equal bounds still shows as a
            // small box.
            var bandG=System.Math.Max(System.Math.Abs(kose2.X-kose1.X),6);var bandY2=System.Math.Max(System.Math.Abs(kose2.Y-kose1.Y),6);
            using var bandBrush=new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(90,255,190,90));
            using var bandPen=new System.Drawing.Pen(System.Drawing.Color.FromArgb(205,120,15),2);
            g.FillRectangle(bandBrush,bandX,bandY,bandG,bandY2);g.DrawRectangle(bandPen,bandX,bandY,bandG,bandY2);
        }
        // The shaded area joins the lowest-target curve to the highest-target curve, with the
        // second curve reversed so the polygon outline closes without crossing itself.
        var hedefler=s.Hedefler.OrderBy(h=>h).ToList();if(hedefler.Count>=2){var ilkEgri=Egri(hedefler.First());var sonEgri=Egri(hedefler.Last());
            if(ilkEgri.Length>=2&&sonEgri.Length>=2){var alan=new System.Collections.Generic.List<System.Drawing.PointF>(ilkEgri);alan.AddRange(sonEgri.Reverse());using var area=new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(70,120,160,230));g.FillPolygon(area,alan.ToArray());}}
        // A target of 1 is drawn black with a 3 px pen, targets below 1 in blue and targets above
        // 1 in red, and each point gets a 6 px square.
        foreach(var hedef in hedefler){var egri=Egri(hedef);var birMi=System.Math.Abs(hedef-1)<1e-9;var renk=birMi?System.Drawing.Color.Black:hedef<1?System.Drawing.Color.RoyalBlue:System.Drawing.Color.Firebrick;using var pen=new System.Drawing.Pen(renk,birMi?3:2);if(egri.Length>=2)g.DrawLines(pen,egri);using var brush=new System.Drawing.SolidBrush(renk);foreach(var p in egri)g.FillRectangle(brush,p.X-3,p.Y-3,6,6);}
        // Lab points are drawn as 7 px diamonds, and a label is added only when the name is
        // non-empty.
        foreach(var lab in s.LabNoktalari){var labNokta=Nokta(lab.Phi,lab.C);g.FillPolygon(System.Drawing.Brushes.MediumOrchid,new[]{new System.Drawing.PointF(labNokta.X,labNokta.Y-7),new System.Drawing.PointF(labNokta.X+7,labNokta.Y),new System.Drawing.PointF(labNokta.X,labNokta.Y+7),new System.Drawing.PointF(labNokta.X-7,labNokta.Y)});if(lab.Ad.Length>0)g.DrawString(lab.Ad,font,System.Drawing.Brushes.Purple,labNokta.X+8,labNokta.Y-8);}
        var eskiNokta=Nokta(s.EskiPhi,s.EskiC);g.FillRectangle(System.Drawing.Brushes.Gray,eskiNokta.X-5,eskiNokta.Y-5,10,10);
        if(s.CiftSecildi){var seciliNokta=Nokta(s.SeciliPhi,s.SeciliC);g.FillRectangle(System.Drawing.Brushes.SeaGreen,seciliNokta.X-7,seciliNokta.Y-7,14,14);}
        float satirY=20;
        // Each legend entry moves satirY down 16 px, so entries stack in the order they are
        // called.
        void Gosterge(System.Drawing.Color renk,string metin){using var renkBrush=new System.Drawing.SolidBrush(renk);g.FillRectangle(renkBrush,64,satirY+3,10,10);g.DrawString(metin,font,System.Drawing.Brushes.Black,78,satirY);satirY+=16;}
        Gosterge(System.Drawing.Color.RoyalBlue,Uygulama.U.Pick(ama.apx.eZ(),ama.apx.ez()));Gosterge(System.Drawing.Color.Black,Uygulama.U.Pick(ama.apx.FA(),ama.apx.Fa()));Gosterge(System.Drawing.Color.Firebrick,Uygulama.U.Pick(ama.apx.FB(),ama.apx.Fb()));Gosterge(System.Drawing.Color.MediumOrchid,Uygulama.U.Pick(ama.apx.FC(),ama.apx.Fc()));Gosterge(System.Drawing.Color.SeaGreen,Uygulama.U.Pick(ama.apx.FD(),ama.apx.Fd()));Gosterge(System.Drawing.Color.Gray,Uygulama.U.Pick(ama.apx.FE(),ama.apx.Fe()));if(band!=null)Gosterge(System.Drawing.Color.FromArgb(255,190,90),Uygulama.U.Pick(ama.apx.FF(),ama.apx.Ff()));
    }
}
