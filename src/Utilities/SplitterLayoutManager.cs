/*
 * Keeps a SplitContainer divided at a stored fraction of its length. Resizing calls ApplyRatio,
 * which clamps the fraction's pixel distance between the panel minimums. When the user drags the
 * splitter, OnSplitterMoved stores the new fraction through UpdateRatio. The _adjusting flag stops
 * the code's own splitter moves from being stored as user drags.
 */
using System;
using System.Windows.Forms;

namespace Utilities
{
    /// <summary>
    /// Keeps a split container's splitter at a fixed proportion when it is resized,
    /// and remembers the proportion the user sets by dragging.
    /// </summary>
    internal sealed class SplitterLayoutManager
    {
        private readonly SplitContainer _split;
        private readonly int _panel1MinSize;
        private readonly int _panel2MinSize;
        private double _ratio;
        private bool _adjusting;

        /// <summary>
        /// Events are hooked here and never unhooked, so the manager lives as long as the
        /// container. The ratio is only applied on the next resize or an explicit ApplyRatio call.
        /// </summary>
        public SplitterLayoutManager(SplitContainer split, double ratio = 0.55, int panel1MinSize = 160, int panel2MinSize = 160)
        {
            _split = split;
            _ratio = ratio;
            _panel1MinSize = panel1MinSize;
            _panel2MinSize = panel2MinSize;
            _split.SplitterMoved += OnSplitterMoved;
            _split.SizeChanged += OnSizeChanged;
        }

        /// <summary>
        /// A horizontal splitter divides height and a vertical one divides width.
        /// </summary>
        private int Length => _split.Orientation != Orientation.Vertical ? _split.Height : _split.Width;

        public void ApplyRatio()
        {
            int length = Length;
            if (length <= 0)
            {
                return;
            }
            try
            {
                // Minimum panel sizes are pushed only when the length has room for both plus the
                // splitter and 10 pixels; any exception from setting them is ignored and the old
                // minimums stay.
                if (length > _panel1MinSize + _panel2MinSize + _split.SplitterWidth + 10)
                {
                    if (_split.Panel1MinSize != _panel1MinSize)
                    {
                        _split.Panel1MinSize = _panel1MinSize;
                    }
                    if (_split.Panel2MinSize != _panel2MinSize)
                    {
                        _split.Panel2MinSize = _panel2MinSize;
                    }
                }
            }
            catch (Exception)
            {
            }
            // For example, length 800, ratio 0.55, minimums 160 and a 4-pixel splitter give 440
            // within [160, 636], so 440 is used.
            int distance = (int)(length * _ratio);
            int min = Math.Max(0, _split.Panel1MinSize);
            int max = length - Math.Max(0, _split.Panel2MinSize) - _split.SplitterWidth;
            // When the panels cannot both fit, the splitter is left where it is.
            if (max < min)
            {
                return;
            }
            distance = Math.Min(max, Math.Max(min, distance));
            // Raised so that the SplitterMoved this assignment triggers does not overwrite _ratio
            // with a clamped value.
            _adjusting = true;
            try
            {
                if (_split.SplitterDistance != distance)
                {
                    _split.SplitterDistance = distance;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                _adjusting = false;
            }
        }

        private void UpdateRatio()
        {
            int length = Length;
            if (length > 0)
            {
                // Bounded to between 0.1 and 0.9, so a drag to 50 of 800 pixels (0.0625) is stored
                // as 0.1.
                _ratio = Math.Min(0.9, Math.Max(0.1, (double)_split.SplitterDistance / length));
            }
        }

        private void OnSplitterMoved(object? sender, SplitterEventArgs e)
        {
            if (!_adjusting)
            {
                UpdateRatio();
            }
        }

        private void OnSizeChanged(object? sender, EventArgs e)
        {
            ApplyRatio();
        }
    }
}
