/*
 * Builds the report's ordered list of semantic blocks from the project and its dossier and returns
 * them inside a ReportContent with a cover title and subtitle. Build clears the shared block list
 * and section counter, then calls each section writer in a fixed order, gated by the option flags.
 * Every writer appends to that one list through the Add helpers. The identity and inventory
 * writers take their chapter numbers from the shared counter. The inventory writer also checks
 * each neighbouring building against the active wedge of its matching section and queues site
 * photos. Photo figures are built from queued lists by AppendPhotoFigures, which skips images that
 * fail to decode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Iksa.Core.Domain;

namespace Iksa.Core.Services.Reporting
{
    /// <summary>
    /// Turns the project dossier into the semantic <see cref="ReportContent"/>: cover title,
    /// identity, the neighbouring structures / road &amp; utility inventory with a mitigation
    /// remark from the section's own averaged friction angle, and photo figures.
    /// </summary>
    public sealed partial class ReportBuilder
    {
        /// <summary>
        /// Shorthand that wraps a titled warning in a block and appends it after everything already
        /// added.
        /// </summary>
        private void AddWarning(string title, string text)
            => AddBlock(ReportBlock.Warn(title, text));


        /// <summary>
        /// The caption defaults to empty, so calls without a caption still produce a table block.
        /// </summary>
        private void AddTable(System.Collections.Generic.IReadOnlyList<string> headers, System.Collections.Generic.IEnumerable<System.Collections.Generic.IReadOnlyList<string>> rows, string caption = "")
            => AddBlock(ReportBlock.Table(headers, rows, caption));

        /// <summary>
        /// A null image adds nothing, so callers can pass generator output straight through without
        /// checking it first.
        /// </summary>
        private void AddFigure(ReportImage image)
        {
            if (image != null) AddBlock(ReportBlock.Figure(image));
        }

        /// <summary>
        /// Does nothing when mechanism figures are turned off in the options. Otherwise the figure
        /// is appended first, then a note built from the same identity's description and source
        /// text, so the note always sits directly under its picture.
        /// </summary>
        private void AddMechanismFigure(SemaKimlik kimlik)
        {
            if (!this.opts.IncludeMechanismFigures) return;
            SemaTanim sema = MekanizmaSemasi.Al(kimlik);
            AddFigure(SemaPng.Uret(kimlik));
            AddNote(aya.bcb.QP(), Dil.C(sema.Aciklama) + aya.bcb.Qp() + Dil.C(sema.Kaynak) + aya.bcb.GQ());
        }

        /// <summary>
        /// The params array itself is returned as the read-only row, so each call yields a fresh
        /// array and callers get no shared state between rows.
        /// </summary>
        private static System.Collections.Generic.IReadOnlyList<string> Row(params string[] cells) => cells;

        /// <summary>
        /// Clearing the blocks and resetting the section counter lets the same builder be called
        /// more than once, each call starting from an empty report with chapter numbering at 1.
        /// </summary>
        public ReportContent Build()
        {
            this.blocks.Clear();
            this._sectionIdx = 0;
            ProjectDossier d = this.project.Dossier;

            // A blank or whitespace-only project title falls back to a fixed lookup text, so the
            // cover is never empty.
            var content = new ReportContent
            {
                Title = string.IsNullOrWhiteSpace(d.ProjectTitle) ? Dil.C(aya.bcb.QQ()) : d.ProjectTitle,
                Subtitle = BuildSubtitle(),
            };
            // WriteIdentitySection and WriteInventorySection take their numbers from this._sectionIdx in call
            // order, so moving these calls renumbers them.
            OrderedGuidance();
            if (this.opts.IncludeIdentity) WriteIdentitySection();
            if (this.opts.IncludeInventory) WriteInventorySection();
            if (this.opts.IncludeSoil) JeoteknikBolumu();
            if (this.opts.IncludeAssumptions) TasarimGirdileri();
            // This call and the one two lines below run whatever the options say. The others are
            // skipped when their include flag is false.
            outputs();
            if (this.opts.IncludeConcreteDesign) AddConcreteDesignChapter();
            if (this.opts.IncludeTakeoff) AddQuantitySummary();
            if (this.opts.IncludeMonitoring) BuildMonitoringPlanBlocks();
            if (this.opts.IncludeAppendix) AddAppendix();
            ComlekMuadiliZeminCivisi();
            // This part needs both the report option and the dossier's own flag, so turning on
            // either one alone adds nothing.
            if (this.opts.IncludeEk2A && this.project.Dossier.Ek2AIncluded) BuildDossier();
            // The blocks are copied into the content only after every writer has run, so the order
            // they were added in is the order they appear in the report.
            content.Blocks.AddRange(this.blocks);
            return content;
        }

        /// <summary>
        /// Whitespace-only values count as missing too. Without a fallback argument, the em dash is
        /// returned.
        /// </summary>
        private static string OrDash(string value, string fallback = "—") =>
            string.IsNullOrWhiteSpace(value) ? fallback : value;

        /// <summary>
        /// Only the non-blank location parts are kept, in province, district, block, parcel order,
        /// and they are joined with one separator. For example, with only province and parcel
        /// filled, the subtitle has two parts. With none filled, a fixed lookup text is returned
        /// instead of an empty string.
        /// </summary>
        private string BuildSubtitle() { ProjectDossier d = this.project.Dossier;
            var bits = new List<string>();
            if (!string.IsNullOrWhiteSpace(d.Province)) bits.Add(d.Province);
            if (!string.IsNullOrWhiteSpace(d.District)) bits.Add(d.District);
            if (!string.IsNullOrWhiteSpace(d.Block)) bits.Add(Dil.C(aya.bcb.Qq(), d.Block));
            if (!string.IsNullOrWhiteSpace(d.Parcel)) bits.Add(Dil.C(aya.bcb.QR(), d.Parcel));
            return bits.Count > 0 ? string.Join(aya.bcb.X(), bits) : Dil.C(aya.bcb.Qr());
        }

        /// <summary>
        /// The counter is incremented once, and the chapter heading and all three subheadings share
        /// that number n.
        /// </summary>
        private void WriteIdentitySection() { ProjectDossier d = this.project.Dossier;
            int n = ++this._sectionIdx;
            AddHeading1(Dil.C(aya.bcb.QS(), n));
            AddHeading2(Dil.C(aya.bcb.Qs(), n));
            AddTable(Row(aya.bcb.QT(), aya.bcb.mQ()),
                new[]
                {
            Row(aya.bcb.Qt(), OrDash(d.Employer, aya.bcb.t())),
            Row(aya.bcb.Iy(), OrDash(d.ProjectTitle, aya.bcb.t())),
            Row(aya.bcb.QU(), OrDash(d.Province, aya.bcb.t())),
            Row(aya.bcb.Qu(), OrDash(d.District, aya.bcb.t())),
            Row(aya.bcb.QV(), OrDash(d.Neighbourhood, aya.bcb.t())),
            Row(aya.bcb.Qv(), OrDash(d.Block, aya.bcb.t())),
            Row(aya.bcb.QW(), OrDash(d.Sheet, aya.bcb.t())),
            Row(aya.bcb.Qw(), OrDash(d.Parcel, aya.bcb.t())),
            Row(aya.bcb.QX(), OrDash(d.DesignerName, aya.bcb.t())),
            Row(aya.bcb.Qx(), OrDash(d.DesignerTitle, aya.bcb.t())),
            Row(aya.bcb.QY(), OrDash(d.DesignerRegistration, aya.bcb.t())),
            Row(aya.bcb.Qy(), OrDash(d.CompanyName, aya.bcb.t())),
            Row(aya.bcb.QZ(), OrDash(d.ReportNumber, aya.bcb.t())),
            Row(aya.bcb.Qz(), OrDash(d.ReportDate, aya.bcb.t())),
                },
                aya.bcb.al());

            AddHeading2(Dil.C(aya.bcb.qA(), n));
            NeighbouringBuilding x = d.OwnBuilding;
            AddTable(Row(aya.bcb.QT(), aya.bcb.mQ()),
                new[]
                {
            Row(aya.bcb.qa(), DossierText.StructuralSystem(x.StructuralSystem)),
            Row(aya.bcb.qB(), DossierText.Foundation(x.Foundation)),
            Row(aya.bcb.qb(), x.FloorDescription),
            Row(aya.bcb.qC(), $"{x.FoundationDepth.ToString(aya.bcb.Ib())}{aya.bcb.T()}"),
            Row(aya.bcb.qc(), $"{x.FoundationLevel.ToString(aya.bcb.Ib())}{aya.bcb.T()}"),
            Row(aya.bcb.qD(), $"{x.FoundationArea.ToString(aya.bcb.Ib())}{aya.bcb.qd()}"),
                },
                aya.bcb.al());
            // The own building's photo only adds a paragraph here. Unlike the neighbouring
            // buildings, it is not queued as a figure.
            if (x.Photo.HasImage) { AddParagraph(aya.bcb.qE()); }

            AddHeading2(Dil.C(aya.bcb.qe(), n));
            // One row per shoring section follows. The anchor spacing comes from the first anchor
            // alone, a section with no anchors shows a dash there, and the last column is always a
            // dash.
            AddParagraph(Dil.C(aya.bcb.qF(), this.project.Sections.Count));
            AddTable(Row(aya.bcb.In(), aya.bcb.qf(), aya.bcb.qG(), aya.bcb.qg(), aya.bcb.qH(), aya.bcb.qh(), aya.bcb.qI()),
              this.project.Sections.Select(s =>
                  Row(Dil.C(s.Name), DisplayText.WallType(s.WallType), SurchargeSummary(s.Surcharges), s.Excavation.Height.ToString("0.00", TrTemel.Kultur), WallWidth(s).ToString("0.00", TrTemel.Kultur), $"{s.Wall.PileSpacing.ToString("0.00", TrTemel.Kultur)} / {(s.Anchors.Count > 0 ? s.Anchors[0].Spacing.ToString("0.00", TrTemel.Kultur) : OrDash(string.Empty))}", OrDash(string.Empty))),
              aya.bcb.al());
            // The total height is a plain sum over sections. The maximum width falls back to 0
            // when there are no sections, because LINQ Max throws on an empty sequence.
            double totalHeight = this.project.Sections.Sum(s => s.Excavation.Height);
            double maxWidth = this.project.Sections.Count > 0 ? this.project.Sections.Max(WallWidth) : 0;
            AddParagraph(Dil.C(aya.bcb.qi(), totalHeight, maxWidth));
        }

        /// <summary>
        /// The sub counter increments only for groups that have entries. With no buildings but some
        /// roads, the roads become subsection n.1.
        /// </summary>
        private void WriteInventorySection() { ProjectDossier d = this.project.Dossier;
            int n = ++this._sectionIdx;
            AddHeading1(Dil.C(aya.bcb.qJ(), n));
            int sub = 0;
            AddParagraph(aya.bcb.qj());
            // Without inventory, the chapter holds just its heading, the intro paragraph and one
            // warning, with no subsections.
            if (!d.HasInventory)
            {
                AddWarning(aya.bcb.qK(), aya.bcb.qk());
                return;
            }
            if (d.Buildings.Count > 0)
            {
                AddHeading2(Dil.C(aya.bcb.qL(), n, ++sub));
                AddTable(Row(aya.bcb.ql(), aya.bcb.qM(), aya.bcb.qm(), aya.bcb.qN(), aya.bcb.qa(), aya.bcb.qn(), aya.bcb.qO(), aya.bcb.In(), aya.bcb.qo()),
                    d.Buildings.Select(ab => KomsuYapiSatiri(ab)),
                    aya.bcb.al());
                foreach (NeighbouringBuilding building in d.Buildings)
                {
                    // Each building gets a label line of the form chapter, subsection, building
                    // number, then name.
                    AddFormula($"{n}{aya.bcb.x()}{sub}{aya.bcb.x()}{building.Number}{aya.bcb.ab()}{building.Name}");
                    AddTable(Row(aya.bcb.QT(), aya.bcb.mQ()),
                        new[]
                        {
                            Row(aya.bcb.qP(), OrDash(building.Block, aya.bcb.t()) + aya.bcb.Ia() + OrDash(building.Parcel, aya.bcb.t())),
                            Row(aya.bcb.qp(), OrDash(building.ConstructionYear, aya.bcb.t())),
                            Row(aya.bcb.qa(), DossierText.StructuralSystem(building.StructuralSystem)),
                            Row(aya.bcb.qb(), building.FloorDescription),
                            Row(aya.bcb.qB(), DossierText.Foundation(building.Foundation)),
                            Row(aya.bcb.qC(), $"{building.FoundationDepth.ToString(aya.bcb.Ib())}{aya.bcb.T()}"),
                            Row(aya.bcb.qc(), $"{building.FoundationLevel.ToString(aya.bcb.Ib())}{aya.bcb.T()}"),
                            Row(aya.bcb.qD(), $"{building.FoundationArea.ToString(aya.bcb.Ib())}{aya.bcb.qd()}"),
                            Row(aya.bcb.qQ(), SectionName(building.SectionNumber)),
                            Row(aya.bcb.qq(), $"{building.DistanceToExcavation.ToString(aya.bcb.Ib())}{aya.bcb.T()}")
                        },
                        aya.bcb.al());
                    // Mitigation: the building's foundation against THIS section's own friction angle.
                    ShoringSection matching = this.project.Sections.FirstOrDefault(s => s.Number == building.SectionNumber);
                    // With no section whose number matches, no mitigation remark is written. When
                    // several match, the first one is used.
                    if (matching != null)
                    {
                        // The check compares the building's distance to the excavation with the
                        // horizontal reach of an active wedge rising from excavation level up to
                        // the foundation level.
                        double excavationH = matching.Excavation.Height;
                        // A foundation at or below the excavation height takes the else branch,
                        // which writes only an explanatory paragraph.
                        if (building.FoundationDepth < excavationH)
                        {
                            double phi = AverageFrictionAngle(matching, excavationH);
                            // The reach is the unsupported height divided by tan(45° + φ/2). For
                            // example, with H = 8 m, foundation depth 2 m and φ = 30°, tan 60° ≈
                            // 1.732, so the limit is 6 / 1.732 ≈ 3.46 m.
                            double unsafeLimit = (excavationH - building.FoundationDepth) / Math.Tan((45d + phi / 2d) * Math.PI / 180d);
                            // A building 3 m away in that example falls inside the 3.46 m limit
                            // and gets a warning. At 3.46 m or more, a confirming paragraph is
                            // written instead.
                            if (building.DistanceToExcavation < unsafeLimit)
                                AddWarning(aya.bcb.qR(), Dil.C(aya.bcb.qr(), building.Name, building.DistanceToExcavation, excavationH - building.FoundationDepth) + aya.bcb.qS() + Dil.C(aya.bcb.qs(), unsafeLimit));
                            else
                                AddParagraph(aya.bcb.qT() + Dil.C(aya.bcb.qt(), building.DistanceToExcavation, unsafeLimit));
                        }
                        else
                            AddParagraph(Dil.C(aya.bcb.qU(), building.FoundationDepth, excavationH));
                    }
                    // The photo is queued after the building's table and remarks, so its reference
                    // line follows them.
                    if (building.Photo.HasImage) QueuePhoto(building.Photo, Dil.C(aya.bcb.qu(), building.Name));
                }
            }
            if (d.Roads.Count > 0)
            {
                AddHeading2(Dil.C(aya.bcb.qV(), n, ++sub));
                AddTable(Row(aya.bcb.ql(), aya.bcb.qv(), aya.bcb.qW(), aya.bcb.Qf(), aya.bcb.qw(), aya.bcb.qX(), aya.bcb.qx(), aya.bcb.qY(), aya.bcb.qy(), aya.bcb.qZ(), aya.bcb.In(), aya.bcb.qo()),
                    d.Roads.Select(r => KomsuYolSatiri(r)),
                    aya.bcb.al());
                // Mitigation: a PASSING connection between a split carriageway and a side ditch.
                List<NeighbouringRoad> passable = d.Roads.Where(r => r.Carriageway == CarriagewayType.Passing).ToList();
                // Each road type match gets one note listing every matching road with its distance
                // to the excavation, to one decimal place.
                if (passable.Count > 0) this.AddNote(aya.bcb.qz(), System.String.Join(aya.bcb.Hy(), passable.Select(r => $"{r.Name} ( {r.DistanceToExcavation:0.0} {aya.bcb.RE()} )")) + aya.bcb.RA());
                // This filter and the next one also require the staircase sidewalk type, so roads
                // of that carriageway type with any other sidewalk are left out.
                List<NeighbouringRoad> mid = d.Roads.Where(r => r.Carriageway == CarriagewayType.Middle && r.Sidewalk == SidewalkType.MiddleWithStaircase).ToList();
                if (mid.Count > 0) this.AddNote(aya.bcb.Ra(), System.String.Join(aya.bcb.Hy(), mid.Select(r => $"{r.Name} ( {r.DistanceToExcavation:0.0} {aya.bcb.RE()} )")) + aya.bcb.RB());
                List<NeighbouringRoad> side = d.Roads.Where(r => r.Carriageway == CarriagewayType.Side && r.Sidewalk == SidewalkType.MiddleWithStaircase).ToList();
                if (side.Count > 0) this.AddNote(aya.bcb.Rb(), System.String.Join(aya.bcb.Hy(), side.Select(r => $"{r.Name} ( {r.DistanceToExcavation:0.0} {aya.bcb.RE()} )")) + aya.bcb.RC());
                // Every road with an image is queued in table order, each adding its own reference
                // line.
                foreach (NeighbouringRoad r in d.Roads.Where(r => r.Photo.HasImage)) { this.QueuePhoto(r.Photo, Dil.C(aya.bcb.qu(), r.Name)); }
                List<NeighbouringRoad> merdiven = d.Roads.Where(r => r.Photo.HasImage && r.Sidewalk == SidewalkType.MiddleWithStaircase).ToList();
                // This note lists names only, and only for roads that both have a photo and have
                // the staircase sidewalk.
                if (merdiven.Count > 0) this.AddNote(aya.bcb.Rc(), System.String.Join(aya.bcb.Hy(), merdiven.Select(r => r.Name)) + aya.bcb.RD());
            }
            if (d.Utilities.Count > 0)
            {
                AddHeading2(Dil.C(aya.bcb.Rd(), n, ++sub));
                AddTable(Row(aya.bcb.ql(), aya.bcb.qv(), aya.bcb.RE(), aya.bcb.ob(), aya.bcb.In(), aya.bcb.qo()),
                    d.Utilities.Select(u => AltyapiHattiSatiri(u)),
                    aya.bcb.al());
                foreach (UtilityLine u in d.Utilities.Where(u => u.Photo.HasImage)) { this.QueuePhoto(u.Photo, Dil.C(aya.bcb.qu(), u.Name)); }
                // Lines chosen by AltyapiHattiYakinMi are grouped into a single warning with their
                // distances, instead of one warning per line.
                List<UtilityLine> under = d.Utilities.Where(u => AltyapiHattiYakinMi(u)).ToList();
                if (under.Count > 0) AddWarning(aya.bcb.Re(), System.String.Join(aya.bcb.Hy(), under.Select(u => $"{u.Name} ( {u.DistanceToExcavation:0.0} {aya.bcb.RE()} )")) + aya.bcb.RF());
            }
        }

        /// <summary>
        /// Called from the building, road and utility loops. The stored label becomes a figure's
        /// key and caption if the list is later passed to AppendPhotoFigures.
        /// </summary>
        private void QueuePhoto(SitePhoto photo, string label)
        {
            // Each photo goes to one of two queues, depending on writingDossier, and leaves a text line
            // naming it where it was mentioned.
            if (writingDossier) { this.extraPhotoEntries.Add((photo, label)); this.AddParagraph(Dil.C(aya.bcb.Rf(), label)); return; }
            this.photoEntries.Add((photo, label)); this.AddParagraph(Dil.C(aya.bcb.RG(), label));
        }

        /// <summary>
        /// Entries are handled in list order. Those without an image are skipped before any
        /// decoding.
        /// </summary>
        private void AppendPhotoFigures(System.Collections.Generic.IReadOnlyList<(Iksa.Core.Domain.SitePhoto Photo, string Label)> liste)
        {
            foreach ((Iksa.Core.Domain.SitePhoto photo, string label) in liste)
            {
                if (!photo.HasImage) continue;
                try
                {
                    // The decoded bytes go into the Png field unchanged, and width and height are
                    // left at 0.
                    byte[] jpeg = System.Convert.FromBase64String(photo.Base64Jpeg);
                    // The caption is the label alone when the photo caption is blank. Otherwise it
                    // is the label, a separator, then the caption.
                    AddBlock(ReportBlock.Figure(new ReportImage { Key = label, Caption = string.IsNullOrWhiteSpace(photo.Caption) ? label : label + aya.bcb.Rg() + photo.Caption, Png = jpeg, Width = 0, Height = 0 }));
                }
                catch { /* a bad photo must not take down the whole report */ }
            }
        }

        /// <summary>
        /// A number with no matching section shows the fallback text. When several sections match,
        /// the first one's name is used.
        /// </summary>
        private string SectionName(int number)
            => this.project.Sections.FirstOrDefault(s => s.Number == number)?.Name ?? aya.bcb.t();

        /// <summary>
        /// Thickness-weighted friction angle over the top depth metres of the section's soil, in layer
        /// order. With layers of 2 m at 25° and 5 m at 35° and depth = 6, it is (2·25 + 4·35) / 6 ≈
        /// 31.7.
        /// </summary>
        private double AverageFrictionAngle(ShoringSection section, double depth) { double sum = 0, thick = 0, cursor = 0;
            // Layers are taken in ascending Number order, which is treated as top to bottom, so
            // that order decides which layers fall within the depth.
            foreach (SoilLayer l in this.project.SoilFor(section).OrderBy(l => l.Number))
            {
                // A negative thickness counts as zero, so the cursor never moves upward and a bad
                // layer adds no weight.
                double bottom = cursor + Math.Max(0, l.Thickness);
                double part = Math.Min(bottom, depth) - cursor;
                // Angles are held to 0–60 before weighting, and only the part of a layer above
                // depth counts.
                if (part > 0) { sum += Math.Clamp(l.FrictionAngle, 0, 60) * part; thick += part; }
                cursor = bottom;
                // The loop stops once the cursor reaches the depth, so deeper layers are never
                // read.
                if (cursor >= depth) break;
            }
            // With no layers, or none with thickness above depth, the result is 30 rather than a
            // division by zero.
            return thick > 1e-9 ? sum / thick : 30;
        } }}
