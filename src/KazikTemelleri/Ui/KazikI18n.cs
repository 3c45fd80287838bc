namespace KazikTemelleri.Ui;

/// <summary>
/// Hidden text table of the pile module: its packed texts are in no file of this
/// repository, so every accessor serves an empty string.
/// </summary>
internal static class KazikI18n
{
    public static class Kazik
    {
        public static string aD(params object?[] degerler) => "";
        public static string ai(params object?[] degerler) => "";
        public static string ap(params object?[] degerler) => "";
        public static string BA(params object?[] degerler) => "";
        public static string bA(params object?[] degerler) => "";
        public static string ba(params object?[] degerler) => "";
        public static string bB(params object?[] degerler) => "";
        public static string bb(params object?[] degerler) => "";
        public static string bC(params object?[] degerler) => "";
        public static string bc(params object?[] degerler) => "";
        public static string Bd(params object?[] degerler) => "";
        public static string bD(params object?[] degerler) => "";
        public static string bd(params object?[] degerler) => "";
        public static string BE(params object?[] degerler) => "";
        public static string Be(params object?[] degerler) => "";
        public static string bE(params object?[] degerler) => "";
        public static string be(params object?[] degerler) => "";
        public static string BF(params object?[] degerler) => "";
        public static string Bf(params object?[] degerler) => "";
        public static string bF(params object?[] degerler) => "";
        public static string BG(params object?[] degerler) => "";
        public static string Bg(params object?[] degerler) => "";
        public static string BH(params object?[] degerler) => "";
        public static string Bh(params object?[] degerler) => "";
        public static string BI(params object?[] degerler) => "";
        public static string Bi(params object?[] degerler) => "";
        public static string BJ(params object?[] degerler) => "";
        public static string Bj(params object?[] degerler) => "";
        public static string BK(params object?[] degerler) => "";
        public static string Bk(params object?[] degerler) => "";
        public static string BL(params object?[] degerler) => "";
        public static string Bl(params object?[] degerler) => "";
        public static string BM(params object?[] degerler) => "";
        public static string Bm(params object?[] degerler) => "";
        public static string BN(params object?[] degerler) => "";
        public static string Bn(params object?[] degerler) => "";
        public static string BO(params object?[] degerler) => "";
        public static string Bo(params object?[] degerler) => "";
        public static string BP(params object?[] degerler) => "";
        public static string Bp(params object?[] degerler) => "";
        public static string BQ(params object?[] degerler) => "";
        public static string Bq(params object?[] degerler) => "";
        public static string BR(params object?[] degerler) => "";
        public static string Br(params object?[] degerler) => "";
        public static string BS(params object?[] degerler) => "";
        public static string Bs(params object?[] degerler) => "";
        public static string BT(params object?[] degerler) => "";
        public static string Bt(params object?[] degerler) => "";
        public static string BU(params object?[] degerler) => "";
        public static string Bu(params object?[] degerler) => "";
        public static string BV(params object?[] degerler) => "";
        public static string Bv(params object?[] degerler) => "";
        public static string BW(params object?[] degerler) => "";
        public static string Bw(params object?[] degerler) => "";
        public static string BX(params object?[] degerler) => "";
        public static string Bx(params object?[] degerler) => "";
        public static string BY(params object?[] degerler) => "";
        public static string By(params object?[] degerler) => "";
        public static string BZ(params object?[] degerler) => "";
        public static string Bz(params object?[] degerler) => "";
        public static string d(params object?[] degerler) => "";
        public static string O(params object?[] degerler) => "";
    }
}
