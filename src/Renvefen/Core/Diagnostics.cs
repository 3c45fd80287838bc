/*
 * Chooses between Turkish and English message text using a process-wide language setting; any
 * language other than English returns the Turkish text directly.
 */
using QuadeLin.Ortak;

namespace Renvefen.Core;

public static class Diagnostics
{
    private static EngineLanguage _language;

    public static EngineLanguage Language
    {
        get => _language;
        set => _language = value;
    }

    public static string Pick(string tr, string en)
    {
        if (_language != EngineLanguage.English)
        {
            return tr;
        }

        return OrtakDil.EnVeyaHedef(tr, en);
    }
}
