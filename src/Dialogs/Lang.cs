using System.Globalization;
using System.Windows.Forms;
using Dialogs;
using QuadeLin.Ortak;

namespace Dialogs;

/// <summary>
/// Language front of the seismic workbench: the texts it is given go through the shared
/// dictionary (OrtakDil), and forms through the workbench's own translator (UiTranslator).
/// </summary>
internal static class Lang
{
    public static bool IsEnglish => OrtakDil.IngilizceMi;

    public static CultureInfo NumberCulture => OrtakDil.Kultur;

    public static string Translate(string? text) => OrtakDil.Metin(text);

    public static string T(string? text) => OrtakDil.Metin(text);

    /// <summary>The Turkish key of a text shown on screen.</summary>
    public static string Key(string? shown) => OrtakDil.Geri(shown);

    public static string Mono() => FontFamily.GenericMonospace.Name;

    public static void LoadSetting(bool installTranslator)
    {
        _ = OrtakDil.Aktif;
        if (installTranslator)
        {
            UiTranslator.Initialize();
        }
    }

    public static void Register(Form form) => UiTranslator.TranslateForm(form);
}
