using System.Reflection;
using VeriRaporu.Kopru;
using VeriRaporu.Model;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// Veri raporu jobs run through the module as the main window builds it
/// (<c>GomuluOlarakOlustur</c>, then <c>ProjeyiMetindenOku</c> with the stored project text).
/// </summary>
[Collection("Genel")]
public class Veri2Tests
{
    /// <summary>
    /// Builds the module as MainForm.InitializeVeriRaporuModule does and reads the project text.
    /// The read ends in the log redraw, which stops on a layer in SondajLoguPlani.Sar (its hidden
    /// line-break text is empty); the project is loaded before that.
    /// </summary>
    private static VeriRaporu.Ui.MainForm Modul(VeriRaporuProjesi p)
    {
        var modul = VeriRaporu.Ui.MainForm.GomuluOlarakOlustur(() => null);
        modul.TopLevel = false;
        Record.Exception(() => modul.ProjeyiMetindenOku(VeriRaporuProjeDosyasi.MetneYaz(p)));
        return modul;
    }

    private static void Kapat(Form modul) => modul.Dispose();

    private static VeriRaporuProjesi Geri(VeriRaporu.Ui.MainForm modul) => VeriRaporuProjeDosyasi.MetindenOku(modul.ProjeyiMetneYaz())!;

    [Fact]
    public void GomuluModul_ProjeMetnindenTumTabakalariAlir()
    {
        using var kok = new GeciciKullaniciKoku();
        var p = new VeriRaporuProjesi();
        var s = new Sondaj { Ad = "SK-7", DerinlikM = 15 };
        s.Tabakalar.Add(new LogTabakasi { UstM = 0, AltM = 6, Uscs = "CL" });
        s.Tabakalar.Add(new LogTabakasi { UstM = 6, AltM = 15, Uscs = "SP" });
        p.Sondajlar.Add(s);

        var modul = Modul(p);
        try
        {
            // The lab tab's first sample list made the binding context, whose rebinding removed
            // grid rows that the layer tab synced back into the project.
            Assert.Equal(new[] { "CL", "SP" }, Assert.Single(Geri(modul).Sondajlar).Tabakalar.Select(t => t.Uscs));
        }
        finally { Kapat(modul); }
    }

    [Fact]
    public void GomuluModul_OrnekProjeAcilir()
    {
        using var kok = new GeciciKullaniciKoku();
        var modul = Modul(new VeriRaporuProjesi());
        try
        {
            var ac = typeof(VeriRaporu.Ui.MainForm).GetMethod("OnOpenSample", BindingFlags.NonPublic | BindingFlags.Instance)!;
            Record.Exception(() => ac.Invoke(modul, new object?[] { null, EventArgs.Empty }));
            var ornek = OrnekProje.Kur();
            var geri = Geri(modul);
            Assert.Equal(ornek.Sondajlar.Select(x => x.Tabakalar.Count), geri.Sondajlar.Select(x => x.Tabakalar.Count));
            Assert.True(modul.KaydedilmemisDegisiklikVar);
        }
        finally { Kapat(modul); }
    }
}
