using Renvefen.Core;
using Renvefen.Core.Uygulama;

namespace Renvefen.Ui;

public sealed partial class SlopeWorkspaceControl
{
    /// <summary>
    /// The collapse-zone plan drawing that the section DXF appends: null when the section has no
    /// plan source that matches its ground line, else a factory that draws the plan for a zone.
    /// </summary>
    private static Func<GocmeBolgesi?, Action<DxfWriter>?>? GocmePlaniFabrikasi(WorkspaceState durum, SlopeModel model, double kuzeyAcisi)
    {
        PlanKesitKaynagi? kaynak = RenvefenDxfEkleri.PlanKaynagi(durum, model);
        if (kaynak is null)
            return null;
        var fabrika = new GocmePlanFactory
        {
            Model = model,
            Spec = durum.SihirbazGirdisi!,
            Source = kaynak,
            NorthAngle = kuzeyAcisi
        };
        return zone => zone is null ? null : fabrika.Create(zone);
    }

    /// <summary>
    /// The scaled extra drawing of the sheet: the dimensions, notes and plan extract of the
    /// section, with the collapse zone when one is given.
    /// </summary>
    private Action<DxfWriter, Action<double, double>, double, int> OlcekliEkCizim(SlopeModel model, GocmeBolgesi? zone)
    {
        var cizici = new PlanDrawer
        {
            Model = model,
            Spec = brf.SihirbazGirdisi!,
            Source = RenvefenDxfEkleri.PlanKaynagi(brf, model)!,
            Options = new PlanCizimSecenekleri { Gocme = zone, KuzeyAcisiDerece = brf.PlanKuzeyAcisi }
        };
        return cizici.Draw;
    }

    /// <summary>
    /// Drops the support highlight of an earlier result from the section view; ShowResult marks
    /// the supports that contribute to the result it shows.
    /// </summary>
    private void AktifDonatiKumesiniKesitGorunumunuYenile()
    {
        bvw.ContributingAnchors.Clear();
        bvw.Invalidate();
    }
}
