namespace Renvefen.Core.Uygulama
{
    /// <summary>
    /// PLAXIS aktarımının ayarlarını uygulama genelinde tek bir yerde tutar. Alanlar
    /// <see cref="PlaxisExportOptions"/>'ın karşılık gelen alanlarına kopyalanır.
    /// </summary>
    public sealed class PlaxisAktarimAyarlari
    {
        /// <summary>
        /// Until it is set, the support mode is the enum's default value.
        /// </summary>
        private PlaxisSupportMode destekBicimi;

        /// <summary>Zemin modeli; 3 olduğu gibi aktarılır, diğer değerler 2 olarak aktarılır.</summary>
        public int ZeminModeli { get; set; } = 2;

        public PlaxisSupportMode DestekBicimi
        {
            get => destekBicimi;
            set => destekBicimi = value;
        }

        public bool Destekler { get; set; } = true;
        public bool Yukler { get; set; } = true;

        /// <summary>Ağ yoğunluğu; sıfır veya negatifse 0.06 kullanılır.</summary>
        public double AgYogunlugu { get; set; } = 0.06;

        /// <summary>Dayanma yapısının levha olarak aktarılması
        /// (<see cref="PlaxisExportOptions.RetainingAsPlate"/>).</summary>
        public bool DayanmaPlate { get; set; } = true;

        public bool SuTablasi { get; set; } = true;

        /// <summary>Aşamaların aktarılması (<see cref="PlaxisExportOptions.IncludePhases"/>).</summary>
        public bool Asamalar { get; set; } = true;

        /// <summary>
        /// A new options object is built on each call, so later changes here do not reach an object
        /// already returned. Comments are always included, and out-of-range model and mesh values
        /// are replaced here, not in the setters.
        /// </summary>
        public PlaxisExportOptions Secenekler(string baslik) => new()
        {
            Title = baslik,
            SoilModel = ZeminModeli == 3 ? 3 : 2,
            MeshCoarseness = AgYogunlugu > 0 ? AgYogunlugu : 0.06,
            IncludeComments = true,
            IncludeSupports = Destekler,
            IncludeLoads = Yukler,
            RetainingAsPlate = DayanmaPlate,
            SupportMode = DestekBicimi,
            IncludeWater = SuTablasi,
            IncludePhases = Asamalar
        };
    }
}
