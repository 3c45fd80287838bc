/*
 * Declares the contract for a calculation tool: its identifying text, parameter and table
 * definitions, a Canli flag, and Hesapla, which turns an AracGirdi into an AracCiktisi.
 */
using System.Collections.Generic;
using QuadeLin.Cizim;

namespace QuadeLin.Araclar
{
    /// <summary>
    /// Bir geoteknik hesap aracının sözleşmesi.
    /// </summary>
    public interface IAracTanim
    {
        string Anahtar { get; }
        string Ad { get; }
        string Aciklama { get; }
        IReadOnlyList<ParamTanim> Parametreler { get; }
        IReadOnlyList<TabloTanim> Tablolar { get; }
        bool Canli { get; }
        AracCiktisi Hesapla(AracGirdi girdi);
    }
}
