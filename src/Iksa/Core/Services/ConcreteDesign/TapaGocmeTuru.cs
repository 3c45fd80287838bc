namespace Iksa.Core.Services.ConcreteDesign
{
    /// <summary>
    /// Bir göçme türü için tapa hesabı girdisi.
    /// </summary>
    public sealed record TapaGocmeTuru(
        string Ad,
        double GerekenHjgM,
        string Aciklama);
}
