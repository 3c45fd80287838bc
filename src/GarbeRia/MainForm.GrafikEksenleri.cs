/*
 * Renders the form's charts into bitmaps: series curves over each record's samples, frequency
 * profiles of checked records, a two-series comparison for the selected record, and a
 * log-frequency chart built from three parallel value lists. Each Render method follows the same
 * steps: make a white antialiased bitmap, take the fixed plot rectangle, draw the title, derive
 * axis ranges from finite scaled data, round them with the Nice helpers, then draw axes and
 * curves. When there is nothing to plot, each one draws default-range axes and returns early.
 * Selection state comes from the form's checkboxes, combos, selectedRecord and the depth, velocity
 * and density lists.
 */
using Dialogs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace GarbeRia;

public partial class MainForm : Form
{
    /// <summary>
    /// Plots every checked record when UseFilterCheck is on, otherwise only selectedRecord, or
    /// nothing. The x range spans the first and last Samples of each usable record, and the y range
    /// spans selector values multiplied by factor.
    /// </summary>
    Bitmap RenderSeriesChart(Size size, string title, string xTitle, string yTitle,
        Func<SeismicRecord, List<double>> selector, double factor)
    {
        Bitmap bmp = CreateBitmap(size);
        using var g = Graphics.FromImage(bmp);
        PrepareGraphics(g);
        List<SeismicRecord> curves = UseFilterCheck.Checked ? RecordCheckList.CheckedItems.Cast<SeismicRecord>().ToList() : (selectedRecord != null ? new List<SeismicRecord>{selectedRecord} : new List<SeismicRecord>());
        Rectangle rect = GetPlotArea(bmp.Size);
        DrawTitle(g, title);
        // Empty input or no record with two or more points still yields framed axes, at 0..10 by
        // -0.1..0.1.
        if (curves.Count == 0 || !TryGetCombinedRange(curves, selector, factor, out double x0, out double x1, out double y0, out double y1)) { DrawLinearAxes(g, rect, xTitle, yTitle, 0, 10, -0.1, 0.1); return bmp; }
        // x snaps to 0 when its start is not clearly negative. Each side of y is rounded away from
        // zero on its own, so zero stays inside the y range.
        NiceLinearRange(ref x0, ref x1); NiceLogRange(ref y0, ref y1);
        DrawLinearAxes(g, rect, xTitle, yTitle, x0, x1, y0, y1);
        foreach (var c in curves) DrawSeriesCurve(g, rect, c.Samples, selector(c), factor, c.HighlightColor, x0, x1, y0, y1, 1.15f, DashStyle.Solid);
        return bmp;
    }

    /// <summary>
    /// Picks title, y label and factor from DirectionCombo, and picks a log or linear frequency
    /// axis from cnt index 1. Only checked records with a non-empty Spectrum are drawn.
    /// </summary>
    Bitmap RenderProfileChart(Size size)
    {
        Bitmap bmp = CreateBitmap(size); using var g = Graphics.FromImage(bmp); PrepareGraphics(g);
        // Math.Max turns a SelectedIndex of -1 (no selection) into mode 0.
        int mode = Math.Max(0, DirectionCombo.SelectedIndex); bool logAxis = cnt.SelectedIndex == 1;
        string title = mode == 1 ? "Genlik-Frekans Analizi" : (mode == 2 ? "Faz-Frekans Analizi" : "Hız-Frekans Analizi");
        string yTitle = mode == 1 ? "Amplitüd (şişme)" : (mode == 2 ? "Faz (mrad)" : "Faz hızı (m/s)");
        // Values in modes 1 and 2 are multiplied by 100 before plotting; mode 0 is plotted
        // unscaled.
        double factor = mode == 0 ? 1.0 : 100.0;
        Rectangle rect = GetPlotArea(bmp.Size);
        DrawTitle(g, title + (logAxis ? " (log f)" : " (doğrusal f)") + " — dalga grubu: " + GetModeLabel(Math.Max(0,UnitCombo.SelectedIndex)));
        var listed = RecordCheckList.CheckedItems.Cast<SeismicRecord>().Where(x=>x.Spectrum.Count>0).ToList();
        if (listed.Count==0)
        {
            if(logAxis)DrawLogAxes(g,rect,"Frekans (Hz)",yTitle,0.01,10,0,mode==0?1:10); else DrawLinearAxes(g,rect,"Frekans (Hz)",yTitle,0,10,0,mode==0?1:10);
            // The message appears only when records are checked but none of them has a spectrum.
            if(RecordCheckList.CheckedItems.Count>0) g.DrawString(Lang.T("Günlük hazır spektrum yok. Yeniden veri aktarımı gerekli."),Font,Brushes.DimGray,rect.Left+12,rect.Top+12);
            return bmp;
        }
        // The frequency range is fixed at 10 Hz, starting at 0.01 on a log axis because log10
        // needs a positive start. Only y comes from the data.
        double x0=logAxis?0.01:0.0,x1=10.0,y0=0.0,y1=0.0;
        foreach(var spec in listed)
        {
            var values=mode==2?spec.Errors:(mode==1?spec.Picks:spec.Fit);
            for(int i=0;i<values.Count;i++) if(double.IsFinite(values[i])) y1=Math.Max(y1,values[i]*factor);
        }
        // With no positive value the top defaults to 1 or 10. NiceAxisMax then pins the bottom to
        // 0, e.g. y1=37 becomes 40.
        if(y1<=0) y1=mode==0?1:10; NiceAxisMax(ref y0,ref y1);
        if(logAxis) DrawLogAxes(g,rect,"Frekans (Hz)",yTitle,x0,x1,y0,y1); else DrawLinearAxes(g,rect,"Frekans (Hz)",yTitle,x0,x1,y0,y1);
        foreach(var spec in listed)
        {
            var values=mode==2?spec.Errors:(mode==1?spec.Picks:spec.Fit);
            // x values come from spec.Spectrum, and the chosen list is paired with them index by
            // index.
            if(logAxis) DrawLogPolyline(g,rect,spec.Spectrum,values,factor,spec.HighlightColor,x0,x1,y0,y1,1.25f,DashStyle.Solid); else DrawSeriesCurve(g,rect,spec.Spectrum,values,factor,spec.HighlightColor,x0,x1,y0,y1,1.25f,DashStyle.Solid);
        }
        // The explanatory note is drawn only for mode 0 on the log axis.
        if(logAxis && mode==0)
        {
             using var f=new Font(Font.FontFamily,7.2f); g.DrawString(Lang.T("Hızda yüksek frekans gürültüsü kesiti şöyle uygulanır: - bölünen trasenin ortalama mikro hareketi = toplamın ortalama mikro hareketinden. karmaşık spektrumun varoluşu, dolayısıyla kompleks spektrum boyunca hızın varolduğu sonucu çıkar. Modüllere göre güçlerin toplamı k(t) izin verilir. Bir trasenin tüm kesitleri için, bu tam olarak toplu ortalama hızdır. - toplanan hızı olan bir tutan adım hazırlanır. bust sinyalinden çıkarılır. trace verilen, yüksek frekanslı gürültünün kaldırıldığı duruma uygun şekilde optimize edilmiştir, bundan dolayıdır ki öncülükçe bir seçim düzeltimi gereklidir."),f,Brushes.DimGray,rect.Left+8,rect.Bottom-20);
        }
        return bmp;
    }
    /// <summary>
    /// With AutoThicknessCheck on, the y range is built from xs, widened by ys, and both curves are
    /// drawn. Otherwise only ys is drawn. Both selectors feed y values; x always comes from
    /// selectedRecord.Samples.
    /// </summary>
    Bitmap RenderComparisonChart(Size size,string title,string xTitle,string yTitle,Func<SeismicRecord,List<double>> xSel,Func<SeismicRecord,List<double>> ySel,double yoff)
    {
        Bitmap bmp=CreateBitmap(size); using var g=Graphics.FromImage(bmp); PrepareGraphics(g); Rectangle rect=GetPlotArea(bmp.Size);
        DrawTitle(g,title);
        if(selectedRecord==null){DrawLinearAxes(g,rect,xTitle,yTitle,0,10,-0.1,0.1);return bmp;}
        var xs=xSel(selectedRecord); var ys=ySel(selectedRecord); var showProcessed=AutoThicknessCheck.Checked;
        var displayY=showProcessed?xs:ys;
        if(!TryGetRange(selectedRecord.Samples,displayY,yoff,out double x0,out double x1,out double y0,out double y1)){DrawLinearAxes(g,rect,xTitle,yTitle,0,10,-0.1,0.1);return bmp;}
        // UpdateScaledRange pads by 5% again, on top of the padding TryGetRange already added.
        if(showProcessed) UpdateScaledRange(ys,yoff,ref y0,ref y1);
        NiceLinearRange(ref x0,ref x1); NiceLogRange(ref y0,ref y1);
        DrawLinearAxes(g,rect,xTitle,yTitle,x0,x1,y0,y1);
        // These colours match the swatches drawn by DrawLegend.
        var processedColr=Color.FromArgb(185,190,45,45);
        var rawColor=Color.FromArgb(24,73,132);
        if(showProcessed) DrawSeriesCurve(g,rect,selectedRecord.Samples,xs,yoff,processedColr,x0,x1,y0,y1,1.15f,DashStyle.Dash);
        DrawSeriesCurve(g,rect,selectedRecord.Samples,ys,yoff,rawColor,x0,x1,y0,y1,1.85f,DashStyle.Solid);
        DrawLegend(g,rect,showProcessed);
        return bmp;
    }
    /// <summary>
    /// Uses only the first n entries, where n is the length of the shortest of the three lists, and
    /// needs a selected record plus at least two points.
    /// </summary>
    Bitmap RenderFrequencyChart(Size size)
    {
        Bitmap bmp=CreateBitmap(size); using var g=Graphics.FromImage(bmp); PrepareGraphics(g); Rectangle rect=GetPlotArea(bmp.Size);
        DrawTitle(g,"P-V Eğri Analizi");
        int n=Math.Min(depthValues.Count,Math.Min(velocityValues.Count,densityValues.Count));
        if(selectedRecord==null || n<2){DrawLogAxes(g,rect,"Taşıyıcı frekans (kHz)","Örtük hız (m/s)",0.1,100,0,1);return bmp;}
        // Depth is clamped to 1e-12 to avoid division by zero. For example, Depth 0.01 gives
        // 0.5/0.01=50, which is under the 100 cap.
        double maxFk=Math.Min(100.0,0.5/Math.Max(selectedRecord.Depth,1e-12));
        double y0=0,y1=0;
        for(int i=0;i<n;i++)
        {
            if(depthValues[i]<0.1)continue;
            // break stops the scan at the first value above maxFk, so later entries are never
            // examined; the y maximum therefore assumes depthValues ascend.
            if(depthValues[i]>maxFk)break;
            y1=Math.Max(y1,Math.Max(velocityValues[i],densityValues[i]));
        }
        if(y1<=0)y1=1; NiceAxisMax(ref y0,ref y1);
        DrawLogAxes(g,rect,"Taşıyıcı frekans (kHz)","Örtük hız (m/s)",0.1,100,y0,y1);
        var processedColr=Color.FromArgb(185,190,45,45); var rawColor=Color.FromArgb(24,73,132);
        if(AutoThicknessCheck.Checked)DrawLogPolyline(g,rect,depthValues,velocityValues,1,processedColr,0.1,100,y0,y1,1.15f,DashStyle.Dash);
        DrawLogPolyline(g,rect,depthValues,densityValues,1,rawColor,0.1,100,y0,y1,1.85f,DashStyle.Solid);
        // The marker is drawn only when fMax lies below the axis end of 100, and it is clamped to
        // at least the axis start of 0.1.
        double fMax=0.5/Math.Max(selectedRecord.Depth,1e-12); if(fMax<100)DrawLogMarker(g,rect,Math.Max(0.1,fMax),0.1,100,"Esas hız fk < 125/V_tri",Color.DarkSlateGray);
        DrawLegend(g,rect,AutoThicknessCheck.Checked);
        return bmp;
    }
    /// <summary>
    /// Drawn 172 px left of the plot's right edge; when a processed entry is present it sits on top
    /// and pushes the raw entry down 18 px.
    /// </summary>
    void DrawLegend(Graphics g,Rectangle rect,bool hasProcessed){using var f=new Font(Font.FontFamily,7.8f); float x=rect.Right-172,y=rect.Top+8; if(hasProcessed){using var p=new Pen(Color.FromArgb(200,190,45,45),1.2f){DashStyle=DashStyle.Dash};g.DrawLine(p,x,y+6,x+24,y+6);g.DrawString(Lang.T("İşlenmiş veri"),f,Brushes.Firebrick,x+30,y);y+=18;} using var r=new Pen(Color.FromArgb(24,73,132),1.9f);g.DrawLine(r,x,y+6,x+24,y+6);g.DrawString(Lang.T("Ham veri"),f,Brushes.Navy,x+30,y);}
    /// <summary>
    /// The 16 px minimum keeps zero or negative control sizes from producing an invalid bitmap.
    /// </summary>
    static Bitmap CreateBitmap(Size s)=>new Bitmap(Math.Max(16,s.Width),Math.Max(16,s.Height));
    static void PrepareGraphics(Graphics g){g.Clear(Color.White);g.SmoothingMode=SmoothingMode.AntiAlias;g.TextRenderingHint=System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;}
    /// <summary>
    /// Margins are 78 left, 28 top, 18 right and 54 bottom, with at least 10 px each way. A 400x300
    /// bitmap gives a rectangle at (78,28) of size 304x218.
    /// </summary>
    static Rectangle GetPlotArea(Size s)=>new(78,28,Math.Max(10,s.Width-78-18),Math.Max(10,s.Height-28-54));
    void DrawTitle(Graphics g,string t){using var f=new Font(Font.FontFamily,8.5f,FontStyle.Bold);using Brush b=new SolidBrush(Color.FromArgb(45,58,72));g.DrawString(Lang.T(t),f,b,6,5);}
    /// <summary>
    /// Non-finite or zero-width ranges are replaced locally with 0..1 for x and -1..1 for y; the
    /// caller's values are unchanged. About seven grid intervals are drawn per axis.
    /// </summary>
    void DrawLinearAxes(Graphics g,Rectangle rect,string xTitle,string yTitle,double x0,double x1,double y0,double y1)
    {
        if(!double.IsFinite(x0)||!double.IsFinite(x1)||Math.Abs(x1-x0)<1e-20){x0=0;x1=1;}
        if(!double.IsFinite(y0)||!double.IsFinite(y1)||Math.Abs(y1-y0)<1e-20){y0=-1;y1=1;}
        using var axis=new Pen(Color.FromArgb(145,153,164));
        using var grid=new Pen(Color.FromArgb(232,235,239));
        using var zero=new Pen(Color.FromArgb(120,128,138),1.15f);
        using Brush brush=new SolidBrush(Color.FromArgb(65,73,83));
        using var font=new Font(Font.FontFamily,7.5f);
        using var titleFont=new Font(Font.FontFamily,8.2f);
        // sx is the first multiple of dx at or above x0, and the 1e-12 keeps x0 itself when it is
        // a multiple. For 0..10, dx=NiceStep(1.43)=1, giving ticks 0,1,…,10.
        double dx=NiceStep((x1-x0)/7),dy=NiceStep((y1-y0)/7); double sx=Math.Ceiling((x0-1e-12)/dx)*dx,sy=Math.Ceiling((y0-1e-12)/dy)*dy;
        // The dx*1e-7 tolerance keeps the last tick despite accumulated rounding, and i<100 bounds
        // the loop.
        for(int i=0;sx<=x1+dx*1e-7&&i<100;sx+=dx,i++)
        {
            float px=rect.Left+(float)((sx-x0)/(x1-x0)*rect.Width);
            if(px<rect.Left-1||px>rect.Right+1)continue;
            g.DrawLine(grid,px,rect.Top,px,rect.Bottom);
            string text=FormatTick(sx);
            var measure=g.MeasureString(Lang.T(text),font);
            g.DrawString(Lang.T(text),font,brush,px-measure.Width/2,rect.Bottom+4);
        }
        for(int i=0;sy<=y1+dy*1e-7&&i<100;sy+=dy,i++)
        {
            float py=rect.Bottom-(float)((sy-y0)/(y1-y0)*rect.Height);
            if(py<rect.Top-1||py>rect.Bottom+1)continue;
            g.DrawLine(grid,rect.Left,py,rect.Right,py);
            string text=FormatTick(sy);
            var measure=g.MeasureString(Lang.T(text),font);
            g.DrawString(Lang.T(text),font,brush,rect.Left-measure.Width-6,py-measure.Height/2);
        }
        // The zero line is drawn only when the range strictly straddles zero.
        if(y0<0 && y1>0)
        {
            float zy=rect.Bottom-(float)((0-y0)/(y1-y0)*rect.Height);
            g.DrawLine(zero,rect.Left,zy,rect.Right,zy);
        }
        g.DrawRectangle(axis,rect);
        var xs=g.MeasureString(Lang.T(xTitle),titleFont);
        g.DrawString(Lang.T(xTitle),titleFont,Brushes.Black,rect.Left+(rect.Width-xs.Width)/2,rect.Bottom+28);
        // Save and Restore keep the rotation for the vertical title from affecting later drawing
        // on g.
        var st=g.Save();
        g.TranslateTransform(13,rect.Top+rect.Height/2f);
        g.RotateTransform(-90);
        var ys=g.MeasureString(Lang.T(yTitle),titleFont);
        g.DrawString(Lang.T(yTitle),titleFont,Brushes.Black,-ys.Width/2,0);
        g.Restore(st);
    }

    /// <summary>
    /// A non-positive x start becomes 0.1, and an x end at or below the start becomes start×1000.
    /// Grid lines fall at k·10^d for k=1..9, and only the decade lines (k=1) are labelled.
    /// </summary>
    void DrawLogAxes(Graphics g,Rectangle rect,string xTitle,string yTitle,double x0,double x1,double y0,double y1)
    {
        if(!double.IsFinite(x0)||x0<=0)x0=0.1; if(!double.IsFinite(x1)||x1<=x0)x1=x0*1000;
        if(!double.IsFinite(y0)||!double.IsFinite(y1)||Math.Abs(y1-y0)<1e-20){y0=-1;y1=1;}
        using var axis=new Pen(Color.FromArgb(145,153,164));
        using var grid=new Pen(Color.FromArgb(232,235,239));
        using var minor=new Pen(Color.FromArgb(244,246,248));
        using var zero=new Pen(Color.FromArgb(120,128,138),1.15f);
        using Brush brush=new SolidBrush(Color.FromArgb(65,73,83));
        using var font=new Font(Font.FontFamily,7.5f);
        using var titleFont=new Font(Font.FontFamily,8.2f);
        double lx0=Math.Log10(x0),lx1=Math.Log10(x1);
        // For 0.1..100 the decades run from -1 to 2, giving labels 0.1, 1, 10 and 100 with eight
        // minor lines inside each decade.
        int minDecade=(int)Math.Floor(lx0),maxDecade=(int)Math.Ceiling(lx1);
        for(int decade=minDecade;decade<=maxDecade;decade++)
        {
            double baseV=Math.Pow(10,decade);
            for(int k=1;k<=9;k++)
            {
                // The relative 1e-12 tolerance keeps endpoint values such as exactly 100 from
                // being dropped by floating-point error.
                double v=k*baseV; if(v<x0*(1-1e-12)||v>x1*(1+1e-12))continue;
                float px=rect.Left+(float)((Math.Log10(v)-lx0)/(lx1-lx0)*rect.Width);
                if(k==1){g.DrawLine(grid,px,rect.Top,px,rect.Bottom);string text=FormatTick(v);var sizeText=g.MeasureString(Lang.T(text),font);g.DrawString(Lang.T(text),font,brush,px-sizeText.Width/2,rect.Bottom+4);}
                else g.DrawLine(minor,px,rect.Top,px,rect.Bottom);
            }
        }
        // The y axis is linear and uses the same tick rules as DrawLinearAxes.
        double dy=NiceStep((y1-y0)/7); double sy=Math.Ceiling((y0-1e-12)/dy)*dy;
        for(int i=0;sy<=y1+dy*1e-7&&i<100;sy+=dy,i++)
        {
            float py=rect.Bottom-(float)((sy-y0)/(y1-y0)*rect.Height);
            if(py<rect.Top-1||py>rect.Bottom+1)continue;
            g.DrawLine(grid,rect.Left,py,rect.Right,py);
            string text=FormatTick(sy);
            var measure=g.MeasureString(Lang.T(text),font);
            g.DrawString(Lang.T(text),font,brush,rect.Left-measure.Width-6,py-measure.Height/2);
        }
        if(y0<0 && y1>0)
        {
            float zy=rect.Bottom-(float)((0-y0)/(y1-y0)*rect.Height);
            g.DrawLine(zero,rect.Left,zy,rect.Right,zy);
        }
        g.DrawRectangle(axis,rect);
        var xs=g.MeasureString(Lang.T(xTitle),titleFont);
        g.DrawString(Lang.T(xTitle),titleFont,Brushes.Black,rect.Left+(rect.Width-xs.Width)/2,rect.Bottom+28);
        var st=g.Save();
        g.TranslateTransform(13,rect.Top+rect.Height/2f);
        g.RotateTransform(-90);
        var ys=g.MeasureString(Lang.T(yTitle),titleFont);
        g.DrawString(Lang.T(yTitle),titleFont,Brushes.Black,-ys.Width/2,0);
        g.Restore(st);
    }

    /// <summary>
    /// Values within 5e-12 of zero print as 0, and at most two decimals are shown, so 1.234 becomes
    /// "1.23".
    /// </summary>
    static string FormatTick(double v)
    {
        if(Math.Abs(v)<5e-12)v=0;return v.ToString("0.##",GetNumberFormat());
    }
    /// <summary>
    /// Scales v to a mantissa f in [1,10) and maps it to 1, 2, 2.5, 5 or 10. For example, v=0.3
    /// gives p=0.1 and f=3, which maps to 2.5, so the step is 0.25; invalid or non-positive input
    /// gives 1.
    /// </summary>
    static double NiceStep(double v)
    {
        if(!double.IsFinite(v) || v<=0) return 1;
        double e=Math.Floor(Math.Log10(v)); double p=Math.Pow(10,e); double f=v/p;
        double step=f<1.5?1:f<2.25?2:f<3.5?2.5:f<7.5?5:10;
        return step*p;
    }
    /// <summary>
    /// Rounds a span up to a whole number of cells, each about a sixth of the span; v=10 gives
    /// cell=NiceStep(1.67)=2, so the result is 10.
    /// </summary>
    static double NiceStepForSpan(double v)
    {
        if(!double.IsFinite(v) || v<=0) return 1;
        double cell=NiceStep(v/6);
        return Math.Ceiling(v/cell)*cell;
    }
    /// <summary>
    /// Example: lo=0.3 and hi=9.6 give cell=NiceStep(1.33)=1; lo becomes 0 and hi becomes 10. A
    /// clearly negative lo is floored to a cell multiple instead.
    /// </summary>
    static void NiceLinearRange(ref double lo,ref double hi)
    {
        if(!double.IsFinite(lo)||!double.IsFinite(hi)||hi<=lo){lo=0;hi=10;return;}
        double cell=NiceStep((hi-lo)/7);
        if(lo>=-cell*0.05) lo=0; else lo=Math.Floor(lo/cell)*cell;
        hi=Math.Ceiling(hi/cell)*cell;
        if(hi<=lo) hi=lo+cell;
    }
    /// <summary>
    /// Rounds each side away from zero, using a cell sized to a quarter of that side's magnitude; a
    /// side that does not cross zero becomes 0. Example: -0.37..1.8 gives hi cell 0.5 and hi 2.0,
    /// lo cell 0.1 and lo -0.4.
    /// </summary>
    static void NiceLogRange(ref double lo,ref double hi)
    {
        if(!double.IsFinite(lo)||!double.IsFinite(hi)){lo=-0.1;hi=0.1;return;}
        if(hi>0){double cellHi=NiceStep(Math.Max(hi,1e-12)/4);hi=Math.Ceiling(hi/cellHi)*cellHi;}else hi=0;
        if(lo<0){double absLo=Math.Abs(lo);double cellLo=NiceStep(Math.Max(absLo,1e-12)/4);lo=-Math.Ceiling(absLo/cellLo)*cellLo;}else lo=0;
        if(Math.Abs(hi-lo)<1e-20){lo=-0.1;hi=0.1;}
    }
    static void NiceAxisMax(ref double lo,ref double hi)
    {
        lo=0; if(!double.IsFinite(hi)||hi<=0)hi=1; double cell=NiceStep(hi/7); hi=Math.Ceiling(hi/cell)*cell;
    }
    /// <summary>
    /// Records with fewer than two paired points are skipped. x uses the first and last sample, not
    /// a scan of all samples. Returns false when no record is usable, though the outputs are still
    /// normalised.
    /// </summary>
    static bool TryGetCombinedRange(IEnumerable<SeismicRecord> curves,Func<SeismicRecord,List<double>> selector,double factor,out double x0,out double x1,out double y0,out double y1)
    {
        x0=double.PositiveInfinity;x1=double.NegativeInfinity;y0=double.PositiveInfinity;y1=double.NegativeInfinity;bool has=false;
        foreach(var p in curves){var vals=selector(p);int n=Math.Min(p.Samples.Count,vals.Count);if(n<2)continue;has=true;x0=Math.Min(x0,p.Samples[0]);x1=Math.Max(x1,p.Samples[n-1]);for(int i=0;i<n;i++){double v=vals[i]*factor;if(double.IsFinite(v)){y0=Math.Min(y0,v);y1=Math.Max(y1,v);}}}
        ValidateRangePair(ref x0,ref x1,ref y0,ref y1);return has;
    }
    /// <summary>
    /// Handles one series the same way, returning fixed defaults and false when fewer than two
    /// paired points exist.
    /// </summary>
    static bool TryGetRange(List<double> xs,List<double> ys,double factor,out double x0,out double x1,out double y0,out double y1)
    {int n=Math.Min(xs.Count,ys.Count);if(n<2){x0=0;x1=1;y0=-1;y1=1;return false;}x0=xs[0];x1=xs[n-1];y0=double.PositiveInfinity;y1=double.NegativeInfinity;for(int i=0;i<n;i++){double v=ys[i]*factor;if(double.IsFinite(v)){y0=Math.Min(y0,v);y1=Math.Max(y1,v);}}ValidateRangePair(ref x0,ref x1,ref y0,ref y1);return true;}
    static void UpdateScaledRange(List<double> ys,double factor,ref double lo,ref double hi)
    {
        foreach(var v0 in ys){double v=v0*factor; if(double.IsFinite(v)){lo=Math.Min(lo,v);hi=Math.Max(hi,v);}}
        AddRangeMargin(ref lo,ref hi);
    }
    /// <summary>
    /// Only y gets padding; x is just reset to 0..1 when it is degenerate.
    /// </summary>
    static void ValidateRangePair(ref double x0,ref double x1,ref double y0,ref double y1)
    {
        if(!double.IsFinite(x0)||!double.IsFinite(x1)||Math.Abs(x1-x0)<1e-20){x0=0;x1=1;}
        AddRangeMargin(ref y0,ref y1);
    }
    /// <summary>
    /// Infinite bounds left from an all-non-finite scan become -1..1. A zero-width range is padded
    /// by max(1, 5%·|hi|), so 3..3 becomes 2..4. Otherwise 5% is added on each side, so 0..10
    /// becomes -0.5..10.5.
    /// </summary>
    static void AddRangeMargin(ref double lo,ref double hi)
    {
        if(!double.IsFinite(lo)||!double.IsFinite(hi)){lo=-1;hi=1;return;}
        if(Math.Abs(hi-lo)<1e-20){double pad=Math.Max(1,Math.Abs(hi)*0.05);lo-=pad;hi+=pad;return;}
        double pad0=hi-lo;lo-=pad0*.05;hi+=pad0*.05;
    }
    /// <summary>
    /// Maps points linearly into rect. xr and yr are floored at 1e-20 to avoid division by zero.
    /// </summary>
    static void DrawSeriesCurve(Graphics g,Rectangle rect,List<double> xs,List<double> ys,double factor,Color color,double x0,double x1,double y0,double y1,float width=1.1f,DashStyle dash=DashStyle.Solid)
    {
        int n=Math.Min(xs.Count,ys.Count); if(n<2)return;
        using var pen=new Pen(color,width){DashStyle=dash,LineJoin=LineJoin.Round};
        double xr=Math.Max(1e-20,x1-x0),yr=Math.Max(1e-20,y1-y0);
        // Dense input is reduced to one column per pixel. With a 300 px plot the threshold is
        // 1000, so 5000 points fall into 301 bins, each drawn as a min–max bar with consecutive
        // midpoints joined.
        if(n>Math.Max(1000,rect.Width*3))
        {
            int bins=Math.Max(1,rect.Width);
            var min=Enumerable.Repeat(double.PositiveInfinity,bins+1).ToArray();
            var max=Enumerable.Repeat(double.NegativeInfinity,bins+1).ToArray();
            var used=new bool[bins+1];
            for(int i=0;i<n;i++)
            {
                // Only this reduced path drops points outside x0..x1.
                double vx=xs[i],vy=ys[i]*factor;if(!double.IsFinite(vx)||!double.IsFinite(vy)||vx<x0||vx>x1)continue;
                // For example, vx at a quarter of the range on a 300-column plot rounds to bin 75;
                // clamping guards the edges.
                int pos=(int)Math.Round((vx-x0)/xr*bins);pos=Math.Clamp(pos,0,bins);
                min[pos]=Math.Min(min[pos],vy);max[pos]=Math.Max(max[pos],vy);used[pos]=true;
            }
            PointF? prev=null;
            // Empty columns are skipped, so their neighbours are joined directly.
            for(int c=0;c<=bins;c++)if(used[c])
            {
                float x=rect.Left+c;
                float yMin=rect.Bottom-(float)((min[c]-y0)/yr*rect.Height);
                float yMax=rect.Bottom-(float)((max[c]-y0)/yr*rect.Height);
                g.DrawLine(pen,x,yMin,x,yMax);
                float y=(yMin+yMax)/2f;
                var cur=new PointF(x,y);
                if(prev.HasValue)g.DrawLine(pen,prev.Value,cur);
                prev=cur;
            }
            return;
        }
        PointF? p=null;
        for(int i=0;i<n;i++)
        {
            // Non-finite points are skipped, but the line continues from the last finite point, so
            // gaps are bridged rather than broken.
            double vx=xs[i],vy=ys[i]*factor; if(!double.IsFinite(vx)||!double.IsFinite(vy))continue;
            float x=rect.Left+(float)((vx-x0)/xr*rect.Width),y=rect.Bottom-(float)((vy-y0)/yr*rect.Height);
            var cur=new PointF(x,y);if(p.HasValue)g.DrawLine(pen,p.Value,cur);p=cur;
        }
    }
}
