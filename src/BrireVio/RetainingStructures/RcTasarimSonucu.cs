namespace BrireVio.RetainingStructures {
    /// <summary>
    /// Butunlesik govde zarfi, kesit detaylari, aralik taramasi ve notlarla tasarim sonucu.
    /// </summary>
    /// <param name="Basarili">Tasarim basariyla tamamlandiysa <see langword="true"/>.</param>
    /// <param name="Mesaj">Durum mesaji.</param>
    /// <param name="GovdeZarfi">Donati zarfi.</param>
    /// <param name="Kesitler">Zarf noktalari icin kesit detaylari.</param>
    /// <param name="AralikTaramasi">Aralik taramasi satirlari.</param>
    /// <param name="Notlar">Tasarim notlari.</param>
    public sealed record RcTasarimSonucu(
        bool Basarili,
        string Mesaj,
        System.Collections.Generic.IReadOnlyList<RcZarfNokta> GovdeZarfi,
        System.Collections.Generic.IReadOnlyList<RcKesitTasarim> Kesitler,
        System.Collections.Generic.IReadOnlyList<RcAralikSatiri> AralikTaramasi,
        System.Collections.Generic.IReadOnlyList<string> Notlar)
    {
        /// <summary>Istege bagli plak plani.</summary>
        public (double, double, double, double)? PlakPlani { get; init; }
    }
}
