/*
 * Turns the foundation's surface loads into pressures that the settlement analysis can sample. The
 * inputs are reference load points, two edge pressure profiles (qB across the width, qL along the
 * length) and a rectangular X-Y-p grid. Saved results or default templates fill the editing grids.
 * The Read methods commit edits, validate rows and return sorted point lists.
 * BuildPressureProfilePatches stores the profiles and the centre pressure in fields, which
 * PressureProfileSurfaceAt then reads, and appends one LoadPatch per element to _loadPatches.
 * CalculatePatchResultants sums those patches. The surface grid can be filled from a template,
 * imported from or exported to Excel, or pasted from the clipboard.
 */
using System.Drawing.Drawing2D;
using System.Globalization;
using QuadeLin.Ortak;
using QuadeLin.Korelasyon;
using BrireVio.Models;

namespace BrireVio;

public partial class TwoDSettlementForm : Form
{

    /// <summary>
    /// Returns a pressure at (x, y) from _referenceLoadPoints, or 0 when there are none. Bilinear
    /// interpolation is used only when the points form a complete 3×3 grid; any other layout falls
    /// back to inverse-distance-squared weighting.
    /// </summary>
    private decimal ReferenceSurfacePressureAt(decimal x, decimal y)
    {
        if (_referenceLoadPoints.Count == 0) return 0M;
        var xs = _referenceLoadPoints.Select(p => p.X).Distinct().OrderBy(v => v).ToList();
        var ys = _referenceLoadPoints.Select(p => p.Y).Distinct().OrderBy(v => v).ToList();
        // True when column px has a point at every distinct Y; duplicate points still pass, and P
        // later takes the first match.
        bool Complete(decimal px) => ys.All(py => _referenceLoadPoints.Any(p => p.X == px && p.Y == py));
        if (xs.Count == 3 && ys.Count == 3 && _referenceLoadPoints.Count >= 9 && xs.All(Complete))
        {
            // Picks the lower or upper cell of the 3×3 grid. With xs = {0, 5, 10} and x = 7, ix =
            // 1, so x0 = 5, x1 = 10 and tx = 0.4; a point at exactly 5 uses the lower cell.
            var ix = x <= xs[1] ? 0 : 1;
            var iy = y <= ys[1] ? 0 : 1;
            var x0 = xs[ix]; var x1 = xs[ix + 1];
            var y0 = ys[iy]; var y1 = ys[iy + 1];
            // Clamping holds points outside the grid at the edge value instead of extrapolating.
            var tx = x1 == x0 ? 0M : Math.Clamp((x - x0) / (x1 - x0), 0M, 1M);
            var ty = y1 == y0 ? 0M : Math.Clamp((y - y0) / (y1 - y0), 0M, 1M);
            decimal P(decimal u, decimal v) => _referenceLoadPoints.First(p => p.X == u && p.Y == v).Pressure;
            var alt = P(x0, y0) * (1 - tx) + P(x1, y0) * tx;
            var ust = P(x0, y1) * (1 - tx) + P(x1, y1) * tx;
            return alt * (1 - ty) + ust * ty;
        }
        decimal weighted = 0M, total = 0M;
        foreach (var point in _referenceLoadPoints)
        {
            var dx = point.X - x;
            var dy = point.Y - y;
            var distSq = dx * dx + dy * dy;
            // A point within 0.0001 of a sample returns that sample's pressure exactly and avoids
            // dividing by a near-zero distance.
            if (distSq < 0.00000001M) return point.Pressure;
            var weight = 1M / distSq;
            weighted += weight;
            total += weight * point.Pressure;
        }
        return weighted > 0 ? total / weighted : 0M;
    }

    /// <summary>
    /// Fills both profile grids, falling back to a flat profile at q0 when a saved profile has
    /// fewer than two points.
    /// </summary>
    private void LoadPressureProfileGrids(decimal b, decimal l, decimal q0, TwoDSettlementResult saved)
    {
        var profileB = saved.PressureProfileB is { Count: >= 2 } ? saved.PressureProfileB : DefaultPressureProfile(b, q0);
        var profileL = saved.PressureProfileL is { Count: >= 2 } ? saved.PressureProfileL : DefaultPressureProfile(l, q0);
        FillPressureProfileGrid(dgvProfileB, profileB);
        FillPressureProfileGrid(dgvProfileL, profileL);
    }

    /// <summary>
    /// Flat three-point profile at 0, mid-span and the full dimension, which meets the start and
    /// end checks in ReadPressureProfileGrid.
    /// </summary>
    private static List<TwoDPressureProfilePoint> DefaultPressureProfile(decimal dimension, decimal q)
    {
        return new List<TwoDPressureProfilePoint>
        {
            new() { Position = 0M, Pressure = q },
            new() { Position = dimension / 2M, Pressure = q },
            new() { Position = dimension, Pressure = q }
        };
    }

    private static void FillPressureProfileGrid(DataGridView grid, IEnumerable<TwoDPressureProfilePoint> points)
    {
        grid.Rows.Clear();
        foreach (var point in points.OrderBy(p => p.Position))
            grid.Rows.Add(point.Position.ToString("0.###"), point.Pressure.ToString("0.###"));
    }

    /// <summary>
    /// Commits the pending cell edit, skips fully blank rows and rejects rows with one value
    /// missing or non-numeric, or with negative pressure. Positions are clamped into [0, dimension]
    /// and written back to the grid. After sorting, there must be at least two points, starting at
    /// 0 and ending at dimension within 0.001. Duplicate positions are allowed.
    /// </summary>
    private List<TwoDPressureProfilePoint> ReadPressureProfileGrid(DataGridView grid, decimal dimension, string name)
    {
        grid.EndEdit();
        var points = new List<TwoDPressureProfilePoint>();
        foreach (DataGridViewRow row in grid.Rows)
        {
            if (row.IsNewRow) continue;
            var positionText = row.Cells[0].Value?.ToString();
            var pressureText = row.Cells[1].Value?.ToString();
            if (string.IsNullOrWhiteSpace(positionText) && string.IsNullOrWhiteSpace(pressureText)) continue;
            if (!TryParseDecimal(positionText, out var position) || !TryParseDecimal(pressureText, out var pressure))
                throw new InvalidOperationException($"{name} profilinde konum ve q değerleri sayısal olmalıdır.");
            if (pressure < 0M) throw new InvalidOperationException($"{name} profilinde negatif taban basıncı kullanılamaz.");
            var clamped = Math.Max(0M, Math.Min(dimension, position));
            row.Cells[0].Value = clamped.ToString("0.###");
            points.Add(new TwoDPressureProfilePoint { Position = clamped, Pressure = pressure });
        }
        points = points.OrderBy(p => p.Position).ToList();
        if (points.Count < 2) throw new InvalidOperationException($"{name} profilinde en az iki nokta bulunmalıdır.");
        if (Math.Abs(points[0].Position) > 0.001M || Math.Abs(points[^1].Position - dimension) > 0.001M)
            throw new InvalidOperationException($"{name} profili 0 m'den başlayıp {dimension:0.###} m'de bitmelidir.");
        return points;
    }

    /// <summary>
    /// Expects points sorted by position. Values outside the range are held at the end pressures,
    /// and inside it the result is linear. For example, (0, 10) and (6, 20) at position 3 give 15.
    /// </summary>
    private static decimal InterpolatePressureProfile(IReadOnlyList<TwoDPressureProfilePoint> points, decimal position)
    {
        if (points.Count == 0) return 0M;
        if (position <= points[0].Position) return points[0].Pressure;
        if (position >= points[^1].Position) return points[^1].Pressure;
        for (var i = 1; i < points.Count; i++)
        {
            var right = points[i];
            if (position > right.Position) continue;
            var left = points[i - 1];
            var span = right.Position - left.Position;
            // A zero-width span from duplicate positions returns the right-hand pressure instead
            // of dividing by zero.
            if (span <= 0M) return right.Pressure;
            var ratio = (position - left.Position) / span;
            return left.Pressure + ratio * (right.Pressure - left.Pressure);
        }
        return points[^1].Pressure;
    }

    /// <summary>
    /// x and y are measured from the foundation centre, so adding half the dimension maps them onto
    /// profile positions 0…b and 0…l. The two profiles are superposed and the shared centre
    /// pressure is subtracted once. For example, qB = 12, qL = 10 and centre 10 give 12. Negative
    /// sums are floored at 0. This depends on BuildPressureProfilePatches having set the profile
    /// and centre fields.
    /// </summary>
    private decimal PressureProfileSurfaceAt(decimal x, decimal y, decimal b, decimal l)
    {
        if (_profileBPoints.Count < 2 || _profileLPoints.Count < 2) return 0M;
        var qAlongX = InterpolatePressureProfile(_profileBPoints, x + b / 2M);
        var qAlongY = InterpolatePressureProfile(_profileLPoints, y + l / 2M);
        return Math.Max(0M, qAlongX + qAlongY - _profileCenterQ);
    }

    private void BuildPressureProfilePatches(decimal b, decimal l, decimal df, decimal target)
    {
        _profileBPoints = ReadPressureProfileGrid(dgvProfileB, b, "qB");
        _profileLPoints = ReadPressureProfileGrid(dgvProfileL, l, "qL");
        var qBCenter = InterpolatePressureProfile(_profileBPoints, b / 2M);
        var qLCenter = InterpolatePressureProfile(_profileLPoints, l / 2M);
        // Tolerance is 0.01 or 0.1% of the larger centre value. Centres of 100 and 100.05 give a
        // tolerance of 0.1 and are accepted.
        var centerTolerance = Math.Max(0.01M, Math.Max(Math.Abs(qBCenter), Math.Abs(qLCenter)) * 0.001M);
        if (Math.Abs(qBCenter - qLCenter) > centerTolerance)
        {
            throw new InvalidOperationException(
                $"qB ve qL profillerinin orta nokta basınçları aynı olmalıdır. qB(B/2)={qBCenter:0.###}, qL(L/2)={qLCenter:0.###} t/m².");
        }
        // The centre pressure is averaged so that PressureProfileSurfaceAt returns it at the
        // middle whichever profile it was read from.
        _profileCenterQ = (qBCenter + qLCenter) / 2M;
        if (_profileCenterQ <= 0M) throw new InvalidOperationException("qB/qL yüzeyi için orta nokta taban basıncı sıfırdan büyük olmalıdır.");
        // Element count per side is ceil(dimension / target) held within 3…41. For example, b = 12
        // and target = 1.5 give 8 elements of 1.5 m.
        var ex = Math.Clamp((int)Math.Ceiling((double)(b / target)), 3, 41);
        var ey = Math.Clamp((int)Math.Ceiling((double)(l / target)), 3, 41);
        var dx = b / ex;
        var dy = l / ey;
        var gammaEffective = EffectiveVerticalStress(df);
        for (var j = 0; j < ey; j++)
        {
            // Patches are sampled at element centres over the centred span −l/2…l/2.
            var y = -l / 2M + ((j + 0.5M) * dy);
            for (var i = 0; i < ex; i++)
            {
                var x = -b / 2M + ((i + 0.5M) * dx);
                var grossPressure = PressureProfileSurfaceAt(x, y, b, l);
                var netPressure = AnalysisMath.CalculatePositiveNetContactPressure(grossPressure, gammaEffective);
                // Patches are appended and the list is not cleared here.
                _loadPatches.Add(new LoadPatch(x, y, dx, dy, grossPressure, netPressure, null));
            }
        }
    }

    /// <summary>
    /// Sums gross patch forces, width × length × gross pressure, and their first moments. mx uses
    /// each patch's Y arm and my its X arm, measured from the patch coordinate origin, which is the
    /// foundation centre for profile patches. Net pressure is not used.
    /// </summary>
    private (decimal force, decimal mx, decimal my) CalculatePatchResultants()
    {
        decimal force = 0, mx = 0, my = 0;
        foreach (var p in _loadPatches)
        {
            var f = p.Width * p.Length * p.GrossPressure;
            force += f;
            mx += f * p.Y;
            my += f * p.X;
        }
        return (force, mx, my);
    }

    /// <summary>
    /// Saved surface points are reused only when there are at least four. Rows are listed in Y then
    /// X order, so each Y row of the grid appears as a block.
    /// </summary>
    private void LoadSurfaceGrid(decimal b, decimal l, decimal q0, TwoDSettlementResult saved)
    {
        dgvSurfaceLoad.Rows.Clear();
        var points = saved.AppliedSurfacePoints is { Count: >= 4 } ? saved.AppliedSurfacePoints : DefaultSurfaceGrid(b, l, q0);
        foreach (var point in points.OrderBy(p => p.Y).ThenBy(p => p.X))
            dgvSurfaceLoad.Rows.Add(point.X.ToString("0.###"), point.Y.ToString("0.###"), point.Pressure.ToString("0.###"));
    }

    /// <summary>
    /// Nine points, a 3×3 grid at 0, half and full width and length, all at pressure q.
    /// </summary>
    private static List<TwoDSurfaceLoadPoint> DefaultSurfaceGrid(decimal b, decimal l, decimal q)
    {
        var list = new List<TwoDSurfaceLoadPoint>();
        foreach (var y in new[] { 0M, l / 2M, l })
            foreach (var x in new[] { 0M, b / 2M, b })
                list.Add(new TwoDSurfaceLoadPoint { X = x, Y = y, Pressure = q });
        return list;
    }

    private List<TwoDSurfaceLoadPoint> ReadSurfaceGrid(decimal b, decimal l)
    {
        dgvSurfaceLoad.EndEdit();
        var list = new List<TwoDSurfaceLoadPoint>();
        foreach (DataGridViewRow row in dgvSurfaceLoad.Rows)
        {
            if (row.IsNewRow) continue;
            var xText = row.Cells[0].Value?.ToString();
            var yText = row.Cells[1].Value?.ToString();
            var pText = row.Cells[2].Value?.ToString();
            if (string.IsNullOrWhiteSpace(xText) && string.IsNullOrWhiteSpace(yText) && string.IsNullOrWhiteSpace(pText)) continue;
            if (!TryParseDecimal(xText, out var x) || !TryParseDecimal(yText, out var y) || !TryParseDecimal(pText, out var p))
                throw new InvalidOperationException("Yüzey yükü tablosunda X, Y ve p sayısal olmalıdır.");
            // Coordinates may overshoot the range by 0.0001 and are then clamped to exactly 0…b
            // and 0…l.
            if (x < -0.0001M || x > b + 0.0001M || y < -0.0001M || y > l + 0.0001M)
                throw new InvalidOperationException($"Yüzey yükü koordinatları 0≤X≤{b:0.###} ve 0≤Y≤{l:0.###} aralığında olmalıdır.");
            if (p < 0M) throw new InvalidOperationException("Yüzey yükünde negatif p kullanılamaz.");
            list.Add(new TwoDSurfaceLoadPoint { X = Math.Clamp(x, 0M, b), Y = Math.Clamp(y, 0M, l), Pressure = p });
        }
        var xs = list.Select(p => p.X).Distinct().OrderBy(v => v).ToList();
        var ys = list.Select(p => p.Y).Distinct().OrderBy(v => v).ToList();
        if (xs.Count < 2 || ys.Count < 2)
            throw new InvalidOperationException("Yüzey yükü için en az 2 farklı X ve 2 farklı Y koordinatı gerekir.");
        // The count check together with the intersection loop means a full rectangular grid with
        // no duplicates. For example, 3 distinct X and 2 distinct Y need exactly 6 rows.
        if (list.Count != xs.Count * ys.Count)
            throw new InvalidOperationException("Yüzey yükü X-Y tablosu tam dikdörtgen grid olmalıdır; her X-Y kesişiminde bir p değeri bulunmalıdır.");
        foreach (var y in ys)
            foreach (var x in xs)
                if (!list.Any(p => p.X == x && p.Y == y))
                    throw new InvalidOperationException($"Yüzey yükü gridinde X={x:0.###}, Y={y:0.###} noktası eksik.");
        return list;
    }

    /// <summary>
    /// Bilinear interpolation on a full rectangular grid. Lower and Upper find the bracketing grid
    /// lines. Outside the grid, both fall back to the same edge line, so the edge value is held.
    /// Exactly on a line they are also equal, and the method falls to the one-dimensional branches.
    /// For example, xs = {0, 6, 12} and x = 9 give x0 = 6, x1 = 12 and tx = 0.5.
    /// </summary>
    private static decimal SurfacePressureAt(IReadOnlyList<TwoDSurfaceLoadPoint> points, decimal x, decimal y)
    {
        var xs = points.Select(p => p.X).Distinct().OrderBy(v => v).ToList();
        var ys = points.Select(p => p.Y).Distinct().OrderBy(v => v).ToList();
        decimal Lower(IReadOnlyList<decimal> values, decimal v) => values.Where(a => a <= v).DefaultIfEmpty(values[0]).Max();
        decimal Upper(IReadOnlyList<decimal> values, decimal v) => values.Where(a => a >= v).DefaultIfEmpty(values[^1]).Min();
        // First needs every X-Y intersection to exist, as ReadSurfaceGrid enforces.
        decimal P(decimal px, decimal py) => points.First(p => p.X == px && p.Y == py).Pressure;
        var x0 = Lower(xs, x); var x1 = Upper(xs, x);
        var y0 = Lower(ys, y); var y1 = Upper(ys, y);
        if (x0 == x1 && y0 == y1) return P(x0, y0);
        if (x0 == x1)
        {
            var t = y1 == y0 ? 0M : (y - y0) / (y1 - y0);
            return P(x0, y0) + t * (P(x0, y1) - P(x0, y0));
        }
        if (y0 == y1)
        {
            var t = (x - x0) / (x1 - x0);
            return P(x0, y0) + t * (P(x1, y0) - P(x0, y0));
        }
        var tx = (x - x0) / (x1 - x0);
        var ty = (y - y0) / (y1 - y0);
        var alt = P(x0, y0) * (1 - tx) + P(x1, y0) * tx;
        var ust = P(x0, y1) * (1 - tx) + P(x1, y1) * tx;
        return alt * (1 - ty) + ust * ty;
    }

    private void btnSurfaceTemplate_Click(object? sender, EventArgs e)
    {
        var g = FoundationGeometry();
        // A positive uniform q0 takes precedence; otherwise q comes from GrossPressure over the
        // foundation area.
        var q = nudUniformQ0.Value > 0 ? nudUniformQ0.Value : GrossPressure(g.Area);
        // Passing a result that holds the nine default points makes LoadSurfaceGrid take its
        // saved-points branch with that template.
        LoadSurfaceGrid(g.Width, g.Length, q, new TwoDSettlementResult { AppliedSurfacePoints = DefaultSurfaceGrid(g.Width, g.Length, q) });
    }

    private void btnSurfaceImport_Click(object? sender, EventArgs e)
    {
        using var dialog = new OpenFileDialog { Filter = OrtakDil.Metin("Excel dosyası (*.xlsx)|*.xlsx"), Multiselect = false };
        if (dialog.ShowDialog(this) != DialogResult.OK) return;
        try
        {
            var points = SimpleXlsx.ReadSurfacePoints(dialog.FileName);
            // The grid is cleared only after a non-empty read, so a failed import leaves the
            // existing rows in place. Imported rows are not validated until ReadSurfaceGrid runs.
            if (points.Count == 0) throw new InvalidDataException("Excel içinde X-Y-p sayısal veri bulunamadı.");
            dgvSurfaceLoad.Rows.Clear();
            foreach (var point in points)
                dgvSurfaceLoad.Rows.Add(point.X.ToString("0.###"), point.Y.ToString("0.###"), point.Pressure.ToString("0.###"));
        }
        catch (Exception ex)
        {
            Mesaj.Show(this, "Excel yük haritası okunamadı.\r\n\r\n" + ex.Message, "Yüzey Yükü", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    private void btnSurfaceExport_Click(object? sender, EventArgs e)
    {
        var g = FoundationGeometry();
        // Cells that do not parse are exported as 0.
        var rows = dgvSurfaceLoad.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
            .Select(r => (X: ParseOrZero(r.Cells[0].Value), Y: ParseOrZero(r.Cells[1].Value), P: ParseOrZero(r.Cells[2].Value))).ToList();
        // An empty grid exports the 3×3 default template instead.
        if (rows.Count == 0)
        {
            var q = nudUniformQ0.Value > 0 ? nudUniformQ0.Value : GrossPressure(g.Area);
            rows = DefaultSurfaceGrid(g.Width, g.Length, q).Select(p => (p.X, p.Y, p.Pressure)).ToList();
        }
        using var dialog = new SaveFileDialog { Filter = OrtakDil.Metin("Excel dosyası (*.xlsx)|*.xlsx"), FileName = "Radye_Yuzey_Yuk_Haritasi.xlsx" };
        if (dialog.ShowDialog(this) != DialogResult.OK) return;
        try { SimpleXlsx.WriteSurfacePoints(dialog.FileName, rows); OrtakBelgeCevirici.Dosya(dialog.FileName); }
        catch (Exception ex) { Mesaj.Show(this, "Excel şablonu oluşturulamadı.\r\n\r\n" + ex.Message, "Yüzey Yükü", MessageBoxButtons.OK, MessageBoxIcon.Warning); }
    }

    /// <summary>
    /// Ctrl+V pastes a tab-separated block starting at the current cell, and the key is consumed
    /// even when the clipboard is empty. Other keys go to dgvProfile_KeyDown.
    /// </summary>
    private void dgvSurfaceLoad_KeyDown(object? sender, KeyEventArgs e)
    {
        if (e.Control && e.KeyCode == Keys.V)
        {
            var text = Clipboard.GetText();
            if (!string.IsNullOrWhiteSpace(text))
            {
                var startRow = Math.Max(0, dgvSurfaceLoad.CurrentCell?.RowIndex ?? 0);
                var startCol = Math.Max(0, dgvSurfaceLoad.CurrentCell?.ColumnIndex ?? 0);
                // Clipboard text from Excel is tab-separated, with one line per row. Trailing
                // newlines add no row, a blank line inside the block keeps its row, and rows are
                // added as needed.
                var lines = text.Replace("\r", string.Empty).TrimEnd('\n').Split('\n');
                for (var r = 0; r < lines.Length; r++)
                {
                    while (dgvSurfaceLoad.Rows.Count <= startRow + r || dgvSurfaceLoad.Rows[startRow + r].IsNewRow) dgvSurfaceLoad.Rows.Add();
                    var cells = lines[r].Split('\t');
                    // Columns past the grid's last column are dropped.
                    for (var c = 0; c < cells.Length && startCol + c < dgvSurfaceLoad.Columns.Count; c++)
                        dgvSurfaceLoad.Rows[startRow + r].Cells[startCol + c].Value = cells[c];
                }
            }
            e.Handled = true;
            e.SuppressKeyPress = true;
            return;
        }
        dgvProfile_KeyDown(sender, e);
    }

    /// <summary>
    /// Tries Turkish formatting first, then invariant. "1,5" parses as 1.5 under tr-TR. "1.5" fails
    /// there because Float styles allow no group separator, so it parses as 1.5 under invariant.
    /// Anything else becomes 0.
    /// </summary>
    private static decimal ParseOrZero(object? value)
    {
        var text = value?.ToString();
        return decimal.TryParse(text, NumberStyles.Float, CultureInfo.GetCultureInfo("tr-TR"), out var number)
               || decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number)
            ? number : 0M;
    }

}
