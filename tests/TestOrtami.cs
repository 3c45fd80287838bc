using QuadeLin.Ortak;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrireVio.Tests;

/// <summary>Points the user root at a fresh temporary folder for one test.</summary>
public sealed class GeciciKullaniciKoku : IDisposable
{
    public string Kok { get; } = Path.Combine(Path.GetTempPath(), "brirevio-test-" + Guid.NewGuid().ToString("N"));

    public GeciciKullaniciKoku()
    {
        Directory.CreateDirectory(Kok);
        OrtakKullaniciKoku.Ezme = Kok;
        // Mono's file dialogs start in the folder the last one closed in (kept in its MWFConfig);
        // a dialog closed on its virtual "Desktop://" folder would make the next tests' dialogs save nothing.
        typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig")?
            .GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
            .FirstOrDefault(m => m.Name == "SetValue" && m.GetParameters().Length == 3)?
            .Invoke(null, new object[] { "FileDialog", "LastFolder", Kok });
    }

    public void Dispose()
    {
        OrtakKullaniciKoku.Ezme = null;
        try { Directory.Delete(Kok, true); } catch (IOException) { }
    }
}

/// <summary>Tests that share static state (language, user root) run one at a time.</summary>
[CollectionDefinition("Genel", DisableParallelization = true)]
public sealed class GenelKoleksiyon { }

/// <summary>
/// Closes every message box that opens while it lives (a WinForms timer on the test's UI thread,
/// so it runs inside modal loops too) and keeps their texts.
/// </summary>
public sealed class MesajKapatici : IDisposable
{
    private readonly System.Windows.Forms.Timer _zamanlayici = new() { Interval = 100 };
    public List<string> Metinler { get; } = new();

    public MesajKapatici()
    {
        _zamanlayici.Tick += (_, _) =>
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!f.GetType().Name.Contains("MessageBox")) continue;
                Metinler.Add(string.Join(" ", Yazilar(f)));
                f.Close();
            }
        };
        _zamanlayici.Start();
    }

    private static IEnumerable<string> Yazilar(Control c)
    {
        if (!string.IsNullOrEmpty(c.Text)) yield return c.Text;
        foreach (Control alt in c.Controls)
            foreach (var y in Yazilar(alt)) yield return y;
        // Mono draws the message box text itself and keeps it in a private field.
        var alan = c.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        if (alan?.GetValue(c) is string s) yield return s;
    }

    public void Dispose()
    {
        _zamanlayici.Stop();
        _zamanlayici.Dispose();
    }
}

public static class Yansima
{
    public static T Alan<T>(object nesne, string ad) =>
        (T)nesne.GetType().GetField(ad, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.GetValue(nesne)!;

    /// <summary>Runs the WinForms message loop until the condition holds or the time runs out.</summary>
    public static bool Bekle(Func<bool> kosul, int ms = 10000)
    {
        var sw = System.Diagnostics.Stopwatch.StartNew();
        while (!kosul() && sw.ElapsedMilliseconds < ms)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
        return kosul();
    }
}
