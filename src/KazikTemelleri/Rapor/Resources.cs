namespace KazikTemelleri.Rapor;

/// <summary>
/// Hidden text table of the pile module: its packed texts are in no file of this
/// repository, so every accessor serves an empty string.
/// </summary>
internal static class Resources
{
    public static class KazikTemelleriCoreStringsTr
    {
        public static string A(params object?[] degerler) => "";
        public static string a(params object?[] degerler) => "";
        public static string BBx(params object?[] degerler) => "";
        public static string bD(params object?[] degerler) => "";
        public static string ca(params object?[] degerler) => "";
        public static string cf(params object?[] degerler) => "";
        public static string cI(params object?[] degerler) => "";
        public static string ci(params object?[] degerler) => "";
        public static string cK(params object?[] degerler) => "";
        public static string CO(params object?[] degerler) => "";
        public static string Cy(params object?[] degerler) => "";
        public static string Dc(params object?[] degerler) => "";
        public static string DI(params object?[] degerler) => "";
        public static string e(params object?[] degerler) => "";
        public static string EN(params object?[] degerler) => "";
        public static string Fc(params object?[] degerler) => "";
        public static string fG(params object?[] degerler) => "";
        public static string hu(params object?[] degerler) => "";
        public static string Id(params object?[] degerler) => "";
        public static string IL(params object?[] degerler) => "";
        public static string j(params object?[] degerler) => "";
        public static string JP(params object?[] degerler) => "";
        public static string kC(params object?[] degerler) => "";
        public static string kc(params object?[] degerler) => "";
        public static string kD(params object?[] degerler) => "";
        public static string kd(params object?[] degerler) => "";
        public static string kE(params object?[] degerler) => "";
        public static string ke(params object?[] degerler) => "";
        public static string kF(params object?[] degerler) => "";
        public static string kf(params object?[] degerler) => "";
        public static string KG(params object?[] degerler) => "";
        public static string Kg(params object?[] degerler) => "";
        public static string kG(params object?[] degerler) => "";
        public static string kg(params object?[] degerler) => "";
        public static string KH(params object?[] degerler) => "";
        public static string Kh(params object?[] degerler) => "";
        public static string kH(params object?[] degerler) => "";
        public static string kh(params object?[] degerler) => "";
        public static string KI(params object?[] degerler) => "";
        public static string Ki(params object?[] degerler) => "";
        public static string kI(params object?[] degerler) => "";
        public static string ki(params object?[] degerler) => "";
        public static string KJ(params object?[] degerler) => "";
        public static string Kj(params object?[] degerler) => "";
        public static string kJ(params object?[] degerler) => "";
        public static string kj(params object?[] degerler) => "";
        public static string KK(params object?[] degerler) => "";
        public static string Kk(params object?[] degerler) => "";
        public static string kK(params object?[] degerler) => "";
        public static string kk(params object?[] degerler) => "";
        public static string KL(params object?[] degerler) => "";
        public static string Kl(params object?[] degerler) => "";
        public static string kL(params object?[] degerler) => "";
        public static string kl(params object?[] degerler) => "";
        public static string KM(params object?[] degerler) => "";
        public static string Km(params object?[] degerler) => "";
        public static string kM(params object?[] degerler) => "";
        public static string km(params object?[] degerler) => "";
        public static string KN(params object?[] degerler) => "";
        public static string Kn(params object?[] degerler) => "";
        public static string kN(params object?[] degerler) => "";
        public static string kn(params object?[] degerler) => "";
        public static string KO(params object?[] degerler) => "";
        public static string Ko(params object?[] degerler) => "";
        public static string kO(params object?[] degerler) => "";
        public static string ko(params object?[] degerler) => "";
        public static string KP(params object?[] degerler) => "";
        public static string Kp(params object?[] degerler) => "";
        public static string kP(params object?[] degerler) => "";
        public static string kp(params object?[] degerler) => "";
        public static string KQ(params object?[] degerler) => "";
        public static string Kq(params object?[] degerler) => "";
        public static string kQ(params object?[] degerler) => "";
        public static string kq(params object?[] degerler) => "";
        public static string KR(params object?[] degerler) => "";
        public static string Kr(params object?[] degerler) => "";
        public static string kR(params object?[] degerler) => "";
        public static string KS(params object?[] degerler) => "";
        public static string Ks(params object?[] degerler) => "";
        public static string KT(params object?[] degerler) => "";
        public static string Kt(params object?[] degerler) => "";
        public static string KU(params object?[] degerler) => "";
        public static string Ku(params object?[] degerler) => "";
        public static string KV(params object?[] degerler) => "";
        public static string Kv(params object?[] degerler) => "";
        public static string KW(params object?[] degerler) => "";
    }
}
