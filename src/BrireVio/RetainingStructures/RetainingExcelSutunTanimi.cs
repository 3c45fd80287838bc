/*
 * Describes one spreadsheet column: key, Turkish/English labels and units, required flag.
 */
namespace BrireVio.RetainingStructures;

internal sealed record RetainingExcelSutunTanimi(RetainingExcelSutun Sutun, string Anahtar,
    string Tr, string En, string BirimTr, string BirimEn, bool Zorunlu);
