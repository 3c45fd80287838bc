
/*
 * Holds the DXF layer names as string constants for three drawings: the borehole log, the plan
 * with its cross-section, and the cross-section sheet. Each class only groups names, and nothing
 * here creates a layer. Two constants with equal text name one and the same layer.
 */
namespace VeriRaporu.Cizim;

/// <summary>DXF katmanlarının isimleri.</summary>
public static class LogKatman {
    public const string Cerceve = "LOG-CERCEVE";
    public const string Baslik = "LOG-BASLIK";
    public const string Yazi = "LOG-YAZI";
    public const string Tabaka = "LOG-TABAKA";
    public const string Tarama = "LOG-TARAMA";
    public const string Spt = "LOG-SPT";
    public const string Numune = "LOG-NUMUNE";
    public const string Garnerex = "LOG-GARNEREX";
    public const string Karot = "LOG-KAROT";
    public const string Lejant = "LOG-LEJANT";
}

/// <summary>Plan ve kesit çiziminin katman isimleri.</summary>
public static class PlanKatman {
    public const string Cerceve = "PLAN-CERCEVE";
    public const string Yazi = "PLAN-YAZI";
    public const string Parsel = "PLAN-PARSEL";
    public const string Yapi = "PLAN-YAPI";
    public const string Sondaj = "PLAN-SONDAJ";
    public const string Cukur = "PLAN-CUKUR";
    public const string Jeofizik = "PLAN-JEOFIZIK";
    public const string KesitHatti = "PLAN-KESITHATTI";
    public const string Grid = "PLAN-GRID";
    public const string Topo = "PLAN-TOPO";
    public const string Renk = "PLAN-RENK";

    /// <summary>
    /// The section layers listed under the plan use the KESIT- prefix, which CizimTabaka also uses.
    /// </summary>
    public const string KesitTabaka = "KESIT-TABAKA";
    public const string KesitSinir = "KESIT-SINIR";
    public const string KesitSondaj = "KESIT-SONDAJ";
    public const string KesitGarnerex = "KESIT-GARNEREX";
    public const string KesitSpt = "KESIT-SPT";
    public const string KesitYapi = "KESIT-YAPI";
    public const string KesitEksen = "KESIT-EKSEN";
    public const string KesitYazi = "KESIT-YAZI";
}

/// <summary>Kesit paftası çiziminin katman isimleri.</summary>
public static class CizimTabaka
{
    public const string Antet = "KESIT-ANTET";
    public const string Cerceve = "KESIT-CERCEVE";
    public const string KesitTam = "KESIT-TAM";
    public const string KesitCizgi = "KESIT-CIZGI";
    public const string KesitTaramasi = "KESIT-TARAMA";
    public const string KesitGrafik = "KESIT-GRAFIK";
    public const string KesitToprak = "KESIT-TOPRAK";
    public const string YeraltiSuyu = "KESIT-YASS";
    /// <summary>
    /// This has the same text as PlanKatman.KesitYapi, so both refer to one layer.
    /// </summary>
    public const string Yapi = "KESIT-YAPI";
}
