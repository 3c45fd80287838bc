/*
 * Shows results of the last settlement calculation for a selected point and as a colour map.
 * UpdatePointProfile recomputes one point's layer profile twice from the cached _last* inputs:
 * once with zero time and _loadPatches, once with the cached time and _ultimateLoadPatches. It
 * fills dgvPointProfile and a summary label from both. pnlMap_Paint draws _points as heat cells
 * clipped to the foundation polygon, overlays structural load footprints when that view is active,
 * and marks the maximum. For total views it also draws beta lines and a bending status line, then
 * a vertical legend.
 */
using System; using System.Drawing; using System.Linq; using System.Text; using System.Windows.Forms;
using QuadeLin.Ortak;
using BrireVio.Models;

namespace BrireVio;

public partial class TwoDSettlementForm
{
    private void UpdatePointProfile(decimal x, decimal y)
    {
        // Nothing is shown until a calculation has filled _points and cached positive B, L and H.
        if(_points.Count==0 || _lastB<=0 || _lastL<=0 || _lastH<=0) return;
        // The service run passes time 0 and false for time data, so its immediate values are
        // independent of time. The ultimate run uses the cached time and the ultimate load
        // patches.
        var serviceProfile=CalculateAtPoint(x,y,_lastB,_lastL,_lastDf,_lastH,_lastAverageQ,_lastUniformQnet,_lastDz,_lastVariableLoad,0,false,true,_loadPatches);
        var ultimateProfile=CalculateAtPoint(x,y,_lastB,_lastL,_lastDf,_lastH,_lastAverageQ,_lastUniformQnet,_lastDz,_lastVariableLoad,_lastTimeYears,_lastTimeDataAvailable,true,_ultimateLoadPatches);
        dgvPointProfile.Rows.Clear();
        // Taking the smaller layer count keeps both indexes valid even if the two runs return
        // different numbers of layers.
        int rowCount=Math.Min(serviceProfile.Layers.Count,ultimateProfile.Layers.Count);
        for(int i=0;i<rowCount;i++)
        {
	            var layer=serviceProfile.Layers[i];
	            var ultimateLayer=ultimateProfile.Layers[i];
	            // Only the immediate columns come from the service run; stress, moduli,
	            // consolidation and total columns come from the ultimate run. The last column
	            // shows a dash unless Cv and consolidation are both positive; e.g. a degree of
	            // 0.634 prints as "63.4".
	            dgvPointProfile.Rows.Add($"{ultimateLayer.Top:0.00}–{ultimateLayer.Bottom:0.00}",ultimateLayer.Soil,ultimateLayer.GrossStress.ToString("0.####"),ultimateLayer.NetStress.ToString("0.####"),
	                ultimateLayer.E.ToString("0.###"),ultimateLayer.Nu.ToString("0.###"),layer.ImmediateCm.ToString("0.####"),
	                layer.SoilDisplacementImmediateCm.ToString("0.####"),ultimateLayer.ConsolidationCm.ToString("0.####"),
	                ultimateLayer.SoilDisplacementConsolidationCm.ToString("0.####"),ultimateLayer.SoilDisplacementTotalCm.ToString("0.####"),
	                ultimateLayer.CvM2Year>0&&ultimateLayer.ConsolidationCm>0?(ultimateLayer.DegreeOfConsolidation*100).ToString("0.0"):"—");
	        }
	        decimal pressure=FiniteAppliedPressureAt(x,y);
	        decimal soilReaction=ResolvedBasePressureAt(x,y,_lastB,_lastL,_lastAverageQ,nudServiceN.Value,nudServiceMx.Value,nudServiceMy.Value,_lastVariableLoad);
	        decimal finiteRaftImmediate=FiniteRaftSettlementCm(x,y);
	        decimal finiteRaftUltimate=FiniteRaftUltimateSettlementCm(x,y);
	        // When no time result exists this is empty, so placeholder {6} adds nothing to the
	        // label.
	        string finiteRaftTimeText=_timeAvailable?$" | temel w@t={FiniteRaftTimeSettlementCm(x,y):0.###} cm ({_lastTimeYears:0.###} yıl)":string.Empty;
	        lblPointProfileInfo.Text=OrtakDil.K("Seçili nokta: x={0:0.###} m, y={1:0.###} m | uygulanan p={2:0.###} t/m² | zemin reaksiyonu q={3:0.###} t/m² | temel wani={4:0.###} cm | temel w∞={5:0.###} cm{6}. w(z) değerleri temel tabanından aşağı doğru kalan zemin deplasmanını gösterir.",x,y,pressure,soilReaction,finiteRaftImmediate,finiteRaftUltimate,finiteRaftTimeText);
    }

    private void pnlMap_Paint(object? sender, PaintEventArgs e)
    {
        e.Graphics.SmoothingMode=System.Drawing.Drawing2D.SmoothingMode.AntiAlias; e.Graphics.Clear(Color.White);
        // A placeholder message replaces the map until a calculation has produced points.
        if(_points.Count==0){DrawCentered(e.Graphics,"Hesap sonucu bekleniyor.");return;}
        if(IsTimeView()&&!_timeAvailable){DrawCentered(e.Graphics,"Zamanlı oturma haritası için konsolidasyon tabakalarında Cv verisi eksik.");return;}
        // The margins leave room for the title (top), the min/max and bending text (bottom) and
        // the legend (right), with each area at least 50 px. The smaller ratio keeps the aspect
        // and the drawing is centred. Example: a 800×600 panel gives 605×478; with B=20, L=10 the
        // scale is min(30.25, 47.8)=30.25, so drawW=605, drawH=302.5 and y0=121.75.
        var (B,L,_)=FoundationGeometry();var foundationPolygon=FoundationPolygon();var foundationBoundsForProjection=FoundationGeometryTools.Bounds(foundationPolygon); float left=75,top=34,right=120,bottom=88; float availableW=Math.Max(50f,pnlMap.ClientSize.Width-left-right); float availableH=Math.Max(50f,pnlMap.ClientSize.Height-top-bottom); float scale=Math.Min(availableW/(float)B,availableH/(float)L); float drawW=(float)B*scale,drawH=(float)L*scale,x0=left+(availableW-drawW)/2,y0=top+(availableH-drawH)/2;
        // World coordinates are offset by the polygon's minimum bounds, then scaled by B and L to
        // the drawn size.
        float ScreenX(decimal value)=>x0+(float)(value-foundationBoundsForProjection.MinX)/(float)B*drawW;
        float ScreenY(decimal value)=>y0+(float)(value-foundationBoundsForProjection.MinY)/(float)L*drawH;
	        // The load-footprint map needs the structural-reactions mode, a view whose text starts
	        // with "Uygulanan Yük", and at least one reaction load.
	        bool structuralReactionMap=_activeLoadMode==LoadDistributionMode.StructuralReactions&&OrtakDil.Geri(cmbView.Text).StartsWith("Uygulanan Yük",StringComparison.OrdinalIgnoreCase)&&(_structuralReactionLoads?.Count??0)>0;
	        // In the load-footprint map the colour range runs from raft self-weight pressure to
	        // the largest applied pressure, so footprints and cells share one scale. The range is
	        // floored at 1e-6 to avoid dividing by zero. Each step is the smallest positive gap
	        // between distinct coordinates, e.g. x = 0, 0.5, 1.0 gives 0.5. A single column or row
	        // falls back to B or L.
	        decimal[] values=_points.Select(ViewValue).ToArray(); decimal min=structuralReactionMap?StructuralRaftSelfWeightPressure():values.Min(),max=structuralReactionMap?StructuralMaximumAppliedPressure():values.Max(),range=Math.Max(0.000001m,max-min); decimal[] xs=_points.Select(p=>p.X).Distinct().OrderBy(v=>v).ToArray(),ys=_points.Select(p=>p.Y).Distinct().OrderBy(v=>v).ToArray(); decimal stepX=xs.Length>1?xs.Zip(xs.Skip(1),(a,b)=>b-a).Where(v=>v>0).DefaultIfEmpty(B).Min():B; decimal stepY=ys.Length>1?ys.Zip(ys.Skip(1),(a,b)=>b-a).Where(v=>v>0).DefaultIfEmpty(L).Min():L;
        // A cell spans one grid step; e.g. step 0.5, B=20, drawW=605 gives 15.1 px. It is never
        // thinner than 2 px.
        float cellW=Math.Max(2f,(float)(stepX/B)*drawW),cellH=Math.Max(2f,(float)(stepY/L)*drawH);
	        var footprintScreenPoints=foundationPolygon.Select(point=>new PointF(ScreenX(point.X),ScreenY(point.Y))).ToArray();
	        // Centred cells would spill past the footprint edges, so drawing is clipped to the
	        // polygon when it has at least three vertices. Save/Restore keeps later drawing
	        // unclipped.
	        var clip=e.Graphics.Save();using(var clipPath=new System.Drawing.Drawing2D.GraphicsPath()){if(footprintScreenPoints.Length>=3)clipPath.AddPolygon(footprintScreenPoints);if(footprintScreenPoints.Length>=3)e.Graphics.SetClip(clipPath,System.Drawing.Drawing2D.CombineMode.Intersect);
	        // Each cell is drawn 1 px oversized to hide seams. A flat field (max−min below 1e-6)
	        // is drawn in the middle colour.
	        foreach(var item in _points){var sx=ScreenX(item.X)-cellW/2;var sy=ScreenY(item.Y)-cellH/2;decimal v=ViewValue(item);double pressureNormalized=max-min<0.000001m?0.5:(double)((v-min)/range);using var b=new SolidBrush(HeatColor(pressureNormalized));e.Graphics.FillRectangle(b,sx,sy,cellW+1,cellH+1);}}e.Graphics.Restore(clip);
	        using var foundationPen=new Pen(Color.FromArgb(45,45,45),2);
	        if(footprintScreenPoints.Length>=3)e.Graphics.DrawPolygon(foundationPen,footprintScreenPoints);
	        if(structuralReactionMap)
	        {
	            using var loadPen=new Pen(Color.FromArgb(35,65,90),1.5f);using var loadFont=new Font("Segoe UI Semibold",7.5f,FontStyle.Bold);
	            foreach(var load in _structuralReactionLoads!)
	            {
	                var loadPoints=load.Footprint.Select(point=>new PointF(ScreenX(point.X),ScreenY(point.Y))).ToArray();
	                if(loadPoints.Length<3)continue;
	                // The footprint area is floored so a degenerate footprint cannot divide by
	                // zero.
	                decimal area=Math.Max(0.00000001m,Math.Abs(FoundationGeometryTools.PolygonArea(load.Footprint)));
	                // Pressure over a footprint is self-weight plus N/area; e.g. self-weight 2.5,
	                // N=100 tf and area 0.25 m² give 402.5 t/m². Clamping keeps it within the
	                // colour scale.
	                decimal concentratedPressure=StructuralRaftSelfWeightPressure()+load.NormalForce/area;
	                double normalized=max-min<0.000001m?0.5:(double)((concentratedPressure-min)/range);
	                using var fill=new SolidBrush(HeatColor(Math.Clamp(normalized,0d,1d)));e.Graphics.FillPolygon(fill,loadPoints);e.Graphics.DrawPolygon(loadPen,loadPoints);
	                float labelX=ScreenX(load.CenterX);
	                float labelY=ScreenY(load.CenterY);
	                string label=$"{load.Name}\n{load.NormalForce:0.#} tf";
	                e.Graphics.DrawString(OrtakDil.Metin(label),loadFont,Brushes.Black,labelX+3,labelY+3);
	            }
	        }
        using Font title=new Font("Segoe UI Semibold",12,FontStyle.Bold),small=new Font("Segoe UI",9);
        // The view is chosen by text prefix after OrtakDil.Geri, and both pressure views are
        // labelled in t/m² instead of cm.
        string finiteLabel=OrtakDil.Geri(cmbView.Text);bool appliedLoadView=finiteLabel.StartsWith("Uygulanan Yük",StringComparison.OrdinalIgnoreCase),reactionView=finiteLabel.StartsWith("Zemin Reaksiyonu",StringComparison.OrdinalIgnoreCase),pressureView=appliedLoadView||reactionView;
        // The title checks pressure views first, then a finite raft solution. A rigid-raft title
        // is used only when the selected view matches _rigidTarget; any other case gets a contour
        // title.
        string modeText=appliedLoadView?"Uygulanan Yük p(x,y)":reactionView?"Zemin Reaksiyonu / Temas Basıncı q(x,y)":_finiteRaftSolution is not null?$"Mindlin–Boussinesq — {OrtakDil.Geri(cmbView.Text)}":_rigidSolution is not null&&((_rigidTarget==RigidCompatibilityTarget.Immediate&&OrtakDil.Geri(cmbView.Text)=="Ani")||(_rigidTarget==RigidCompatibilityTarget.Ultimate&&OrtakDil.Geri(cmbView.Text)=="Toplam")||(_rigidTarget==RigidCompatibilityTarget.Time&&OrtakDil.Geri(cmbView.Text)=="Toplam @ t"))?$"Rijit Radye — {OrtakDil.Geri(cmbView.Text)} Oturma Düzlemi":$"{OrtakDil.Geri(cmbView.Text)} Oturma Konturu";string unit=pressureView?"t/m²":"cm";
        e.Graphics.DrawString(OrtakDil.Metin(modeText),title,Brushes.Black,x0,Math.Max(4f,y0-28));
        e.Graphics.DrawString(OrtakDil.Metin($"min = {min:0.###} {unit}"),small,Brushes.Black,x0,y0+drawH+30);
        e.Graphics.DrawString(OrtakDil.Metin($"max = {max:0.###} {unit}"),small,Brushes.Black,x0+185,y0+drawH+30);
        decimal markerX,markerY;
        if(structuralReactionMap)
        {
            // The marker goes on the load with the highest N/area, using the same area floor.
            // First() cannot fail because this branch requires at least one load, and the else
            // branch runs only after the non-empty _points guard.
            var maxLoad=_structuralReactionLoads!.OrderByDescending(load=>load.NormalForce/Math.Max(0.00000001m,Math.Abs(FoundationGeometryTools.PolygonArea(load.Footprint)))).First();
            markerX=maxLoad.CenterX;markerY=maxLoad.CenterY;
        }
        else{var maxPoint=_points.OrderByDescending(ViewValue).First();markerX=maxPoint.X;markerY=maxPoint.Y;}
	        float markerScreenX=ScreenX(markerX);
	        float markerScreenY=ScreenY(markerY);
        using var marker=new Pen(Color.Black,2.5f);e.Graphics.DrawLine(marker,markerScreenX-7,markerScreenY-7,markerScreenX+7,markerScreenY+7);e.Graphics.DrawLine(marker,markerScreenX-7,markerScreenY+7,markerScreenX+7,markerScreenY-7);
        // Beta lines appear only for views whose text starts with "Toplam S∞" or "Toplam @ t", and
        // never for pressure views.
        bool twoBetaView=OrtakDil.Geri(cmbView.Text).StartsWith("Toplam S∞",StringComparison.OrdinalIgnoreCase)||OrtakDil.Geri(cmbView.Text).StartsWith("Toplam @ t",StringComparison.OrdinalIgnoreCase);
        if(!pressureView&&twoBetaView)
        {
            var beta=CalculateTwoBeta(ViewValue);
            // The secondary line is whichever of Corner and Span is not governing. It is drawn
            // dashed and thin so the governing line stands out.
            var governingBeta=beta.Governing;var secondaryBeta=beta.Governing.Equals(beta.Corner)?beta.Span:beta.Corner;
            if(secondaryBeta.Found&&secondaryBeta.DistanceM>0)
            {
                using var auxiliaryPen=new Pen(Color.SteelBlue,2f){DashStyle=System.Drawing.Drawing2D.DashStyle.Dash};
                e.Graphics.DrawLine(auxiliaryPen,ScreenX(secondaryBeta.StartX),ScreenY(secondaryBeta.StartY),
                    ScreenX(secondaryBeta.EndX),ScreenY(secondaryBeta.EndY));
            }
            if(governingBeta.Found&&governingBeta.DistanceM>0)
            {
                float x1=ScreenX(governingBeta.StartX);
                float y1=ScreenY(governingBeta.StartY);
                float x2=ScreenX(governingBeta.EndX);
                float y2=ScreenY(governingBeta.EndY);
                // The governing line, its end dots and its label are green when the bending limit
                // passes and red otherwise.
                bool limitsPassed=FoundationBendingIsWithinLimit(governingBeta);
                Color epureColor=limitsPassed?Color.FromArgb(28,125,70):Color.FromArgb(185,45,35);
                using var betaPen=new Pen(epureColor,4);betaPen.StartCap=System.Drawing.Drawing2D.LineCap.Round;betaPen.EndCap=System.Drawing.Drawing2D.LineCap.Round;
                e.Graphics.DrawLine(betaPen,x1,y1,x2,y2);using var endBrush=new SolidBrush(epureColor);e.Graphics.FillEllipse(endBrush,x1-5,y1-5,10,10);e.Graphics.FillEllipse(endBrush,x2-5,y2-5,10,10);
                e.Graphics.DrawString(OrtakDil.Metin($"kritik β = {FormatBeta(governingBeta)}"),small,endBrush,(x1+x2)/2+8,(y1+y2)/2-24);
            }
            decimal bendingLimit=GetFoundationBendingLimitDenominator();
            string bendingStatus=GetFoundationBendingStatus(governingBeta);
            using var bendingFont=new Font("Segoe UI Semibold",9.5f,FontStyle.Bold);
            // "UYGUN DEĞİL" does not end with "UYGUN", so the two suffix tests cannot both match.
            // Any other status is drawn grey.
            using var bendingBrush=new SolidBrush(bendingStatus.EndsWith("UYGUN",StringComparison.Ordinal)?Color.FromArgb(28,125,70):bendingStatus.EndsWith("UYGUN DEĞİL",StringComparison.Ordinal)?Color.FromArgb(185,45,35):Color.DimGray);
            string betaText=governingBeta.Found?FormatBeta(governingBeta):"—";
            e.Graphics.DrawString(OrtakDil.Metin($"Temel eğilme ön değerlendirmesi ({GetFoundationBendingLimitClass()}): {betaText}   |   sınır 1/{bendingLimit:0}   |   {bendingStatus}"),bendingFont,bendingBrush,x0,y0+drawH+48);
        }
        float legendX=x0+drawW+55;
        // The legend has 100 bands from max at the top (HeatColor(1)) to min at the bottom. Each
        // band is 1 px taller than its share to avoid gaps.
        for(int i=0;i<100;i++){double n=i/99.0;Color c=HeatColor(1.0-n);using var b=new SolidBrush(c);e.Graphics.FillRectangle(b,legendX,y0+i*(drawH/100f),22,drawH/100f+1);}
        e.Graphics.DrawRectangle(Pens.Gray,legendX,y0,22,drawH);e.Graphics.DrawString(OrtakDil.Metin(max.ToString("0.###")),small,Brushes.Black,legendX+28,y0-6);e.Graphics.DrawString(OrtakDil.Metin(min.ToString("0.###")),small,Brushes.Black,legendX+28,y0+drawH-12);
    }
}
