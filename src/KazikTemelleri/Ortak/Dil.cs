/*
 * A thin wrapper over OrtakDil: with no arguments the text only goes through OrtakDil.C, and
 * otherwise it is formatted by OrtakDil.F or by string.Format.
 */
using QuadeLin.Ortak;

namespace KazikTemelleri.Ortak;

internal static class Dil
{
    public static string Cevir(string turkce) => OrtakDil.C(turkce);
    public static string Cevir(string s, params object[] parametreler) =>
        parametreler.Length == 0 ? OrtakDil.C(s) : (OrtakDil.IngilizceMi ? OrtakDil.F(s, parametreler) : string.Format(s, parametreler));
}
