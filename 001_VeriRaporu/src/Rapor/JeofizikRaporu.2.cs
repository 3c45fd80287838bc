using VeriRaporu.Metin;
using VeriRaporu.Model;

namespace VeriRaporu.Rapor;

/// <summary>Jeofizik ölçü raporu.</summary>
public static partial class JeofizikRaporu {
}
