/*
 * Builds the template's lazy sequence of one-cell rows: a first row picked by OrtakDil.Sec, a
 * second fixed row, then eight strings whose set depends on OrtakDil.IngilizceMi.
 */
using System.Collections.Generic;

namespace VeriRaporu.Disari;

public static partial class VeriSablonu
{
    private static IEnumerable<object[]> AciklamaSatirlari() => Satirlar;

    /// <summary>
    /// Each value is wrapped in its own one-element array, so every row has a single column; the
    /// eight-string set is chosen once per enumeration, and its order is the row order.
    /// </summary>
    private static IEnumerable<object[]> Satirlar { get { yield return new object[] { QuadeLin.Ortak.OrtakDil.Sec(aqa.ath.apT(), aqa.ath.apt()) }; yield return new object[] { aqa.ath.E() }; string[] basliklar = QuadeLin.Ortak.OrtakDil.IngilizceMi ? new[] { aqa.ath.apY(), aqa.ath.apy(), aqa.ath.apZ(), aqa.ath.apz(), aqa.ath.aQA(), aqa.ath.aQa(), aqa.ath.aQB(), aqa.ath.aQb() } : new[] { aqa.ath.apU(), aqa.ath.apu(), aqa.ath.apV(), aqa.ath.apv(), aqa.ath.apW(), aqa.ath.apw(), aqa.ath.apX(), aqa.ath.apx() }; for (int i = 0; i < basliklar.Length; i++) { string baslik = basliklar[i]; yield return new object[] { baslik }; } }
    }
}
