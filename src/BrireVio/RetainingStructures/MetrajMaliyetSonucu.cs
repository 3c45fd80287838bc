/*
 * Declares one immutable sealed record that groups two typed lists, a MaliyetVar flag, numeric
 * values, a ParaBirimi string and Notlar into a single value with compiler-generated equality.
 */
using BrireVio;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace BrireVio.RetainingStructures
{
    /// <summary>
    /// Equality compares the list members by reference, so two results whose lists hold equal items
    /// but are distinct instances are unequal; MaliyetToplam and DuvarUzunlukM can be null.
    /// </summary>
    public sealed record MetrajMaliyetSonucu(
        IReadOnlyList<MetrajKalemi>  Metraj,
        bool                          MaliyetVar,
        IReadOnlyList<MaliyetSatiri> Maliyet,
        double                        MaliyetMetre,
        double?                       MaliyetToplam,
        double?                       DuvarUzunlukM,
        int                           YatayBindirmeSayisi,
        double                        YatayBindirmeKg,
        string                        ParaBirimi,
        IReadOnlyList<string>         Notlar
    );
}
