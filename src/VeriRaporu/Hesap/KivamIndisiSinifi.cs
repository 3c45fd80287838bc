/*
 * Maps a consistency index to a bilingual class name using open upper bounds.
 */
using QuadeLin.Ortak;

namespace VeriRaporu.Hesap;

/// <summary>Kıvam indisi (IC = (LL−w)/IP) sınıfı.</summary>
public static class KivamIndisiSinifi
{
    /// <summary>
    /// The 1.0 bound is inclusive, so IC=1.0 gives "sert" and IC=0.75 also gives "sert".
    /// </summary>
    public static string Ad(double ic) => ic switch
    {
        < 0 => OrtakDil.Sec("sıvı (IC<0)", "liquid (LI<0)"),
        < 0.25 => OrtakDil.Sec("çok yumuşak", "very soft"),
        < 0.5 => OrtakDil.Sec("yumuşak", "soft"),
        < 0.75 => OrtakDil.Sec("orta kıvam", "stiff (0.50–0.75)"),
        <= 1.0 => OrtakDil.Sec("sert", "stiff"),
        _ => OrtakDil.Sec("çok sert", "very stiff"),
    };
}
