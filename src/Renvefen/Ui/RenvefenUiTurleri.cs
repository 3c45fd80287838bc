using Renvefen.Core.Uygulama;
using Renvefen.Core;
namespace Renvefen.Ui;

/// <summary>Plan görünümünde etkin araç.</summary>
public enum PlanTool
{
    None,
    DrawSection,
    AssignElevation
}

/// <summary>Çizim (DXF) iletişim kutusunda seçilen çıktı: güncel kesit, aşamalar ya da pafta.</summary>
public enum RenvefenCizimSecimi
{
    Guncel,
    Asamalar,
    Pafta
}
