using VeriRaporu.Cizim;
using VeriRaporu.Hesap;
using VeriRaporu.Model;

namespace VeriRaporu.Rapor;

/// <summary>Word belgesinin öğeleri.</summary>
public static class DocxOgeleri {
}
