namespace QuadeLin.Araclar;

/// <summary>
/// Hidden text table of the unit converter (Birimler). Shaped like qa.qg, with the accessors that
/// the callers use; its packed data is in no file of this repository, so every slot holds an empty string.
/// </summary>
internal static class MF
{
    private static readonly byte[] aad = global::System.Array.Empty<byte>();

    private static readonly string[] aae = global::System.Linq.Enumerable.Repeat("", 90).ToArray();

    private static string A(int index, int offset, int length) => aae[index] = global::System.Text.Encoding.UTF8.GetString(aad, offset, length);

    public static string aA() => MF.aae[0] ?? MF.A(0, 0, 0);

    public static string aa() => MF.aae[1] ?? MF.A(1, 0, 0);

    public static string aB() => MF.aae[2] ?? MF.A(2, 0, 0);

    public static string ab() => MF.aae[3] ?? MF.A(3, 0, 0);

    public static string aC() => MF.aae[4] ?? MF.A(4, 0, 0);

    public static string ac() => MF.aae[5] ?? MF.A(5, 0, 0);

    public static string aD() => MF.aae[6] ?? MF.A(6, 0, 0);

    public static string ad() => MF.aae[7] ?? MF.A(7, 0, 0);

    public static string aE() => MF.aae[8] ?? MF.A(8, 0, 0);

    public static string ae() => MF.aae[9] ?? MF.A(9, 0, 0);

    public static string aF() => MF.aae[10] ?? MF.A(10, 0, 0);

    public static string af() => MF.aae[11] ?? MF.A(11, 0, 0);

    public static string aG() => MF.aae[12] ?? MF.A(12, 0, 0);

    public static string ag() => MF.aae[13] ?? MF.A(13, 0, 0);

    public static string aH() => MF.aae[14] ?? MF.A(14, 0, 0);

    public static string ah() => MF.aae[15] ?? MF.A(15, 0, 0);

    public static string aI() => MF.aae[16] ?? MF.A(16, 0, 0);

    public static string ai() => MF.aae[17] ?? MF.A(17, 0, 0);

    public static string aJ() => MF.aae[18] ?? MF.A(18, 0, 0);

    public static string aj() => MF.aae[19] ?? MF.A(19, 0, 0);

    public static string aK() => MF.aae[20] ?? MF.A(20, 0, 0);

    public static string ak() => MF.aae[21] ?? MF.A(21, 0, 0);

    public static string aL() => MF.aae[22] ?? MF.A(22, 0, 0);

    public static string al() => MF.aae[23] ?? MF.A(23, 0, 0);

    public static string aM() => MF.aae[24] ?? MF.A(24, 0, 0);

    public static string am() => MF.aae[25] ?? MF.A(25, 0, 0);

    public static string aN() => MF.aae[26] ?? MF.A(26, 0, 0);

    public static string an() => MF.aae[27] ?? MF.A(27, 0, 0);

    public static string aO() => MF.aae[28] ?? MF.A(28, 0, 0);

    public static string ao() => MF.aae[29] ?? MF.A(29, 0, 0);

    public static string aP() => MF.aae[30] ?? MF.A(30, 0, 0);

    public static string ap() => MF.aae[31] ?? MF.A(31, 0, 0);

    public static string aQ() => MF.aae[32] ?? MF.A(32, 0, 0);

    public static string aq() => MF.aae[33] ?? MF.A(33, 0, 0);

    public static string aR() => MF.aae[34] ?? MF.A(34, 0, 0);

    public static string ar() => MF.aae[35] ?? MF.A(35, 0, 0);

    public static string @as() => MF.aae[36] ?? MF.A(36, 0, 0);

    public static string aS() => MF.aae[37] ?? MF.A(37, 0, 0);

    public static string aT() => MF.aae[38] ?? MF.A(38, 0, 0);

    public static string at() => MF.aae[39] ?? MF.A(39, 0, 0);

    public static string aU() => MF.aae[40] ?? MF.A(40, 0, 0);

    public static string au() => MF.aae[41] ?? MF.A(41, 0, 0);

    public static string aV() => MF.aae[42] ?? MF.A(42, 0, 0);

    public static string av() => MF.aae[43] ?? MF.A(43, 0, 0);

    public static string aW() => MF.aae[44] ?? MF.A(44, 0, 0);

    public static string aw() => MF.aae[45] ?? MF.A(45, 0, 0);

    public static string aX() => MF.aae[46] ?? MF.A(46, 0, 0);

    public static string ax() => MF.aae[47] ?? MF.A(47, 0, 0);

    public static string aY() => MF.aae[48] ?? MF.A(48, 0, 0);

    public static string ay() => MF.aae[49] ?? MF.A(49, 0, 0);

    public static string aZ() => MF.aae[50] ?? MF.A(50, 0, 0);

    public static string az() => MF.aae[51] ?? MF.A(51, 0, 0);

    public static string BA() => MF.aae[52] ?? MF.A(52, 0, 0);

    public static string Ba() => MF.aae[53] ?? MF.A(53, 0, 0);

    public static string BB() => MF.aae[54] ?? MF.A(54, 0, 0);

    public static string Bb() => MF.aae[55] ?? MF.A(55, 0, 0);

    public static string BC() => MF.aae[56] ?? MF.A(56, 0, 0);

    public static string Bc() => MF.aae[57] ?? MF.A(57, 0, 0);

    public static string BD() => MF.aae[58] ?? MF.A(58, 0, 0);

    public static string Bd() => MF.aae[59] ?? MF.A(59, 0, 0);

    public static string BE() => MF.aae[60] ?? MF.A(60, 0, 0);

    public static string Be() => MF.aae[61] ?? MF.A(61, 0, 0);

    public static string BF() => MF.aae[62] ?? MF.A(62, 0, 0);

    public static string BY() => MF.aae[63] ?? MF.A(63, 0, 0);

    public static string E() => MF.aae[64] ?? MF.A(64, 0, 0);

    public static string e() => MF.aae[65] ?? MF.A(65, 0, 0);

    public static string F() => MF.aae[66] ?? MF.A(66, 0, 0);

    public static string f() => MF.aae[67] ?? MF.A(67, 0, 0);

    public static string GE() => MF.aae[68] ?? MF.A(68, 0, 0);

    public static string Ge() => MF.aae[69] ?? MF.A(69, 0, 0);

    public static string GF() => MF.aae[70] ?? MF.A(70, 0, 0);

    public static string Gf() => MF.aae[71] ?? MF.A(71, 0, 0);

    public static string GG() => MF.aae[72] ?? MF.A(72, 0, 0);

    public static string Gg() => MF.aae[73] ?? MF.A(73, 0, 0);

    public static string GH() => MF.aae[74] ?? MF.A(74, 0, 0);

    public static string Gh() => MF.aae[75] ?? MF.A(75, 0, 0);

    public static string GI() => MF.aae[76] ?? MF.A(76, 0, 0);

    public static string Gi() => MF.aae[77] ?? MF.A(77, 0, 0);

    public static string GJ() => MF.aae[78] ?? MF.A(78, 0, 0);

    public static string Gj() => MF.aae[79] ?? MF.A(79, 0, 0);

    public static string GK() => MF.aae[80] ?? MF.A(80, 0, 0);

    public static string Gk() => MF.aae[81] ?? MF.A(81, 0, 0);

    public static string GL() => MF.aae[82] ?? MF.A(82, 0, 0);

    public static string Gl() => MF.aae[83] ?? MF.A(83, 0, 0);

    public static string GM() => MF.aae[84] ?? MF.A(84, 0, 0);

    public static string L() => MF.aae[85] ?? MF.A(85, 0, 0);

    public static string QR() => MF.aae[86] ?? MF.A(86, 0, 0);

    public static string y() => MF.aae[87] ?? MF.A(87, 0, 0);

    public static string Z() => MF.aae[88] ?? MF.A(88, 0, 0);

    public static string z() => MF.aae[89] ?? MF.A(89, 0, 0);
}
