/*
 * Declares PaftaBicimi, an enum with three members: Dxf, Png and Svg.
 */
using VeriRaporu.Ui.Sekmeler;

namespace VeriRaporu.Ui;

public enum PaftaBicimi { Dxf, Png, Svg }
