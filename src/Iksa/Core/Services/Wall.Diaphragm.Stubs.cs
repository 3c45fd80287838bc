using Iksa.Core.Domain;

namespace Iksa.Core.Services;

public static class WallSectionCalculator
{
    public static WallSectionProperties Calculate(ProjectModel project, ShoringSection section)
    {
        ArgumentNullException.ThrowIfNull(project);

        var wall = section.Wall;
        double area;
        double inertia;
        double e;
        string note;
        double effectiveWidth;

        switch (section.WallType)
        {
            // Treats the pile as a solid circle spread over its spacing. Example: d=0.8 and
            // spacing=1.0 give A = 0.503 and I = 0.0201 per metre. SekantSasirtmaliEtkin changes
            // only the note text.
            case WallType.BoredPileWall:
            {
                var dia = Math.Max(1e-6, wall.PileDiameter);
                var spacing = Math.Max(1e-6, section.DonatiliKazikAraligi);
                area = Math.PI * Math.Pow(dia, 2.0) / 4.0 / spacing;
                inertia = Math.PI * Math.Pow(dia, 4.0) / 64.0 / spacing;
                e = project.Materials.ConcreteE;
                note = section.SekantSasirtmaliEtkin ? Dil.C("Donatili kazik duvari, fiziksel/efektif EI/betonKatsayisi=1.00") : Dil.C("Donatili kazik duvari");
                effectiveWidth = dia;
                break;
            }

            case WallType.SheetPileWall:
            {
                // Sheet values are taken as already per metre, floored at 0, and the effective
                // width is fixed at 0.4.
                area = Math.Max(0.0, wall.SheetAreaPerMeter);
                inertia = Math.Max(0.0, wall.SheetInertiaPerMeter);
                e = project.Materials.SteelE;
                note = Dil.C("Palplanş duvarı");
                effectiveWidth = 0.4;
                break;
            }

            case WallType.BerlinWall:
            {
                var spacing = Math.Max(1e-6, wall.SoldierSpacing);
                var steel = EngineeringLibrary.SoldierProfileSections.FirstOrDefault(x => x.Name == wall.SoldierProfile);
                // Nonzero area and inertia on the wall take priority over the library profile
                // found by name. If either value is still zero, both fall back to the fixed
                // representative values below.
                var steelArea = wall.SoldierSectionArea > 1e-9 ? wall.SoldierSectionArea : steel?.Area ?? 0.0;
                var steelInertia = wall.SoldierSectionInertia > 1e-12 ? wall.SoldierSectionInertia : steel?.InertiaStrongAxis ?? 0.0;
                var steelHeight = steel?.Height ?? 0.30;
                string profileNote;
                if (steelArea <= 1e-9 || steelInertia <= 1e-12)
                {
                    steelArea = 0.01491;
                    steelInertia = 0.0002517;
                    steelHeight = 0.30;
                    profileNote = Dil.C("{0} Berlin kazığı kütüphanede yok; temsili IPE300 değerleri, S235 notu.", wall.SoldierProfile);
                }
                else
                {
                    profileNote = steel is null
                        ? Dil.C("{0} kesiti özel/temsili değerler kullanıldı, S235 notu.", wall.SoldierProfile, steelArea, steelInertia)
                        : Dil.C("{0} kütüphane kesiti kullanıldı, S235 notu.", wall.SoldierProfile, steelArea, steelInertia);
                }

                // Profile properties are divided by soldier spacing to give per-metre values, and
                // the effective width is the profile height floored at 0.05.
                area = steelArea / spacing;
                inertia = steelInertia / spacing;
                e = project.Materials.SteelE;
                note = Dil.C("Berlin duvarı kazık hatti kaydırıldı; ") + profileNote;
                effectiveWidth = Math.Max(0.05, steelHeight);
                break;
            }

            default:
            {
                // Treated as a solid slab one metre long: A = t and I = t^3/12, so t = 0.8 gives I
                // = 0.0427.
                var thickness = Math.Max(0.0, wall.Thickness);
                area = thickness;
                inertia = Math.Pow(thickness, 3.0) / 12.0;
                e = project.Materials.ConcreteE;
                note = Dil.C("Kalınlık montajı/diyafram duvarı");
                effectiveWidth = Math.Max(1e-6, thickness);
                break;
            }
        }

        var coefficient = Math.Max(0.0, wall.EffectiveFlexuralRigidityFactor);
        return new WallSectionProperties(
            area,
            inertia,
            e * inertia * coefficient,
            e * area,
            note + Dil.C("; efektif EI duvar katsayisi={0:0.00}", coefficient),
            effectiveWidth);
    }
}
