/*
 * Draws a retaining wall alternative as a shaded 3D scene, both in an interactive WinForms control
 * and as a fixed-angle picture for reports. Each draw rebuilds a list of projected faces from the
 * cached mesh faces that face the camera, the groundwater planes, the wall volumes, the tie beams
 * and the anchors, each tagged with a draw priority. The list is then sorted back to front with
 * the priority as an offset, faces off-screen or too small are dropped, and the rest are filled,
 * textured and outlined. Camera yaw, pitch and zoom are static, so every instance shares them;
 * mouse, wheel and keys change them, and PaftaCiz overrides them for one draw and then restores
 * them. Bind must be called before a model is drawn; brushes, pens and textures are cached
 * statically.
 */
using System.Drawing.Drawing2D;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures
{
    public sealed class RetainingPerspectiveControl : Control
    {
        /// <summary>
        /// Null until Bind is called; OnPaint shows a placeholder text instead of the scene while
        /// it is null or the wall polygon has fewer than 3 points.
        /// </summary>
        private RetainingWallAlternative? _wall;
        /// <summary>
        /// The center is subtracted from every point in P and Derinlik, so the camera orbits around
        /// the middle of the model rather than its origin.
        /// </summary>
        private double _centerX;
        private double _centerY;
        /// <summary>
        /// 1.6 is only the value used when no wall is bound; RecalculateCenter overwrites it with
        /// half the model depth.
        /// </summary>
        private double _centerZ = 1.6;
        /// <summary>
        /// Mouse position from the previous drag event; OnMouseMove turns the difference into yaw
        /// and pitch changes.
        /// </summary>
        private Point _last;
        private bool _orbit;

        /// <summary>Rapor kipinde kullanım ipucu satırı çizilmez.</summary>
        private bool _raporKipi;
        /// <summary>
        /// Holds screen-space polygons, so it depends on the current camera and control size;
        /// DrawScene clears and refills it on every draw.
        /// </summary>
        private readonly List<Yuz> _yuzler = new();
        /// <summary>
        /// Mesh faces in model coordinates with their colors already chosen; they are rebuilt only
        /// when the mesh is rebuilt and are projected again on every draw.
        /// </summary>
        private readonly List<AgYuzu> _agYuzleri = new();

        /// <summary>
        /// Higher priorities are painted later, on top: ground first, then the wall, then embedded
        /// parts such as tie beams and anchors.
        /// </summary>
        private const int OncelikZemin = 0;
        private const int OncelikDuvar = 1;
        private const int OncelikGomulu = 2;
        /// <summary>
        /// Sort key is Derinlik − Oncelik × 1,000,000, so priority outweighs depth whenever depths
        /// differ by less than a million. Example: a ground face at depth 5 has key 5 and a wall
        /// face at depth 20 has key −999,980; the descending sort paints the ground first and the
        /// wall over it.
        /// </summary>
        private const double OncelikKaydirma = 1_000_000;
        /// <summary>
        /// EkleYuz stamps this value onto every face it adds, so callers must set it before adding
        /// faces.
        /// </summary>
        private int _aktifOncelik;
        /// <summary>
        /// Texture codes stored in Yuz.Doku; DrawScene picks the gabion or stone brush from them.
        /// </summary>
        private const int DokuYok = 0;
        private const int DokuGabion = 1;
        private const int DokuTas = 2;
        /// <summary>
        /// Fixed report camera angles in degrees, applied only for the duration of PaftaCiz.
        /// </summary>
        internal const float RaporYaw = 35f;
        internal const float RaporPitch = 22f;

        // Kamera durumu statik — tüm örnekler aynı kamerayı paylaşır.
        private static float _yaw = 30f;
        private static float _pitch = 30f;
        private static float _zoom = 1f;
        /// <summary>
        /// Brush and pen caches keyed by ARGB value, shared by every instance; cached objects are
        /// kept for the life of the process.
        /// </summary>
        private static readonly Dictionary<int, SolidBrush> _fircalar = new();
        private static readonly Dictionary<int, Pen> _kalemler = new();
        private UcBoyutAg? _ag; // önbellekteki üç boyutlu ağ; girdi damgası değişince yeniden kurulur
        private static TextureBrush? _tasFircasi;   // doğal taş örgü dokusu
        private static TextureBrush? _gabionFircasi; // gabyon çapraz tel örgü dokusu

        public RetainingPerspectiveControl()
        {
            // Double buffering and ResizeRedraw are needed because the projection scale depends on
            // Width and Height, so any resize changes every projected point.
            DoubleBuffered = true;
            BackColor = Ciz.UcBoyutZemin;
            SetStyle(ControlStyles.ResizeRedraw, true);
            // Selectable and TabStop let the control take focus so the arrow keys and WASD reach
            // OnKeyDown.
            SetStyle(ControlStyles.Selectable, true);
            TabStop = true;
        }

        /// <summary>
        /// Recenters on the new wall but leaves yaw, pitch and zoom untouched, since those are
        /// shared static camera state.
        /// </summary>
        public void Bind(RetainingWallAlternative wall)
        {
            _wall = wall;
            RecalculateCenter();
            Invalidate();
        }

        /// <summary>Rapor için sabit kamera açısıyla pafta çizer.</summary>
        /// <param name="zoom">Yakınlaştırma çarpanı; sıfır veya negatifse 1 kullanılır.</param>
        internal static void PaftaCiz(Graphics g, RetainingWallAlternative wall, int en, int boy, float zoom = 1f)
        {
            // Walls with fewer than three polygon points produce nothing; the Graphics is left
            // unchanged.
            if (wall.WallPolygon.Count < 3)
            {
                return;
            }

            // The static camera is saved because the temporary control reads the same shared
            // fields; the finally block restores them, so open interactive views keep their angles
            // even if drawing throws.
            var oncekiZoom = _zoom;
            var oncekiYaw = _yaw;
            var oncekiPitch = _pitch;
            // A zoom of zero or below falls back to 1 so the projection scale cannot collapse or
            // flip.
            _zoom = zoom <= 0f ? 1f : zoom;
            _yaw = RaporYaw;
            _pitch = RaporPitch;
            try
            {
                // The temporary control is never shown; it only supplies Width and Height for the
                // projection. Report mode suppresses the usage hint line.
                using var control = new RetainingPerspectiveControl { _raporKipi = true };
                control.SetBounds(0, 0, en, boy);
                control.Bind(wall);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                // DrawScene is called directly, so the placeholder check in OnPaint is bypassed;
                // the polygon count check above takes its place.
                control.DrawScene(g);
            }
            finally
            {
                _zoom = oncekiZoom;
                _yaw = oncekiYaw;
                _pitch = oncekiPitch;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // The same fewer-than-three-points rule as PaftaCiz: such walls show only the centered
            // placeholder text.
            if (_wall is null || _wall.WallPolygon.Count < 3)
            {
                TextRenderer.DrawText(g, OrtakDil.Metin("3B görünüm"), Font, ClientRectangle, Ciz.Gri, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                return;
            }

            DrawScene(g);
        }

        /// <summary>
        /// The center is the middle of the wall bounds in x and y and half the 3D depth in z.
        /// Example: x from 0 to 4, y from −2 to 6 and depth 10 give a center of (2, 2, 5).
        /// </summary>
        private void RecalculateCenter()
        {
            if (_wall is null)
            {
                _centerX = 0;
                _centerY = 0;
                _centerZ = 1.6;
                return;
            }

            var depth = RetainingGeometry.Depth3D(_wall);
            var (x0, x1, y0, y1) = RetainingGeometry.WallBounds(_wall);
            _centerX = (x0 + x1) * 0.5;
            _centerY = (y0 + y1) * 0.5;
            _centerZ = depth * 0.5;
        }

        /// <summary>
        /// Pitch is negated when converted to radians, so a positive pitch angle tilts the view to
        /// look down on the model.
        /// </summary>
        private double PitchRad => -_pitch * Math.PI / 180.0;
        private double YawRad => _yaw * Math.PI / 180.0;

        // Görüntü her zaman yukarıdan izometrik: düşey eksen (yaw) + yatış (pitch) kamera açıları.
        private PointF P(double x, double y, double z)
        {
            // Translating by the center first makes the rotations below pivot around the model's
            // middle.
            x -= _centerX; y -= _centerY; z -= _centerZ;

            var yaw = YawRad;           // düşey eksen
            var pitch = PitchRad;       // kamera yatışı

            // Yaw rotates in the x–z plane around the vertical y axis; rz is the rotated depth,
            // used only to tilt the screen height.
            var rx = x * Math.Cos(yaw) - z * Math.Sin(yaw);
            var rz = x * Math.Sin(yaw) + z * Math.Cos(yaw);

            // Screen height mixes model height and rotated depth by the pitch angle; rx is not
            // changed by pitch, so horizontal screen position depends only on yaw.
            var ry = y * Math.Cos(pitch) - rz * Math.Sin(pitch);

            // Scale is 8.5% of the smaller side times zoom. Example: an 800×600 control at zoom 1
            // gives 51 px per model unit; the origin sits at the horizontal middle and 58% down,
            // with y flipped because screen y grows downward.
            var projectionScale = Math.Min(Width, Height) * 0.085 * _zoom;
            return new PointF((float)(Width * 0.5 + rx * projectionScale), (float)(Height * 0.58 - ry * projectionScale));
        }

        /// <summary>
        /// Uses the same translation and yaw as P and returns the view-axis component that P drops;
        /// DrawScene paints larger values first, treating them as farther away.
        /// </summary>
        private double Derinlik(double x, double y, double z)
        {
            x -= _centerX; y -= _centerY; z -= _centerZ;

            var yaw = YawRad;
            var pitch = PitchRad;

            var rx = x * Math.Sin(yaw) + z * Math.Cos(yaw);
            return y * Math.Sin(pitch) + rx * Math.Cos(pitch);
        }

        /// <summary>
        /// Fewer than three corners are ignored. Every corner is projected; the mean depth becomes
        /// the main sort key and the largest depth becomes the tie breaker, and the current
        /// _aktifOncelik is stored with the face.
        /// </summary>
        private void EkleYuz(Color dolgu, Color kenar, int doku, params (double x, double y, double z)[] koseler)
        {
            if (koseler.Length < 3)
            {
                return;
            }

            var nokta = new PointF[koseler.Length];
            double toplamDerinlik = 0;
            double enUzak = double.MinValue;

            for (var i = 0; i < koseler.Length; i++)
            {
                nokta[i] = P(koseler[i].x, koseler[i].y, koseler[i].z);
                var d = Derinlik(koseler[i].x, koseler[i].y, koseler[i].z);
                toplamDerinlik += d;
                if (d > enUzak)
                {
                    enUzak = d;
                }
            }

            _yuzler.Add(new Yuz(nokta, toplamDerinlik / koseler.Length, enUzak, dolgu, kenar, doku, _aktifOncelik));
        }

        private void DrawScene(Graphics g)
        {
            if (_wall is null)
            {
                return;
            }

            // Faces from the previous draw are dropped because their screen positions depend on
            // the previous camera and size.
            _yuzler.Clear();

            var depth3D = RetainingGeometry.Depth3D(_wall);
            var topY = RetainingGeometry.WallTopY(_wall);
            var (retainedX0, retainedX1, passiveX0, passiveX1) = RetainingGeometry.ModelSpan(_wall);

            // Mesh faces carry their own priorities, which AgYuzleri applies one by one before
            // restoring this value; the water planes added next therefore get the ground priority.
            _aktifOncelik = OncelikZemin;
            AgYuzleri();

            SuDuzlemleri(topY, retainedX0, retainedX1, passiveX0, passiveX1, depth3D);

            _aktifOncelik = OncelikDuvar;
            // Only gabion and reinforced-soil walls add volumes here; other wall types come from
            // the mesh faces.
            DuvarHacmi(depth3D);

            _aktifOncelik = OncelikGomulu;
            HatilHacmi(depth3D);
            AnkrajHacmi(depth3D);

            // Reset so the active priority does not stay at the embedded level after this draw.
            _aktifOncelik = OncelikZemin;
            // The frame extends 64 px past each edge, so faces just outside the view are still
            // kept.
            var clipCevresi = new RectangleF(-64, -64, Width + 128, Height + 128);

            // Sorted in descending order: the lowest priority and then the farthest faces are
            // painted first, and nearer or higher-priority faces overwrite them.
            foreach (var y in _yuzler
                .OrderByDescending(y => y.Derinlik - y.Oncelik * OncelikKaydirma) // öncelik: zemin < duvar < gömülü
                .ThenByDescending(y => y.EnUzak))
            {
                // Skips faces whose bounds miss the frame, whose points contain NaN, or whose
                // screen area is below 0.75 px², since such faces draw nothing visible.
                if (!KadrajaGiriyor(y.Nokta, clipCevresi) || EkranAlani(y.Nokta) < 0.75)
                {
                    continue;
                }

                // The solid fill goes first and the semi-transparent texture is laid over it, so
                // the base color shows through the pattern.
                g.FillPolygon(Firca(y.Dolgu), y.Nokta);
                if (y.Doku != DokuYok)
                {
                    var firca = y.Doku == DokuGabion ? GabionFircasi() : TasFircasi();
                    var min = new PointF(float.MaxValue, float.MaxValue);
                    foreach (var p in y.Nokta)
                    {
                        if (p.X < min.X) min.X = p.X;
                        if (p.Y < min.Y) min.Y = p.Y;
                    }
                    // The shared brush is moved to the polygon's top-left corner so the pattern
                    // stays attached to the face instead of the control origin; the reset
                    // afterwards leaves the static brush clean for the next face.
                    firca.ResetTransform();
                    firca.TranslateTransform(min.X, min.Y);
                    g.FillPolygon(firca, y.Nokta);
                    firca.ResetTransform();
                }
                // Outlines are drawn after the fill and texture so the edges stay visible on top
                // of both.
                g.DrawPolygon(Kalem(y.Kenar), y.Nokta);
            }

            // Soil labels are drawn after all faces so no face covers them.
            ZeminEtiketleri(g, topY, retainedX0, retainedX1);

            using var baslik = new Font("Segoe UI Semibold", 10f, FontStyle.Bold);
            g.DrawString(OrtakDil.Metin("3B MODEL"), baslik, CizFirca.Koyu, 12, 10);
            g.DrawString(OrtakDil.Metin($"Düşey eksen: {_yaw:0}°   Yatış: {_pitch:0}°"), Font, CizFirca.Gri, 12, 30);
            if (!_raporKipi)
            {
                g.DrawString(OrtakDil.Metin("Sürükle: 360° döndür  •  Tekerlek: zoom  •  Ok tuşları / WASD  •  Çift tık: sıfırla"), Font, CizFirca.Gri, 12, Height - 22);
            }
        }

        // Üç boyutlu ağ önbelleklenir; girdi damgası değiştiğinde yeniden kurulur.
        private void AgYuzleri()
        {
            if (_wall is null)
            {
                return;
            }

            // The mesh and its colored faces are rebuilt only when the input stamp changes;
            // otherwise the cached _agYuzleri list is projected again as is.
            var damga = RetainingUcBoyutAg.GirdiDamgasi(_wall);
            if (_ag is null || _ag.Damga != damga)
            {
                _ag = RetainingUcBoyutAg.Kur(_wall);
                AgRenkleriniKur(_ag);
            }

            // Kamera: ekrandan modele doğru bakış yönü — view = (−sin θ cos φ, −sin φ, −cos θ cos φ).
            // Bakışın tersine (kameradan uzağa) bakan yüz ekranda görünmez — arka yüzler atlanır.
            var pitch = PitchRad;
            var yaw = YawRad;
            // The vector (gx, gy, gz) is the negated view direction from the comment above, built
            // from the same yaw and the negated pitch used by P.
            var gx = Math.Sin(yaw) * Math.Cos(pitch);
            var gy = Math.Sin(pitch);
            var gz = Math.Cos(yaw) * Math.Cos(pitch);

            // Each kept face sets its own priority; the previous value is restored afterwards so
            // later callers in DrawScene see what they set.
            var oncekiOncelik = _aktifOncelik;
            foreach (var yuz in _agYuzleri)
            {
                // A face is kept only when its normal dotted with this vector is below −1e-9;
                // faces seen edge-on, with a dot near zero, are dropped along with the back faces.
                if (yuz.Nx * gx + yuz.Ny * gy + yuz.Nz * gz <= -1e-9)
                {
                    _aktifOncelik = yuz.Oncelik;
                    EkleYuz(yuz.Dolgu, yuz.Kenar, yuz.Doku, yuz.Koseler);
                }
            }

            _aktifOncelik = oncekiOncelik;
        }

        private void AgRenkleriniKur(UcBoyutAg ag)
        {
            // Cleared first so a rebuild never keeps faces from an earlier mesh, including when no
            // wall is bound.
            _agYuzleri.Clear();
            if (_wall is null)
            {
                return;
            }

            foreach (var yuz in ag.Yuzler)
            {
                if (yuz.Gizli)
                {
                    continue; // paylaşılan iç alın
                }

                // Each face points to a body, and each body points to a section part whose type
                // decides color, edge, priority and texture.
                var parca = ag.Parcalar[ag.Cisimler[yuz.Cisim].Parca];
                Color renk;
                Color? kenar = null;
                var oncelik = OncelikZemin;
                var doku = DokuYok;
                // Part types not listed here are skipped and produce no face; ground faces without
                // an edge color use their fill color as the edge.
                switch (parca.Tur)
                {
                    case KesitParcaTuru.Zemin:
                        // The part's hex color is used when it parses; otherwise the named default
                        // color is used.
                        renk = ParseColor(parca.RenkHex, Ciz.ZeminVarsayilan);
                        break;
                    case KesitParcaTuru.Dolgu:
                        renk = ParseColor(parca.RenkHex, Ciz.DolguVarsayilan);
                        kenar = Color.FromArgb(150, Ciz.Doku);
                        break;
                    case KesitParcaTuru.Duvar:
                        oncelik = OncelikDuvar;
                        // Gabion wall parts are left out of the mesh because DuvarHacmi draws them
                        // as textured boxes.
                        if (_wall.WallType == RetainingWallType.Gabion)
                        {
                            continue; // gabyon kutuları ayrıca çizilir
                        }

                        if (_wall.WallType == RetainingWallType.ReinforcedConcrete)
                        {
                            renk = Ciz.DuvarDolgu;
                            kenar = Ciz.DuvarKenar;
                        }
                        else if (_wall.WallType == RetainingWallType.ReinforcedSoil)
                        {
                            renk = Ciz.DuvarDolgu;
                            kenar = Ciz.DuvarKenar;
                        }
                        else
                        {
                            renk = Ciz.DuvarDolgu;
                            kenar = Ciz.DuvarKenar;
                        }

                        break;
                    case KesitParcaTuru.BetonTemel:
                        renk = Ciz.DuvarDolgu;
                        kenar = Ciz.DuvarKenar;
                        oncelik = OncelikDuvar; // payanda temeli — görünen unsur, gömülü değil
                        break;
                    case KesitParcaTuru.Payanda:
                        // Buttresses are slightly darker than the wall and sit at the embedded
                        // priority, so they are painted over wall faces.
                        renk = ControlPaint.Dark(Ciz.DuvarDolgu, 0.06f);
                        kenar = Ciz.DuvarKenar;
                        oncelik = OncelikGomulu;
                        break;
                    case KesitParcaTuru.YukAzaltma:
                        renk = Ciz.DuvarDolgu;
                        kenar = Ciz.DuvarKenar;
                        oncelik = OncelikGomulu;
                        break;
                    default:
                        continue;
                }

                // Wall parts of every type except reinforced concrete get the stone masonry
                // texture.
                if (doku == DokuYok && parca.Tur == KesitParcaTuru.Duvar)
                {
                    if (_wall.WallType != RetainingWallType.ReinforcedConcrete)
                    {
                        doku = DokuTas;
                    }
                }

                // Texture rule for gabion walls: wall-part faces within 60° of vertical (|Ny| > 0.5)
                // get the wire texture. Back caps do not.
                if (doku == DokuYok && _wall.WallType == RetainingWallType.Gabion && parca.Tur == KesitParcaTuru.Duvar
                    && yuz.Tur != UcBoyutYuzTuru.ArkaKapak && Math.Abs(yuz.Ny) > 0.5)
                {
                    doku = DokuGabion; // üst / alt gabyon alın
                }

                // Yön renkleri: üst yüz açık, alt ve arka yüz koyu.
                Color rol;
                // Shading depends on face orientation: closed triangles keep the base color, back
                // caps are darkened by 0.08, upward normals (Ny > 0.5) are lightened and downward
                // ones darkened by 0.18, and side faces get a stronger darkening when Nx is
                // negative.
                if (yuz.Tur == UcBoyutYuzTuru.KapaliUcgen)
                {
                    rol = renk;
                }
                else if (yuz.Tur == UcBoyutYuzTuru.ArkaKapak)
                {
                    rol = ControlPaint.Dark(renk, 0.08f);
                }
                else if (yuz.Ny > 0.5)
                {
                    rol = ControlPaint.Light(renk, 0.16f);
                }
                else if (yuz.Ny < -0.5)
                {
                    rol = ControlPaint.Dark(renk, 0.18f);
                }
                else
                {
                    rol = ControlPaint.Dark(renk, yuz.Nx < 0 ? 0.08f : 0.05f);
                }

                // Alpha is forced to 255, so even a translucent parsed or default color is painted
                // opaque.
                rol = Color.FromArgb(255, rol); // tam opak

                // Corners are copied into plain tuples; a null edge color falls back to the fill
                // color, so such faces show no visible outline.
                _agYuzleri.Add(new AgYuzu(yuz.Koseler.Select(k => (k.X, k.Y, k.Z)).ToArray(), yuz.Nx, yuz.Ny, yuz.Nz, rol, kenar ?? rol, doku, oncelik));
            }
        }

        /// <summary>
        /// Places each soil name at the middle of the retained span, at z = 0, halfway down the
        /// layer clipped to the profile bottom.
        /// </summary>
        private void ZeminEtiketleri(Graphics g, double topY, double retainedX0, double retainedX1)
        {
            if (_wall is null)
            {
                return;
            }

            var profilAlt = topY - RetainingGeometry.ProfilDerinligi(_wall);
            foreach (var soil in _wall.Soils)
            {
                var yUst = topY - soil.TopDepth;
                // Example: topY 5, TopDepth 2, BottomDepth 8 and a profile depth of 6 give yUst 3
                // and yAlt max(−1, −3) = −1, so the label sits at height 1.
                var yAlt = Math.Max(profilAlt, topY - soil.BottomDepth);
                // Layers whose top lies at or below the profile bottom are skipped because they
                // would sit outside the model.
                if (yUst <= profilAlt + 1e-6)
                {
                    continue;
                }

                var mid = P((retainedX0 + retainedX1) * 0.5, (yUst + yAlt) * 0.5, 0);
                var ol = g.MeasureString(OrtakDil.Metin(soil.Name), Font);
                // Names wider than 30% of the control are skipped rather than drawn over the
                // model.
                if (ol.Width > Width * 0.30f)
                {
                    continue;
                }

                using var firca = new SolidBrush(Ciz.YaziZemini(190));
                g.FillRectangle(firca, mid.X - ol.Width / 2 - 2, mid.Y - ol.Height / 2 - 1, ol.Width + 4, ol.Height + 2);
                g.DrawString(OrtakDil.Metin(soil.Name), Font, CizFirca.Gri, mid.X - ol.Width / 2, mid.Y - ol.Height / 2);
            }
        }

        // Z ekseni boyunca uzanan kutu — altı yüz, yöne göre gölgelenir.
        private void KutuZ(double x0, double x1, double topY, double bottomY, double z0, double z1, Color renk, bool dikisli = false)
        {
            // Boxes with zero or negative size on any axis are skipped, so the six faces below
            // always form a real volume.
            if (x1 <= x0 || topY <= bottomY || z1 <= z0)
            {
                return;
            }

            // Stitched boxes get a semi-transparent wall-edge outline that separates neighboring
            // gabion cells; plain boxes use their own opaque color as the outline.
            var kenar = dikisli ? Color.FromArgb(140, Ciz.DuvarKenar) : Color.FromArgb(255, renk);
            // Face order: front at z0 in the base color, back at z1, top lightened, right side,
            // left side, and bottom darkened most, the same shading pattern used by HatilPrizma.
            EkleYuz(Color.FromArgb(255, renk), kenar, 0,
                (x0, topY, z0), (x1, topY, z0), (x1, bottomY, z0), (x0, bottomY, z0));
            EkleYuz(Color.FromArgb(255, ControlPaint.Dark(renk, 0.12f)), kenar, 0,
                (x0, topY, z1), (x1, topY, z1), (x1, bottomY, z1), (x0, bottomY, z1));
            EkleYuz(Color.FromArgb(255, ControlPaint.Light(renk, 0.16f)), kenar, 0,
                (x0, topY, z0), (x0, topY, z1), (x1, topY, z1), (x1, topY, z0));
            EkleYuz(Color.FromArgb(255, ControlPaint.Dark(renk, 0.05f)), kenar, 0,
                (x1, topY, z0), (x1, topY, z1), (x1, bottomY, z1), (x1, bottomY, z0));
            EkleYuz(Color.FromArgb(255, ControlPaint.Dark(renk, 0.08f)), kenar, 0,
                (x0, topY, z0), (x0, bottomY, z0), (x0, bottomY, z1), (x0, topY, z1));
            EkleYuz(Color.FromArgb(255, ControlPaint.Dark(renk, 0.18f)), kenar, 0,
                (x0, bottomY, z0), (x1, bottomY, z0), (x1, bottomY, z1), (x0, bottomY, z1));
        }

        // Hatıl seviyeleri — duvar kesitine oturan prizmalar.
        private void HatilHacmi(double depth3D)
        {
            // Tie beams are drawn only for stone walls with the beam option on, and only when at
            // least one level is returned.
            if (_wall is null || _wall.WallType != RetainingWallType.Stone || !_wall.HatilVar)
            {
                return;
            }
            var seviyeler = RetainingHatil.Seviyeler(_wall);
            if (seviyeler.Count == 0)
            {
                return;
            }
            var topY = RetainingGeometry.WallTopY(_wall);
            // Beam height is at least 0.05 m, so a zero or negative input still draws a thin beam.
            var yukseklik = Math.Max(0.05, _wall.HatilYukseklikM);

            foreach (var hatil in seviyeler)
            {
                var yUst = topY - hatil.DerinlikM;
                var yAlt = yUst - yukseklik;
                // Each level is cut through the wall section at its top and bottom heights; a
                // level is skipped unless both cuts succeed.
                var (onUst, arkaUst, ok1) = RetainingGeometry.YatayKesim(_wall, yUst);
                var (onAlt, arkaAlt, ok2) = RetainingGeometry.YatayKesim(_wall, yAlt);
                if (!(ok1 && ok2))
                {
                    continue;
                }
                // Each cut is widened by 0.01 on both sides, so the beam extends slightly past the
                // wall faces it sits on.
                HatilPrizma(onUst - 0.01, arkaUst + 0.01, onAlt - 0.01, arkaAlt + 0.01, yUst, yAlt, depth3D, Ciz.DuvarDolgu);
            }
        }

        // Tek hatıl prizması — üst ve alt kesim genişlikleri farklı olabilir.
        private void HatilPrizma(double onUst, double arkaUst, double onAlt, double arkaAlt,
            double yUst, double yAlt, double d, Color renk)
        {
            // Skips inverted or zero-width prisms; top and bottom widths may differ, so a beam
            // follows a battered wall face.
            if (yUst <= yAlt || arkaUst <= onUst || arkaAlt <= onAlt)
            {
                return;
            }
            var kenar = Color.FromArgb(200, Ciz.DuvarKenar);
            EkleYuz(renk, kenar, 0,
                (onUst, yUst, 0), (arkaUst, yUst, 0), (arkaAlt, yAlt, 0), (onAlt, yAlt, 0));
            EkleYuz(ControlPaint.Dark(renk, 0.12f), kenar, 0,
                (onUst, yUst, d), (arkaUst, yUst, d), (arkaAlt, yAlt, d), (onAlt, yAlt, d));
            EkleYuz(ControlPaint.Light(renk, 0.16f), kenar, 0,
                (onUst, yUst, 0), (onUst, yUst, d), (arkaUst, yUst, d), (arkaUst, yUst, 0));
            EkleYuz(ControlPaint.Dark(renk, 0.05f), kenar, 0,
                (arkaUst, yUst, 0), (arkaUst, yUst, d), (arkaAlt, yAlt, d), (arkaAlt, yAlt, 0));
            EkleYuz(ControlPaint.Dark(renk, 0.08f), kenar, 0,
                (onUst, yUst, 0), (onAlt, yAlt, 0), (onAlt, yAlt, d), (onUst, yUst, d));
            EkleYuz(ControlPaint.Dark(renk, 0.18f), kenar, 0,
                (onAlt, yAlt, 0), (arkaAlt, yAlt, 0), (arkaAlt, yAlt, d), (onAlt, yAlt, d));
        }

        // Ankraj sıraları — her yatay aralıkta serbest boy ve kök ayrı çubuk olarak çizilir.
        private void AnkrajHacmi(double depth3D)
        {
            // Anchors are drawn only for reinforced concrete walls that have at least one anchor
            // row.
            if (_wall is null || _wall.Ankrajlar.Count == 0)
            {
                return;
            }

            if (_wall.WallType != RetainingWallType.ReinforcedConcrete)
            {
                return;
            }

            // The foundation base depth is at least 0.10 before it is passed on to the anchor
            // check.
            var temelAlt = Math.Max(0.10, RetainingGeometry.TemelTabanDerinligi(_wall));
            // Uses the friction angle of the first retained soil, or 30 when there is no retained
            // soil.
            var aktifPhi = _wall.RetainedSoils.Count > 0 ? _wall.RetainedSoils[0].Phi : 30;

            // Rows are drawn shallowest first; rows whose drawing has nothing to show are skipped.
            foreach (var sira in _wall.Ankrajlar.OrderBy(x => x.DerinlikM))
            {
                var cizim = RetainingAnkraj.Cizim(_wall, sira);
                if (!cizim.Var)
                {
                    continue;
                }

                var hukum = RetainingAnkraj.Hukum(sira, temelAlt, aktifPhi, null, null, null);
                // Color shows the check result: an insufficient free length gets the acting color,
                // otherwise an active anchor gets the resistance color and a passive one the
                // vertical color.
                var renk = hukum.SerbestBoyYeterli ? (hukum.Aktif ? Ciz.Direnc : Ciz.Dusey) : Ciz.Etkiyen;
                var aralik = Math.Max(0.25, sira.YatayAralikM);
                // Anchors repeat along the depth at the row spacing, starting half a spacing in.
                // Example: depth 3 and spacing 1 give anchors at z 0.5, 1.5 and 2.5; spacing is at
                // least 0.25.
                for (var z = aralik * 0.5; z < depth3D; z += aralik)
                {
                    // Each anchor is 0.08 thick in z, clamped to the model depth; an anchor
                    // squeezed to nothing at the edge is skipped.
                    double z0 = Math.Max(0, z - 0.04), z1 = Math.Min(depth3D, z + 0.04);
                    if (z1 <= z0)
                    {
                        continue;
                    }
                    // Serbest boy 0.05 m, kök en az 0.08 m kalınlıkta
                    CubukZ(cizim.Bas, cizim.KokBasi, 0.05, z0, z1, renk);
                    // The bond length is drawn at least 0.08 thick, or at the drill diameter when
                    // that is larger, and slightly darker than the free length.
                    CubukZ(cizim.KokBasi, cizim.KokUcu, Math.Max(0.08, sira.DelgiCapiM), z0, z1, ControlPaint.Dark(renk, 0.15f));
                }
            }
        }

        /// <summary>
        /// Builds a bar from bas to son: the offset (nx, ny) is perpendicular to the bar and half
        /// its thickness long. Example: a horizontal bar with dx 2 and thickness 0.05 gives nx 0
        /// and ny 0.025. Only the two z caps and the two long sides are added, so the ends stay
        /// open; near-zero lengths draw nothing.
        /// </summary>
        private void CubukZ(RPoint bas, RPoint son, double kalinlik, double z0, double z1, Color renk)
        {
            var dx = son.X - bas.X; var dy = son.Y - bas.Y;
            var len = Math.Sqrt(dx * dx + dy * dy);
            if (len < 1e-6)
            {
                return;
            }
            var nx = -dy / len * kalinlik * 0.5; var ny = dx / len * kalinlik * 0.5;
            var kenar = Color.FromArgb(180, Ciz.DuvarKenar);
            EkleYuz(Color.FromArgb(255, renk), kenar, 0,
                (bas.X + nx, bas.Y + ny, z0), (son.X + nx, son.Y + ny, z0), (son.X - nx, son.Y - ny, z0), (bas.X - nx, bas.Y - ny, z0));
            EkleYuz(Color.FromArgb(255, ControlPaint.Dark(renk, 0.12f)), kenar, 0,
                (bas.X + nx, bas.Y + ny, z1), (son.X + nx, son.Y + ny, z1), (son.X - nx, son.Y - ny, z1), (bas.X - nx, bas.Y - ny, z1));
            EkleYuz(Color.FromArgb(255, ControlPaint.Light(renk, 0.14f)), kenar, 0,
                (bas.X + nx, bas.Y + ny, z0), (son.X + nx, son.Y + ny, z0), (son.X + nx, son.Y + ny, z1), (bas.X + nx, bas.Y + ny, z1));
            EkleYuz(Color.FromArgb(255, ControlPaint.Dark(renk, 0.08f)), kenar, 0,
                (bas.X - nx, bas.Y - ny, z0), (son.X - nx, son.Y - ny, z0), (son.X - nx, son.Y - ny, z1), (bas.X - nx, bas.Y - ny, z1));
        }

        // Gabyon ve donatılı zemin duvarlarında hacim modelden kutu / panel olarak üretilir.
        private void DuvarHacmi(double depth3D)
        {
            if (_wall is null)
            {
                return;
            }

            switch (_wall.WallType)
            {
                case RetainingWallType.Gabion:
                    // The face count before the boxes marks where the new faces start, so only
                    // gabion faces get the wire texture below.
                    var oncekiSayi = _yuzler.Count;
                    foreach (var h in RetainingGeometry.BuildGabionCells(_wall))
                    {
                        KutuZ(h.X0, h.X1, h.YUst, h.YAlt, 0, depth3D, Ciz.GabionGovde, dikisli: true);
                    }
                    // Gabyon kutularının tüm yüzlerine çapraz tel örgü dokusu uygulanır.
                    for (var yuzSira = oncekiSayi; yuzSira < _yuzler.Count; yuzSira++)
                    {
                        // Yuz is a readonly record struct, so the list slot is replaced with a
                        // copy that has the new texture.
                        _yuzler[yuzSira] = _yuzler[yuzSira] with { Doku = DokuGabion };
                    }

                    break;
                case RetainingWallType.ReinforcedSoil:
                    // Other wall types add no volume here; their wall parts come from the mesh
                    // faces.
                    ToprakarmeHacmi(depth3D);
                    break;
            }
        }

        // Donatılı zemin duvarı: cephe panelleri ve yatay aralıkla tekrarlanan donatı şeritleri.
        private void ToprakarmeHacmi(double depth3D)
        {
            if (_wall is null)
            {
                return;
            }

            var panelDolgu = Ciz.DuvarDolgu;
            var panelKenar = Ciz.DuvarKenar;
            foreach (var cepheDaire in RetainingGeometry.BuildMseFacing(_wall))
            {
                var cizgi = cepheDaire.ToList();
                // Each facing panel outline is extruded through the full model depth as a prism.
                PoligonPrizmasi(cizgi, 0, depth3D, panelDolgu, panelKenar, DokuYok);
            }

            // Strip spacing along z is at least 0.2 m, and strips start half a spacing in, as the
            // anchors do.
            var stripLen = Math.Max(0.2, _wall.MseStripHorizontalSpacing);
            var seritDolgu = Color.FromArgb(120, Ciz.Olcu);
            var seritKenar = Color.FromArgb(150, Ciz.DuvarKenar);
            foreach (var (yPanel, x0, x1) in RetainingGeometry.BuildMseStrips(_wall))
            {
                for (var z = stripLen * 0.5; z < depth3D; z += stripLen)
                {
                    // Each strip is a flat horizontal quad at the panel height, 5 cm wide in z and
                    // with no thickness.
                    EkleYuz(seritDolgu, seritKenar, 0,
                        (x0, yPanel, z - 0.025),
                        (x1, yPanel, z - 0.025),
                        (x1, yPanel, z + 0.025),
                        (x0, yPanel, z + 0.025));
                }
            }
        }

        /// <summary>
        /// Extrudes a 2D polygon from z0 to z1: two caps, then one quad per edge with the last edge
        /// closed by the modulo; the side shade alternates by edge index so neighboring faces stay
        /// distinguishable.
        /// </summary>
        private void PoligonPrizmasi(IReadOnlyList<RPoint> poly, double z0, double z1, Color dolgu, Color kenar, int doku)
        {
            if (poly.Count < 3)
            {
                return;
            }
            EkleYuz(dolgu, kenar, doku, poly.Select(q => (q.X, q.Y, z0)).ToArray());
            EkleYuz(ControlPaint.Dark(dolgu, 0.08f), kenar, doku, poly.Select(q => (q.X, q.Y, z1)).ToArray());
            for (var i = 0; i < poly.Count; i++)
            {
                var j = (i + 1) % poly.Count;
                EkleYuz(ControlPaint.Dark(dolgu, i % 2 == 0 ? 0.03f : 0.09f), kenar, doku, (poly[i].X, poly[i].Y, z0), (poly[j].X, poly[j].Y, z0), (poly[j].X, poly[j].Y, z1), (poly[i].X, poly[i].Y, z1));
            }
        }

        private void SuDuzlemleri(double topY, double retainedX0, double retainedX1, double passiveX0, double passiveX1, double depth3D)
        {
            // Without groundwater no planes are added; with it, two translucent planes span the
            // full model depth.
            if (_wall is null || !_wall.HasGroundwater)
            {
                return;
            }

            var suFircasi = Color.FromArgb(70, Ciz.Su);
            var suKenar = Color.FromArgb(110, Ciz.Su);
            // Both water levels are measured down from the wall top: the first across the retained
            // span, the second across the passive span.
            var (su1, su2) = RetainingGeometry.SuDerinlikleriDuvarUstunden(_wall);
            var yaktif = topY - su1;
            EkleYuz(suFircasi, suKenar, 0,
                (retainedX0, yaktif, 0), (retainedX1, yaktif, 0), (retainedX1, yaktif, depth3D), (retainedX0, yaktif, depth3D));

            var ypass = topY - su2;
            EkleYuz(suFircasi, suKenar, 0,
                (passiveX0, ypass, 0), (passiveX1, ypass, 0), (passiveX1, ypass, depth3D), (passiveX0, ypass, depth3D));
        }

        /// <summary>
        /// Returns one brush per ARGB value, creating it on first use; the same brush is shared by
        /// every instance and every draw.
        /// </summary>
        private static SolidBrush Firca(Color renk)
        {
            if (_fircalar.TryGetValue(renk.ToArgb(), out var firca))
            {
                return firca;
            }

            firca = new SolidBrush(renk);
            _fircalar[renk.ToArgb()] = firca;
            return firca;
        }

        /// <summary>
        /// Same caching as Firca, for 1 px pens.
        /// </summary>
        private static Pen Kalem(Color renk)
        {
            if (_kalemler.TryGetValue(renk.ToArgb(), out var kalem))
            {
                return kalem;
            }

            kalem = new Pen(renk, 1);
            _kalemler[renk.ToArgb()] = kalem;
            return kalem;
        }

        // Doğal taş örgü dokusu: 54×40 karo, her satır ofsetli karolar, ince harç çizgisi.
        private static TextureBrush TasFircasi()
        {
            if (_tasFircasi is not null)
            {
                return _tasFircasi;
            }
            // 54×40 tile with two rows of 26×19 stones; the second row is shifted by half a stone
            // so the joints stagger like masonry.
            var karo = new Bitmap(54, 40);
            using (var cg = Graphics.FromImage(karo))
            {
                cg.Clear(Color.Transparent);
                using var harc = new Pen(Color.FromArgb(95, Ciz.Doku), 1f);
                cg.DrawRectangle(harc, 0, 0, 26, 19); cg.DrawRectangle(harc, 27, 0, 26, 19);
                cg.DrawRectangle(harc, -13, 20, 26, 19); cg.DrawRectangle(harc, 14, 20, 26, 19); cg.DrawRectangle(harc, 41, 20, 26, 19);
            }
            // Created once and tiled; DrawScene moves its transform for each face and resets it
            // afterwards.
            _tasFircasi = new TextureBrush(karo) { WrapMode = WrapMode.Tile };
            return _tasFircasi;
        }

        // Gabyon çapraz tel örgü dokusu.
        private static TextureBrush GabionFircasi()
        {
            if (_gabionFircasi is not null)
            {
                return _gabionFircasi;
            }
            // 12×12 tile with two crossing diagonals; the short extra segments reach past the tile
            // bounds so only their clipped parts are drawn.
            var karo = new Bitmap(12, 12);
            using (var cg = Graphics.FromImage(karo))
            {
                cg.Clear(Color.Transparent);
                cg.SmoothingMode = SmoothingMode.AntiAlias;
                // 12 px birim hücre içinde iki yönlü çapraz tel
                using var tel = new Pen(Color.FromArgb(78, Ciz.Doku), 0.8f);
                cg.DrawLine(tel, -1, -1, 13, 13);
                cg.DrawLine(tel, -1, 13, 13, -1);
                cg.DrawLine(tel, -13, 11, 1, 25);
                cg.DrawLine(tel, 11, -13, 25, 1);
            }
            _gabionFircasi = new TextureBrush(karo) { WrapMode = WrapMode.Tile };
            return _gabionFircasi;
        }

        /// <summary>
        /// Bounding-box overlap test against the frame; any NaN coordinate rejects the face at
        /// once.
        /// </summary>
        private static bool KadrajaGiriyor(PointF[] nokta, RectangleF kadraj)
        {
            float minX = float.MaxValue, maxX = float.MinValue, minY = float.MaxValue, maxY = float.MinValue;
            foreach (var p in nokta)
            {
                if (float.IsNaN(p.X) || float.IsNaN(p.Y))
                {
                    return false;
                }

                if (p.X < minX) minX = p.X;
                if (p.X > maxX) maxX = p.X;
                if (p.Y < minY) minY = p.Y;
                if (p.Y > maxY) maxY = p.Y;
            }

            return maxX >= kadraj.Left && minX <= kadraj.Right && maxY >= kadraj.Top && minY <= kadraj.Bottom;
        }

        /// <summary>
        /// Shoelace formula for the polygon's screen area. Example: the triangle (0,0), (1,0),
        /// (0,1) gives 0.5 px², below the 0.75 threshold, so DrawScene skips it.
        /// </summary>
        private static double EkranAlani(PointF[] n)
        {
            double alan = 0;
            for (var i = 0; i < n.Length; i++)
            {
                var j = (i + 1) % n.Length;
                alan += n[i].X * (double)n[j].Y - n[j].X * (double)n[i].Y;
            }
            return Math.Abs(alan) * 0.5;
        }

        /// <summary>
        /// Expects the normalized value as # followed by six hex digits read in pairs as red, green
        /// and blue; any exception, including a null or short string, returns the fallback.
        /// </summary>
        private static Color ParseColor(string hex, Color fallback)
        {
            try
            {
                var normalized = RetainingPalette.NormalizeHex(hex);
                return Color.FromArgb(255, Convert.ToInt32(normalized.Substring(1, 2), 16), Convert.ToInt32(normalized.Substring(3, 2), 16), Convert.ToInt32(normalized.Substring(5, 2), 16));
            }
            catch
            {
                return fallback;
            }
        }

        /// <summary>
        /// Maps any angle into [0, 360). Example: −5 gives 355, and 725 gives 5.
        /// </summary>
        private static float NormalizeDegrees(float value)
        {
            value %= 360;
            return value < 0 ? value + 360 : value;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Taking focus on click lets the keyboard controls work right after the user touches
            // the view.
            Focus();
            if (e.Button == MouseButtons.Left)
            {
                _orbit = true;
                _last = e.Location;
                Cursor = Cursors.SizeAll;
            }

            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_orbit)
            {
                // Horizontal drag turns the yaw by 0.6° per pixel and vertical drag tilts the
                // pitch by 0.35° per pixel, with pitch clamped to ±65°; the change is static, so
                // every instance sees it.
                _yaw = NormalizeDegrees(_yaw + (e.X - _last.X) * 0.6f);
                _pitch = Math.Clamp(_pitch + (e.Y - _last.Y) * 0.35f, -65f, 65f);
                _last = e.Location;
                Invalidate();
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _orbit = false;
            Cursor = Cursors.Default;
            base.OnMouseUp(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Each wheel step scales zoom by 10% up or down, using only the sign of Delta, clamped
            // to 0.45–2.8.
            _zoom = Math.Clamp(_zoom * (e.Delta > 0 ? 1.1f : 0.9f), 0.45f, 2.8f);
            Invalidate();
            base.OnMouseWheel(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            // Restores the default camera shared by every instance and recenters on the bound
            // wall.
            _yaw = 30;
            _pitch = 30;
            _zoom = 1;
            RecalculateCenter();
            Invalidate();
            base.OnDoubleClick(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Arrow keys are claimed as input; otherwise WinForms would use them for focus
            // navigation and they would never reach OnKeyDown.
            return keyData is Keys.Left or Keys.Right or Keys.Up or Keys.Down || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // Yön tuşları / WASD: kamerayı döndürür ve yatırır.
                case Keys.Left:
                case Keys.A:
                    // Each press turns the yaw by 5° and wraps it into [0, 360).
                    _yaw = NormalizeDegrees(_yaw - 5);
                    break;
                case Keys.Right:
                case Keys.D:
                    _yaw = NormalizeDegrees(_yaw + 5);
                    break;
                case Keys.Up:
                case Keys.W:
                    // Up and W lower the pitch by 3° and Down and S raise it, within the same ±65°
                    // range as dragging.
                    _pitch = Math.Clamp(_pitch - 3, -65, 65);
                    break;
                case Keys.Down:
                case Keys.S:
                    _pitch = Math.Clamp(_pitch + 3, -65, 65);
                    break;
                case Keys.Home:
                    // Varsayılan kamera
                    _yaw = 30;
                    _pitch = 30;
                    _zoom = 1;
                    RecalculateCenter();
                    break;
                // Unhandled keys go to the base class and return early, so they neither suppress
                // the key press nor redraw.
                default:
                    base.OnKeyDown(e);
                    return;
            }

            // Suppressing the key press keeps handled keys from producing further key events.
            e.SuppressKeyPress = true;
            Invalidate();
        }

        /// <summary>
        /// A projected face: screen points, mean and largest depth for sorting, colors, texture
        /// code and draw priority.
        /// </summary>
        private readonly record struct Yuz(PointF[] Nokta, double Derinlik, double EnUzak, Color Dolgu, Color Kenar, int Doku, int Oncelik);
        /// <summary>
        /// A mesh face in model coordinates with its unit normal, used for back-face removal before
        /// projection.
        /// </summary>
        private readonly record struct AgYuzu((double X, double Y, double Z)[] Koseler, double Nx, double Ny, double Nz, Color Dolgu, Color Kenar, int Doku, int Oncelik);
    }
}
