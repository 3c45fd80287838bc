/*
 * Turns a pile plan state into an ordered list of worksheets. Each sheet gets a header row, then
 * data rows, and some sheets get charts. Kur works section by section. The geometry sheet is
 * always written. Every other section is written only when its result reports that it was computed
 * or that it has rows. Vertical capacity, the load-settlement curve, the spring report and
 * quantities are computed here from the project, while the load envelope, the multi-pile solution,
 * the raft and the design envelope are read from the last results kept in the state. The order of
 * the Add calls fixes the order of sheets in the workbook, and lengths held in metres are
 * multiplied by 1000 to show millimetres.
 */
using KazikTemelleri.Domain;
using KazikTemelleri.Hesap;
using KazikTemelleri.Plan;
using XlsxSayfa = ZeminIyilestirme.Rapor.XlsxSayfa;

namespace KazikTemelleri.Rapor;

/// <summary>
/// Uygulama state'inden Excel çalışma kitabı sayfaları kurar: sonuç
/// tabloları ve bu tablolardan çizilen grafikler.
/// </summary>
public static class KazikExcelAktarimi
{
    /// <summary>
    /// When metraj is null, the quantity report is computed from the project. A result the caller
    /// already holds can be passed in so it is not computed a second time.
    /// </summary>
    public static List<XlsxSayfa> Kur(
        KazikPlanDurumu durum, MetrajSonucu? metraj = null)
    {
        // The calculation project is built once and shared by the vertical capacity and axial
        // settlement calls below.
        var proje = durum.Proje.HesapProjesi();
        var sayfalar = new List<XlsxSayfa>();

        // This sheet is added even when the project has no piles, in which case it holds only the
        // header row.
        var sayfa = new XlsxSayfa { Ad = I18n.T("Geometri", "Geometry") };
        sayfa.Satir(new object?[]
        {
            I18n.T("Kazık", "Pile"), "X (m)", "Y (m)",
            I18n.T("Çap (m)", "Diameter (m)"), I18n.T("Elle taşındı", "Manually moved"),
        });
        foreach (var kazik in durum.Proje.Kaziklar)
        {
            // The label is the word and the number joined with no space, so pile 3 appears as
            // "Pile3" (or "Kazık3").
            sayfa.Satir(new object?[]
            {
                I18n.T("Kazık", "Pile") + kazik.No, kazik.X, kazik.Y,
                kazik.CapM, kazik.ElleTasindi ? I18n.T("Evet", "Yes") : I18n.T("Hayır", "No"),
            });
        }
        sayfalar.Add(sayfa);

        // The total row leaves the fs cell empty, puts the summed Qs under the Qs column, and puts
        // dusey.Yol under the Source header.
        var dusey = DuseyKapasite.Hesapla(proje);
        if (dusey.Hesaplandi)
        {
            sayfa = new XlsxSayfa { Ad = I18n.T("Dik kapasite", "Axial capacity") };
            sayfa.Satir(new object?[]
            {
                I18n.T("Tabaka", "Layer"), "fs (kPa)", "Qs (kN)", I18n.T("Kaynak", "Source"),
            });
            foreach (var k in dusey.Katkilar)
                sayfa.Satir(new object?[] { k.Ad, k.FsKpa, k.QsKn, k.Kaynak });
            sayfa.Satir(new object?[] { I18n.T("Toplam", "Total"), null, dusey.QsKn, dusey.Yol });
            sayfalar.Add(sayfa);
        }

        var eksenel = EksenelYukOturma.Hesapla(proje);
        // At least two points are needed to draw a curve, so a curve with one point or none is not
        // written at all.
        if (eksenel.Egri.Count > 1)
        {
            sayfa = new XlsxSayfa { Ad = I18n.T("Eksenel oturma", "N-s") };
            sayfa.Satir(new object?[]
            {
                I18n.T("Oturma (mm)", "Settlement (mm)"), I18n.T("Yük (kN)", "Load (kN)"),
            });
            // Each curve item is (load, settlement), but the row puts settlement first, converted
            // to mm, so column 0 holds settlement and column 1 holds load. For example, (1200 kN,
            // 0.004 m) becomes the row [4.0, 1200].
            foreach (var (yuk, oturma) in eksenel.Egri)
                sayfa.Satir(new object?[] { oturma * 1000.0, yuk });
            // The trailing integers pick zero-based columns of this sheet's rows. In every chart
            // call in this method, the first column picked is the depth or settlement column.
            sayfa.GrafikEkle(
                I18n.T("Yük-oturma eğrisi", "Load-settlement"),
                I18n.T("Oturma (mm)", "Settlement (mm)"),
                I18n.T("Yük (kN)", "Load (kN)"), 0, 1);
            sayfalar.Add(sayfa);
        }

        var zarf = durum.SonYukZarfi;
        // If the envelope is null or lists no piles, both envelope sheets are skipped. This holds
        // even when it has combinations.
        if (zarf?.Kaziklar is { Count: > 0 } )
        {
            sayfa = new XlsxSayfa { Ad = I18n.T("Kazık zarfı", "Pile envelope") };
            sayfa.Satir(new object?[]
            {
                I18n.T("Kazık", "Pile"), "X (m)", "Y (m)", "N maks (kN)",
                I18n.T("Veren kombinasyon", "Governing combination"), "N min (kN)",
                I18n.T("Veren kombinasyon", "Governing combination"), "H maks (kN)",
                I18n.T("Nsrv (kN)", "Nsrv (kN)"),
            });
            // Sorting by NMaks puts the most heavily loaded pile on the first data row. Ties keep
            // their input order because OrderByDescending is stable.
            foreach (var zk in zarf.Kaziklar.OrderByDescending(b => b.NMaksKn))
            {
                sayfa.Satir(new object?[]
                {
                    I18n.T("Kazık", "Pile") + zk.No, zk.X, zk.Y, zk.NMaksKn,
                    zk.NMaksKombinasyon, zk.NMinKn, zk.NMinKombinasyon, zk.HMaksKn,
                    zk.NServisKn,
                });
            }
            sayfalar.Add(sayfa);

            sayfa = new XlsxSayfa { Ad = I18n.T("Zarf kombinasyonları", "Envelope combinations") };
            sayfa.Satir(new object?[]
            {
                I18n.T("Kombinasyon", "Combination"), "N (kN)", "Mx (kNm)", "My (kNm)",
                "Hx (kN)", "Hy (kN)", "T (kNm)", I18n.T("Servis", "Service"),
            });
            foreach (var kom in zarf.Kombinasyonlar)
            {
                sayfa.Satir(new object?[]
                {
                    kom.Ad, kom.Yuk.VKn, kom.Yuk.MxKnM, kom.Yuk.MyKnM,
                    kom.Yuk.HxKn, kom.Yuk.HyKn, kom.Yuk.TKnM,
                    kom.Servis ? I18n.T("Evet", "Yes") : I18n.T("Hayır", "No"),
                });
            }
            sayfalar.Add(sayfa);
        }

        var cozum = durum.SonCokluCozum;
        // The pattern needs a computed solution with at least one pile and binds that list to
        // kaziklar. cozum is used again below for Zarf().
        if (cozum is { Hesaplandi: true, Kaziklar: { Count: > 0 } kaziklar })
        {
            sayfa = new XlsxSayfa { Ad = I18n.T("Kazık tepki", "Pile responses") };
            sayfa.Satir(new object?[]
            {
                I18n.T("Kazık", "Pile"), "X (m)", "Y (m)", "N (kN)", "H (kN)",
                I18n.T("s baş - maks (mm)", "Head s - max (mm)"),
                I18n.T("s uç - maks (mm)", "Tip s - max (mm)"),
                I18n.T("Fucz (kN)", "Fucz (kN)"), "Fc (kN)",
                I18n.T("Uç mobilizasyonu", "Tip mobilization"),
                I18n.T("MHarekli (kNm)", "MReq (kNm)"), "V (kN)", "y0 (mm)",
            });
            foreach (var k in kaziklar.OrderByDescending(b => b.NKn))
            {
                sayfa.Satir(new object?[]
                {
                    I18n.T("Kazık", "Pile") + k.No, k.X, k.Y, k.NKn, k.HKn,
                    k.OturmaBasM * 1000.0, k.OturmaUcM * 1000.0, k.UcYukuKn,
                    k.CevreYukuKn, k.UcMobilizasyon, k.MaksMKnM, k.MaksVKn,
                    k.Y0M * 1000.0,
                });
            }
            sayfalar.Add(sayfa);

            // The sort above returned a new sequence, so this picks the first pile in the
            // solution's own order that has axial data, not the pile with the largest N.
            var tipik = kaziklar.FirstOrDefault(b => b.EksenelVar);
            if (tipik != null)
            {
                sayfa = new XlsxSayfa
                {
                    Ad = I18n.T("Kazık ", "Pile ") + tipik.No + I18n.T(" derinlik", " depth"),
                };
                sayfa.Satir(new object?[]
                {
                    I18n.T("Derinlik (m)", "Depth (m)"), "Tkap (kN)", "T (kN)",
                    I18n.T("Mobilizasyon", "Mobilization"), "Nz (kN)",
                });
                // Depth is measured from the first elevation, so elevations 10.0 and 9.5 give
                // depths 0 and 0.5. TKapKn, TKn and Mobilizasyon are indexed with no length check,
                // so they must be at least as long as EksenelKotM. Only NzKn may be shorter, and
                // its missing cells stay empty.
                var ust = tipik.EksenelKotM[0];
                for (var i = 0; i < tipik.EksenelKotM.Length; i++)
                {
                    sayfa.Satir(new object?[]
                    {
                        ust - tipik.EksenelKotM[i], tipik.TKapKn[i], tipik.TKn[i],
                        tipik.Mobilizasyon[i], i < tipik.NzKn.Length ? tipik.NzKn[i] : null,
                    });
                }
                // Column 3 (mobilization) is left out of the chart, so depth is plotted against
                // the capacity, T and Nz columns.
                sayfa.GrafikEkle(
                    $"{I18n.T("T-z eğrisi, kazık ", "T-z curve, pile ")}{tipik.No}",
                    I18n.T("Derinlik (m)", "Depth (m)"),
                    I18n.T("Fc ve T (kN)", "Fc and T (kN)"), 0, 1, 2, 4);
                sayfalar.Add(sayfa);
            }

            // Zarf returns three arrays that are read by the same index. egriMin and egriMaks must
            // therefore be at least as long as egriXm, and depth is again taken from the first
            // entry.
            var (egriXm, egriMin, egriMaks) = cozum.Zarf();
            if (egriXm.Length > 0)
            {
                sayfa = new XlsxSayfa { Ad = I18n.T("Grup oturma zarfı", "Group settlement envelope") };
                sayfa.Satir(new object?[]
                {
                    I18n.T("Derinlik (m)", "Depth (m)"),
                    I18n.T("En küçük (mm)", "Minimum (mm)"),
                    I18n.T("En büyük (mm)", "Maximum (mm)"),
                });
                var ust = egriXm[0];
                for (var i = 0; i < egriXm.Length; i++)
                    sayfa.Satir(new object?[] { ust - egriXm[i], egriMin[i], egriMaks[i] });
                sayfa.GrafikEkle(
                    I18n.T("Oturma derinlik eğrisi", "Settlement-depth curve"),
                    I18n.T("Derinlik (m)", "Depth (m)"),
                    I18n.T("Oturma (mm)", "Settlement (mm)"), 0, 1, 2);
                sayfalar.Add(sayfa);
            }
        }

        var radye = durum.SonRadye;
        // Springs are paired with loads by position, so load i gets spring i. Loads past the end
        // of Yaylar get an empty Kv cell.
        if (radye is { KazikYukleri: { Count: > 0 } } )
        {
            sayfa = new XlsxSayfa { Ad = I18n.T("Radye toplanık", "Raft combined") };
            sayfa.Satir(new object?[]
            {
                I18n.T("Kazık", "Pile"), "X (m)", "Y (m)",
                I18n.T("Oturma (mm)", "Settlement (mm)"), "N (kN)",
                I18n.T("Kv (kN/m)", "Kv (kN/m)"),
            });
            for (var i = 0; i < radye.KazikYukleri.Count; i++)
            {
                var yuk = radye.KazikYukleri[i];
                sayfa.Satir(new object?[]
                {
                    I18n.T("Kazık", "Pile") + yuk.No, yuk.X, yuk.Y, yuk.OturmaM * 1000.0,
                    yuk.NKn, i < radye.Yaylar.Count ? radye.Yaylar[i].KvKnM : null,
                });
            }
            sayfalar.Add(sayfa);
        }

        // The spring report is computed from the project. The lateral and annular sheets are
        // written together, and the tip sheet is added only when a tip spring exists.
        var yay = YayRaporu.Kur(durum.Proje);
        if (yay.Hesaplandi)
        {
            sayfa = new XlsxSayfa { Ad = I18n.T("Yanal dağılıms", "Lateral spring") };
            sayfa.Satir(new object?[]
            {
                "No", I18n.T("Derinlik (m)", "Depth (m)"),
                I18n.T("Kot (m)", "Elevation (m)"), I18n.T("Tabaka", "Layer"),
                I18n.T("Eşdeğer derinlik (m)", "Equivalent depth (m)"),
                I18n.T("Pult (kN/m)", "Pult (kN/m)"), "k0 (kN/m2)", "y50 (m)",
                I18n.T("Model", "Model"), I18n.T("Sıvılaşmış", "Liquefied"),
                I18n.T("Negatif sürtünme", "Negative skin friction"),
            });
            foreach (var dugum in yay.Yanal)
            {
                sayfa.Satir(new object?[]
                {
                    dugum.No, dugum.DerinlikM, dugum.KotM, dugum.Tabaka, dugum.EsdegerDerinlikM,
                    dugum.PultKnM, dugum.K0KnM2, dugum.Y50M, dugum.Model,
                    dugum.Sivilasmis ? I18n.T("Evet", "Yes") : I18n.T("Hayır", "No"),
                    dugum.NegatifSurtunme ? I18n.T("Evet", "Yes") : I18n.T("Hayır", "No"),
                });
            }
            // Column 0 here is the node number, so the chart uses column 1 (depth) against Pult
            // and k0 in columns 5 and 6.
            sayfa.GrafikEkle(
                I18n.T("Pult-derinlik", "Pult-depth"),
                I18n.T("Derinlik (m)", "Depth (m)"),
                I18n.T("Pult (kN/m)", "Pult (kN/m)"), 1, 5, 6);
            sayfalar.Add(sayfa);

            sayfa = new XlsxSayfa { Ad = I18n.T("Çevre dağılımlar", "Annular spring") };
            sayfa.Satir(new object?[]
            {
                "No", I18n.T("Derinlik (m)", "Depth (m)"),
                I18n.T("Kot (m)", "Elevation (m)"), I18n.T("Tabaka", "Layer"), "fs (kPa)",
                "tmax (kN/m)", "zmax (m)",
                I18n.T("Negatif sürtünme", "Negative skin friction"),
            });
            foreach (var dugum in yay.Cevre)
            {
                sayfa.Satir(new object?[]
                {
                    dugum.No, dugum.DerinlikM, dugum.KotM, dugum.Tabaka, dugum.FsKpa,
                    dugum.TMaksKnM, dugum.ZMaksM,
                    dugum.NegatifSurtunme ? I18n.T("Evet", "Yes") : I18n.T("Hayır", "No"),
                });
            }
            // As with the lateral chart, depth is column 1, plotted against fs and tmax in columns
            // 4 and 5.
            sayfa.GrafikEkle(
                I18n.T("t_max-derinlik", "tmax-depth"),
                I18n.T("Derinlik (m)", "Depth (m)"),
                I18n.T("t max (kN/m)", "tmax (kN/m)"), 1, 4, 5);
            sayfalar.Add(sayfa);

            if (yay.Uc != null)
            {
                sayfa = new XlsxSayfa { Ad = I18n.T("Uç dağılımları", "Tip spring") };
                sayfa.Satir(new object?[]
                {
                    I18n.T("Derinlik (m)", "Depth (m)"),
                    I18n.T("Kot (m)", "Elevation (m)"), I18n.T("Tabaka", "Layer"),
                    "qu (kPa)", "Qu (kN)", "zmax (m)",
                });
                var uc = yay.Uc;
                // The tip spring is a single value, so this sheet has just one data row under its
                // header.
                sayfa.Satir(new object?[]
                {
                    uc.DerinlikM, uc.KotM, uc.Tabaka, uc.QuKpa, uc.QuKn, uc.ZMaksM,
                });
                sayfalar.Add(sayfa);
            }
        }

        var tasarim = durum.SonTasarimZarfi;
        // The design envelope sheets need a computed envelope with at least one pile.
        if (tasarim is { Hesaplandi: true, Kaziklar: { Count: > 0 } } )
        {
            sayfa = new XlsxSayfa { Ad = I18n.T("Tasarım zarfı", "Design envelope") };
            sayfa.Satir(new object?[]
            {
                I18n.T("Kazık", "Pile"),
                I18n.T("Kinem. sıra no", "Seismic scenario no"), "beta G",
                I18n.T("Atalet (kNm)", "Inertial (kNm)"),
                I18n.T("Kinem. (kNm)", "Seismic (kNm)"),
                I18n.T("Bileşik (kNm)", "Combined (kNm)"),
                I18n.T("Bileşik V (kN)", "Combined V (kN)"),
                I18n.T("Derinlik (m)", "Depth (m)"), "Payı", "Kombinasyon",
            });
            // Rows are ordered by the largest combined moment, so the controlling pile comes
            // first.
            foreach (var k in tasarim.Kaziklar.OrderByDescending(b => b.MaksBirlesikKnM))
            {
                sayfa.Satir(new object?[]
                {
                    I18n.T("Kazık", "Pile") + k.No, k.KinematikSiraNo, k.BetaG,
                    k.MaksAtaletKnM, k.MaksKinematikKnM, k.MaksBirlesikKnM, k.MaksVBirlesikKn,
                    k.MaksBirlesikDerinlikM, k.YonetenPay, k.Kombinasyon,
                });
            }
            sayfalar.Add(sayfa);

            // The same ordering is applied again here, so this is the pile on the first data row
            // above. First cannot throw because the pattern required at least one pile.
            var tipik = tasarim.Kaziklar.OrderByDescending(b => b.MaksBirlesikKnM).First();
            // The depth sheet needs at least two elevations and a combined moment value at every
            // elevation. The inertial, kinematic and shear arrays may be shorter, and their
            // missing cells stay empty.
            if (tipik.KotM.Length > 1
                && tipik.MBirlesikKnM.Length == tipik.KotM.Length)
            {
                sayfa = new XlsxSayfa { Ad = $"{I18n.T("Tasarım kazık ", "Design pile ")}{tipik.No}{I18n.T(" derinlik", " depth")}" };
                sayfa.Satir(new object?[]
                {
                    I18n.T("Derinlik (m)", "Depth (m)"), I18n.T("Atalet (kNm)", "Inertial (kNm)"),
                    I18n.T("Kinem. (kNm)", "Seismic (kNm)"),
                    I18n.T("Bileşik (kNm)", "Combined (kNm)"),
                    I18n.T("Bileşik V (kN)", "Combined V (kN)"),
                });
                // Depth is the top elevation minus each elevation, as on the other depth sheets.
                var ust = tipik.KotM[0];
                for (var i = 0; i < tipik.KotM.Length; i++)
                {
                    sayfa.Satir(new object?[]
                    {
                        ust - tipik.KotM[i],
                        i < tipik.MAtaletKnM.Length ? tipik.MAtaletKnM[i] : null,
                        i < tipik.MKinematikKnM.Length ? tipik.MKinematikKnM[i] : null,
                        tipik.MBirlesikKnM[i],
                        i < tipik.VBirlesikKn.Length ? tipik.VBirlesikKn[i] : null,
                    });
                }
                // The same sheet carries two charts: moments in columns 1 to 3 against depth, and
                // combined shear in column 4 against depth.
                sayfa.GrafikEkle(
                    $"{I18n.T("Kazık", "Pile")}{tipik.No}{I18n.T(" bileşik M-derinlik", " combined M-depth")}",
                    I18n.T("Derinlik (m)", "Depth (m)"),
                    I18n.T("M (kNm)", "M (kNm)"), 0, 1, 2, 3);
                sayfa.GrafikEkle(
                    $"{I18n.T("Kazık", "Pile")}{tipik.No}{I18n.T(" bileşik V-derinlik", " combined V-depth")}",
                    I18n.T("Derinlik (m)", "Depth (m)"), I18n.T("V (kN)", "V (kN)"), 0, 4);
                sayfalar.Add(sayfa);
            }
        }

        // A report passed in by the caller is used as it is. Otherwise quantities are computed
        // from the project and a value resolved from the state.
        var kalemRapor = metraj ?? KazikMetraji.Kur(durum.Proje, KancaAcilimi.DurumdanCoz(durum));
        if (kalemRapor.Hesaplandi)
        {
            sayfa = new XlsxSayfa { Ad = I18n.T("Metraj ve maliyet", "Metraj and cost") };
            sayfa.Satir(new object?[]
            {
                I18n.T("Poz No", "Item No"), I18n.T("Kalem", "Item"), I18n.T("Çap (mm)", "Diameter (mm)"),
                I18n.T("Adet", "Qty"), "Toplam boy (m)", "Birim kütle (kg/m)",
                I18n.T("Ağırlık (kg)", "Weight (kg)"), I18n.T("Açıklama", "Description"),
            });
            foreach (var kalem in kalemRapor.Kalemler)
            {
                sayfa.Satir(new object?[]
                {
                    kalem.PozNo, kalem.Ad, kalem.CapMm, kalem.Adet, kalem.ToplamBoyM,
                    kalem.BirimAgirlikKgM, kalem.AgirlikKg, kalem.Aciklama,
                });
            }
            // Each summary row puts its label under the Item column, its value under the Weight
            // column (index 6) and its note under Description, leaving the other cells empty so
            // the rows line up with the item table.
            sayfa.Satir(new object?[] { null, I18n.T("Teorik çelik (kg)", "Theoretical steel (kg)"), null, null, null, null, kalemRapor.CelikTeorikKg, I18n.T("Paketleme öncesi net donatı", "Net bar weight before packaging") });
            sayfa.Satir(new object?[] { null, I18n.T("Sipariş çelik (kg)", "Ordered steel (kg)"), null, null, null, null, kalemRapor.CelikSiparisKg, I18n.T("Fire payı ve paket yuvarlamasıyla", "Waste allowance and package rounding") });
            sayfa.Satir(new object?[] { null, I18n.T("Net beton (m³)", "Net concrete (m³)"), null, null, null, null, kalemRapor.BetonNetM3, I18n.T("Var sayılan kesit hacmi", "Nominal section volume") });
            sayfa.Satir(new object?[] { null, I18n.T("Sipariş beton (m³)", "Ordered concrete (m³)"), null, null, null, null, kalemRapor.BetonSiparisM3, I18n.T("Fire payı ve paket yuvarlamasıyla", "Waste allowance and package rounding") });
            sayfa.Satir(new object?[] { null, I18n.T("Delgi (m)", "Boring (m)"), null, null, null, null, kalemRapor.DelgiM, I18n.T("Olası tabladan çıkarma payı ile", "With possible liner recovery allowance") });
            sayfa.Satir(new object?[] { null, I18n.T("Kg çelik / m³ sipariş beton", "kg steel per m³ ordered concrete"), null, null, null, null, kalemRapor.KgCelikM3Beton, I18n.T("Projenin kesit/donatı verimliliği", "Project section-reinforcement efficiency") });
            // The cost rows are added only when the report says cost is available. Otherwise the
            // sheet ends at the steel-per-concrete ratio.
            if (kalemRapor.MaliyetVar)
            {
                sayfa.Satir(new object?[] { null, I18n.T("Çelik maliyeti (TL)", "Steel cost (TL)"), null, null, null, null, kalemRapor.CelikMaliyetTl, I18n.T("Girilen birim fiyat", "Entered unit price") });
                sayfa.Satir(new object?[] { null, I18n.T("Beton maliyeti (TL)", "Concrete cost (TL)"), null, null, null, null, kalemRapor.BetonMaliyetTl, I18n.T("Girilen birim fiyat", "Entered unit price") });
                sayfa.Satir(new object?[] { null, I18n.T("Delgi maliyeti (TL)", "Boring cost (TL)"), null, null, null, null, kalemRapor.DelgiMaliyetTl, I18n.T("Girilen birim fiyat", "Entered unit price") });
                sayfa.Satir(new object?[] { null, I18n.T("Toplam maliyet (TL)", "Total cost (TL)"), null, null, null, null, kalemRapor.ToplamMaliyetTl, I18n.T("KDV ve iş payı hariç", "Excluding VAT and markup") });
            }
            sayfalar.Add(sayfa);

            // The notes sheet is written whenever quantities were computed, one note per row. It
            // holds only its header when there are no notes.
            sayfa = new XlsxSayfa { Ad = I18n.T("Metraj notları", "Metraj notes") };
            sayfa.Satir(new object?[] { I18n.T("Not", "Note") });
            foreach (var not in kalemRapor.Notlar)
                sayfa.Satir(new object?[] { not });
            sayfalar.Add(sayfa);
        }

        // The list holds the geometry sheet first, then each section's sheets in the order they
        // were added above.
        return sayfalar;
    }
}
