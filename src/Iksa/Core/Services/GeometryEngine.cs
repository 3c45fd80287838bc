/*
 * Builds the bar layout of a circular section from a SectionModel. Outer bars sit evenly on one
 * circle whose radius is the outer radius less cover, stirrup and half a bar. An optional inner
 * ring adds more bars after them. Total steel area and its ratio to the gross area are summed at
 * the end.
 */
using Iksa.Core.Models.ConcreteDesign;
using System;

namespace Iksa.Core.Services;

public sealed class GeometryEngine
{
    public ReinforcementModel CreateReinforcement(SectionModel section)
    {
        var reinforcement = new ReinforcementModel();
        // Bar and stirrup diameters go from mm to cm, since Diameter and Cover are subtracted in
        // cm.
        double stirrupDiameterCm = section.StirrupDiameter / 10.0;
        double barDiameterCm = section.LongitudinalBarDiameter / 10.0;
        double barAreaCm2 = Math.PI * barDiameterCm * barDiameterCm / 4.0;
        double outerRadiusCm = section.Diameter / 2.0;
        // Radius to the bar centres, clamped at zero; e.g. diameter 80, cover 5, stirrup 10 mm,
        // bar 20 mm gives 40 − 5 − 1 − 1 = 33 cm.
        reinforcement.BarRadius = Math.Max(
            0.0, outerRadiusCm
            - section.Cover - stirrupDiameterCm - barDiameterCm / 2.0);
        // Diameter inside the stirrups, e.g. 80 − 10 − 2 = 68 cm for the same section.
        reinforcement.CoreDiameter = Math.Max(0.0, section.Diameter -
            2.0 * section.Cover - 2.0 * stirrupDiameterCm);

        for (int i = 0; i < section.LongitudinalBarCount; i++)
        {
            // Bars are spaced evenly with the first one at angle 0 on +X; a count of zero skips
            // the loop, so there is no division by zero.
            double angle = 2.0 * Math.PI * i / section.LongitudinalBarCount;
            reinforcement.Bars.Add(new BarCoordinate
            {
                Index = i + 1,
                Angle = angle,
                X = reinforcement.BarRadius * Math.Cos(angle),
                Y = reinforcement.BarRadius * Math.Sin(angle),
                Area = barAreaCm2
            });
        }

        reinforcement.TotalSteelArea = barAreaCm2 * section.LongitudinalBarCount;

        // The inner ring (pile cages) is a second circle of bars at InnerBarRadius, numbered on
        // from the outer bars; it is left out when its count or radius is not positive.
        if (section.InnerBarCount > 0 && section.InnerBarRadius > 0)
        {
            // Inner bars use their own diameter and an area computed the same way.
            double innerDiameterCm = section.InnerBarDiameterMmEtkin / 10.0;
            double innerAreaCm2 = Math.PI * innerDiameterCm * innerDiameterCm / 4.0;
            for (int i = 0; i < section.InnerBarCount; i++)
            {
                double angle = 2.0 * Math.PI * i / section.InnerBarCount;
                reinforcement.Bars.Add(new BarCoordinate
                {
                    Index = section.LongitudinalBarCount + i + 1,
                    Angle = angle,
                    X = section.InnerBarRadius * Math.Cos(angle),
                    Y = section.InnerBarRadius * Math.Sin(angle),
                    Area = innerAreaCm2
                });
            }

            reinforcement.TotalSteelArea += innerAreaCm2 * section.InnerBarCount;
        }
        double grossArea = Math.PI * section.Diameter * section.Diameter / 4.0;
        // A zero diameter gives a ratio of 0 rather than a division by zero.
        reinforcement.SteelRatio = grossArea > 0
            ? reinforcement.TotalSteelArea / grossArea : 0.0;
        return reinforcement;
    }
}
