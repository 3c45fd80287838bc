/*
 * Saves and loads three drawing scale denominators (plan, detail, section) as JSON under
 * GeoGurur.Conf, and sets them on StandartOlcek. Both loading and saving go through Uygula, so a
 * value that is not in StandartOlcek.Seri is replaced by a default before use.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using QuadeLin.Cizim;

namespace BrireVio;

internal static class CizimOlcekAyari
{
    private const string DosyaAdi = "CizimOlcekleri.json";

    private static string Yol => Path.Combine(GeoGurur.Conf, DosyaAdi);

    public static void Yukle()
    {
        try
        {
            if (!File.Exists(Yol)) return;
            var kayit = JsonSerializer.Deserialize<Kayit>(File.ReadAllText(Yol));
            // A JSON null leaves the current scales unchanged, and missing properties take the
            // Kayit defaults.
            if (kayit != null) Uygula(kayit.Plan, kayit.Detay, kayit.Kesit);
        }
        catch
        {
            // Bozuk ayar dosyası tüm uygulamayı başlatmayı durdurmasın.
        }
    }

    public static void Kaydet(int plan, int detay, int kesit)
    {
        // Applying first means the file stores the checked values rather than the raw arguments.
        Uygula(plan, detay, kesit);
        Directory.CreateDirectory(GeoGurur.Conf);
        File.WriteAllText(Yol, JsonSerializer.Serialize(new Kayit
        {
            Plan = StandartOlcek.Plan,
            Detay = StandartOlcek.Detay,
            Kesit = StandartOlcek.Kesit,
        }, new JsonSerializerOptions { WriteIndented = true }));
    }

    public static void Uygula(int plan, int detay, int kesit)
    {
        StandartOlcek.Plan = Seriden(plan, 50);
        StandartOlcek.Detay = Seriden(detay, 25);
        StandartOlcek.Kesit = Seriden(kesit, 50);
    }

    /// <summary>
    /// For example, with a default of 50, a denominator of 37 that is not in Seri returns 50.
    /// </summary>
    private static int Seriden(int payda, int varsayilan)
        => StandartOlcek.Seri.Contains(payda) ? payda : varsayilan;

    private sealed class Kayit
    {
        public int Plan { get; set; } = 50;
        public int Detay { get; set; } = 25;
        public int Kesit { get; set; } = 50;
    }
}
