// Texts and identifiers of the correlation engine (Lang.Cs). Its texts are in no file
// of this repository. Identifiers that the code fixes elsewhere take that value: the group codes
// (018 reads "phi" and "cu"; the rest are the codes that Ham's formulas carry), the group types
// (their own names), the input symbols (Kn, as OnIslem.Turet writes them), "MPa" and plain
// punctuation. Names that do not say their text (group names, units, notes) serve an empty string,
// as the hidden tables do.
namespace QuadeLin.Korelasyon;

/// <summary>
/// Every accessor is a parameterless static method that returns a fixed string. Those that read a
/// Kn constant follow any change to that constant's value; the rest change only here.
/// </summary>
public static class Lang
{
    public static class Cs
    {
        /// <summary>
        /// Each group has a Kod, a Tr and an En accessor, in that order. The codes all differ by
        /// exact spelling, and Grup17Kod returns "N60", the same text as Kn.Ce.
        /// </summary>
        public static string Grup01Kod() => "phi";
        public static string Grup01Tr() => "";
        public static string Grup01En() => "";
        public static string Grup02Kod() => "cu";
        public static string Grup02Tr() => "";
        public static string Grup02En() => "";
        public static string Grup03Kod() => "E";
        public static string Grup03Tr() => "";
        public static string Grup03En() => "";
        /// <summary>
        /// The group code "Dr" is not Kn.Dr, whose value is "Qtn", so the two cannot stand in for
        /// each other as keys.
        /// </summary>
        public static string Grup04Kod() => "Dr";
        public static string Grup04Tr() => "";
        public static string Grup04En() => "";
        public static string Grup06Kod() => "G0";
        public static string Grup06Tr() => "";
        public static string Grup06En() => "";
        /// <summary>
        /// Grup07Kod and TurM both return "M", so a group code and a type name can be equal as
        /// text.
        /// </summary>
        public static string Grup07Kod() => "M";
        public static string Grup07Tr() => "";
        public static string Grup07En() => "";
        public static string Grup08Kod() => "qu";
        public static string Grup08Tr() => "";
        public static string Grup08En() => "";
        public static string Grup09Kod() => "SigmaP";
        public static string Grup09Tr() => "";
        public static string Grup09En() => "";
        public static string Grup10Kod() => "Vs";
        public static string Grup10Tr() => "";
        public static string Grup10En() => "";
        public static string Grup11Kod() => "OCR";
        public static string Grup11Tr() => "";
        public static string Grup11En() => "";
        public static string Grup12Kod() => "Eu";
        public static string Grup12Tr() => "";
        public static string Grup12En() => "";
        /// <summary>
        /// Grup13Kod returns "Cc", while Kn.Cc holds "C", which is the same text as TurC.
        /// </summary>
        public static string Grup13Kod() => "Cc";
        public static string Grup13Tr() => "";
        public static string Grup13En() => "";
        public static string Grup14Kod() => "Cr";
        public static string Grup14Tr() => "";
        public static string Grup14En() => "";
        public static string Grup15Kod() => "K0";
        public static string Grup15Tr() => "";
        public static string Grup15En() => "";
        public static string Grup16Kod() => "e0";
        public static string Grup16Tr() => "";
        public static string Grup16En() => "";
        public static string Grup17Kod() => "N60";
        public static string Grup17Tr() => "";
        public static string Grup17En() => "";
        public static string Grup18Kod() => "mv";
        public static string Grup18Tr() => "";
        public static string Grup18En() => "";
        public static string Grup19Kod() => "cv";
        public static string Grup19Tr() => "";
        public static string Grup19En() => "";
        public static string Grup20Kod() => "CRR";
        public static string Grup20Tr() => "";
        public static string Grup20En() => "";
        public static string Grup21Kod() => "FC";
        public static string Grup21Tr() => "";
        public static string Grup21En() => "";
        public static string Grup22Kod() => "k";
        public static string Grup22Tr() => "";
        public static string Grup22En() => "";
        public static string Grup23Kod() => "ks";
        public static string Grup23Tr() => "";
        public static string Grup23En() => "";
        public static string SinifGrupKod() => "sinif";
        public static string SinifGrupTr() => "";
        public static string SinifGrupEn() => "";
        public static string TurD() => "D";
        public static string TurGerilim() => "Gerilim";
        public static string TurTersGerilim() => "TersGerilim";
        public static string TurP() => "P";
        /// <summary>
        /// TurSinif returns "Sinif" and SinifGrupKod returns "sinif", so the two are equal only
        /// under a case-insensitive comparison.
        /// </summary>
        public static string TurSinif() => "Sinif";
        public static string TurM() => "M";
        public static string TurBirimsiz() => "Birimsiz";
        public static string TurC() => "C";
        public static string TurK() => "K";
        public static string BirimD() => "";
        public static string BirimP() => "";
        public static string BirimM() => "";
        public static string BirimC() => "";
        public static string BirimK() => "";
        /// <summary>
        /// Returns the same text as GerilimBirimi.MPa.ToString(), so the enum name and this unit
        /// label compare equal.
        /// </summary>
        public static string Mpa() => "MPa";
        public static string Bos() => "";
        /// <summary>
        /// The Deg accessors forward to Kn constants: DegSpt gives "N_Ham", DegQc gives "Qt" and
        /// DegSig gives "Fs".
        /// </summary>
        public static string DegSpt() => Kn.KO;
        public static string DegQc() => Kn.Kf;
        public static string DegSig() => Kn.Kfnc;
        /// <summary>
        /// Reads Kn.GammaN, whose value is "Gamma", and not Kn.Gamma, which holds "GammaDoygun".
        /// </summary>
        public static string DegGamma() => Kn.GammaN;
        public static string DegRelD() => Kn.Rd;
        public static string DegPhi() => Kn.Thita;
        public static string DegSuMod() => Kn.Su;
        /// <summary>
        /// Reads Kn.Cu500, whose value is "Cu500", and not Kn.Cu, which holds "SpTijBoyu".
        /// </summary>
        public static string DegCu() => Kn.Cu500;
        /// <summary>
        /// Gives "PI", the value of Kn.H.
        /// </summary>
        public static string DegPi() => Kn.H;
        /// <summary>
        /// The two stress symbols are Kn.Svk, which is "SigmaVo", and Kn.Sv, which is
        /// "SigmaVoTotal".
        /// </summary>
        public static string GerilimSembolu1() => Kn.Svk;
        public static string GerilimSembolu2() => Kn.Sv;
        /// <summary>
        /// AcPar starts with a space, so it can be appended straight to a name: "Qt" + AcPar() +
        /// Mpa() + Kapa() gives "Qt (MPa)".
        /// </summary>
        public static string AcPar() => " (";
        public static string Kapa() => ")";
        /// <summary>
        /// Esit and EsitBosluk differ only by the space after the equals sign.
        /// </summary>
        public static string Esit() => "=";
        public static string EsitBosluk() => "= ";
        public static string Tire() => "-";
        /// <summary>
        /// KpaBosluk also starts with a space, so a number joins it directly: "100" followed by it
        /// reads "100 kPa".
        /// </summary>
        public static string KpaBosluk() => " kPa";
        public static string EnCok() => "";
        public static string EnAz() => "";
        public static string AralikDisiTr() => "";
        public static string AralikDisiEn() => "";
        public static string KolKumSiltliKilTr() => "";
        public static string KolKumSiltliKilEn() => "";
        public static string KolKilTr() => "";
        public static string KolKilEn() => "";
        public static string KolBelirsizTr() => "";
        public static string KolBelirsizEn() => "";
        public static string TabloNoktaYok() => "";
    }
}
