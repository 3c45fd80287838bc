/*
 * Draws an interactive pseudo-3D view of one shoring section with GDI+: soil blocks on both sides
 * of the wall, the wall by its type, anchors and struts with walers, and optional groundwater
 * planes. DrawProject builds one local projection P (yaw about the vertical axis, then pitch, then
 * a perspective divide) and a matching Depth function, and hands them to the static helpers so
 * every part maps model coordinates the same way. The input handlers only change the view angles
 * and zoom and call Invalidate; the next paint reads them. Overlap is resolved by painter's
 * ordering: soil faces, piles and sheet segments are drawn farthest first, and the wall and
 * supports are drawn after the soil.
 */
using Iksa.Core.Domain;
using Iksa.Core.Services;
using System; using System.Collections.Generic; using System.Drawing; using System.Drawing.Drawing2D; using System.Linq; using System.Windows.Forms;
namespace Iksa.Ui.Controls;
public sealed class PerspectivePreviewControl : ProjectPreviewControl
{
    /// <summary>
    /// Static, so every instance of this control shares one view: rotating or zooming one preview
    /// changes how all of them draw on their next paint. The initial values match Reset.
    /// </summary>
    private static float _yaw = 30, _pitch = 30, _zoom = 1;
    private Point _last; private bool _drag;
    public PerspectivePreviewControl() { SetStyle(ControlStyles.Selectable,true); Cursor=Cursors.SizeAll; TabStop=true;
        // One pixel of horizontal drag adds 0.7° of yaw and one pixel of vertical drag adds 0.35°
        // of pitch, with pitch clamped to ±65°. Losing capture also ends the drag, so a missed
        // MouseUp cannot leave it active. The wheel uses only the sign of Delta, so each event
        // changes zoom by 0.08 within 0.65–1.6.
        MouseDown += (_,e)=>{if(e.Button!=MouseButtons.Left)return;Focus();Capture=true;_drag=true;_last=e.Location;}; MouseUp += (_,_)=>{_drag=false;Capture=false;}; MouseCaptureChanged += (_,_)=>{if(!Capture)_drag=false;}; MouseMove += (_,e)=>{if(!_drag)return;_yaw=Normalize(_yaw+(e.X-_last.X)*0.7f);_pitch=Math.Clamp(_pitch+(e.Y-_last.Y)*0.35f,-65,65);_last=e.Location;Invalidate();}; MouseWheel += (_,e)=>{_zoom=Math.Clamp(_zoom+Math.Sign(e.Delta)*.08f,.65f,1.6f);Invalidate();}; DoubleClick += (_,_)=>Reset();
        KeyDown += (_,e)=>{switch(e.KeyCode){case Keys.Left: case Keys.A:_yaw=Normalize(_yaw-5);Invalidate();e.SuppressKeyPress=true;break;case Keys.Right: case Keys.D:_yaw=Normalize(_yaw+5);Invalidate();e.SuppressKeyPress=true;break;case Keys.Up: case Keys.W:_pitch=Math.Clamp(_pitch-3,-65,65);Invalidate();e.SuppressKeyPress=true;break;case Keys.Down: case Keys.S:_pitch=Math.Clamp(_pitch+3,-65,65);Invalidate();e.SuppressKeyPress=true;break;case Keys.Home:Reset();e.SuppressKeyPress=true;break;}};
    }
    private void Reset() { _yaw=30;_pitch=30;_zoom=1;Invalidate(); }
    /// <summary>
    /// C# % keeps the sign of the dividend, so -10 stays -10 and is shifted to 350, while 370
    /// becomes 10; the result is in [0, 360).
    /// </summary>
    static float Normalize(float a) { a%=360;return a<0?a+360:a; }
    protected override void DrawProject(Graphics g, ProjectModel project, ShoringSection section)
    {
        using var h=Theme.HeaderFont(9f); using var sf=Theme.HeaderFont(8f); TextRenderer.DrawText(g, Iksa.Core.Services.Dil.C("3D İKSA MODELİ"),h,new Point(14,12),Theme.PrimaryDark); TextRenderer.DrawText(g,Iksa.Core.Services.Dil.C("Projeksiyon düzlemi, duvar, kazı sınırı, zemin katmanları ve pozisyonlandırıcı elemanlar ayrı hacimler olarak çizilir."),Font,new Rectangle(14,31,Width-28,24),Theme.TextMuted,TextFormatFlags.Default);
        // These are fixed model extents in pixels before fitting: scale is the wall height, width
        // the ground behind the wall, spacing the excavation side and wallYNear the length along
        // the wall. The 0.1 floor on wall height keeps every division by it away from zero.
        float scale=250,width=270,spacing=230,wallYNear=150,excLevel=scale*(float)(section.Excavation.Height/Math.Max(section.Wall.Height,.1));
        // s is pixels per metre of wall height. Negative layer thicknesses count as 0, and the
        // total is capped at 1.2 × wall height.
        float s=scale/(float)Math.Max(section.Wall.Height,.1); var soilDepth=Math.Min(project.SoilFor(project.ActiveSection).Sum(l=>Math.Max(0,l.Thickness)),Math.Max(section.Wall.Height,.1)*1.2);
        // This is the level of the soil bottom, where -scale is the wall top and 0 the toe; it is
        // never above the toe. Example: a 10 m wall with 14 m of layers is capped to 12 m, s=25,
        // giving -250+300 = 50.
        float soilLevelNear=project.SoilFor(project.ActiveSection).Count==0?0:Math.Max(0,-scale+(float)soilDepth*s);
        // d is the total drawn height, at least 285. fit makes about 720 px of width and d+145 px
        // of height fit the control, then applies the user zoom. Example: at 800×600 with d=300,
        // fit = min(1.11, 1.35) = 1.11.
        float cx=Width*.48f,cy=Height*.56f,d=Math.Max(285,scale+soilLevelNear);float fit=Math.Min(Width/720f,Height/Math.Max(440,d+145))*_zoom;
        double yaw=_yaw*Math.PI/180, pitch=_pitch*Math.PI/180;var cyw=Math.Cos(yaw);var syw=Math.Sin(yaw);var cp=Math.Cos(pitch);var sp=Math.Sin(pitch);
        // The model rotates about this pivot: CX is midway between the wall top and the soil
        // bottom, and CY is midway along the wall.
        float CX=(-scale+soilLevelNear)*.5f,CY=wallYNear*.5f;
        // Model coordinates are x across the wall (positive behind it, negative on the excavation
        // side), l vertical with larger values deeper, and k along the wall. P turns a point by
        // yaw, then by pitch, and scales it by 1050/(1050+wz) so farther points shrink; the 350
        // floor caps the enlargement at 3×. At yaw=pitch=0 and k=CY the factor is 1, so x maps to
        // cx+x·fit.
        PointF P(float x,float l,float k){float ux=x;double vx=ux*cyw-(k-CY)*syw;double vz=ux*syw+(k-CY)*cyw;double wy=(l-CX)*cp-vz*sp;double wz=(l-CX)*sp+vz*cp;double depth=1050/Math.Max(350,1050+wz);return new PointF(cx+(float)(vx*fit*depth),cy+(float)(wy*fit*depth));}
        // This is the same wz as in P without the divide; larger values are farther away, so
        // sorting in descending order draws far faces first.
        float Depth(float x,float l,float k){double vz=x*syw+(k-CY)*cyw;return(float)((l-CX)*sp+vz*cp);}
        var groundPoints=BuildGroundProfile(project,section,scale,width); var excavationPoints=BuildExcavationProfile(project,section,-scale+excLevel,spacing,scale);
        // Each call sorts only its own faces, so the excavation-side soil in the second call is
        // painted over the retained side.
        DrawSoilLayersFlat(g,groundPoints,soilLevelNear,wallYNear,project.SoilFor(project.ActiveSection),scale,section.Wall.Height,P,190,Depth);
        DrawSoilLayersFlat(g,excavationPoints,soilLevelNear,wallYNear,project.SoilFor(project.ActiveSection),scale,section.Wall.Height,P,190,Depth);
        DrawWall(g,project,section,P,scale,wallYNear,fit,_yaw,_pitch);
        DrawPerspectiveElements(g,project,section,P,scale,wallYNear);
        // Water depths are converted like the other levels and clamped between the wall top and
        // the soil bottom. Each plane is inset 8 px across and 5 px along the wall, so its edges
        // do not coincide with the soil block faces.
        if(section.Excavation.HasGroundwater){var by=-scale+scale*(float)(section.Excavation.BackWaterDepth/Math.Max(section.Wall.Height,.1));by=Math.Clamp(by,-scale,soilLevelNear);PointF[] bp={P(8,by,5),P(width-8,by,5),P(width-8,by,wallYNear-5),P(8,by,wallYNear-5)};Flat(g,bp,Color.FromArgb(70,52,147,214),Color.FromArgb(110,45,120,185)); var fy=-scale+scale*(float)(section.Excavation.FrontWaterDepth/Math.Max(section.Wall.Height,.1));fy=Math.Clamp(fy,-scale,soilLevelNear);PointF[] fp={P(-spacing+8,fy,5),P(-8,fy,5),P(-8,fy,wallYNear-5),P(-spacing+8,fy,wallYNear-5)};Flat(g,fp,Color.FromArgb(70,52,147,214),Color.FromArgb(110,45,120,185));}
        TextRenderer.DrawText(g, Iksa.Core.Services.Dil.C("Dönüş: {0:0}° / {1:0}° · Sonsuz projeksiyon düzlemi · Tekerlek: zoom", _yaw,_pitch),sf,new Rectangle(12,Height-34,Width-24,22),Theme.Primary,TextFormatFlags.Right|TextFormatFlags.VerticalCenter);
        // The volume of one pile is π·D²·L/4, with the wall height as length. Example: D=0.8 and
        // L=12 give 6.032.
        if (section.WallType==WallType.CastInPlaceConcretePile){double diameter=Math.Max(section.Wall.PileDiameter,0);double pileLength=Math.Max(section.Wall.Height,0);double volume=Math.PI*diameter*diameter*pileLength/4.0;TextRenderer.DrawText(g, Iksa.Core.Services.Dil.C("Kazık Hacmi: {0:0.00} x {1:0.00} = {2:0.000}", diameter,pileLength,volume),sf,new Rectangle(14,Height-34,Width-260,22),Theme.PrimaryDark,TextFormatFlags.Left|TextFormatFlags.VerticalCenter|TextFormatFlags.EndEllipsis);}
    }

    /// <summary>
    /// planScale treats the along-wall length as 10 m, so plan sizes (diameters, spacings, flange
    /// widths) use planScale while thicknesses and heights mostly use wallScale. Each wall type
    /// returns after drawing itself; any other type falls through to a flat plane at x=0.
    /// </summary>
    private static void DrawWall(Graphics g,ProjectModel project,ShoringSection section,Func<float,float,float,PointF> P,float scale,float length,float fit,float yawDegrees,float pitchDegrees)
    {
        using var brush=new SolidBrush(Color.FromArgb(74,84,94)); using var pen=new Pen(Color.FromArgb(45,51,57),1.3f);
        float top=-scale,bottom=0f,wallScale=scale/(float)Math.Max(section.Wall.Height,.1),planScale=length/10f;
        if(section.WallType==WallType.CastInPlaceConcretePile){
            var pileColor=Theme.ParseColor(project.DisplayColors.PileColorHex,Color.FromArgb(77,87,96));
            // The diameter is at least 0.2 m and the spacing at least 0.7 × diameter. Example: a
            // spacing of 1 m is 15 px, giving centres at 7.5, 22.5 … 142.5, which is ten piles.
            float pileD=Math.Max(.2f,(float)section.Wall.PileDiameter)*planScale;float pileSpacing=Math.Max((float)section.Wall.PileSpacing*planScale,pileD*.7f);
            float capH=Math.Max(4,(float)section.Wall.EtkinBaslikH*wallScale),capB=Math.Max(pileD,(float)section.Wall.EtkinBaslikB*planScale);
            var positions=new List<float>();for(float z=pileSpacing*.5f;z<length;z+=pileSpacing)positions.Add(z);
            var yawRad=yawDegrees*Math.PI/180;
            // For equal levels on x=0, Depth orders points by k·cos(yaw), because cos(pitch) stays
            // positive within ±65°. Sorting by that value puts far piles before near ones.
            foreach(var z in positions.OrderByDescending(p=>p*Math.Cos(yawRad)))Cylinder(g,P,0,z,pileD*.5f,top,bottom,pileColor,yawDegrees,pitchDegrees);
            var capColor=Theme.ParseColor(project.DisplayColors.CappingBeamColorHex,Color.FromArgb(92,101,109));
            // The capping beam sits above the wall top, from top-capH to top, and is at least 4 px
            // tall and never narrower than a pile.
            if(section.Wall.HasCappingBeam)Prism(g,P,-capB*.5f,capB*.5f,top-capH,top,0,length,capColor);
            return;
        }
        if(section.WallType==WallType.SoldierPileLagging){
            // An unknown profile name gives null, and the ?? fallbacks below then supply fixed
            // default dimensions.
            var profile=EngineeringLibrary.SoldierProfileSections.FirstOrDefault(p=>p.Name==section.Wall.SoldierProfile);
            float profileWidth=(float)(profile?.Width??.2);float soldierSpacing=Math.Max((float)section.Wall.SoldierSpacing*planScale,12);float gap=Math.Max(3,profileWidth*wallScale);
            var soldierColor=Theme.ParseColor(project.DisplayColors.PileColorHex,Color.FromArgb(77,87,96));
            float laggingT=Math.Max(1.5f,(float)section.Wall.LaggingThickness*wallScale);var laggingColor=Color.FromArgb(151,113,72);
            var positions=new List<float>();for(float z=soldierSpacing*.5f;z<length;z+=soldierSpacing)positions.Add(z);
            var yawRad=yawDegrees*Math.PI/180;
            float laggingBottom=top+scale*(float)(Math.Clamp(section.Excavation.Height,0,section.Wall.Height)/Math.Max(section.Wall.Height,.1));
            // Lagging runs from 15 px below the wall top down to the excavation depth and fills
            // each bay inset 0.6 × gap from both soldiers. A bay is skipped when that inset closes
            // it. All bays are skipped when the excavation is 15 px deep or less. Lagging is drawn
            // before the soldiers so the steel covers its ends.
            for(int i=0;i<positions.Count-1;i++){float z0=positions[i]+gap*.6f,z1=positions[i+1]-gap*.6f;if(z1>z0&&laggingBottom>top+15)Prism(g,P,-laggingT*.5f,laggingT*.5f,top+15,laggingBottom,z0,z1,laggingColor);}
            float depthH=Math.Max(3,(float)(profile?.Height??.2)*planScale),flangeW=Math.Max(2,(float)(profile?.Width??.2)*planScale),flangeT=Math.Max(.6f,(float)(profile?.FlangeThickness??.01)*planScale),webT=Math.Max(.6f,(float)(profile?.WebThickness??.008)*planScale);
            // Each soldier is built from three prisms: one flange at each face of the profile
            // depth and a web between them.
            foreach(var z in positions.OrderByDescending(p=>p*Math.Cos(yawRad))){
                Prism(g,P,-depthH*.5f,-depthH*.5f+flangeT,top,bottom,z-flangeW*.5f,z+flangeW*.5f,soldierColor);
                Prism(g,P,-webT*.5f,webT*.5f,top,bottom,z-flangeW*.5f,z+flangeW*.5f,soldierColor);
                Prism(g,P,depthH*.5f-flangeT,depthH*.5f,top,bottom,z-flangeW*.5f,z+flangeW*.5f,soldierColor);
            }
            return;
        }
        if(section.WallType==WallType.DiaphragmWall){
            float thickness=Math.Max(3,(float)section.Wall.Thickness*wallScale);
            var wallColor=Theme.ParseColor(project.DisplayColors.DiaphragmWallColorHex,Color.FromArgb(74,84,94));
            Prism(g,P,-thickness*.5f,thickness*.5f,top,bottom,0,length,wallColor);
            return;
        }
        if(section.WallType==WallType.SheetPile){
            var sheet=EngineeringLibrary.SheetPileSections.FirstOrDefault(p=>p.Name==section.Wall.SheetProfile);
            float sheetDepth=Math.Max(2,(float)(sheet?.Height??.2)*wallScale);float elementW=Math.Max(6,(float)(sheet?.WidthPerElement??.75)*planScale);
            DrawSheetPile(g,P,top,bottom,length,elementW,sheetDepth,Color.FromArgb(160,168,176),yawDegrees);
            return;
        }
        var plane=new[]{P(0,top,0),P(0,bottom,0),P(0,bottom,length),P(0,top,length)};
        g.FillPolygon(brush,plane);g.DrawPolygon(pen,plane);
    }

    private static void DrawSheetPile(Graphics g,Func<float,float,float,PointF> P,float top,float bottom,float length,float elementWidth,float depth,Color color,float yawDegrees)
    {
        // This builds a trapezoidal corrugation. Each element is four segments, each a quarter of
        // the element width. Between x=-amp and x=+amp the segments run back-flat, diagonal,
        // front-flat, diagonal.
        float amp=depth*.5f,seg=elementWidth*.25f;var segments=new List<(float Z0,float X0,float Z1,float X1)>();
        float z=0,x=-amp;float[] pattern={-amp,amp,amp,-amp};int n=0;
        // The 0.01 tolerance avoids a near-zero last segment caused by float accumulation, and the
        // final segment is clipped at length.
        while(z<length-.01f){float nx=pattern[n%pattern.Length];float nz=Math.Min(length,z+seg);segments.Add((z,x,nz,nx));x=nx;z=nz;n++;}
        var yawRad=yawDegrees*Math.PI/180;
        using var pen=new Pen(Color.FromArgb(130,60,64,68),.8f);
        foreach(var sg in segments.OrderByDescending(s=>(s.Z0+s.Z1)*.5f*Math.Cos(yawRad))){
            var pts=new[]{P(sg.X0,top,sg.Z0),P(sg.X1,top,sg.Z1),P(sg.X1,bottom,sg.Z1),P(sg.X0,bottom,sg.Z0)};
            // Faces whose midpoint lies on the positive-x side are lightened, including diagonals
            // whose midpoint is exactly 0; the others are darkened.
            using var b=new SolidBrush((sg.X0+sg.X1)*.5f>=0?ControlPaint.Light(color,.2f):ControlPaint.Dark(color,.12f));g.FillPolygon(b,pts);g.DrawPolygon(pen,pts);
        }
    }

    /// <summary>
    /// Draws four faces of an axis-aligned box in a fixed order with fixed shading: the l0 face,
    /// both x faces and the z0 end. The l1 face and the z1 end are not drawn, and the faces are not
    /// depth-sorted.
    /// </summary>
    private static void Prism(Graphics g,Func<float,float,float,PointF> P,float x0,float x1,float l0,float l1,float z0,float z1,Color c)
    {
        var edge=Color.FromArgb(42,48,54);
        Flat(g,new[]{P(x0,l0,z0),P(x1,l0,z0),P(x1,l0,z1),P(x0,l0,z1)},ControlPaint.Light(c,.18f),edge);
        Flat(g,new[]{P(x0,l0,z0),P(x0,l1,z0),P(x0,l1,z1),P(x0,l0,z1)},c,edge);
        Flat(g,new[]{P(x1,l0,z0),P(x1,l1,z0),P(x1,l1,z1),P(x1,l0,z1)},ControlPaint.Dark(c,.08f),edge);
        Flat(g,new[]{P(x0,l0,z0),P(x1,l0,z0),P(x1,l1,z0),P(x0,l1,z0)},ControlPaint.Light(c,.08f),edge);
    }

    private static void Cylinder(Graphics g,Func<float,float,float,PointF> P,float centerX,float centerZ,float radius,float lTop,float lBottom,Color color,float yawDegrees,float pitchDegrees)
    {
        const int segments=48;
        var upper=new PointF[segments];var lower=new PointF[segments];var xs=new float[segments];var zs=new float[segments];
        for(int i=0;i<segments;i++){double a=2*Math.PI*i/segments;xs[i]=centerX+radius*(float)Math.Cos(a);zs[i]=centerZ+radius*(float)Math.Sin(a);upper[i]=P(xs[i],lTop,zs[i]);lower[i]=P(xs[i],lBottom,zs[i]);}
        double yaw=yawDegrees*Math.PI/180,pitch=pitchDegrees*Math.PI/180;
        var faces=new List<(float Depth,PointF[] Points,Color Color)>();
        for(int i=0;i<segments;i++){int j=(i+1)%segments;double a=2*Math.PI*(i+.5)/segments;float mx=centerX+radius*(float)Math.Cos(a),mz=centerZ+radius*(float)Math.Sin(a);
            // For the outward normal at angle a, lateral is cos(a+yaw), its screen left/right
            // direction. facing is sin(a+yaw)·cos(pitch), which is positive when the face points
            // away from the viewer.
            float depth=(float)(mx*Math.Sin(yaw)+mz*Math.Cos(yaw));double lateral=Math.Cos(a)*Math.Cos(yaw)-Math.Sin(a)*Math.Sin(yaw);double facing=(Math.Cos(a)*Math.Sin(yaw)+Math.Sin(a)*Math.Cos(yaw))*Math.Cos(pitch);
            // Faces pointing away are culled with a small tolerance. A face pointing screen-left
            // gets light 1.0, and one pointing right gets 0.44, clamped to 0.48. A front face at
            // 30° pitch gets 0.72+0.12·0.866 ≈ 0.82.
            if(facing>=.015)continue;float light=Math.Clamp(.72f-(float)lateral*.28f-(float)facing*.12f,.48f,1.18f);faces.Add((depth,new[]{upper[i],upper[j],lower[j],lower[i]},Shade(color,light)));}
        var outline=Shade(color,.38f);var capTop=Shade(color,1.24f);var capBottom=Shade(color,.6f);
        // The cap facing away from the viewer is painted first so the side faces cover it; the
        // visible cap is painted again at the end with an outline.
        if(pitchDegrees<=0)FillSolid(g,upper,capTop);else FillSolid(g,lower,capBottom);
        foreach(var face in faces.OrderByDescending(f=>f.Depth))FillSolid(g,face.Points,face.Color);
        int left=0,right=0;
        // The rim points with the smallest and largest average screen X mark the silhouette, and
        // vertical outline lines are drawn there.
        for(int i=1;i<segments;i++){float mid=(upper[i].X+lower[i].X)*.5f;float leftMid=(upper[left].X+lower[left].X)*.5f;float rightMid=(upper[right].X+lower[right].X)*.5f;if(mid<leftMid)left=i;if(mid>rightMid)right=i;}
        using var pen=new Pen(outline,1.15f);
        g.DrawLine(pen,upper[left],lower[left]);g.DrawLine(pen,upper[right],lower[right]);
        if(pitchDegrees<=0){FillSolid(g,lower,capBottom);g.DrawPolygon(pen,lower);return;}
        FillSolid(g,upper,capTop);g.DrawPolygon(pen,upper);
    }

    /// <summary>
    /// Each RGB channel is multiplied by k, rounded and clamped to 0–255, and the result is opaque.
    /// Example: (100,150,200)·1.24 gives (124,186,248).
    /// </summary>
    private static Color Shade(Color c,float k){return Color.FromArgb(255,ClampByte(c.R*k),ClampByte(c.G*k),ClampByte(c.B*k));static int ClampByte(float v)=>Math.Clamp((int)Math.Round((double)v),0,255);}

    private static float WallHalfThickness(ProjectModel project,ShoringSection section,float scale,float length)
    {
        float wallScale=scale/(float)Math.Max(section.Wall.Height,.1);float planScale=length/10f;
        // Each case keeps a 3 px minimum before halving. The result places walers on the
        // excavation face of the wall.
        return section.WallType switch{WallType.DiaphragmWall=>Math.Max(3,(float)section.Wall.Thickness*wallScale)*.5f,WallType.CastInPlaceConcretePile=>Math.Max(3,(float)section.Wall.PileDiameter*planScale)*.5f,WallType.SoldierPileLagging=>Math.Max(3,Math.Max((float)section.Wall.LaggingThickness,.25f)*wallScale)*.5f,_=>3f};
    }

    private static void DrawPerspectiveElements(Graphics g,ProjectModel project,ShoringSection section,Func<float,float,float,PointF> P,float scale,float wallYNear){var wallScale=scale/(float)Math.Max(section.Wall.Height,.1);var planScale=wallYNear/10f;
        var wallThickness=WallHalfThickness(project,section,scale,wallYNear);
        var beamColor=Theme.ParseColor(project.DisplayColors.WalerBeamColorHex,Color.FromArgb(105,111,116));
        var cableColor=Theme.ParseColor(project.DisplayColors.AnchorCableColorHex,Color.FromArgb(56,67,78));var rootColor=Theme.ParseColor(project.DisplayColors.AnchorRootColorHex,Color.FromArgb(36,123,88));
        foreach(var a in section.Anchors){float l=-scale+scale*(float)(a.Depth/Math.Max(section.Wall.Height,.1));float beamH=Math.Max(5,(float)a.BeamHeight*wallScale),beamW=Math.Max(4,(float)a.BeamWidth*wallScale);
            float zFace=-wallThickness;
            if(a.HasWalerBeam)Prism(g,P,zFace-beamW,zFace,l-beamH*.5f,l+beamH*.5f,0,wallYNear,beamColor);
            float zb=zFace-(a.HasWalerBeam?beamW:2);
            // lScale shrinks the anchor so the free and bonded lengths together fit in about 230
            // px. Example: 8 m free, 6 m root and wallScale 25 give lScale = min(21.25, 16.43), so
            // free ≈ 131 px and root ≈ 99 px. The cable runs toward positive x, through the wall
            // into the retained soil.
            double total=Math.Max(a.FreeLength+a.RootLength,.1);float lScale=Math.Min(wallScale*.85f,230f/(float)total);float free=Math.Max(5,(float)a.FreeLength*lScale),root=Math.Max(5,(float)a.RootLength*lScale);float slope=(float)Math.Tan(a.Inclination*Math.PI/180);float spacing=Math.Max(10,(float)a.Spacing*planScale);
            // Positions start at half the spacing. If half the spacing reaches the wall length, no
            // position fits and one anchor is placed mid-length; for example, 30 m spacing is 450
            // px.
            using var line=new Pen(cableColor,2);using var root2=new Pen(rootColor,6);var xs=new List<float>();for(float x=spacing*.5f;x<wallYNear;x+=spacing)xs.Add(x);if(xs.Count==0)xs.Add(wallYNear*.5f);
            foreach(var x in xs){float zr=zb+free;float zRoot=zr+root;var c0=P(zb,l,x);var c1=P(zr,l+(zr-zb)*slope,x);var c2=P(zRoot,l+(zRoot-zb)*slope,x);g.DrawLine(line,c0,c1);g.DrawLine(root2,c1,c2);}
        }
        foreach(var s in section.Struts){float l=-scale+scale*(float)(s.Depth/Math.Max(section.Wall.Height,.1));float beamH=Math.Max(5,(float)s.BeamHeight*wallScale),beamW=Math.Max(4,(float)s.BeamWidth*wallScale);float zFace=-wallThickness;if(s.HasWalerBeam)Prism(g,P,zFace-beamW,zFace,l-beamH*.5f,l+beamH*.5f,0,wallYNear,beamColor);
            // Struts sit at 15, 65 and 115 px along the wall, and each extends 120 px horizontally
            // toward the excavation.
            using var st=new Pen(Color.FromArgb(176,86,62),8){StartCap=LineCap.Square,EndCap=LineCap.Square};float zb=zFace-(s.HasWalerBeam?beamW:2);for(float x=15;x<wallYNear;x+=50)g.DrawLine(st,P(zb,l,x),P(zb-120,l,x));}
    }

    private static List<WallPoint> BuildGroundProfile(ProjectModel project,ShoringSection section,float scale,float width)
    {
        float top=-scale;var points=new List<WallPoint>{new(0,top)};
        // The scale is at most 32 px per metre, a cap that applies for width 270 (270/7 ≈ 38.6).
        // Rises are limited to 105 px and horizontal lengths to 12–72% of the width.
        float pxPerMeter=Math.Min(32f,width/7f);
        float rise=Math.Clamp((float)section.Excavation.GroundVerticalRise*pxPerMeter,0,105);
        float first=Math.Clamp((float)section.Excavation.GroundFirstHorizontalLength*pxPerMeter,12,width*.72f);
        float second=Math.Clamp((float)section.Excavation.GroundSecondHorizontalLength*pxPerMeter,12,width*.72f);
        switch(section.Excavation.GroundGeometry){
            // A positive slope raises the far end, which means a smaller Y. The method returns
            // early because this point already lies at width.
            case GroundGeometry.Sloped:{float rise2=(float)Math.Tan(section.Excavation.GroundSlope*Math.PI/180)*width;points.Add(new(width,top-Math.Clamp(rise2,-105,105)));return points;}
            case GroundGeometry.SlopedThenFlat:points.Add(new(first,top-rise));break;
            case GroundGeometry.Flat:break;
            default:{float start=Math.Min(first,width-12);float end=Math.Min(start+second,width);points.Add(new(start,top));points.Add(new(end,top-rise));break;}
        }
        // Extends the last level to x=width so every profile spans the full block.
        if(points[points.Count-1].X<width-.1f)points.Add(new(width,points[points.Count-1].Y));
        return points;
    }

    private static List<WallPoint> BuildExcavationProfile(ProjectModel project,ShoringSection section,float level,float spacing,float scale)
    {
        var points=new List<WallPoint>{new(-spacing,level)};
        if(section.Excavation.ExcavationGeometry==ExcavationGeometry.Flat){points.Add(new(0,level));return points;}
        float s=scale/(float)Math.Max(section.Wall.Height,.1);
        float benchH=Math.Clamp((float)section.Excavation.BenchHeight*s,8,105);
        float benchW=Math.Max(8,(float)section.Excavation.BenchWidth*s);
        float secondW=Math.Max(8,(float)section.Excavation.ExcavationSecondWidth*s);
        float limit=spacing*.82f;
        // The bench width and second width together may use at most 82% of the excavation side,
        // and both are scaled by the same factor. Example: 150+100 px against a limit of 188.6 px
        // gives k≈0.754, so the widths become 113 and 75 px.
        if(benchW+secondW>limit){float k=limit/(benchW+secondW);benchW*=k;secondW*=k;}
        if(section.Excavation.ExcavationGeometry==ExcavationGeometry.DownSlope){float degrees=Math.Clamp((float)section.Excavation.ExcavationDownSlopeDegrees,0,60);float drop=spacing*(float)Math.Tan(degrees*Math.PI/180);points.Clear();points.Add(new(-spacing,level+drop));points.Add(new(0,level));return points;}
        points.Add(new(-(benchW+secondW),level));
        if(section.Excavation.ExcavationGeometry==ExcavationGeometry.LoweredBench){points.Add(new(-secondW,level+benchH));points.Add(new(0,level+benchH));return points;}
        points.Add(new(-secondW,level-benchH));points.Add(new(0,level-benchH));
        return points;
    }

    private static void DrawSoilLayersFlat(Graphics g,IReadOnlyList<WallPoint> ground,float wallLevel,float wallLength,IReadOnlyList<SoilLayer> soils,float scale,double wallHeight,Func<float,float,float,PointF> P,int alpha=190,Func<float,float,float,float> derinlik=null)
    {if(soils.Count==0||ground.Count<2)return;var faces=new List<(PointF[] Points,Color Fill,float Derinlik)>();float drawScale=scale/(float)Math.Max(wallHeight,.1);float leftX=-scale;
        // A layer thickness of zero or less counts as 0.01 m, and the layer bottom is clipped at
        // the soil bottom. Example: a 10 m wall with layers of 3 m and 4 m gives levels -250 to
        // -175 and -175 to -75.
        for(int i=0;i<soils.Count;i++){var s=soils[i];float bottom=Math.Min(wallLevel,leftX+Math.Max(.01f,(float)s.Thickness)*drawScale);
            var baseColor=Theme.ParseColor(s.ColorHex,Color.Tan);
            var fill=Color.FromArgb(alpha,baseColor);
            var outline=Color.FromArgb(alpha,ControlPaint.Dark(baseColor,.07f));
            var uzakFill=Color.FromArgb(Math.Min(225,alpha+18),ControlPaint.Light(baseColor,.16f));
            var kazi=Color.FromArgb(alpha,ControlPaint.Dark(baseColor,.13f));
            var zemin=Color.FromArgb(alpha,ControlPaint.Dark(baseColor,.04f));
            var edge=Color.FromArgb(155,91,97,99);
            // The first layer starts at the ground line even where that line is above the wall
            // top; lower layers start at the deeper of the ground line and the layer top. A
            // segment wholly at or below the layer bottom is skipped; otherwise both of its ends
            // are clipped to it.
            for(int j=0;j<ground.Count-1;j++){var a=ground[j];var b=ground[j+1];float ga=i==0?a.Y:Math.Max(a.Y,leftX),gb=i==0?b.Y:Math.Max(b.Y,leftX);if(ga>=bottom&&gb>=bottom)continue;ga=Math.Min(ga,bottom);gb=Math.Min(gb,bottom);
                var front=new[]{P(a.X,ga,0),P(b.X,gb,0),P(b.X,bottom,0),P(a.X,bottom,0)};
                var back=new[]{P(a.X,ga,wallLength),P(a.X,bottom,wallLength),P(b.X,bottom,wallLength),P(b.X,gb,wallLength)};
                var topFace=new[]{P(a.X,ga,0),P(a.X,ga,wallLength),P(b.X,gb,wallLength),P(b.X,gb,0)};
                var bottomFace=new[]{P(a.X,bottom,0),P(b.X,bottom,0),P(b.X,bottom,wallLength),P(a.X,bottom,wallLength)};
                var leftFace=new[]{P(a.X,ga,0),P(a.X,bottom,0),P(a.X,bottom,wallLength),P(a.X,ga,wallLength)};
                var rightFace=new[]{P(b.X,gb,0),P(b.X,gb,wallLength),P(b.X,bottom,wallLength),P(b.X,bottom,0)};
                if(derinlik==null){Flat(g,back,outline,edge);Flat(g,leftFace,zemin,edge);Flat(g,rightFace,zemin,edge);Flat(g,bottomFace,kazi,edge);Flat(g,front,fill,edge);Flat(g,topFace,uzakFill,edge);}
                else {
                    var dz=derinlik;
                    // Each face's sort key is the mean depth of its four corners.
                    Face(back,outline,Average(dz(a.X,ga,wallLength),dz(b.X,gb,wallLength),dz(b.X,bottom,wallLength),dz(a.X,bottom,wallLength)));
                    Face(front,fill,Average(dz(a.X,ga,0),dz(b.X,gb,0),dz(b.X,bottom,0),dz(a.X,bottom,0)));
                    Face(leftFace,zemin,Average(dz(a.X,ga,0),dz(a.X,bottom,0),dz(a.X,bottom,wallLength),dz(a.X,ga,wallLength)));
                    Face(rightFace,zemin,Average(dz(b.X,gb,0),dz(b.X,gb,wallLength),dz(b.X,bottom,wallLength),dz(b.X,bottom,0)));
                    Face(bottomFace,kazi,Average(dz(a.X,bottom,0),dz(b.X,bottom,0),dz(b.X,bottom,wallLength),dz(a.X,bottom,wallLength)));
                    Face(topFace,uzakFill,Average(dz(a.X,ga,0),dz(a.X,ga,wallLength),dz(b.X,gb,wallLength),dz(b.X,gb,0)));
                }
            }
            // Stops once the layer stack reaches the soil bottom.
            leftX+=Math.Max(.01f,(float)s.Thickness)*drawScale;if(leftX>=wallLevel)break;
        }
        var edgeFinal=Color.FromArgb(155,91,97,99);
        foreach(var face in faces.OrderByDescending(x => x.Derinlik))Flat(g,face.Points,face.Fill,edgeFinal);
        void Face(PointF[] pts,Color f,float o){if(derinlik==null){Flat(g,pts,f,Color.FromArgb(155,91,97,99));return;}faces.Add((pts,f,o));}
        static float Average(params float[] v)=>v.Sum()/v.Length;
    }

    private static void Flat(Graphics g,PointF[] pts,Color fill,Color outline){using var b=new SolidBrush(fill);using var p=new Pen(outline,1f);g.FillPolygon(b,pts);g.DrawPolygon(p,pts);}
    /// <summary>
    /// Fills opaque with winding mode and draws no outline.
    /// </summary>
    private static void FillSolid(Graphics g,PointF[] pts,Color c){using var b=new SolidBrush(Color.FromArgb(255,c.R,c.G,c.B));g.FillPolygon(b,pts,FillMode.Winding);}

    /// <summary>
    /// X runs across the wall, and Y is a level where larger values are deeper.
    /// </summary>
    private readonly record struct WallPoint(float X, float Y);
}
