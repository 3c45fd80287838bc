/*
 * Builds the dossier section of the report by adding blocks in print order. It adds a cover table,
 * general information, the own-building table and the shoring-section table, then a subheading and
 * property table for each declared building, utility, road and neighbouring parcel, and ends with
 * findings, the signature table and any extra photos. Each empty item list falls back to
 * RequiredBlock. Distance cells go through Gap, which compares a distance with the influence
 * distance of the item's shoring section. All helpers read project.Dossier and project.Sections,
 * and BuildDossier keeps the shared writingDossier flag set while the layout is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Iksa.Core.Domain;

namespace Iksa.Core.Services.Reporting
{
    public sealed partial class ReportBuilder
    {
        /// <summary>
        /// Lays out the whole dossier in print order. writingDossier is set true for the duration of the build
        /// and cleared only on the last line, so an early return would leave it set.
        /// </summary>
        private void BuildDossier()
        {
            // The dossier is read once, and every table and paragraph below draws its values from
            // this instance.
            var d = this.project.Dossier;
            // Set before any block is added so every block below is produced while writingDossier is true.
            writingDossier = true;
            Add(ReportBlock.Break());

            // The cover table pairs each label with a value that comes from PlotRef, from
            // Inspector or from a dossier date passed through OrDash.
            Title(aya.bcb.rq());
            Table(Cells(new[] { aya.bcb.QT(), aya.bcb.mQ() }), new[] {
                Cells(new[] { aya.bcb.rR(), PlotRef() }),
                Cells(new[] { aya.bcb.rr(), OrDash(d.InspectionDate, aya.bcb.t()) }),
                Cells(new[] { aya.bcb.rS(), OrDash(d.ReportDate, aya.bcb.t()) }),
                Cells(new[] { aya.bcb.rs(), Inspector() }) }, aya.bcb.rT());

            // The general-information paragraph comes before the first heading, so it prints
            // directly under the cover table.
            Paragraph(GeneralInfoPredetermined());
            Heading(aya.bcb.rt());
            SubHeading(aya.bcb.rU());
            Paragraph(GeneralInfoInserted());
            SubHeading(aya.bcb.ru());

            var own = d.OwnBuilding;
            // The importance factor is printed only when it is greater than zero; a factor of 0 or
            // below shows aya.bcb.t() instead, so an unset factor does not appear as a number.
            Table(Cells(new[] { aya.bcb.QT(), aya.bcb.mQ() }), new[] {
                Cells(new[] { aya.bcb.rV(), own.FloorDescription }),
                Cells(new[] { aya.bcb.rv(), own.HasBasement ? aya.bcb.rw() : aya.bcb.rW() }),
                Cells(new[] { aya.bcb.rX(), Lvl(own.FoundationLevel) }),
                Cells(new[] { aya.bcb.rx(), StructuralBlob(own) }),
                Cells(new[] { aya.bcb.rY(), DossierText.Foundation(own.Foundation) }),
                Cells(new[] { aya.bcb.ry(), own.ImportanceFactor > 0 ? own.ImportanceFactor.ToString(aya.bcb.Ib()) : aya.bcb.t() }),
                Cells(new[] { aya.bcb.rZ(), Area(own.FoundationArea) }),
                Cells(new[] { aya.bcb.rz(), OrDash(own.DesignYear, aya.bcb.t()) }),
                Cells(new[] { aya.bcb.SA(), OrDash(own.ConstructionYear, aya.bcb.t()) }),
                Cells(new[] { aya.bcb.Sa(), Lvl(own.DistanceToExcavation) }),
                Cells(new[] { aya.bcb.SB(), Lvl(own.DistanceFar) }) }, aya.bcb.Sb());

            SubHeading(aya.bcb.SC());
            ShoringSystemTable();
            Heading(aya.bcb.Sc());
            SubHeading(aya.bcb.SD());
            // With a site plan image, the photo is queued and a paragraph follows; without one, a
            // replaceable note takes the place of both.
            if (d.SitePlanImage.HasImage)
            {
                QueuePhoto(d.SitePlanImage, Dil.C(aya.bcb.Sd()));
                Paragraph(aya.bcb.SE());
            }
            else
            {
                ReplaceableNote(aya.bcb.Se(), aya.bcb.SF());
            }

            // ---- buildings -----------------------------------------------------
            SubHeading(aya.bcb.Sf());
            SubHeading(aya.bcb.SG());
            // An empty list gives a single RequiredBlock paragraph; otherwise each building gets
            // its own subheading and table in list order, because the else binds directly to the
            // foreach.
            if (d.Buildings.Count == 0)
            {
                Paragraph(RequiredBlock(d.NoBuildingsDeclared, aya.bcb.Sg(), aya.bcb.SH()));
            }
            else foreach (var b in d.Buildings)
            {
                SubHeading(Dil.C(aya.bcb.Sh(), b.Number, b.Name));
                // The building table has more rows than the own-building table: damage state,
                // section, project flags and notes. Its distance rows go through Gap with the
                // building's SectionNumber, so they carry the comparison with that section's
                // influence distance.
                Table(Cells(new[] { aya.bcb.QT(), aya.bcb.mQ() }), new[] {
                    Cells(new[] { aya.bcb.rV(), b.FloorDescription }),
                    Cells(new[] { aya.bcb.rv(), b.HasBasement ? aya.bcb.rw() : aya.bcb.rW() }),
                    Cells(new[] { aya.bcb.rX(), Lvl(b.FoundationLevel) }),
                    Cells(new[] { aya.bcb.SI(), OrDash(b.StructuralDescription, aya.bcb.t()) }),
                    Cells(new[] { aya.bcb.rx(), StructuralBlob(b) }),
                    Cells(new[] { aya.bcb.rY(), DossierText.Foundation(b.Foundation) }),
                    Cells(new[] { aya.bcb.ry(), b.ImportanceFactor > 0 ? b.ImportanceFactor.ToString(aya.bcb.Ib()) : aya.bcb.t() }),
                    Cells(new[] { aya.bcb.rZ(), Area(b.FoundationArea) }),
                    Cells(new[] { aya.bcb.Si(), OrDash(b.DamageState, aya.bcb.t()) }),
                    Cells(new[] { aya.bcb.rz(), OrDash(b.DesignYear, aya.bcb.t()) }),
                    Cells(new[] { aya.bcb.SJ(), OrDash(b.ConstructionYear, aya.bcb.t()) }),
                    Cells(new[] { aya.bcb.Sj(), SectionLabel(b.SectionNumber) }),
                    Cells(new[] { aya.bcb.Sa(), Gap(b.DistanceToExcavation, b.SectionNumber) }),
                    Cells(new[] { aya.bcb.SB(), Gap(b.DistanceFar, b.SectionNumber) }),
                    Cells(new[] { aya.bcb.SK(), b.HasStructuralProject ? aya.bcb.rw() : aya.bcb.rW() }),
                    Cells(new[] { aya.bcb.Sk(), b.HasArchitecturalProject ? aya.bcb.rw() : aya.bcb.rW() }),
                    Cells(new[] { aya.bcb.SL(), OrDash(b.Notes, aya.bcb.t()) }) }, Dil.C(aya.bcb.Sl(), b.Name));
                // A blank damage state adds a replaceable note after the table, on top of the
                // fallback already shown in the cell.
                if (string.IsNullOrWhiteSpace(b.DamageState))
                    ReplaceableNote(aya.bcb.SM(), Dil.C(aya.bcb.Sm(), b.Name) + aya.bcb.SN());
                // The photo is queued after any note, and only when the building has an image.
                if (b.Photo.HasImage) QueuePhoto(b.Photo, Dil.C(aya.bcb.qu(), b.Name));
            }

            // ---- utilities -----------------------------------------------------
            SubHeading(aya.bcb.Sn());
            if (d.Utilities.Count == 0)
            {
                // Same empty-list handling as buildings, but using the utility flag and strings.
                Paragraph(RequiredBlock(d.NoUtilitiesDeclared, aya.bcb.SO(), aya.bcb.So()));
            }
            else foreach (var u in d.Utilities)
            {
                SubHeading(Dil.C(aya.bcb.SP(), u.Number, u.Name));
                // Slope is formatted and then followed by the aya.bcb.SS() suffix; road slope is
                // built the same way.
                Table(Cells(new[] { aya.bcb.QT(), aya.bcb.mQ() }), new[] {
                    Cells(new[] { aya.bcb.Sp(), DossierText.Utility(u.Type) }),
                    Cells(new[] { aya.bcb.SQ(), OrDash(u.Authority, aya.bcb.t()) }),
                    Cells(new[] { aya.bcb.Sj(), SectionLabel(u.SectionNumber) }),
                    Cells(new[] { aya.bcb.Sq(), Lvl(u.InvertLevel) }),
                    Cells(new[] { aya.bcb.SR(), Lvl(u.EstimatedDepth) }),
                    Cells(new[] { aya.bcb.Sr(), u.Slope.ToString(aya.bcb.Ib()) + aya.bcb.SS() }),
                    Cells(new[] { aya.bcb.Ss(), u.HasCulvert ? aya.bcb.rw() : aya.bcb.rW() }),
                    Cells(new[] { aya.bcb.Sa(), Gap(u.DistanceToExcavation, u.SectionNumber) }),
                    Cells(new[] { aya.bcb.SB(), Gap(u.DistanceFar, u.SectionNumber) }),
                    Cells(new[] { aya.bcb.SL(), OrDash(u.Notes, aya.bcb.t()) }) }, Dil.C(aya.bcb.ST(), u.Name));
                // Of the utility fields, only a blank authority raises a replaceable note.
                if (string.IsNullOrWhiteSpace(u.Authority))
                    ReplaceableNote(aya.bcb.St(), Dil.C(aya.bcb.SU(), u.Name) + aya.bcb.Su());
                if (u.Photo.HasImage) QueuePhoto(u.Photo, Dil.C(aya.bcb.qu(), u.Name));
            }

            // ---- roads ---------------------------------------------------------
            SubHeading(aya.bcb.SV());
            if (d.Roads.Count == 0)
            {
                Paragraph(RequiredBlock(d.NoRoadsDeclared, aya.bcb.Sv(), aya.bcb.SW()));
            }
            else foreach (var r in d.Roads)
            {
                SubHeading(Dil.C(aya.bcb.Sw(), r.Number, r.Name));
                // In the road table, the overpass and underpass flags each pick one of two
                // strings, and these are joined between fixed pieces into a single cell.
                Table(Cells(new[] { aya.bcb.QT(), aya.bcb.mQ() }), new[] {
                    Cells(new[] { aya.bcb.SX(), DossierText.RoadMaterial(r.Material) }),
                    Cells(new[] { aya.bcb.Sx(), Lvl(r.Width) }),
                    Cells(new[] { aya.bcb.SY(), DossierText.Traffic(r.Traffic) }),
                    Cells(new[] { aya.bcb.Sy(), r.Slope.ToString(aya.bcb.Ib()) + aya.bcb.SS() }),
                    Cells(new[] { aya.bcb.SZ(), OrDash(r.LevelDescription, aya.bcb.t()) }),
                    Cells(new[] { aya.bcb.Sz(), r.HasLighting ? aya.bcb.rw() : aya.bcb.rW() }),
                    Cells(new[] { aya.bcb.sA(), aya.bcb.sa() + (r.HasOverpass ? aya.bcb.sb() : aya.bcb.sB()) + aya.bcb.sC() + (r.HasUnderpass ? aya.bcb.sb() : aya.bcb.sB()) }),
                    Cells(new[] { aya.bcb.sc(), r.HasUtilities ? aya.bcb.rw() : aya.bcb.rW() }),
                    Cells(new[] { aya.bcb.Sj(), SectionLabel(r.SectionNumber) }),
                    Cells(new[] { aya.bcb.Sa(), Gap(r.DistanceToExcavation, r.SectionNumber) }),
                    Cells(new[] { aya.bcb.SB(), Gap(r.DistanceFar, r.SectionNumber) }),
                    Cells(new[] { aya.bcb.SL(), OrDash(r.Notes, aya.bcb.t()) }) }, Dil.C(aya.bcb.sD(), r.Name));
                // Roads raise no replaceable note for missing fields; only the photo is
                // conditional.
                if (r.Photo.HasImage) QueuePhoto(r.Photo, Dil.C(aya.bcb.qu(), r.Name));
            }

            // ---- neighbouring parcels ------------------------------------------
            SubHeading(aya.bcb.sd());
            if (d.Parcels.Count == 0)
            {
                Paragraph(RequiredBlock(d.NoParcelsDeclared, aya.bcb.sE(), aya.bcb.se()));
            }
            else foreach (var p in d.Parcels)
            {
                SubHeading(Dil.C(aya.bcb.sF(), p.Number, p.Name));
                // Block and parcel share one cell, each with its own OrDash fallback, joined by
                // aya.bcb.Ia().
                Table(Cells(new[] { aya.bcb.QT(), aya.bcb.mQ() }), new[] {
                    Cells(new[] { aya.bcb.qP(), OrDash(p.Block, aya.bcb.t()) + aya.bcb.Ia() + OrDash(p.Parcel, aya.bcb.t()) }),
                    Cells(new[] { aya.bcb.sf(), Area(p.Area) }),
                    Cells(new[] { aya.bcb.sG(), OrDash(p.Usage, aya.bcb.t()) }),
                    Cells(new[] { aya.bcb.sg(), OrDash(p.Owner, aya.bcb.t()) }),
                    Cells(new[] { aya.bcb.Sj(), SectionLabel(p.SectionNumber) }),
                    Cells(new[] { aya.bcb.Sa(), Gap(p.DistanceToExcavation, p.SectionNumber) }),
                    Cells(new[] { aya.bcb.SB(), Gap(p.DistanceFar, p.SectionNumber) }),
                    Cells(new[] { aya.bcb.SL(), OrDash(p.Notes, aya.bcb.t()) }) }, Dil.C(aya.bcb.sH(), p.Name));
                if (p.Photo.HasImage) QueuePhoto(p.Photo, Dil.C(aya.bcb.qu(), p.Name));
            }

            Heading(aya.bcb.sh());
            // Non-blank findings text is used as written; otherwise a replaceable note stands in
            // for it.
            if (!string.IsNullOrWhiteSpace(d.FindingsAndEvaluation)) Paragraph(d.FindingsAndEvaluation);
            else ReplaceableNote(aya.bcb.sI(), aya.bcb.si());

            Paragraph(Dil.C(aya.bcb.sJ()) + aya.bcb.sj() + OrDash(d.InspectionDate, aya.bcb.sK()));
            // The signature name falls back from PreparedBy to DesignerName, and the title falls
            // back from PreparedByTitle to DesignerTitle and then to an empty string. This is the
            // same chain Inspector uses.
            Table(Cells(new[] { aya.bcb.sk(), aya.bcb.sL() }), new[] {
                Cells(new[] { OrDash(d.PreparedBy, OrDash(d.DesignerName, aya.bcb.t())) + aya.bcb.sl() + OrDash(d.PreparedByTitle, OrDash(d.DesignerTitle, string.Empty)), aya.bcb.al() }) }, aya.bcb.sM());

            // The extra-photos heading is added only when there are entries, so an empty list
            // leaves no empty heading.
            if (this.extraPhotoEntries.Count > 0)
            {
                Heading(aya.bcb.sm());
                AppendPhotoFigures(this.extraPhotoEntries);
            }
            
            // Cleared only after the extra photos, so those figures are also added while the flag
            // is true.
            writingDossier = false;
        }

        /// <summary>
        /// Returns a paragraph text for an empty item list. For example, if NoBuildingsDeclared is
        /// true, the Sg() text is returned and nothing else happens. If it is false, a replaceable
        /// note is added first and the returned text is built from the reason. Because this runs as
        /// an argument of Paragraph, the note lands in the document before the paragraph.
        /// </summary>
        private string RequiredBlock(bool declared, string empty, string reason)
        {
            if (declared) return empty;
            var gap = Dil.C(reason);
            ReplaceableNote(aya.bcb.sN(), Dil.C(aya.bcb.sn(), gap));
            return Dil.C(aya.bcb.sO(), gap);
        }

        /// <summary>
        /// Builds a table with one column per shoring section, sorted by Number, followed by a
        /// summary paragraph and, when available, a location paragraph.
        /// </summary>
        private void ShoringSystemTable()
        {
            var d = this.project.Dossier;
            var g = this.project.Sections
                .OrderBy(s => s.Number)
                .ToList();
            // Returning early on no sections also keeps the Sum and Max calls below from running
            // on an empty sequence; LINQ Max throws on an empty sequence of doubles.
            if (g.Count == 0) { Paragraph(aya.bcb.so()); return; }

            var chimp = new List<string> { aya.bcb.QT() };
            chimp.AddRange(g.Select(s => s.Name));

            var rows = new List<IReadOnlyList<string>>();
            // Each row starts with its label and then has one cell per section in the same sorted
            // order as the header, which keeps the cells under the correct section name.
            void Row(string head, Func<ShoringSection,string> cell)
            {
                var c = new List<string> { head };
                c.AddRange(g.Select(cell));
                rows.Add(c);
            }
            Row(aya.bcb.sP(), s => OrDash(string.Empty));
            Row(aya.bcb.sp(), s => s.DuvarUstKotu.ToString(aya.bcb.Rf(),Ferf.Dec));
            Row(aya.bcb.sQ(), s => OrDash(string.Empty));
            Row(aya.bcb.sq(), s => s.Excavation.Height.ToString(aya.bcb.Rf(),Ferf.Dec));
            Row(aya.bcb.sR(), WallLabel);
            Row(aya.bcb.sr(), s => s.Excavation.BackWaterDepth.ToString(aya.bcb.Rf(),Ferf.Dec));

            Table(chimp, rows, aya.bcb.sS());

            // Total length and the greatest excavation height are taken over all sections. For
            // example, lengths 12 and 8 with heights 6 and 9.5 give n1 = 20 and n = 9.5, and the
            // second text gets 2*n = 19. For non-negative heights, this matches InfluenceDistance
            // of the deepest section.
            var n1 = g.Sum(s => s.Length);
            var n = g.Max(s => s.Excavation.Height);
            Paragraph(Dil.C(aya.bcb.ss(), n1,n) + Dil.C(aya.bcb.sT(), 2*n));
            // The location paragraph appears when neighbourhood or block is non-blank; a parcel
            // value on its own does not trigger it.
            if (!string.IsNullOrWhiteSpace(d.Neighbourhood) || !string.IsNullOrWhiteSpace(d.Block))
                Paragraph(Dil.C(aya.bcb.st(), OrDash(d.Neighbourhood,aya.bcb.t()), OrDash(d.Block,aya.bcb.t()), OrDash(d.Parcel,aya.bcb.t())));
        }

        /// <summary>
        /// Influence distance is twice the excavation height, with negative heights clamped to 0.
        /// For example, height 7.5 gives 15, and height -1 gives 0.
        /// </summary>
        private static double InfluenceDistance(ShoringSection s) => 2 * Math.Max(0, s.Excavation.Height);

        /// <summary>
        /// Any wall type or support system not covered by the switch falls back to its enum name,
        /// so new enum members still produce a label.
        /// </summary>
        private static string WallLabel(ShoringSection s)
        {
            var wall = s.WallType switch { WallType.BoredPileWall=>aya.bcb.sU(), WallType.DiaphragmWall=>aya.bcb.su(), WallType.SheetPileWall=>aya.bcb.sV(), WallType.BerlinWall=>aya.bcb.sv(), _ => s.WallType.ToString() };
            var sup  = s.SupportSystem switch { SupportSystemType.Cantilever=>aya.bcb.mE(), SupportSystemType.Anchored=>aya.bcb.sW(), SupportSystemType.InternallyBraced=>aya.bcb.sw(), SupportSystemType.Mixed=>aya.bcb.sX(), _=>s.SupportSystem.ToString() };
            return wall + aya.bcb.Rg() + sup;
        }

        /// <summary>
        /// Takes the first section whose Number equals the given number. A missing section, or an
        /// influence distance of effectively zero, gives the plain Lvl value. Otherwise one of two
        /// templates is chosen: with height 6, k = 12, so gaps of 10 and 12 use sY() and a gap of
        /// 15 uses sx().
        /// </summary>
        private string Gap(double gap, int section)
        {
            var sec = this.project.Sections.FirstOrDefault(s => s.Number == section);
            if (sec is null) return Lvl(gap);
            var k = InfluenceDistance(sec);
            if (k <= 1e-9) return Lvl(gap);
            return gap <= k
                ? Dil.C(aya.bcb.sY(), gap, k)
                : Dil.C(aya.bcb.sx(), gap, k);
        }

        /// <summary>
        /// Free-text structural description takes priority over the enum text. When the description
        /// is filled, the building table therefore shows the same text in two rows.
        /// </summary>
        private static string StructuralBlob(NeighbouringBuilding b)
            => !string.IsNullOrWhiteSpace(b.StructuralDescription)
                ? b.StructuralDescription
                : DossierText.StructuralSystem(b.StructuralSystem);

        /// <summary>
        /// Non-blank neighbourhood, block and parcel parts are added in that order and joined with
        /// aya.bcb.ab(). When all three are blank, the TA() text is used instead. The result is
        /// then combined with the project title or its fallback.
        /// </summary>
        private string PlotRef()
        {
            var d = this.project.Dossier;
            var parts = new List<string>();
            if (!string.IsNullOrWhiteSpace(d.Neighbourhood)) parts.Add(Dil.C(aya.bcb.sy(), d.Neighbourhood));
            if (!string.IsNullOrWhiteSpace(d.Block))         parts.Add(Dil.C(aya.bcb.sZ(), d.Block));
            if (!string.IsNullOrWhiteSpace(d.Parcel))        parts.Add(Dil.C(aya.bcb.sz(), d.Parcel));
            var addr = parts.Count > 0 ? string.Join(aya.bcb.ab(), parts) : Dil.C(aya.bcb.TA());
            var proj = OrDash(d.ProjectTitle, Dil.C(aya.bcb.Ta()));
            return Dil.C(aya.bcb.TB(), addr, proj);
        }

        /// <summary>
        /// Uses the same name and title fallbacks as the signature table. When t equals
        /// aya.bcb.t(), only the name is returned; otherwise the title is appended between hX() and
        /// HZ().
        /// </summary>
        private string Inspector()
        {
            var d = this.project.Dossier;
            var n = OrDash(d.PreparedBy, OrDash(d.DesignerName,aya.bcb.t()));
            var t = OrDash(d.PreparedByTitle, OrDash(d.DesignerTitle, string.Empty));
            return t == aya.bcb.t() ? n : n + aya.bcb.hX() + t + aya.bcb.HZ();
        }

        /// <summary>
        /// Project title, inspection date and company name each have their own fallback, so the
        /// paragraph is always built even when the dossier fields are blank.
        /// </summary>
        private string GeneralInfoPredetermined()
        {
            var d = this.project.Dossier;
            var firm = OrDash(d.CompanyName, Dil.C(aya.bcb.Tb()));
            var by   = OrDash(d.InspectionDate, Dil.C(aya.bcb.TC()));
            return Dil.C(aya.bcb.Tc(), OrDash(d.ProjectTitle, aya.bcb.TD()), by, firm);
        }

        private string GeneralInfoInserted()
        {
            var d = this.project.Dossier;
            // With no sections, depth is 0 and the Max call is skipped. The second value is 2 *
            // depth; for example, a deepest height of 8 gives 16.
            var depth = this.project.Sections.Count > 0 ? this.project.Sections.Max(s => s.Excavation.Height) : 0;
            return Dil.C(aya.bcb.Td(),
                OrDash(d.Block,aya.bcb.t()), OrDash(d.Parcel,aya.bcb.t()), OrDash(d.ProjectTitle, Dil.C(aya.bcb.TE())), depth, 2 * depth);
        }

        /// <summary>
        /// Lvl is used for levels, distances and road width alike, so changing its template changes
        /// all of them.
        /// </summary>
        private static string Lvl(double v) => Dil.C(aya.bcb.Te(), v);

        /// <summary>
        /// Values not greater than 1e-9 show the fallback text. This covers zero, negatives and
        /// NaN, since NaN &gt; 1e-9 is false.
        /// </summary>
        private static string Area(double v) => !(v > 1e-9) ? aya.bcb.t() : Dil.C(aya.bcb.TF(), v);


        private void OrderedGuidance()
        {
            // With no guidance items, only the title is added.
            Title(aya.bcb.Tf());
            // Guidance is numbered from 1 in the order of guidanceItems.
            var n = 1;
            foreach (var p in guidanceItems)
                Paragraph(aya.bcb.TG() + (n++) + aya.bcb.Tg() + Dil.C(p));
        }
    }
}
