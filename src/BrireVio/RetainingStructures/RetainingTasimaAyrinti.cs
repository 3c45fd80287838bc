/*
 * An immutable record that bundles one calculation's inputs, per-term factors and results as
 * doubles, with two strings alongside.
 */
namespace BrireVio.RetainingStructures;

/// <summary>
/// Being a record, instances compare by value; the last six parameters default to zero, true or
/// false, so callers may omit them.
/// </summary>
public sealed record RetainingTasimaAyrinti(
    string Yontem, double PhiDeg, double Kohezyon, double OrtuQ, double EtkinB, double TetaDeg, double GamaNg,
    double Nc, double Nq, double Ng, double Sc, double Sq, double Sg, double Dc, double Dq, double Dg,
    double Ic, double Iq, double Ig, double Gc, double Gq, double Gg, double Bc, double Bq, double Bg,
    double TerimC, double TerimQ, double TerimG, double QultDuzeltmesiz, double Qult, double GammaR, double Qt, string Serh,
    double EtaDeg = 0.0, bool EtaElverisli = true,
    double TabanN = 0.0, double TabanT = 0.0,
    bool EtaYontemDisi = false);
