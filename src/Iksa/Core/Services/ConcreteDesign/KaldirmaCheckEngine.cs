/*
 * Checks a whole excavation against uplift by comparing factored wall weight plus wall friction
 * with the factored water force on the plan area. Hesapla measures the plan polygon, returns early
 * when the check does not apply, and then computes the force, weight and friction in turn.
 * DuvarAgirligi, PalplansKesitAlani and Surtunme also write notes into the same KaldirmaSonucu, so
 * their notes come before the summary notes added at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign
{
    /// <summary>
    /// Result of the uplift check; forces are in kN and partial factors are stored so the summary
    /// note can show them.
    /// </summary>
    public sealed class KaldirmaSonucu
    {
        /// <summary>
        /// Defaults to applicable; every early return in Hesapla sets it false and also sets
        /// Saglandi true, so a skipped check is not shown as failing.
        /// </summary>
        public bool UygulanabilirMi { get; set; } = true;
        public string UygulanmamaNedeni { get; set; } = string.Empty;
        public double AlanM2 { get; set; }
        public double CevreM { get; set; }
        public double SuYuksekligiM { get; set; }
        public double GommeBoyuM { get; set; }
        public double DuvarAgirligiKn { get; set; }
        public double SurtunmeKn { get; set; }
        public double KaldirmaKuvvetiKn { get; set; }
        public double GammaStb { get; set; }
        public double GammaDst { get; set; }
        public double DirencTasarimKn { get; set; }
        public double EtkiTasarimKn { get; set; }
        public bool Saglandi { get; set; }
        public double KullanimOrani { get; set; }
        public List<string> Notlar { get; } = new List<string>();
    }

    /// <summary>
    /// Kaldırma kontrolü.
    ///
    /// Kazı alanı = plan poligonu üzerinden Gauss (shoelace) alanı, çevre = kenar uzunlukları toplamı.
    /// Kaldırma kuvveti: T = suYüksekliği · alan · yW, yW = 9.807 kN/m3.
    /// Duvar ağırlığı: duvar boyu · çevre · birim kesit alanı · birim hacim ağırlığı
    /// (diyafram: 25 // palplanş: 78.5 // berlin: 78.5 // kazık: 25 kN/m3).
    /// Sürtünme: drenajsız tabakaların ortalama cu · adhezyon katsayısı · çevre · 0.5 · duvar boyu · 0.8.
    /// Direnç = (duvarAğırlığı + sürtünme) · γStb, etki = T · γDst.
    /// </summary>
    public static class KaldirmaCheckEngine
    {
        private const double SuBirimAgirligi = 9.807d;
        public const double SurtunmeVerimi = 0.8;

        public static KaldirmaSonucu Hesapla(ProjectModel project, ShoringSection section)
        {
            var result = new KaldirmaSonucu();
            GlobalSettings settings = GlobalSettings.Load();
            result.GammaStb = settings.KaldirmaGammaGStbGecerli;
            result.GammaDst = settings.KaldirmaGammaGDstGecerli;

            (double area, double perimeter) = KaldirmaCheckEngine.PoligonOlcusu(project);
            // A missing or degenerate plan polygon gives zero area or perimeter and stops the
            // check before any water values are read.
            if (area <= 1e-6 || perimeter <= 1e-6)
            {
                result.UygulanabilirMi = false;
                result.UygulanmamaNedeni = Dil.C(aya.bcb.aRN());
                result.Saglandi = true;
                return result;
            }

            result.AlanM2 = area;
            result.CevreM = perimeter;

            double excavationHeight = section.Excavation.Height;
            double backWaterDepth = section.Excavation.BackWaterDepth;
            double liftHeight = excavationHeight - backWaterDepth;
            if (!section.Excavation.HasGroundwater)
            {
                result.UygulanabilirMi = false;
                result.UygulanmamaNedeni = Dil.C(aya.bcb.aRn());
                result.Saglandi = true;
                return result;
            }
            if (liftHeight <= 1e-6)
            {
                result.UygulanabilirMi = false;
                result.UygulanmamaNedeni = Dil.C(aya.bcb.aRO(), backWaterDepth, excavationHeight);
                result.Saglandi = true;
                return result;
            }
            result.SuYuksekligiM = liftHeight;
            // Uplift force uses the whole plan area; for example 5 m of water over 100 m2 gives
            // 5·100·9.807 = 4903.5 kN.
            result.KaldirmaKuvvetiKn = liftHeight * area * SuBirimAgirligi;

            double wallHeight = section.Wall.Height;
            // Embedment below the excavation base is stored for reporting only and is zero when
            // the wall is shorter than the excavation.
            result.GommeBoyuM = Math.Max(0d, wallHeight - excavationHeight);
            result.DuvarAgirligiKn = KaldirmaCheckEngine.DuvarAgirligi(section, perimeter, wallHeight, result);
            result.SurtunmeKn = KaldirmaCheckEngine.Surtunme(project, section, perimeter, wallHeight, result);
            // Example: weight 1000 kN and friction 500 kN with γStb 0.9 give 1350 kN; a force of
            // 1200 kN with γDst 1.1 gives 1320 kN, so the check passes with a usage ratio of about
            // 0.98.
            result.DirencTasarimKn = (result.DuvarAgirligiKn + result.SurtunmeKn) * result.GammaStb;
            result.EtkiTasarimKn = result.KaldirmaKuvvetiKn * result.GammaDst;
            result.Saglandi = result.DirencTasarimKn >= result.EtkiTasarimKn;
            // A resistance of about zero gives an infinite usage ratio instead of a division by
            // zero.
            result.KullanimOrani = result.DirencTasarimKn > 1e-9
                ? result.EtkiTasarimKn / result.DirencTasarimKn
                : double.PositiveInfinity;

            result.Notlar.Add(Dil.C(aya.bcb.aRo(), area, perimeter));
            // Joins wall weight, friction, γStb, design resistance, uplift force, γDst and design
            // action into one note in that order, using the format strings from the same source.
            result.Notlar.Add(
                aya.bcb.aRP() + result.DuvarAgirligiKn.ToString(aya.bcb.au())
                + aya.bcb.hE() + result.SurtunmeKn.ToString(aya.bcb.au())
                + aya.bcb.aRp() + result.GammaStb.ToString(aya.bcb.K())
                + aya.bcb.OV() + result.DirencTasarimKn.ToString(aya.bcb.au())
                + aya.bcb.aRQ()
                + aya.bcb.aRq() + result.KaldirmaKuvvetiKn.ToString(aya.bcb.au())
                + aya.bcb.aRR() + result.GammaDst.ToString(aya.bcb.K())
                + aya.bcb.OV() + result.EtkiTasarimKn.ToString(aya.bcb.au())
                + aya.bcb.wk());
            return result;
        }

        /// <summary>
        /// Needs at least three plan pieces; the start point of each piece is taken as a vertex and
        /// the last vertex joins back to the first.
        /// </summary>
        private static (double Area, double Perimeter) PoligonOlcusu(ProjectModel project)
        {
            List<PlanParcasi> parcalar = project.Plan?.Parcalar;
            if (parcalar is null || parcalar.Count < 3)
            {
                return (0d, 0d);
            }

            List<(double X, double Y)> points = new List<(double, double)>();
            foreach (PlanParcasi piece in parcalar)
            {
                points.Add((piece.X1, piece.Y1));
            }

            double twiceArea = 0d;
            double perimeter = 0d;
            for (int i = 0; i < points.Count; i++)
            {
                (double, double) point = points[i];
                (double, double) next = points[(i + 1) % points.Count];
                // Shoelace sum; a 10 × 10 square with corners (0,0), (10,0), (10,10), (0,10) gives
                // twiceArea 200, so area 100 and perimeter 40.
                twiceArea += point.Item1 * next.Item2 - next.Item1 * point.Item2;
                perimeter += Math.Sqrt((next.Item1 - point.Item1) * (next.Item1 - point.Item1) + (next.Item2 - point.Item2) * (next.Item2 - point.Item2));
            }

            // The absolute value makes the area independent of whether the vertices run clockwise
            // or anticlockwise.
            return (Math.Abs(twiceArea) / 2d, perimeter);
        }

        /// <summary>
        /// Weight is wall height times perimeter times cross-section area per metre times unit
        /// weight: 25 kN/m3 for diaphragm walls and piles, 78.5 for sheet piles and Berlin walls.
        /// </summary>
        private static double DuvarAgirligi(ShoringSection section, double perimeter, double wallHeight, KaldirmaSonucu result)
        {
            switch (section.WallType)
            {
                case WallType.DiaphragmWall:
                    return wallHeight * perimeter * section.Wall.Thickness * 25d;
                case WallType.SheetPileWall:
                    {
                        double sheetArea = KaldirmaCheckEngine.PalplansKesitAlani(section, result);
                        return wallHeight * perimeter * sheetArea * 78.5;
                    }
                case WallType.BerlinWall:
                    result.Notlar.Add(aya.bcb.aRr());
                    // Berlin walls use a fixed 0.01 m2/m section and add a note saying so.
                    return wallHeight * perimeter * 0.01 * 78.5;
                default:
                    {
                        double pileDiameter = section.Wall.PileDiameter;
                        double pileSpacing = Math.Max(0.05d, section.Wall.PileSpacing);
                        double pileAreaPerMeter = Math.PI * pileDiameter * pileDiameter / 4.0 / pileSpacing;
                        return wallHeight * perimeter * pileAreaPerMeter * 25d;
                    }
            }
        }

        /// <summary>
        /// A sheet area of about zero is replaced by 0.016 m2/m, and a note naming the sheet
        /// profile is added.
        /// </summary>
        private static double PalplansKesitAlani(ShoringSection section, KaldirmaSonucu result)
        {
            double sheetArea = section.Wall.SheetAreaPerMeter;
            if (sheetArea <= 1e-9)
            {
                result.Notlar.Add(Dil.C(aya.bcb.aRS(), section.Wall.SheetProfile));
                return 0.016;
            }

            return sheetArea;
        }

        /// <summary>
        /// Friction is the thickness-weighted mean cu of undrained layers along the wall height,
        /// times the adhesion factor, perimeter, 0.5, wall height and SurtunmeVerimi. With no
        /// layers, a zero factor or no undrained length it returns zero, adding a note in the last
        /// two cases.
        /// </summary>
        private static double Surtunme(ProjectModel project, ShoringSection section, double perimeter, double wallHeight, KaldirmaSonucu result)
        {
            IReadOnlyList<SoilLayer> layers = project.SoilFor(section);
            if (layers.Count == 0)
            {
                return 0d;
            }

            double adhesionFactor = Math.Clamp(GlobalSettings.Load().AdhesionFactor, 0d, 1d);
            if (adhesionFactor <= 1E-9)
            {
                result.Notlar.Add(aya.bcb.aRs());
                return 0d;
            }

            double cuThicknessSum = 0d;
            double undrainedThickness = 0d;
            double layerTop = 0d;
            bool hasDrainedLayer = false;
            // Layers are walked in the order SoilFor returns them; only the part of each layer
            // above the wall tip counts, and the loop stops once a layer bottom reaches the wall
            // height.
            foreach (SoilLayer layer in layers)
            {
                double layerBottom = layerTop + layer.Thickness;
                double lengthInLayer = Math.Max(0d, Math.Min(layerBottom, wallHeight) - layerTop);
                if (lengthInLayer > 1E-9)
                {
                    if (layer.StressState == StressState.Undrained)
                    {
                        cuThicknessSum += layer.UndrainedShearStrength * lengthInLayer;
                        undrainedThickness += lengthInLayer;
                    }
                    else
                    {
                        // Drained layers add no friction but mark the result, so a note says that
                        // part of the wall length was left out.
                        hasDrainedLayer = true;
                    }
                }

                layerTop = layerBottom;
                if (layerTop >= wallHeight)
                {
                    break;
                }
            }

            if (undrainedThickness <= 1E-9)
            {
                result.Notlar.Add(aya.bcb.aRT());
                return 0d;
            }

            if (hasDrainedLayer)
            {
                result.Notlar.Add(aya.bcb.aRt());
            }

            return cuThicknessSum / undrainedThickness * adhesionFactor * perimeter * 0.5 * wallHeight * SurtunmeVerimi;
        }
    }
}
