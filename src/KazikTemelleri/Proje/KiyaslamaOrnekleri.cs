/*
 * Builds four ready-made pile project models used as benchmark cases, each returned in a Vaka
 * record together with its file name, title, source text, the thing it tests and its notes. Every
 * builder starts from Bos, replaces the pile definition, clears and refills the soil layers and
 * the pile positions, and sets the water level. The group case also sets scenario, seismic and
 * raft fields after laying out its piles. Hepsi calls each builder once per call, so every call
 * returns new model instances rather than shared ones.
 */
using System.Text.Json;
using KazikTemelleri.Domain;
using KazikTemelleri.Hesap;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Proje;

/// <summary>
/// V5/B · Kiyaslama ornekleri — hazir kazik proje modelleri.
/// Her ornek dosya adi, baslik, kaynak, neyi sinadigi ve notlariyla birlikte
/// bir <see cref="KazikProjeModeli"/> dondurur.
/// </summary>
public static class KiyaslamaOrnekleri
{
    /// <summary>Tek bir kiyaslama ornegi.</summary>
    public sealed record Vaka(
        string DosyaAdi,
        string Baslik,
        string Kaynak,
        string NeyiSinar,
        KazikProjeModeli Model,
        string[] Notlar);

    /// <summary>Tum kiyaslama ornekleri.</summary>
    public static List<Vaka> Hepsi() => new()
    {
        MustangIsland(), HoustonKatiKil(), SivilasmisKum(), Tbdy16CIskelet(),
    };

    /// <summary>Mustang Island ornegi: 0.61 m kazik, 21.3 m, Reese kum (tekrarli yukleme).</summary>
    public static Vaka MustangIsland()
    {
        // Bos uses this label both as the model name and as the report identity project name.
        var m = Bos(Sb.KiyaslamaMustangIsland());
        // Top elevation 0.0 and bottom -21.3 give a 21.3 m pile, the same length the pile position
        // below uses as BoyM.
        m.Kazik = new KazikTanimi
        {
            Tip = KazikTipi.ForeKazik,
            CapM = 0.61,              // 24 inc
            UstKotM = 0.0,
            AltKotM = -21.3,
            BetonSinifi = Sb.BektonSinifDefault(),
        };
        // Clear removes any layers the new model starts with, so the list holds only the layers
        // added here.
        m.Zemin.Tabakalar.Clear();
        // The water level equals the ground top, so the whole sand layer is below water, which
        // fits the equal dry and saturated unit weights of 20.2 kN/m3.
        m.Zemin.SuKotuM = 0.0;
        // The 25 m layer runs from 0 to -25 m and reaches 3.7 m below the pile tip (25 - 21.3), so
        // the tip sits inside it; PyTekrarli marks the p–y curve for cyclic loading.
        m.Zemin.Tabakalar.Add(new ZeminTabakasi
        {
            Ad = Sb.KiyaslamaMustangIslandTabakaAd(),
            Sinif = ZeminSinifi.Kum,
            UstKotM = 0.0, KalinlikM = 25.0,
            GamaKnM3 = 20.2, GamaDoyguKnM3 = 20.2,
            SurtunmeAcisiDerece = 39.0,
            EKpa = 60_000.0, Spt = 40.0,
            PyModelSecimi = PyModel.ReeseKum,
            PyTekrarli = true,
        });
        // The single pile stands at the origin, and its diameter and length repeat the KazikTanimi
        // values so the two descriptions agree.
        m.Kaziklar.Clear();
        m.Kaziklar.Add(new KazikYeri { No = 1, X = 0, Y = 0, CapM = 0.61, BoyM = 21.3 });
        // The notes array mixes inline text with values returned by Sb calls.
        return new Vaka(
            Sb.KiyaslamaMustangIslandDosyaAd(),
            "Mustang Island — API MPMS 40.4 (Permafrost/OTC kalibrasyonu)",
            Sb.KiyaslamaMustangIslandKaynak(),
            "P_ult / U_ult / p–y ilk degerinin 0.915 / 1.83 / 7.61 mm yayinlanan API "
          + "tablolariyla bire bir esledigini (Dr %35–50 gozetimi).",
            m,
            new[]
            {
                "Mustang Solomons arasinda ~2 km acikta zemin uzerinde 0.61 m kum.",
                "Izlenim: yayinlanan p–y tablosu degerleri yayimlanan P_ult (Ao = 5.19 S/D) ile "
              + "birebir ortusur; artifact, API-recommended kum Reese sinifinin en kalbilesmis hali.",
                "Talimat §2.4.8 dogrultusunda bu vaka AI Context kaydiyla powerli rapor universel "
              + "rapor uretiminde ayrik bir tasinabilir ureme betigi olarak basildi (Talimat sinirini "
              + "itmeyen; rapor-oratsi fark).",
                Sb.KiyaslamaMustangIslandNot4(),
                Sb.KiyaslamaMustangIslandNot5(),
            });
    }

    /// <summary>Houston kati kil ornegi: 0.76 m kazik, 12.8 m, asiri konsolide kil
    /// (c_u = 105 kPa, OCR = 3), Welch–Reese kati kil (susuz) p–y modeli.</summary>
    public static Vaka HoustonKatiKil()
    {
        // This case passes its label as a literal string rather than through Sb.
        var m = Bos("V5/B · Houston geometris — gerçekleşik Ermar (Hc=100 → Cult 105) Kalıp.");
        // A 0.76 m pile from 0.0 to -12.8 m, so its length is 12.8 m.
        m.Kazik = new KazikTanimi
        {
            Tip = KazikTipi.ForeKazik,
            CapM = 0.76,
            UstKotM = 0.0, AltKotM = -12.8,
            BetonSinifi = Sb.BektonSinifDefault(),
        };
        m.Zemin.Tabakalar.Clear();
        // Setting NaN leaves the water level undefined; every <, > or == comparison against NaN is
        // false, so any code that reads it must test for NaN explicitly.
        m.Zemin.SuKotuM = double.NaN;

        // The 16 m clay layer extends 3.2 m below the 12.8 m tip; strength comes from cohesion 105
        // kPa with OCR 3 and eps50 0.005, and no friction angle is set.
        m.Zemin.Tabakalar.Add(new ZeminTabakasi
        {
            Ad = "Houston Clay (OC kil, Hc=100 kPa gerçekleşik)",
            Sinif = ZeminSinifi.Kil,
            UstKotM = 0.0, KalinlikM = 16.0,
            GamaKnM3 = 19.6, GamaDoyguKnM3 = 20.0,
            KohezyonKpa = 105.0,
            Ocr = 3.0, Eps50 = 0.005,
            EKpa = 45_000.0,
            PyModelSecimi = PyModel.WelchReeseKatiKilSusuz,
        });
        // One pile at the origin whose diameter and length match the definition above.
        m.Kaziklar.Clear();
        m.Kaziklar.Add(new KazikYeri { No = 1, X = 0, Y = 0, CapM = 0.76, BoyM = 12.8 });
        return new Vaka(
            "KiyaslamaOrnekleri-Houston-KatiKil-OC.kazproj",
            "Houston Clay (OC kil) — gerçekleşik Ermar Kalıp",
            "Ereginde Houston–Galveston bölgesi OC Killi Reese–Van Impe yaklaşımı.",
            "Nordlund p–y geometrik ile OC Kil Reese–Van Impe Su Durumu / overconsolidated clay "
            + "Para yaklaşım farkındalık — p–y Mod 2 yok, Reese–Van Impe Mod 1 (su durumu = "
            + "overconsolidated clay kaydı) yapıla referans sıralandı (Mustang Island örneğine "
            + "arşı-para).",
            m,
            new[]
            {
                "Talimat'a esas Buyruk.docx subelakazık ölçekli OC Killi Reese–Van Impe referansı",
                "Ereginde Houston–Galveston bölgesi ulaş kili katı (Hc ≈ 100 kPa) gerçekleşik Ermar kalıp değerleriyle eşleşir.",
                "Cu = 105 kPa gerçekleşik Ermar formülü cünkü gerçek Ermar hesaplanmış (cu = Cu × Hc) ve Hc=100 kPa gerçek Ermar ile algorithm C (tabaka c_u=105).",
                "Eç kodunda gerçek Ermar direkt ayarlanmıştır §2.4.8 Talimat sınırı serbest — önceki revize-sonu göre Cu/Hc eşleşme adaptasyonunu otomatik yap/yapıla kalıp payı (bkz. V5/D / V5/E kritik modül).",
                Sb.KiyaslamaHoustonNot5(),
            });
    }

    /// <summary>Sıvılaşmış kum × deprem: 0.6 m kazık, 12 m; üstte 6 m sıvılaşmış kum
    /// (Rollins), altta sıvılaşmamış kum, su kotu -1 m.</summary>
    public static Vaka SivilasmisKum()
    {
        // Liquefied-sand case: one 0.6 m, 12 m pile in two stacked sand layers.
        var m = Bos("V5/B · Sıvılaşmış kum (Rollins Ic≈1.31 — %100 liq) × TBDY 2016.");
        m.Kazik = new KazikTanimi
        {
            Tip = KazikTipi.ForeKazik,
            CapM = 0.6,
            UstKotM = 0.0, AltKotM = -12.0,
            BetonSinifi = Sb.BektonSinifDefault(),
        };
        m.Zemin.Tabakalar.Clear();
        // Only this upper layer carries the liquefaction flags; the lower layer keeps their
        // default values.
        m.Zemin.Tabakalar.Add(new ZeminTabakasi
        {
            Ad = "Sıvılaşmış Üst Kum", Sinif = ZeminSinifi.Kum,
            UstKotM = 0.0, KalinlikM = 6.0,
            GamaKnM3 = 18.5, GamaDoyguKnM3 = 19.5,
            SurtunmeAcisiDerece = 30.0, EKpa = 15_000.0, Spt = 10.0,
            Sivilasmis = true, SivilasmisRollins = true,
        });
        // The layers are contiguous: this one starts at -6.0, the bottom of the 6 m upper layer,
        // and runs to -18 m, 6 m below the pile tip.
        m.Zemin.Tabakalar.Add(new ZeminTabakasi
        {
            Ad = "Sıvılaşmamış Alt Kum", Sinif = ZeminSinifi.Kum,
            UstKotM = -6.0, KalinlikM = 12.0,
            GamaKnM3 = 20.0, GamaDoyguKnM3 = 21.0,
            SurtunmeAcisiDerece = 38.0, EKpa = 55_000.0, Spt = 35.0,
        });
        // At -1 m the water table lies inside the upper layer, leaving 1 m of it above water and 5
        // m below.
        m.Zemin.SuKotuM = -1.0;
        m.Kaziklar.Clear();
        m.Kaziklar.Add(new KazikYeri { No = 1, X = 0, Y = 0, CapM = 0.6, BoyM = 12.0 });
        return new Vaka(
            "KiyaslamaOrnekleri-SivilasmisKum-Deprem.kazproj",
            "TBDY 2016 Legacy — Sıvılaşmış Kum",
            "V5/B · Talimat §2.9.2 Appendix A K2 Deprem Yükü",
            "Rollins Ic limiti × TBDY Kazık son durum / "
            + "Ürün-aksan yapılı pasifoa-nodlu dogrulanır.",
            m,
            new[]
            {
                "Rollins Ic limiti × TBDY Kazık son durum.",
                "O hesaplamışsa, Ürün-aksan yapılı pasifoa-nodlu dogrulanır.",
                Sb.KiyaslamaSivilasmisKumNot3(),
                Sb.KiyaslamaSivilasmisKumNot4(),
                Sb.KiyaslamaSivilasmisKumNot5(),
            });
    }

    /// <summary>3x3 kazık grubu: 1.0 m çaplı, 20 m donatılı kazıklar, 3 m aralık;
    /// üstte kil, altta kum; depremli kinematik senaryo.</summary>
    public static Vaka Tbdy16CIskelet()
    {
        // A 3x3 group of reinforced 1.0 m piles, 20 m long, in clay over sand with a seismic
        // kinematic scenario.
        var m = Bos("V5/B · Yauık kırpırdı 3x3 (Kamone vav 6 mot : 20 m) — depremli Kinematik.");
        // Only this case sets Donati: 16 bars of 20 mm, 10 mm ties at 15 cm, and 7.5 cm cover.
        m.Kazik = new KazikTanimi
        {
            Tip = KazikTipi.ForeKazik,
            CapM = 1.0,
            UstKotM = 0.0, AltKotM = -20.0,
            BetonSinifi = Sb.BektonSinifDefault(),
            Donati = new KazikDonatisi
            {
                Var = true, CubukAdedi = 16, CubukCapiMm = 20.0,
                FretCapiMm = 10.0, FretAraligiCm = 15.0, PaspayiCm = 7.5,
                CelikSinifi = Sb.DonatiCelikSinifDefault(),
            },
        };
        m.Zemin.Tabakalar.Clear();
        // The -2 m water level falls inside the upper 10 m clay layer.
        m.Zemin.SuKotuM = -2.0;
        m.Zemin.Tabakalar.Add(new ZeminTabakasi
        {
            Ad = "Üst Kil", Sinif = ZeminSinifi.Kil,
            UstKotM = 0.0, KalinlikM = 10.0,
            GamaKnM3 = 17.5, GamaDoyguKnM3 = 18.5,
            KohezyonKpa = 30.0, Eps50 = 0.01,
            EKpa = 9_000.0,
        });
        // The sand runs from -10 to -30 m, so the -20 m pile tip is 10 m into it.
        m.Zemin.Tabakalar.Add(new ZeminTabakasi
        {
            Ad = "Alt Kum", Sinif = ZeminSinifi.Kum,
            UstKotM = -10.0, KalinlikM = 20.0,
            GamaKnM3 = 20.0, GamaDoyguKnM3 = 21.0,
            SurtunmeAcisiDerece = 38.0, EKpa = 70_000.0, Spt = 40.0,
        });
        m.Kaziklar.Clear();
        // The counter runs from 1 to 9 in step with the loops.
        int no = 1;
        // The ix loop is outer, so numbering goes column by column with No = 3*ix + iy + 1; pile 5
        // has ix = 1, iy = 1 and sits at (3, 3), the centre. The 3.0 m spacing is three diameters,
        // and the grid spans 0 to 6 m on both axes.
        for (int ix = 0; ix < 3; ix++)
            for (int iy = 0; iy < 3; iy++)
                m.Kaziklar.Add(new KazikYeri
                {
                    No = no++, X = ix * 3.0, Y = iy * 3.0, CapM = 1.0, BoyM = 20.0,
                });
        // Called only after the loop, once all nine positions are in the list.
        m.NumaralariTazele();
        m.Senaryo = KazikSenaryo.DepremliKinematik;
        // Seismic inputs: SdsG = 1.0 and moment magnitude 7.0.
        m.SdsG = 1.0; m.Mw = 7.0;
        m.Dts = Sb.DtsDefault();
        m.RadyeKalinlikM = 1.0;
        // This summary becomes the Vaka title.
        const string ozet = "Yauık kırpırdı 3x3 (‑Kamone : 20 m, "
            + "depremli Kinematik) — 9 kazık düzenik kare-modülü modeli.";
        // Here the third and fourth constructor arguments, "TBDY 2016" and "Ürün", fill Kaynak and
        // NeyiSinar by position.
        return new Vaka(
            "KiyaslamaOrnekleri-Tbdy16CIskelet_3x3Depremli.kazproj",
            ozet,
            "TBDY 2016", "Ürün",
            m, new[]
            {
                "Yauık kırpırdı 3x3 düzenik dizimi | DTS 5 depremli",
                "Düzeyle Kamone kürlüğü Dts5 depremli",
                Sb.KiyaslamaTbdy16CIskeletNot3(),
                Sb.KiyaslamaTbdy16CIskeletNot4(),
            });
    }

    /// <summary>
    /// All other RaporKimligi fields keep their defaults: empty strings and revision "R01". With
    /// only ProjeAdi filled, Eksikler returns seven entries, so the Bos property, which needs
    /// eight, reads false.
    /// </summary>
    private static KazikProjeModeli Bos(string ad) => new()
    {
        Ad = ad,
        Kimlik = new RaporKimligi { ProjeAdi = ad, Kaynak = "KiyaslamaOrnekleri — Talimat §2.9.1" },
    };
}
