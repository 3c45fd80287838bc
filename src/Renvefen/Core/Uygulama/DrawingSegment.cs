using System;

namespace Renvefen.Core.Uygulama
{
    /// <summary>
    /// Ekranda çizilen çizgi parçası — DXF'ten okunan ya da elle çizilen.
    /// Koordinatlar dünya birimindedir.
    /// </summary>
    public sealed class DrawingSegment
    {
        /// <summary>
        /// All values start at zero and the role at Boundary; the constructor overwrites every one
        /// of them.
        /// </summary>
        private double startX = 0, startY = 0, endX = 0, endY = 0;
        private SegmentRole segmentRole = SegmentRole.Boundary;
        /// <summary>
        /// Readonly and set only by the constructor, so whether a segment came from DXF never
        /// changes, while its coordinates and Role stay editable.
        /// </summary>
        private readonly bool dxfSource = false;

        /// <summary>
        /// The defaults give a hand-drawn Boundary segment; PolylineDraft.Finish relies on them.
        /// </summary>
        public DrawingSegment(double x1, double y1, double x2, double y2,
            SegmentRole role = SegmentRole.Boundary, bool fromDxf = false)
        {
            X1 = x1; Y1 = y1; X2 = x2; Y2 = y2;
            Role = role;
            dxfSource = fromDxf;
        }

        /// <summary>Bu parça DXF'ten okunduysa <c>true</c>; elle çizildiyse <c>false</c>.</summary>
        public bool FromDxf => dxfSource;

        public double X1 { get => startX; set => startX = value; }
        public double Y1 { get => startY; set => startY = value; }
        public double X2 { get => endX; set => endX = value; }
        public double Y2 { get => endY; set => endY = value; }
        public SegmentRole Role { get => segmentRole; set => segmentRole = value; }

        /// <summary>The segment as the stages list it (see <see cref="RenvefenAsama.CizgiMetni"/>).</summary>
        public string Label => RenvefenAsama.CizgiMetni(X1, Y1, X2, Y2);

        /// <summary>Parça boyu.</summary>
        public double Length =>
            Math.Sqrt((X2 - X1) * (X2 - X1) + (Y2 - Y1) * (Y2 - Y1));

        /// <summary>Parçayı DXF parçası olarak döndürür.</summary>
        public DxfSegment ToDxf() => new(X1, Y1, X2, Y2, Role.ToString());
    }
}
