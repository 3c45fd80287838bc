/*
 * Shows slope-geometry choices as a row of clickable drawn tiles, one for each description,
 * instead of a drop-down list. Initialize rebuilds the tiles and then sets SelectedIndex, which
 * clamps the value, updates every tile's highlight and raises SelectedIndexChanged only when the
 * index actually moves. Each tile's position in the list is also its drawing variant. The
 * retainedSide flag decides which side of the vertical wall line the geometry is drawn on.
 */
using System.Drawing.Drawing2D;

namespace Iksa.Ui.Controls;

/// <summary>
/// Şev geometrisi için ikon kareleri dizen seçici. ComboBox yerine her seçeneği
/// görsel kesit resmiyle gösterir; bir kareye tıklamak onu seçer.
/// </summary>
public sealed class GeometrySelector : FlowLayoutPanel
{
    /// <summary>
    /// Holds the same tiles as Controls, in index order, so SelectedIndex can reach a tile by its
    /// position.
    /// </summary>
    private readonly List<Tile> _tiles = new();
    private int _selectedIndex;
    /// <summary>
    /// Created on the first Initialize and kept for later rebuilds, so a rebuild does not leave
    /// behind extra ToolTip instances.
    /// </summary>
    private ToolTip? _tileTooltip;

    public event EventHandler? SelectedIndexChanged;

    public GeometrySelector()
    {
        AutoSize = true;
        AutoSizeMode = AutoSizeMode.GrowAndShrink;
        FlowDirection = FlowDirection.LeftToRight;
        WrapContents = false;
        BackColor = Theme.Surface;
        Margin = new Padding(4);
    }

    public GeometrySelector(bool retainedSide, IReadOnlyList<string> descriptions, int selectedIndex) : this()
    {
        Initialize(retainedSide, descriptions, selectedIndex);
    }

    /// <summary>
    /// Mevcut bütün kareleri temizleyip verilen açıklamalarla baştan kurar.
    /// </summary>
    public void Initialize(bool retainedSide, IReadOnlyList<string> descriptions, int selectedIndex)
    {
        Controls.Clear();
        _tiles.Clear();

        // Tooltips stay up for 8 seconds, appear after 250 ms and reappear after 100 ms when
        // moving between tiles.
        _tileTooltip ??= new ToolTip { AutoPopDelay = 8000, InitialDelay = 250, ReshowDelay = 100 };

        for (int index = 0; index < descriptions.Count; index++)
        {
            // A copy is needed because the for-loop variable is shared across iterations;
            // capturing index directly would make every tile's click set descriptions.Count, which
            // the clamp would then turn into the last tile.
            int capturedIndex = index;
            Tile tile = new(retainedSide, capturedIndex)
            {
                AccessibleName = descriptions[index]
            };
            tile.Click += (_, _) => SelectedIndex = capturedIndex;
            _tileTooltip.SetToolTip(tile, descriptions[index]);
            _tiles.Add(tile);
            Controls.Add(tile);
        }

        // The event fires here only if the clamped value differs from the index held before the
        // rebuild, so a rebuild that keeps the same index raises nothing.
        SelectedIndex = selectedIndex;
    }

    public int SelectedIndex
    {
        get => _selectedIndex;
        set
        {
            // With no tiles, the value is ignored and the previous index is kept.
            if (_tiles.Count == 0)
            {
                return;
            }
            // Out-of-range values are pulled to the nearest tile: with 4 tiles, 7 becomes 3 and -1
            // becomes 0.
            int normalized = Math.Clamp(value, 0, _tiles.Count - 1);
            bool changed = normalized != _selectedIndex;
            _selectedIndex = normalized;
            // All tiles are refreshed even when the index is unchanged, so the highlight always
            // matches _selectedIndex.
            for (int index = 0; index < _tiles.Count; index++)
            {
                _tiles[index].Selected = index == _selectedIndex;
            }
            if (changed)
            {
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>Tek şev geometrisi kareciği: 70×58 boyutunda; seçiliyken açık mavi zemin
    /// ve kalın çerçeveyle çizilir.</summary>
    private sealed class Tile : Control
    {
        private readonly bool _retainedSide;
        /// <summary>
        /// This is the tile's index in the selector; any value of 3 or more uses the default
        /// drawing.
        /// </summary>
        private readonly int _variant;
        private bool _selected;

        public Tile(bool retainedSide, int variant)
        {
            _retainedSide = retainedSide;
            _variant = variant;
            Size = new Size(70, 58);
            Margin = new Padding(3);
            Cursor = Cursors.Hand;
            DoubleBuffered = true;
            TabStop = true;
        }

        public bool Selected
        {
            get => _selected;
            // Repaints on every set, even when the value does not change.
            set { _selected = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.Clear(_selected ? Color.FromArgb(220, 236, 245) : Theme.Surface);

            using Pen borderPen = new(_selected ? Theme.Primary : Theme.Border, _selected ? 2.2f : 1.2f);
            // The rectangle is inset by one pixel and shortened by 3 so the thicker selected
            // border stays inside the 70×58 tile.
            e.Graphics.DrawRectangle(borderPen, 1, 1, Width - 3, Height - 3);

            using Pen section = new(Color.FromArgb(42, 49, 55), 2.2f)
            {
                StartCap = LineCap.Square, EndCap = LineCap.Square, LineJoin = LineJoin.Miter
            };
            // The wall sits near the left edge (x=15) when retainedSide is true, with the geometry
            // drawn to its right up to x=63. Otherwise it sits near the right edge (x=55), with
            // the geometry drawn to its left from x=7.
            float wallX = _retainedSide ? 15f : 55f;
            e.Graphics.DrawLine(section, wallX, 9, wallX, 49);
            if (_retainedSide)
            {
                DrawRetainedGeometry(e.Graphics, section, wallX);
            }
            else
            {
                DrawExcavatedGeometry(e.Graphics, section, wallX);
            }
        }

        private void DrawRetainedGeometry(Graphics g, Pen p, float wallX)
        {
            switch (_variant)
            {
                case 0: g.DrawLine(p, wallX, 17, 63, 17); break;
                case 1: g.DrawLine(p, wallX, 31, 63, 10); break;
                case 2: g.DrawLines(p, new[] { new PointF(wallX, 31), new PointF(42, 15), new PointF(63, 15) }); break;
                default: g.DrawLines(p, new[] { new PointF(wallX, 30), new PointF(35, 30), new PointF(53, 14), new PointF(63, 14) }); break;
            }
        }

        private void DrawExcavatedGeometry(Graphics g, Pen p, float wallX)
        {
            switch (_variant)
            {
                case 0: g.DrawLine(p, 7, 38, wallX, 38); break;
                case 1: g.DrawLines(p, new[] { new PointF(7, 20), new PointF(27, 20), new PointF(44, 39), new PointF(wallX, 39) }); break;
                case 2: g.DrawLines(p, new[] { new PointF(7, 39), new PointF(27, 39), new PointF(44, 20), new PointF(wallX, 20) }); break;
                default: g.DrawLines(p, new[] { new PointF(7, 45), new PointF(27, 45), new PointF(44, 26), new PointF(wallX, 26) }); break;
            }
        }
    }
}
