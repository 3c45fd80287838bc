using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using KazikTemelleri.Domain;
using KazikTemelleri.Proje;
using KazikTemelleri.Ui.Sekmeler;
using Xunit;

namespace BrireVio.Tests;

/// <summary>Kazıklı temeller penceresi (012): plan ve analiz sekmeleri, pencere 003 gibi açılır.</summary>
[Collection("Genel")]
public class KazikUiTests
{
    private static KazikTemelleri.Ui.MainForm PencereAc()
    {
        if (Environment.GetEnvironmentVariable("DISPLAY") == null) Environment.SetEnvironmentVariable("DISPLAY", ":99");
        return KazikTemelleri.Ui.MainForm.GomuluOlarakOlustur(() => null);
    }

    private static T Bul<T>(Control kok) where T : Control
    {
        if (kok is T t) return t;
        foreach (Control alt in kok.Controls)
        {
            var b = Bul<T>(alt);
            if (b != null) return b;
        }
        return null!;
    }

    private static Control Adli(Control kok, string ad) => kok.Controls.Find(ad, true).First();

    private static void Tikla(object sekme, string dugme) => Yansima.Alan<Button>(sekme, dugme).PerformClick();

    [Fact]
    public void Analiz_TumBolumlerKosarVeRaporYazilir()
    {
        using var kapatici = new MesajKapatici();
        using var form = PencereAc();
        form.Show();
        form.ProjeyiMetindenOku(KazikProjeDosyasi.MetneYaz(KiyaslamaOrnekleri.MustangIsland().Model));
        var plan = Bul<KazikPlanSekmesi>(form);
        Yansima.Alan<NumericUpDown>(plan, "dikdortgenGenislikNum").Value = 8;
        Yansima.Alan<NumericUpDown>(plan, "dikdortgenBoyNum").Value = 6;
        plan.SayfayaGit(1);
        Tikla(plan, "dikdortgenOlusturDugmesi");
        plan.SayfayaGit(2);
        Tikla(plan, "diziDugmesi1");
        Console.WriteLine("kazik=" + plan.Durum.Proje.Kaziklar.Count + " alan=" + plan.Durum.Proje.Alan.AlanM2);
        var analiz = Bul<AnalizSekmesi>(form);
        Yansima.Alan<TabControl>(form, "sekmeler").SelectedTab = Yansima.Alan<TabPage>(form, "analizSayfasi");
        analiz.Tazele();
        var calistir = Yansima.Alan<Button>(analiz, "runButton");
        Console.WriteLine("enabled=" + calistir.Enabled);
        calistir.PerformClick();
        var rapor = Yansima.Alan<TextBox>(analiz, "reportTextBox");
        Console.WriteLine(rapor.Text.Substring(0, Math.Min(6000, rapor.Text.Length)));
        Console.WriteLine(string.Join("|", kapatici.Metinler));
        Assert.Contains("RAPOR ÖZETİ", rapor.Text);
    }
}
