/*
 * Imports a stone retaining wall cross-section from an ASCII DXF file and applies it to a wall
 * alternative. Oku and OkuAyrintili check that the file exists, read segments through
 * RetainingDxf.ReadAscii, take the $INSUNITS header unit through BirimOku, and pass everything to
 * Coz. Coz joins the segments into closed loops and keeps the largest. It settles the unit against
 * the 0.5–30 m height range, scales the polygon and shifts it to the origin, then checks the flat
 * top, top width and base width. Failures return a Bos result with a reason instead of throwing;
 * Uygula copies a valid result onto a RetainingWallAlternative.
 */
using System.Globalization;
using QuadeLin.Ortak;

    namespace BrireVio.RetainingStructures
    {
        /// <summary>
        /// Taş duvar kesitini DXF çiziminden alır. Ölçek sessizce uygulanmaz: birim, okunan duvar
        /// yüksekliğinin makul aralıkta olup olmadığına göre denetlenir.
        /// </summary>
        public static class RetainingDxfIceAktar
        {
            /// <summary>Makul duvar yüksekliği aralığı (m). Birim denetimi ve kesit kabulü bu aralığa göre yapılır.</summary>
            public const double EnAzYukseklik = 0.5;
            public const double EnCokYukseklik = 30.0;

            // Uç birleştirme toleransı çizimin boyutundan türetilir.
            private static double Tolerans(double olcek) => Math.Max(0.0001, olcek * 0.002);

            /// <summary>
            /// Display names paired with metres per unit, e.g. 25.4 mm per inch gives 0.0254.
            /// </summary>
            public static readonly (string Ad, double Carpan)[] Birimler =
            {
                ("milimetre (mm)", 0.001), ("santimetre (cm)", 0.01), ("metre (m)", 1.0),
                ("inç (in)", 0.0254), ("fit (ft)", 0.3048),
            };

            /// <summary>
            /// DXF dosyasını okuyup kesiti çözer; okunan segmentleri ve kullanılan birimi de döndürür.
            /// Geometri ve birim denetimi <see cref="Coz"/>'de yürür.
            /// </summary>
            public static (TasKesitOkuma Okuma, IReadOnlyList<DxfSegment> Segmentler, double Carpan, string BirimAdi) OkuAyrintili(string dosya)
            {
                // Early failures still return factor 1.0 and "metre", so callers always get a
                // usable unit pair next to the invalid result.
                if (!File.Exists(dosya)) return (Bos("Dosya bulunamadı: " + dosya), Array.Empty<DxfSegment>(), 1.0, "metre");
                List<DxfSegment> segmentler;
                try { segmentler = RetainingDxf.ReadAscii(dosya); }
                catch (Exception ex) { return (Bos("DXF okunamadı: " + ex.Message), Array.Empty<DxfSegment>(), 1.0, "metre"); }
                if (segmentler.Count == 0)
                    return (Bos("Dosyada LINE ya da LWPOLYLINE bulunamadı. İKİLİ (binary) DXF desteklenmiyor; CAD'den 'ASCII DXF' olarak kaydedin."),
                        Array.Empty<DxfSegment>(), 1.0, "metre");

                var birim = BirimOku(dosya);
                var okuma = Coz(segmentler, birim.Ham, birim.Ad, birim.Dosya);
                // The factor and name come from the result, not the header, because Coz may
                // replace the header unit.
                return (okuma, segmentler, okuma.BirimCarpani, okuma.BirimAdi);
            }

            /// <summary>DXF dosyasını okuyup <see cref="TasKesitOkuma"/>ya çözer.</summary>
            public static TasKesitOkuma Oku(string dosya)
            {
                if (!File.Exists(dosya)) return Bos("Dosya bulunamadı: " + dosya);
                List<DxfSegment> segmentler;
                try { segmentler = RetainingDxf.ReadAscii(dosya); }
                catch (Exception ex) { return Bos("DXF okunamadı: " + ex.Message); }
                if (segmentler.Count == 0)
                    return Bos("Dosyada LINE ya da LWPOLYLINE bulunamadı. İKİLİ (binary) DXF desteklenmiyor; CAD'den 'ASCII DXF' olarak kaydedin.");

                var birim = BirimOku(dosya);
                // Same steps as OkuAyrintili, returning only the parsed result.
                return Coz(segmentler, birim.Ham, birim.Ad, birim.Dosya);
            }

            /// <summary>
            /// Segmentlerden kesiti çözer. <paramref name="kullaniciSecimi"/> doğruysa verilen birim
            /// elle seçilmiştir ve otomatik birim denetimi atlanır; yalnız makul değilse not düşülür.
            /// </summary>
            public static TasKesitOkuma Coz(IReadOnlyList<DxfSegment> segmentler, double birimCarpani, string birimAdi, bool birimDosyadan, bool kullaniciSecimi = false)
            {
                // An open drawing is rejected here, before any unit or size check runs.
                var cevrimler = KapaliCevrimler(segmentler);
                if (cevrimler.Count == 0)
                    return Bos("Çizimde KAPALI bir çevrim bulunamadı. Taş duvar gövdesi kapalı bir poligon olmalıdır (LWPOLYLINE kapalı ya da uç uca gelen LINE'lar).");

                var notlar = new List<string>();
                // Birden çok kapalı çevrim varsa EN BÜYÜK ALANLI olan duvar gövdesi sayılır.
                var poligon = cevrimler.OrderByDescending(c => Math.Abs(RetainingGeometry.PolygonAreaCentroid(c).Area)).First();
                // Math.Abs in the ordering above makes the choice independent of loop direction.
                // The extra-loops note is kept only if parsing succeeds, since every Bos result
                // starts with an empty note list.
                if (cevrimler.Count > 1) notlar.Add(OrtakDil.K("Çizimde {0} kapalı çevrim var; EN BÜYÜK ALANLI olan duvar gövdesi sayıldı. Yanlışsa çizimden diğerlerini silip yeniden alın.", cevrimler.Count));

                // Birim denetimi ölçeksiz (ham) yüksekliğe göre yapılır.
                double ham = poligon.Max(p => p.Y) - poligon.Min(p => p.Y);
                (double carpan, string ad, bool dosyadan, string birimNot) birim;
                // A manual choice is never overridden: a raw height of 3000 in millimetres gives 3
                // m and no note, while the same raw height in metres gives 3000 m and a warning.
                if (kullaniciSecimi)
                {
                    birim.carpan = birimCarpani;
                    birim.ad = birimAdi;
                    birim.dosyadan = false;
                    double kabul = ham * birim.carpan;
                    birim.birimNot = kabul >= EnAzYukseklik && kabul <= EnCokYukseklik ? ""
                        : $"Seçilen birimde ({birimAdi}) duvar yüksekliği {kabul.ToString("0.###", CultureInfo.CurrentCulture)} m çıkıyor — makul değil. " +
                          "Birim seçimini denetleyin.";
                }
                else
                {
                    // The automatic path may swap in a different unit when the header's unit gives
                    // an implausible height.
                    birim = BirimiDenetle(ham, birimCarpani, birimAdi, birimDosyadan);
                }
                if (birim.birimNot.Length > 0) notlar.Add(birim.birimNot);

                // Vertices are converted from drawing units to metres here; all later checks work
                // in metres.
                var noktalar = poligon.Select(p => new RPoint(p.X * birim.carpan, p.Y * birim.carpan)).ToList();

                // Poligon, sol alt köşesi orijine gelecek biçimde kaydırılır.
                double minX = noktalar.Min(p => p.X), minY = noktalar.Min(p => p.Y);
                // After the shift the lowest X and Y are zero, so the maximum Y is the wall height
                // and the base lies on Y = 0.
                noktalar = noktalar.Select(p => new RPoint(p.X - minX, p.Y - minY)).ToList();

                double yukseklik = noktalar.Max(p => p.Y);

                // This range check applies to both paths, so even a manually chosen unit cannot
                // pass an implausible height.
                if (yukseklik < EnAzYukseklik || yukseklik > EnCokYukseklik)
                    return Bos(
                        $"Okunan duvar yüksekliği {yukseklik.ToString("0.##", CultureInfo.CurrentCulture)} m — " +
                        $"makul aralığın ({EnAzYukseklik:0.#}–{EnCokYukseklik:0.#} m) dışında. " +
                        "Birim seçimi yanlış olabilir; birimi elle değiştirip yeniden deneyin.");

                // Üst yüzey toleransı yüksekliğin %2'si, en az 1 cm.
                double ustTol = Math.Max(0.01, yukseklik * 0.02);
                // For a 3 m wall ustTol is 0.06, so every vertex with Y ≥ 2.94 counts as part of
                // the top surface.
                var ustKenar = noktalar.Where(q => q.Y >= yukseklik - ustTol).ToList();
                // A single vertex in the top band means a pointed apex, which leaves no defined
                // top width.
                if (ustKenar.Count < 2)
                    return Bos("Poligonun tepesinde YATAY bir yüzey yok (tek bir tepe noktası var). Taş duvarın üstü DÜZ olmalıdır: sivri ya da yamuk tepe, ağırlık merkezini ve itki kolunu belirsizleştirir.");

                double ustFark = noktalar.Max(q => q.Y) - ustKenar.Min(q => q.Y);
                if (ustFark > ustTol)
                    return Bos(
                        $"Duvarın üst yüzeyi DÜZ DEĞİL (kot farkı {ustFark.ToString("0.###", CultureInfo.CurrentCulture)} m > " +
                        $"izin {ustTol.ToString("0.###", CultureInfo.CurrentCulture)} m). " +
                        "Yamuk tepe kabul edilmiyor — CAD'de üst yüzeyi yatayla düzeltin.");
                // Top width is the X extent of the top band, e.g. top vertices at X = 0.2 and 0.8
                // give 0.6 m.
                double ustGenislik = ustKenar.Max(q => q.X) - ustKenar.Min(q => q.X);
                if (ustGenislik < 0.05) return Bos("Duvarın üst genişliği 5 cm'den küçük okundu; kesit taş duvar olamaz.");

                // Taban da aynı toleransla okunur.
                double altTol = ustTol;
                // The base band uses the same tolerance measured up from Y = 0.
                var altKenar = noktalar.Where(q => q.Y <= altTol).ToList();
                // With fewer than two vertices near the base, the full X extent of the polygon
                // stands in for the base width.
                double tabanGenisligi = altKenar.Count >= 2
                    ? altKenar.Max(q => q.X) - altKenar.Min(q => q.X)
                    : noktalar.Max(q => q.X) - noktalar.Min(q => q.X);
                if (tabanGenisligi < 0.2)
                    return Bos("Taban genişliği 20 cm'den küçük okundu; kesit taş duvar olamaz.");

                if (poligon.Count > 60)
                    notlar.Add(OrtakDil.K("Poligonda {0} köşe var. Çok köşeli bir kesit hesabı yavaşlatır ve imalatta karşılığı yoktur; CAD'de sadeleştirmeniz önerilir.", poligon.Count));
                // An inverted trapezoid is accepted and only noted.
                if (tabanGenisligi < ustGenislik)
                    notlar.Add(OrtakDil.K("Taban genişliği üst genişlikten KÜÇÜK — ters yamuk bir gövde okundu. Çizim doğruysa sorun yok, ama alışılmış bir taş duvar kesiti değildir."));
                notlar.Add(OrtakDil.K("İÇE AKTARILAN TEK ŞEY DUVAR GÖVDESİDİR. Zemin profili, su, sürşarj, drenaj ve hatıl bilgileri dosyadan OKUNMAZ; program içindeki değerler korunur."));

                // Area is recomputed on the scaled, shifted points because the selection-time area
                // was in raw drawing units.
                var alanMerkez = RetainingGeometry.PolygonAreaCentroid(noktalar);
                return new TasKesitOkuma(
                    true, noktalar, yukseklik, tabanGenisligi,
                    Math.Abs(alanMerkez.Area), ustGenislik, birim.ad, birim.carpan, birim.dosyadan, notlar,
                    "Kesit okundu.");
            }

            /// <summary>Okunan poligonu taş duvar alternatifine uygular. Duvar türü ve Dxf şablonu atanır.</summary>
            public static void Uygula(RetainingWallAlternative wall, TasKesitOkuma okuma, bool mevcutDuvar = true)
            {
                // An invalid result, or one with fewer than three vertices, leaves the wall
                // unchanged.
                if (!okuma.Gecerli || okuma.Poligon.Count < 3) return;
                wall.WallType = RetainingWallType.Stone;
                wall.Template = RetainingTemplate.Dxf;
                wall.MevcutDuvar = mevcutDuvar;
                // New RPoint values are built, so the wall's polygon list is separate from the
                // result's list.
                wall.WallPolygon = okuma.Poligon.Select(q => new RPoint(q.X, q.Y)).ToList();
                wall.Height = okuma.YukseklikM;
                wall.BaseWidth = okuma.TabanGenisligiM;
                wall.TopWidth = okuma.UstGenislikM;
                wall.DxfName = "DXF kesit";
                // These calls run last, after the polygon and dimensions above are already in
                // place on the wall.
                RetainingGeometry.EnsureGround(wall);
                RetainingGeometry.ProjectSoils(wall);
            }

            private static (double Ham, string Ad, bool Dosya) BirimOku(string dosya)
            {
                try
                {
                    // Only the first 4000 lines are scanned, on the basis that header variables
                    // come near the start of the file.
                    var satirlar = File.ReadLines(dosya).Take(4000).ToList();
                    for (int i = 0; i + 2 < satirlar.Count; i++)
                    {
                        // In a DXF header a variable name follows group code 9, and its group code
                        // and value follow on the next two lines, so the value is at i + 3.
                        if (satirlar[i].Trim() == "9" && satirlar[i + 1].Trim() == "$INSUNITS")
                        {
                            // A non-numeric value ends the search and falls through to the metre
                            // default.
                            if (!int.TryParse(satirlar[i + 3].Trim(), out int kod)) break;
                            // Standard $INSUNITS codes: 1 inch, 2 foot, 4 mm, 5 cm, 6 m. Any other
                            // code, including 0 (unitless), falls back to metre with Dosya false,
                            // which later triggers the "assumed metre" note.
                            return kod switch
                            {
                                1 => (0.0254, "inç", true),
                                2 => (0.3048, "fit", true),
                                4 => (0.001, "milimetre", true),
                                5 => (0.01, "santimetre", true),
                                6 => (1.0, "metre", true),
                                _ => (1.0, "metre", false),
                            };
                        }
                    }
                }
                catch { /* Üstbilgi okunamadı; varsayılan birim. */ }
                // Reached when $INSUNITS is absent or the header could not be read.
                return (1.0, "metre", false);
            }

            /// <summary>
            /// Başlıktaki birimi duvar yüksekliğinin makul aralığına göre denetler. Geometri başka bir
            /// birimle uyuyorsa o birim kullanılır ve not düşülür.
            /// </summary>
            private static (double carpan, string ad, bool dosyadan, string birimNot) BirimiDenetle(
                double hamYukseklik, double yazilanCarpan, string yazilanAd, bool dosyadan)
            {
                // When the stated unit already gives a plausible height it is kept; a note is
                // written only when that unit was a default rather than read from the file.
                if (hamYukseklik * yazilanCarpan >= EnAzYukseklik && hamYukseklik * yazilanCarpan <= EnCokYukseklik)
                    return (yazilanCarpan, yazilanAd, false,
                        dosyadan ? "" : "Dosyada $INSUNITS yok; birim METRE varsayıldı ve geometri bunu doğruluyor.");

                // Every unit is tried in the fixed order metre, cm, mm, ft, in, and that order
                // decides which unit wins when several fit.
                var makul = new (double Carpan, string Ad)[]
                    {
                        (1.0, "metre"), (0.01, "santimetre"), (0.001, "milimetre"), (0.3048, "fit"), (0.0254, "inç"),
                    }
                    .Where(b => hamYukseklik * b.Carpan is >= EnAzYukseklik and <= EnCokYukseklik).ToList();
                // Example: raw height 4000 stated as metres gives 4000 m. Only millimetres fits (4
                // m; cm gives 40, ft 1219, in 101.6), so millimetres is used.
                if (makul.Count == 1)
                    return (makul[0].Carpan, makul[0].Ad, true,
                        $"BAŞLIKTA \"{yazilanAd}\" yazıyor; bu ölçekte duvar yüksekliği {(hamYukseklik * yazilanCarpan)
                            .ToString("0.##", CultureInfo.CurrentCulture)} m çıkıyor ve makul değil. " +
                        $"Geometri {makul[0].Ad.ToUpperInvariant()} ile uyuyor " +
                        $"({(hamYukseklik * makul[0].Carpan).ToString("0.##", CultureInfo.CurrentCulture)} m) ve o kullanıldı. " +
                        "Yanlışsa birimi elle değiştirin.");
                // Example: raw height 10 stated as millimetres gives 0.01 m. Metres (10 m) and
                // feet (3.048 m) both fit, so metres, listed first, is chosen.
                if (makul.Count > 1)
                    return (makul[0].Carpan, makul[0].Ad, true,
                        $"BAŞLIKTAKİ birim (\"{yazilanAd}\") geometriyle uyuşmuyor " +
                        $"ve birden çok birim makul görünüyor " +
                        $"({string.Join(", ", makul.Select(x => x.Ad))}). {makul[0].Ad.ToUpperInvariant()} seçildi — " +
                        "DENETLEYİN.");
                // When no unit fits, the stated unit is kept and Coz's height range check then
                // rejects the section.
                return (yazilanCarpan, yazilanAd, true,
                    "Hiçbir birim makul bir duvar yüksekliği vermiyor (ham ölçü " +
                    hamYukseklik.ToString("0.###", CultureInfo.CurrentCulture) + "). Çizimde ölçek sorunu olabilir.");
            }

            /// <summary>
            /// Uç uca gelen parçaları çizimin boyutuna göre belirlenen tolerans içinde birleştirip
            /// kapalı çevrimleri bulur. Alanı sıfır olan çevrimler atılır.
            /// </summary>
            private static List<List<RPoint>> KapaliCevrimler(IReadOnlyList<DxfSegment> segmentler)
            {
                var sonuc = new List<List<RPoint>>();
                if (segmentler.Count == 0) return sonuc;

                // The scale is the larger of the X and Y extents over all segment endpoints.
                double olcek = Math.Max(segmentler.Max(s => Math.Max(s.A.X, s.B.X)) - segmentler.Min(s => Math.Min(s.A.X, s.B.X)),
                                        segmentler.Max(s => Math.Max(s.A.Y, s.B.Y)) - segmentler.Min(s => Math.Min(s.A.Y, s.B.Y)));
                // Example: an extent of 5000 gives a join tolerance of 10 drawing units, while a
                // very small drawing is held at the 0.0001 floor.
                double tol = Tolerans(olcek);
                var havuz = new List<DxfSegment>(segmentler);
                int emniyet = 0;
                // Each pass removes at least one segment from the pool, so the loop ends once the
                // pool is empty.
                while (havuz.Count > 0 && emniyet++ < segmentler.Count + 10)
                {
                    var ilk = havuz[0];
                    havuz.RemoveAt(0);
                    // A chain starts from the first remaining segment, taken in its A-to-B
                    // direction.
                    var nokta = new List<RPoint> { ilk.A, ilk.B };
                    var uc = ilk.B;
                    int ic = 0;
                    while (ic++ < segmentler.Count + 5)
                    {
                        // Requiring four points means at least three segments, so a triangle is
                        // the smallest loop that can close.
                        if (Uzaklik(uc, nokta[0]) <= tol && nokta.Count >= 4) break;   // çevrim kapandı
                        // Either end may touch the current end, so segments drawn in the opposite
                        // direction still join.
                        int i = havuz.FindIndex(x => Uzaklik(x.A, uc) <= tol || Uzaklik(x.B, uc) <= tol);
                        if (i < 0) break;
                        var s = havuz[i];
                        havuz.RemoveAt(i);
                        // The chain moves on to the far end of the matched segment.
                        uc = Uzaklik(s.A, uc) <= tol ? s.B : s.A;
                        nokta.Add(uc);
                    }
                    // Son nokta başlangıca dönüyorsa bu kapalı bir çevrimdir; tekrarlanan son noktayı at.
                    if (nokta.Count >= 4 && Uzaklik(nokta[^1], nokta[0]) <= tol)
                    {
                        // The closing point duplicates the start and is removed, leaving each
                        // vertex once.
                        nokta.RemoveAt(nokta.Count - 1);
                        // Loops with area up to 1e-9 are dropped. Segments of a chain that never
                        // closed have already left the pool and are not reused.
                        if (Math.Abs(RetainingGeometry.PolygonAreaCentroid(nokta).Area) > 1e-9) sonuc.Add(nokta);
                    }
                }
                return sonuc;
            }

            private static double Uzaklik(RPoint a, RPoint b) => Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));

            /// <summary>
            /// Builds the failure result: an empty polygon, zero dimensions, metre at factor 1.0,
            /// no notes, and the reason text.
            /// </summary>
            private static TasKesitOkuma Bos(string gerekce) => new(
                false, Array.Empty<RPoint>(), 0, 0, 0, 0, "metre", 1.0, false, Array.Empty<string>(), gerekce);

            /// <summary>
            /// Holds the same four fields that OkuAyrintili returns as a tuple.
            /// </summary>
            public readonly record struct TasKesitOkumaDemeti(
                TasKesitOkuma Okuma, IReadOnlyList<DxfSegment> Segmentler, double Carpan, string BirimAdi);
        }
    }
