/*
 * Serves a fixed table of 2150 strings, each through its own parameterless static accessor that is
 * keyed by a slot index. An accessor first returns its slot in the shared cache array. Only when
 * that slot is null does it call Decode, which turns a byte span of the shared data buffer (a
 * start offset and a byte count) into a UTF-8 string and stores it back in the same slot. The
 * spans mostly run end to end in index order. As the static constructor sets things up, the buffer
 * is empty and every slot already holds an empty string, so the accessors serve empty strings. The
 * three that return literal names are the exception.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace uj
{
    /// <summary>
    /// The attribute only governs how instances are laid out and how strings are marshaled. The
    /// class declares static fields only, so instances carry no fields for it to arrange.
    /// </summary>
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal class wa
    {
        /// <summary>
        /// This is the UTF-8 byte buffer that every Decode call slices with an offset and a byte
        /// count. It is internal and static, so code elsewhere in the assembly can replace it. The
        /// last span, read by ui, ends at byte 85732, so a buffer must be at least that long for
        /// every span to stay in range.
        /// </summary>
        internal static byte[] data;
        /// <summary>
        /// Slot i of this array holds the string for the accessor that passes index i. A non-null
        /// slot is returned as it stands, and only a null slot leads to Decode. Because the field
        /// is internal, other code in the assembly can set a slot to null to force a fresh decode
        /// from data on the next call.
        /// </summary>
        internal static string[] cache;
        /// <summary>
        /// The packed text is in no file of this repository: the byte data stays empty and every slot starts as an
        /// empty string, so no accessor reaches Decode.
        /// </summary>
        static wa()
        {
            // Array.Empty<byte>() yields a zero-length array. Any Encoding.GetString call with a
            // count above zero then throws ArgumentOutOfRangeException, while offset 0 with count
            // 0 (the arguments A passes) returns an empty string.
            data = Array.Empty<byte>();
            // The length 2150 covers indices 0 through 2149, the highest being the one ui uses. An
            // accessor with an index past the end would throw IndexOutOfRangeException before the
            // ?? test runs.
            cache = new string[2150];
            // The fill matters because ?? only falls through on null. string.Empty is a real,
            // non-null string, so each filled slot is returned as is. Every filled slot also holds
            // the same string.Empty reference, so two unrelated accessors such as A() and ui()
            // return the identical object.
            for (int i = 0; i < cache.Length; i++)
                cache[i] = string.Empty;
        }
        /// <summary>
        /// Decode is the only place a slot is computed. It converts the bytes data[offset ..
        /// offset+count-1] to a string and writes the result into cache[index] before returning it.
        /// The next call of the same accessor therefore finds a non-null slot and skips decoding.
        /// No lock is taken. Two threads that both see a null slot can each decode, and the later
        /// store replaces the earlier one with an equal string.
        /// </summary>
        private static string Decode(int index, int offset, int count)
        {
            // count is a number of bytes, not characters. Multi-byte UTF-8 sequences shrink the
            // result, so a 4-byte span can give one to four chars, or two chars for one character
            // outside the Basic Multilingual Plane. Encoding.UTF8 replaces malformed bytes with
            // U+FFFD instead of throwing. It does throw when offset or count is negative or
            // offset+count exceeds data.Length.
            var value = Encoding.UTF8.GetString(data, offset, count);
            // Storing before returning is what makes the decode happen once per slot. Later calls
            // return this same string instance, so reference comparisons between repeated calls of
            // one accessor hold.
            cache[index] = value;
            // The stored value and the returned value are the same reference, so the first caller
            // sees exactly the object that later callers get from the slot.
            return value;
        }
        /// <summary>
        /// Index 0 uses a zero-byte span at offset 0. Even with a filled buffer, Decode would yield
        /// an empty string here, and the span shares its start with the next accessor, a.
        /// </summary>
        public static string A() => cache[0] ?? Decode(0, 0, 0);
        /// <summary>
        /// The span covers bytes 0 to 3 (offset 0, count 4). It ends at byte 4, which is where B
        /// begins, showing how each span usually starts at the previous offset plus the previous
        /// count.
        /// </summary>
        public static string a() => cache[1] ?? Decode(1, 0, 4);
        /// <summary>
        /// Offset 4 plus count 17 gives 21, the offset b uses next, so the chain continues without
        /// gap or overlap.
        /// </summary>
        public static string B() => cache[2] ?? Decode(2, 4, 17);
        /// <summary>
        /// 21 + 28 = 49, which is C's offset. Each accessor passes the same index to Decode that it
        /// reads from cache, so slot 3 is both read and filled here.
        /// </summary>
        public static string b() => cache[3] ?? Decode(3, 21, 28);
        public static string C() => cache[4] ?? Decode(4, 49, 19);
        /// <summary>
        /// This span is 155 bytes long: 68 + 155 = 223, which is exactly D's offset.
        /// </summary>
        public static string c() => cache[5] ?? Decode(5, 68, 155);
        public static string D() => cache[6] ?? Decode(6, 223, 15);
        public static string d() => cache[7] ?? Decode(7, 238, 8);
        public static string E() => cache[8] ?? Decode(8, 246, 58);
        public static string e() => cache[9] ?? Decode(9, 304, 16);
        public static string F() => cache[10] ?? Decode(10, 320, 60);
        public static string f() => cache[11] ?? Decode(11, 380, 13);
        public static string G() => cache[12] ?? Decode(12, 393, 8);
        /// <summary>
        /// The 196-byte span runs from 401 to 596. The next accessor, H, starts at 401 + 196 = 597.
        /// </summary>
        public static string g() => cache[13] ?? Decode(13, 401, 196);
        public static string H() => cache[14] ?? Decode(14, 597, 4);
        public static string h() => cache[15] ?? Decode(15, 601, 9);
        /// <summary>
        /// This is a one-byte span at offset 610. One byte can decode to at most one char. If it
        /// were the lead byte of a multi-byte sequence cut off by the count, the UTF-8 decoder
        /// would emit U+FFFD rather than fail.
        /// </summary>
        public static string I() => cache[16] ?? Decode(16, 610, 1);
        public static string i() => cache[17] ?? Decode(17, 611, 3);
        public static string J() => cache[18] ?? Decode(18, 614, 11);
        public static string j() => cache[19] ?? Decode(19, 625, 16);
        public static string K() => cache[20] ?? Decode(20, 641, 18);
        public static string k() => cache[21] ?? Decode(21, 659, 42);
        public static string L() => cache[22] ?? Decode(22, 701, 55);
        public static string l() => cache[23] ?? Decode(23, 756, 3);
        public static string M() => cache[24] ?? Decode(24, 759, 8);
        public static string m() => cache[25] ?? Decode(25, 767, 9);
        public static string N() => cache[26] ?? Decode(26, 776, 9);
        public static string n() => cache[27] ?? Decode(27, 785, 1);
        public static string O() => cache[28] ?? Decode(28, 786, 5);
        public static string o() => cache[29] ?? Decode(29, 791, 1);
        public static string P() => cache[30] ?? Decode(30, 792, 4);
        public static string p() => cache[31] ?? Decode(31, 796, 1);
        public static string Q() => cache[32] ?? Decode(32, 797, 4);
        public static string q() => cache[33] ?? Decode(33, 801, 1);
        public static string R() => cache[34] ?? Decode(34, 802, 6);
        public static string r() => cache[35] ?? Decode(35, 808, 22);
        public static string S() => cache[36] ?? Decode(36, 830, 78);
        public static string s() => cache[37] ?? Decode(37, 908, 6);
        public static string T() => cache[38] ?? Decode(38, 914, 35);
        public static string t() => cache[39] ?? Decode(39, 949, 72);
        public static string U() => cache[40] ?? Decode(40, 1021, 18);
        public static string u() => cache[41] ?? Decode(41, 1039, 29);
        public static string V() => cache[42] ?? Decode(42, 1068, 16);
        public static string v() => cache[43] ?? Decode(43, 1084, 26);
        public static string W() => cache[44] ?? Decode(44, 1110, 154);
        public static string w() => cache[45] ?? Decode(45, 1264, 15);
        public static string X() => cache[46] ?? Decode(46, 1279, 6);
        public static string x() => cache[47] ?? Decode(47, 1285, 45);
        public static string Y() => cache[48] ?? Decode(48, 1330, 14);
        public static string y() => cache[49] ?? Decode(49, 1344, 14);
        public static string Z() => cache[50] ?? Decode(50, 1358, 9);
        /// <summary>
        /// The 394-byte span starts at 1367 and ends before 1761, the offset aA passes.
        /// </summary>
        public static string z() => cache[51] ?? Decode(51, 1367, 394);
        public static string aA() => cache[52] ?? Decode(52, 1761, 15);
        /// <summary>
        /// The span is offset 1776 with count 138. 1776 + 138 = 1914, which is aB's offset, so the
        /// chain holds across the two-letter accessor names.
        /// </summary>
        public static string aa() => cache[53] ?? Decode(53, 1776, 138);
        public static string aB() => cache[54] ?? Decode(54, 1914, 92);
        public static string ab() => cache[55] ?? Decode(55, 2006, 11);
        public static string aC() => cache[56] ?? Decode(56, 2017, 36);
        public static string ac() => cache[57] ?? Decode(57, 2053, 108);
        public static string aD() => cache[58] ?? Decode(58, 2161, 3);
        public static string ad() => cache[59] ?? Decode(59, 2164, 4);
        public static string aE() => cache[60] ?? Decode(60, 2168, 16);
        public static string ae() => cache[61] ?? Decode(61, 2184, 16);
        public static string aF() => cache[62] ?? Decode(62, 2200, 16);
        public static string af() => cache[63] ?? Decode(63, 2216, 16);
        public static string aG() => cache[64] ?? Decode(64, 2232, 28);
        public static string ag() => cache[65] ?? Decode(65, 2260, 5);
        public static string aH() => cache[66] ?? Decode(66, 2265, 1);
        public static string ah() => cache[67] ?? Decode(67, 2266, 8);
        public static string aI() => cache[68] ?? Decode(68, 2274, 59);
        public static string ai() => cache[69] ?? Decode(69, 2333, 45);
        public static string aJ() => cache[70] ?? Decode(70, 2378, 43);
        public static string aj() => cache[71] ?? Decode(71, 2421, 5);
        public static string aK() => cache[72] ?? Decode(72, 2426, 5);
        public static string ak() => cache[73] ?? Decode(73, 2431, 6);
        public static string aL() => cache[74] ?? Decode(74, 2437, 21);
        public static string al() => cache[75] ?? Decode(75, 2458, 23);
        public static string aM() => cache[76] ?? Decode(76, 2481, 29);
        public static string am() => cache[77] ?? Decode(77, 2510, 11);
        public static string aN() => cache[78] ?? Decode(78, 2521, 7);
        public static string an() => cache[79] ?? Decode(79, 2528, 7);
        public static string aO() => cache[80] ?? Decode(80, 2535, 90);
        public static string ao() => cache[81] ?? Decode(81, 2625, 9);
        public static string aP() => cache[82] ?? Decode(82, 2634, 5);
        public static string ap() => cache[83] ?? Decode(83, 2639, 9);
        public static string aQ() => cache[84] ?? Decode(84, 2648, 4);
        public static string aq() => cache[85] ?? Decode(85, 2652, 5);
        public static string aR() => cache[86] ?? Decode(86, 2657, 91);
        public static string ar() => cache[87] ?? Decode(87, 2748, 19);
        public static string aS() => cache[88] ?? Decode(88, 2767, 4);
        /// <summary>
        /// The @ prefix lets the keyword as serve as a method name, so callers write wa.@as(). The
        /// method's real name is as.
        /// </summary>
        public static string @as() => cache[89] ?? Decode(89, 2771, 4);
        public static string aT() => cache[90] ?? Decode(90, 2775, 19);
        public static string at() => cache[91] ?? Decode(91, 2794, 4);
        public static string aU() => cache[92] ?? Decode(92, 2798, 1);
        public static string au() => cache[93] ?? Decode(93, 2799, 5);
        public static string aV() => cache[94] ?? Decode(94, 2804, 29);
        public static string av() => cache[95] ?? Decode(95, 2833, 17);
        public static string aW() => cache[96] ?? Decode(96, 2850, 10);
        public static string aw() => cache[97] ?? Decode(97, 2860, 23);
        public static string aX() => cache[98] ?? Decode(98, 2883, 12);
        public static string ax() => cache[99] ?? Decode(99, 2895, 3);
        public static string aY() => cache[100] ?? Decode(100, 2898, 103);
        public static string ay() => cache[101] ?? Decode(101, 3001, 3);
        public static string aZ() => cache[102] ?? Decode(102, 3004, 92);
        public static string az() => cache[103] ?? Decode(103, 3096, 3);
        public static string BA() => cache[104] ?? Decode(104, 3099, 69);
        public static string Ba() => cache[105] ?? Decode(105, 3168, 3);
        public static string BB() => cache[106] ?? Decode(106, 3171, 27);
        public static string Bb() => cache[107] ?? Decode(107, 3198, 3);
        public static string BC() => cache[108] ?? Decode(108, 3201, 74);
        public static string Bc() => cache[109] ?? Decode(109, 3275, 2);
        public static string BD() => cache[110] ?? Decode(110, 3277, 67);
        public static string Bd() => cache[111] ?? Decode(111, 3344, 3);
        public static string BE() => cache[112] ?? Decode(112, 3347, 28);
        public static string Be() => cache[113] ?? Decode(113, 3375, 3);
        public static string BF() => cache[114] ?? Decode(114, 3378, 25);
        public static string Bf() => cache[115] ?? Decode(115, 3403, 20);
        public static string BG() => cache[116] ?? Decode(116, 3423, 3);
        public static string Bg() => cache[117] ?? Decode(117, 3426, 4);
        public static string BH() => cache[118] ?? Decode(118, 3430, 5);
        public static string Bh() => cache[119] ?? Decode(119, 3435, 5);
        public static string BI() => cache[120] ?? Decode(120, 3440, 4);
        public static string Bi() => cache[121] ?? Decode(121, 3444, 3);
        public static string BJ() => cache[122] ?? Decode(122, 3447, 3);
        public static string Bj() => cache[123] ?? Decode(123, 3450, 3);
        public static string BK() => cache[124] ?? Decode(124, 3453, 4);
        public static string Bk() => cache[125] ?? Decode(125, 3457, 4);
        public static string BL() => cache[126] ?? Decode(126, 3461, 4);
        public static string Bl() => cache[127] ?? Decode(127, 3465, 6);
        public static string BM() => cache[128] ?? Decode(128, 3471, 59);
        /// <summary>
        /// 3530 + 374 = 3904, the offset BN uses. A buffer shorter than 3904 bytes would make this
        /// accessor's Decode throw once its slot is null.
        /// </summary>
        public static string Bm() => cache[129] ?? Decode(129, 3530, 374);
        public static string BN() => cache[130] ?? Decode(130, 3904, 24);
        public static string Bn() => cache[131] ?? Decode(131, 3928, 1);
        public static string BO() => cache[132] ?? Decode(132, 3929, 110);
        public static string Bo() => cache[133] ?? Decode(133, 4039, 69);
        public static string BP() => cache[134] ?? Decode(134, 4108, 116);
        public static string Bp() => cache[135] ?? Decode(135, 4224, 48);
        public static string BQ() => cache[136] ?? Decode(136, 4272, 23);
        public static string Bq() => cache[137] ?? Decode(137, 4295, 16);
        public static string BR() => cache[138] ?? Decode(138, 4311, 6);
        public static string Br() => cache[139] ?? Decode(139, 4317, 17);
        public static string BS() => cache[140] ?? Decode(140, 4334, 30);
        /// <summary>
        /// The 307-byte span runs from 4364 to 4670. BT picks up at 4671.
        /// </summary>
        public static string Bs() => cache[141] ?? Decode(141, 4364, 307);
        public static string BT() => cache[142] ?? Decode(142, 4671, 47);
        public static string Bt() => cache[143] ?? Decode(143, 4718, 38);
        /// <summary>
        /// 4756 + 158 = 4914, matching Bu's offset, so slots 144 and 145 read adjoining spans.
        /// </summary>
        public static string BU() => cache[144] ?? Decode(144, 4756, 158);
        public static string Bu() => cache[145] ?? Decode(145, 4914, 65);
        public static string BV() => cache[146] ?? Decode(146, 4979, 205);
        public static string Bv() => cache[147] ?? Decode(147, 5184, 2);
        public static string BW() => cache[148] ?? Decode(148, 5186, 41);
        public static string Bw() => cache[149] ?? Decode(149, 5227, 141);
        public static string BX() => cache[150] ?? Decode(150, 5368, 14);
        public static string Bx() => cache[151] ?? Decode(151, 5382, 51);
        public static string BY() => cache[152] ?? Decode(152, 5433, 96);
        public static string By() => cache[153] ?? Decode(153, 5529, 42);
        public static string BZ() => cache[154] ?? Decode(154, 5571, 179);
        public static string Bz() => cache[155] ?? Decode(155, 5750, 1);
        public static string bA() => cache[156] ?? Decode(156, 5751, 7);
        public static string ba() => cache[157] ?? Decode(157, 5758, 13);
        public static string bB() => cache[158] ?? Decode(158, 5771, 6);
        public static string bb() => cache[159] ?? Decode(159, 5777, 35);
        public static string bC() => cache[160] ?? Decode(160, 5812, 155);
        public static string bc() => cache[161] ?? Decode(161, 5967, 17);
        public static string bD() => cache[162] ?? Decode(162, 5984, 41);
        /// <summary>
        /// The span is 226 bytes starting at 6025, so it ends just before 6251, where bE starts.
        /// </summary>
        public static string bd() => cache[163] ?? Decode(163, 6025, 226);
        public static string bE() => cache[164] ?? Decode(164, 6251, 37);
        public static string be() => cache[165] ?? Decode(165, 6288, 50);
        public static string bF() => cache[166] ?? Decode(166, 6338, 40);
        public static string bf() => cache[167] ?? Decode(167, 6378, 1);
        public static string bG() => cache[168] ?? Decode(168, 6379, 1);
        public static string bg() => cache[169] ?? Decode(169, 6380, 5);
        public static string bH() => cache[170] ?? Decode(170, 6385, 4);
        public static string bh() => cache[171] ?? Decode(171, 6389, 2);
        public static string bI() => cache[172] ?? Decode(172, 6391, 1);
        public static string bi() => cache[173] ?? Decode(173, 6392, 17);
        public static string bJ() => cache[174] ?? Decode(174, 6409, 14);
        public static string bj() => cache[175] ?? Decode(175, 6423, 11);
        public static string bK() => cache[176] ?? Decode(176, 6434, 30);
        public static string bk() => cache[177] ?? Decode(177, 6464, 181);
        public static string bL() => cache[178] ?? Decode(178, 6645, 22);
        public static string bl() => cache[179] ?? Decode(179, 6667, 151);
        public static string bM() => cache[180] ?? Decode(180, 6818, 18);
        public static string bm() => cache[181] ?? Decode(181, 6836, 139);
        public static string bN() => cache[182] ?? Decode(182, 6975, 26);
        public static string bn() => cache[183] ?? Decode(183, 7001, 36);
        public static string bO() => cache[184] ?? Decode(184, 7037, 34);
        public static string bo() => cache[185] ?? Decode(185, 7071, 22);
        public static string bP() => cache[186] ?? Decode(186, 7093, 28);
        public static string bp() => cache[187] ?? Decode(187, 7121, 70);
        public static string bQ() => cache[188] ?? Decode(188, 7191, 5);
        public static string bq() => cache[189] ?? Decode(189, 7196, 1);
        public static string bR() => cache[190] ?? Decode(190, 7197, 13);
        public static string br() => cache[191] ?? Decode(191, 7210, 6);
        public static string bS() => cache[192] ?? Decode(192, 7216, 12);
        public static string bs() => cache[193] ?? Decode(193, 7228, 7);
        public static string bT() => cache[194] ?? Decode(194, 7235, 4);
        public static string bt() => cache[195] ?? Decode(195, 7239, 15);
        public static string bU() => cache[196] ?? Decode(196, 7254, 4);
        public static string bu() => cache[197] ?? Decode(197, 7258, 2);
        public static string bV() => cache[198] ?? Decode(198, 7260, 2);
        public static string bv() => cache[199] ?? Decode(199, 7262, 2);
        /// <summary>
        /// This is a one-byte span at 7264. bw starts at 7265, one byte later.
        /// </summary>
        public static string bW() => cache[200] ?? Decode(200, 7264, 1);
        public static string bw() => cache[201] ?? Decode(201, 7265, 9);
        public static string bX() => cache[202] ?? Decode(202, 7274, 2);
        public static string bx() => cache[203] ?? Decode(203, 7276, 12);
        public static string bY() => cache[204] ?? Decode(204, 7288, 8);
        public static string by() => cache[205] ?? Decode(205, 7296, 11);
        public static string bZ() => cache[206] ?? Decode(206, 7307, 10);
        public static string bz() => cache[207] ?? Decode(207, 7317, 11);
        public static string CA() => cache[208] ?? Decode(208, 7328, 17);
        public static string Ca() => cache[209] ?? Decode(209, 7345, 22);
        public static string CB() => cache[210] ?? Decode(210, 7367, 7);
        public static string Cb() => cache[211] ?? Decode(211, 7374, 7);
        public static string CC() => cache[212] ?? Decode(212, 7381, 7);
        public static string Cc() => cache[213] ?? Decode(213, 7388, 10);
        public static string CD() => cache[214] ?? Decode(214, 7398, 11);
        public static string Cd() => cache[215] ?? Decode(215, 7409, 13);
        public static string CE() => cache[216] ?? Decode(216, 7422, 37);
        public static string Ce() => cache[217] ?? Decode(217, 7459, 22);
        public static string CF() => cache[218] ?? Decode(218, 7481, 10);
        public static string Cf() => cache[219] ?? Decode(219, 7491, 8);
        public static string CG() => cache[220] ?? Decode(220, 7499, 8);
        public static string Cg() => cache[221] ?? Decode(221, 7507, 3);
        public static string CH() => cache[222] ?? Decode(222, 7510, 8);
        public static string Ch() => cache[223] ?? Decode(223, 7518, 15);
        public static string CI() => cache[224] ?? Decode(224, 7533, 23);
        public static string Ci() => cache[225] ?? Decode(225, 7556, 21);
        public static string CJ() => cache[226] ?? Decode(226, 7577, 19);
        public static string Cj() => cache[227] ?? Decode(227, 7596, 20);
        public static string CK() => cache[228] ?? Decode(228, 7616, 20);
        public static string Ck() => cache[229] ?? Decode(229, 7636, 6);
        public static string CL() => cache[230] ?? Decode(230, 7642, 9);
        public static string Cl() => cache[231] ?? Decode(231, 7651, 31);
        public static string CM() => cache[232] ?? Decode(232, 7682, 28);
        public static string Cm() => cache[233] ?? Decode(233, 7710, 13);
        public static string CN() => cache[234] ?? Decode(234, 7723, 14);
        public static string Cn() => cache[235] ?? Decode(235, 7737, 10);
        public static string CO() => cache[236] ?? Decode(236, 7747, 8);
        public static string Co() => cache[237] ?? Decode(237, 7755, 18);
        public static string CP() => cache[238] ?? Decode(238, 7773, 15);
        public static string Cp() => cache[239] ?? Decode(239, 7788, 8);
        public static string CQ() => cache[240] ?? Decode(240, 7796, 12);
        public static string Cq() => cache[241] ?? Decode(241, 7808, 9);
        public static string CR() => cache[242] ?? Decode(242, 7817, 73);
        public static string Cr() => cache[243] ?? Decode(243, 7890, 36);
        public static string CS() => cache[244] ?? Decode(244, 7926, 22);
        public static string Cs() => cache[245] ?? Decode(245, 7948, 43);
        public static string CT() => cache[246] ?? Decode(246, 7991, 33);
        public static string Ct() => cache[247] ?? Decode(247, 8024, 9);
        public static string CU() => cache[248] ?? Decode(248, 8033, 10);
        public static string Cu() => cache[249] ?? Decode(249, 8043, 14);
        public static string CV() => cache[250] ?? Decode(250, 8057, 53);
        public static string Cv() => cache[251] ?? Decode(251, 8110, 33);
        public static string CW() => cache[252] ?? Decode(252, 8143, 89);
        public static string Cw() => cache[253] ?? Decode(253, 8232, 10);
        public static string CX() => cache[254] ?? Decode(254, 8242, 13);
        public static string Cx() => cache[255] ?? Decode(255, 8255, 21);
        public static string CY() => cache[256] ?? Decode(256, 8276, 5);
        public static string Cy() => cache[257] ?? Decode(257, 8281, 7);
        public static string CZ() => cache[258] ?? Decode(258, 8288, 77);
        public static string Cz() => cache[259] ?? Decode(259, 8365, 5);
        public static string cA() => cache[260] ?? Decode(260, 8370, 5);
        public static string ca() => cache[261] ?? Decode(261, 8375, 6);
        public static string cB() => cache[262] ?? Decode(262, 8381, 6);
        public static string cb() => cache[263] ?? Decode(263, 8387, 10);
        public static string cC() => cache[264] ?? Decode(264, 8397, 5);
        public static string cc() => cache[265] ?? Decode(265, 8402, 5);
        public static string cD() => cache[266] ?? Decode(266, 8407, 7);
        public static string cd() => cache[267] ?? Decode(267, 8414, 3);
        public static string cE() => cache[268] ?? Decode(268, 8417, 9);
        public static string ce() => cache[269] ?? Decode(269, 8426, 5);
        public static string cF() => cache[270] ?? Decode(270, 8431, 5);
        public static string cf() => cache[271] ?? Decode(271, 8436, 5);
        public static string cG() => cache[272] ?? Decode(272, 8441, 5);
        public static string cg() => cache[273] ?? Decode(273, 8446, 5);
        public static string cH() => cache[274] ?? Decode(274, 8451, 5);
        public static string ch() => cache[275] ?? Decode(275, 8456, 5);
        public static string cI() => cache[276] ?? Decode(276, 8461, 5);
        public static string ci() => cache[277] ?? Decode(277, 8466, 5);
        public static string cJ() => cache[278] ?? Decode(278, 8471, 1);
        public static string cj() => cache[279] ?? Decode(279, 8472, 5);
        public static string cK() => cache[280] ?? Decode(280, 8477, 10);
        public static string ck() => cache[281] ?? Decode(281, 8487, 21);
        public static string cL() => cache[282] ?? Decode(282, 8508, 10);
        public static string cl() => cache[283] ?? Decode(283, 8518, 46);
        public static string cM() => cache[284] ?? Decode(284, 8564, 41);
        public static string cm() => cache[285] ?? Decode(285, 8605, 36);
        public static string cN() => cache[286] ?? Decode(286, 8641, 27);
        public static string cn() => cache[287] ?? Decode(287, 8668, 6);
        public static string cO() => cache[288] ?? Decode(288, 8674, 8);
        public static string co() => cache[289] ?? Decode(289, 8682, 4);
        public static string cP() => cache[290] ?? Decode(290, 8686, 8);
        public static string cp() => cache[291] ?? Decode(291, 8694, 20);
        public static string cQ() => cache[292] ?? Decode(292, 8714, 4);
        public static string cq() => cache[293] ?? Decode(293, 8718, 5);
        public static string cR() => cache[294] ?? Decode(294, 8723, 4);
        public static string cr() => cache[295] ?? Decode(295, 8727, 9);
        public static string cS() => cache[296] ?? Decode(296, 8736, 5);
        public static string cs() => cache[297] ?? Decode(297, 8741, 8);
        public static string cT() => cache[298] ?? Decode(298, 8749, 11);
        public static string ct() => cache[299] ?? Decode(299, 8760, 13);
        public static string cU() => cache[300] ?? Decode(300, 8773, 5);
        public static string cu() => cache[301] ?? Decode(301, 8778, 4);
        public static string cV() => cache[302] ?? Decode(302, 8782, 4);
        public static string cv() => cache[303] ?? Decode(303, 8786, 6);
        public static string cW() => cache[304] ?? Decode(304, 8792, 9);
        public static string cw() => cache[305] ?? Decode(305, 8801, 13);
        public static string cX() => cache[306] ?? Decode(306, 8814, 47);
        public static string cx() => cache[307] ?? Decode(307, 8861, 5);
        public static string cY() => cache[308] ?? Decode(308, 8866, 4);
        public static string cy() => cache[309] ?? Decode(309, 8870, 5);
        public static string cZ() => cache[310] ?? Decode(310, 8875, 4);
        public static string cz() => cache[311] ?? Decode(311, 8879, 7);
        public static string DA() => cache[312] ?? Decode(312, 8886, 7);
        public static string Da() => cache[313] ?? Decode(313, 8893, 10);
        public static string DB() => cache[314] ?? Decode(314, 8903, 2);
        public static string Db() => cache[315] ?? Decode(315, 8905, 9);
        public static string DC() => cache[316] ?? Decode(316, 8914, 11);
        public static string Dc() => cache[317] ?? Decode(317, 8925, 6);
        public static string DD() => cache[318] ?? Decode(318, 8931, 18);
        public static string Dd() => cache[319] ?? Decode(319, 8949, 58);
        /// <summary>
        /// The span is offset 9007 with count 297. 9007 + 297 = 9304, the offset De uses.
        /// </summary>
        public static string DE() => cache[320] ?? Decode(320, 9007, 297);
        public static string De() => cache[321] ?? Decode(321, 9304, 5);
        public static string DF() => cache[322] ?? Decode(322, 9309, 12);
        public static string Df() => cache[323] ?? Decode(323, 9321, 165);
        public static string DG() => cache[324] ?? Decode(324, 9486, 3);
        public static string Dg() => cache[325] ?? Decode(325, 9489, 4);
        public static string DH() => cache[326] ?? Decode(326, 9493, 7);
        public static string Dh() => cache[327] ?? Decode(327, 9500, 5);
        public static string DI() => cache[328] ?? Decode(328, 9505, 7);
        public static string Di() => cache[329] ?? Decode(329, 9512, 8);
        public static string DJ() => cache[330] ?? Decode(330, 9520, 4);
        public static string Dj() => cache[331] ?? Decode(331, 9524, 6);
        public static string DK() => cache[332] ?? Decode(332, 9530, 5);
        public static string Dk() => cache[333] ?? Decode(333, 9535, 10);
        public static string DL() => cache[334] ?? Decode(334, 9545, 8);
        public static string Dl() => cache[335] ?? Decode(335, 9553, 4);
        public static string DM() => cache[336] ?? Decode(336, 9557, 5);
        public static string Dm() => cache[337] ?? Decode(337, 9562, 8);
        public static string DN() => cache[338] ?? Decode(338, 9570, 9);
        public static string Dn() => cache[339] ?? Decode(339, 9579, 29);
        public static string DO() => cache[340] ?? Decode(340, 9608, 14);
        public static string Do() => cache[341] ?? Decode(341, 9622, 134);
        public static string DP() => cache[342] ?? Decode(342, 9756, 5);
        public static string Dp() => cache[343] ?? Decode(343, 9761, 8);
        public static string DQ() => cache[344] ?? Decode(344, 9769, 5);
        public static string Dq() => cache[345] ?? Decode(345, 9774, 4);
        public static string DR() => cache[346] ?? Decode(346, 9778, 6);
        public static string Dr() => cache[347] ?? Decode(347, 9784, 9);
        public static string DS() => cache[348] ?? Decode(348, 9793, 5);
        public static string Ds() => cache[349] ?? Decode(349, 9798, 7);
        public static string DT() => cache[350] ?? Decode(350, 9805, 8);
        public static string Dt() => cache[351] ?? Decode(351, 9813, 39);
        public static string DU() => cache[352] ?? Decode(352, 9852, 18);
        public static string Du() => cache[353] ?? Decode(353, 9870, 9);
        public static string DV() => cache[354] ?? Decode(354, 9879, 141);
        /// <summary>
        /// 10020 + 131 = 10151, which is DW's offset. The index 355 passed to Decode is the same
        /// slot this accessor reads.
        /// </summary>
        public static string Dv() => cache[355] ?? Decode(355, 10020, 131);
        public static string DW() => cache[356] ?? Decode(356, 10151, 8);
        public static string Dw() => cache[357] ?? Decode(357, 10159, 6);
        public static string DX() => cache[358] ?? Decode(358, 10165, 3);
        public static string Dx() => cache[359] ?? Decode(359, 10168, 7);
        public static string DY() => cache[360] ?? Decode(360, 10175, 8);
        public static string Dy() => cache[361] ?? Decode(361, 10183, 6);
        public static string DZ() => cache[362] ?? Decode(362, 10189, 7);
        public static string Dz() => cache[363] ?? Decode(363, 10196, 10);
        public static string dA() => cache[364] ?? Decode(364, 10206, 9);
        public static string da() => cache[365] ?? Decode(365, 10215, 7);
        public static string dB() => cache[366] ?? Decode(366, 10222, 9);
        public static string db() => cache[367] ?? Decode(367, 10231, 36);
        public static string dC() => cache[368] ?? Decode(368, 10267, 56);
        public static string dc() => cache[369] ?? Decode(369, 10323, 42);
        public static string dD() => cache[370] ?? Decode(370, 10365, 73);
        public static string dd() => cache[371] ?? Decode(371, 10438, 9);
        public static string dE() => cache[372] ?? Decode(372, 10447, 25);
        public static string de() => cache[373] ?? Decode(373, 10472, 2);
        public static string dF() => cache[374] ?? Decode(374, 10474, 1);
        public static string df() => cache[375] ?? Decode(375, 10475, 6);
        public static string dG() => cache[376] ?? Decode(376, 10481, 9);
        public static string dg() => cache[377] ?? Decode(377, 10490, 36);
        public static string dH() => cache[378] ?? Decode(378, 10526, 54);
        public static string dh() => cache[379] ?? Decode(379, 10580, 4);
        public static string dI() => cache[380] ?? Decode(380, 10584, 8);
        public static string di() => cache[381] ?? Decode(381, 10592, 6);
        public static string dJ() => cache[382] ?? Decode(382, 10598, 5);
        public static string dj() => cache[383] ?? Decode(383, 10603, 6);
        public static string dK() => cache[384] ?? Decode(384, 10609, 4);
        public static string dk() => cache[385] ?? Decode(385, 10613, 4);
        public static string dL() => cache[386] ?? Decode(386, 10617, 57);
        public static string dl() => cache[387] ?? Decode(387, 10674, 46);
        public static string dM() => cache[388] ?? Decode(388, 10720, 19);
        public static string dm() => cache[389] ?? Decode(389, 10739, 8);
        public static string dN() => cache[390] ?? Decode(390, 10747, 8);
        public static string dn() => cache[391] ?? Decode(391, 10755, 11);
        public static string dO() => cache[392] ?? Decode(392, 10766, 53);
        /// <summary>
        /// The @ prefix allows the keyword do as the method name. The span is 10819 + 117 = 10936,
        /// DP's start.
        /// </summary>
        public static string @do() => cache[393] ?? Decode(393, 10819, 117);
        public static string dP() => cache[394] ?? Decode(394, 10936, 5);
        public static string dp() => cache[395] ?? Decode(395, 10941, 4);
        public static string dQ() => cache[396] ?? Decode(396, 10945, 4);
        public static string dq() => cache[397] ?? Decode(397, 10949, 4);
        public static string dR() => cache[398] ?? Decode(398, 10953, 5);
        public static string dr() => cache[399] ?? Decode(399, 10958, 6);
        public static string dS() => cache[400] ?? Decode(400, 10964, 8);
        public static string ds() => cache[401] ?? Decode(401, 10972, 5);
        public static string dT() => cache[402] ?? Decode(402, 10977, 18);
        public static string dt() => cache[403] ?? Decode(403, 10995, 5);
        public static string dU() => cache[404] ?? Decode(404, 11000, 6);
        public static string du() => cache[405] ?? Decode(405, 11006, 5);
        public static string dV() => cache[406] ?? Decode(406, 11011, 5);
        public static string dv() => cache[407] ?? Decode(407, 11016, 5);
        public static string dW() => cache[408] ?? Decode(408, 11021, 8);
        public static string dw() => cache[409] ?? Decode(409, 11029, 9);
        public static string dX() => cache[410] ?? Decode(410, 11038, 4);
        public static string dx() => cache[411] ?? Decode(411, 11042, 12);
        public static string dY() => cache[412] ?? Decode(412, 11054, 26);
        public static string dy() => cache[413] ?? Decode(413, 11080, 42);
        public static string dZ() => cache[414] ?? Decode(414, 11122, 70);
        public static string dz() => cache[415] ?? Decode(415, 11192, 5);
        public static string EA() => cache[416] ?? Decode(416, 11197, 7);
        public static string Ea() => cache[417] ?? Decode(417, 11204, 7);
        public static string EB() => cache[418] ?? Decode(418, 11211, 5);
        public static string Eb() => cache[419] ?? Decode(419, 11216, 6);
        public static string EC() => cache[420] ?? Decode(420, 11222, 49);
        public static string Ec() => cache[421] ?? Decode(421, 11271, 4);
        public static string ED() => cache[422] ?? Decode(422, 11275, 9);
        public static string Ed() => cache[423] ?? Decode(423, 11284, 9);
        public static string EE() => cache[424] ?? Decode(424, 11293, 4);
        public static string Ee() => cache[425] ?? Decode(425, 11297, 6);
        public static string EF() => cache[426] ?? Decode(426, 11303, 7);
        public static string Ef() => cache[427] ?? Decode(427, 11310, 9);
        public static string EG() => cache[428] ?? Decode(428, 11319, 3);
        public static string Eg() => cache[429] ?? Decode(429, 11322, 9);
        public static string EH() => cache[430] ?? Decode(430, 11331, 9);
        public static string Eh() => cache[431] ?? Decode(431, 11340, 4);
        public static string EI() => cache[432] ?? Decode(432, 11344, 6);
        public static string Ei() => cache[433] ?? Decode(433, 11350, 5);
        public static string EJ() => cache[434] ?? Decode(434, 11355, 5);
        public static string Ej() => cache[435] ?? Decode(435, 11360, 7);
        public static string EK() => cache[436] ?? Decode(436, 11367, 6);
        public static string Ek() => cache[437] ?? Decode(437, 11373, 8);
        public static string EL() => cache[438] ?? Decode(438, 11381, 8);
        public static string El() => cache[439] ?? Decode(439, 11389, 10);
        public static string EM() => cache[440] ?? Decode(440, 11399, 5);
        public static string Em() => cache[441] ?? Decode(441, 11404, 9);
        public static string EN() => cache[442] ?? Decode(442, 11413, 8);
        public static string En() => cache[443] ?? Decode(443, 11421, 7);
        public static string EO() => cache[444] ?? Decode(444, 11428, 5);
        public static string Eo() => cache[445] ?? Decode(445, 11433, 5);
        public static string EP() => cache[446] ?? Decode(446, 11438, 4);
        public static string Ep() => cache[447] ?? Decode(447, 11442, 7);
        public static string EQ() => cache[448] ?? Decode(448, 11449, 7);
        public static string Eq() => cache[449] ?? Decode(449, 11456, 5);
        public static string ER() => cache[450] ?? Decode(450, 11461, 6);
        public static string Er() => cache[451] ?? Decode(451, 11467, 6);
        public static string ES() => cache[452] ?? Decode(452, 11473, 6);
        public static string Es() => cache[453] ?? Decode(453, 11479, 5);
        public static string ET() => cache[454] ?? Decode(454, 11484, 9);
        public static string Et() => cache[455] ?? Decode(455, 11493, 5);
        public static string EU() => cache[456] ?? Decode(456, 11498, 10);
        public static string Eu() => cache[457] ?? Decode(457, 11508, 11);
        public static string EV() => cache[458] ?? Decode(458, 11519, 7);
        public static string Ev() => cache[459] ?? Decode(459, 11526, 9);
        public static string EW() => cache[460] ?? Decode(460, 11535, 8);
        public static string Ew() => cache[461] ?? Decode(461, 11543, 7);
        public static string EX() => cache[462] ?? Decode(462, 11550, 6);
        public static string Ex() => cache[463] ?? Decode(463, 11556, 9);
        public static string EY() => cache[464] ?? Decode(464, 11565, 9);
        public static string Ey() => cache[465] ?? Decode(465, 11574, 10);
        public static string EZ() => cache[466] ?? Decode(466, 11584, 8);
        public static string Ez() => cache[467] ?? Decode(467, 11592, 17);
        public static string eA() => cache[468] ?? Decode(468, 11609, 11);
        public static string ea() => cache[469] ?? Decode(469, 11620, 9);
        public static string eB() => cache[470] ?? Decode(470, 11629, 9);
        public static string eb() => cache[471] ?? Decode(471, 11638, 31);
        public static string eC() => cache[472] ?? Decode(472, 11669, 12);
        public static string ec() => cache[473] ?? Decode(473, 11681, 120);
        public static string eD() => cache[474] ?? Decode(474, 11801, 49);
        public static string ed() => cache[475] ?? Decode(475, 11850, 53);
        public static string eE() => cache[476] ?? Decode(476, 11903, 56);
        public static string ee() => cache[477] ?? Decode(477, 11959, 84);
        public static string eF() => cache[478] ?? Decode(478, 12043, 45);
        public static string ef() => cache[479] ?? Decode(479, 12088, 49);
        public static string eG() => cache[480] ?? Decode(480, 12137, 14);
        public static string eg() => cache[481] ?? Decode(481, 12151, 5);
        /// <summary>
        /// A 345-byte span from 12156 up to 12501, where eh begins.
        /// </summary>
        public static string eH() => cache[482] ?? Decode(482, 12156, 345);
        /// <summary>
        /// 12501 + 340 = 12841, eI's offset, so eH and eh together cover 685 adjoining bytes.
        /// </summary>
        public static string eh() => cache[483] ?? Decode(483, 12501, 340);
        public static string eI() => cache[484] ?? Decode(484, 12841, 25);
        public static string ei() => cache[485] ?? Decode(485, 12866, 25);
        public static string eJ() => cache[486] ?? Decode(486, 12891, 30);
        public static string ej() => cache[487] ?? Decode(487, 12921, 32);
        public static string eK() => cache[488] ?? Decode(488, 12953, 10);
        public static string ek() => cache[489] ?? Decode(489, 12963, 10);
        public static string eL() => cache[490] ?? Decode(490, 12973, 49);
        public static string el() => cache[491] ?? Decode(491, 13022, 45);
        public static string eM() => cache[492] ?? Decode(492, 13067, 17);
        public static string em() => cache[493] ?? Decode(493, 13084, 22);
        public static string eN() => cache[494] ?? Decode(494, 13106, 47);
        public static string en() => cache[495] ?? Decode(495, 13153, 56);
        public static string eO() => cache[496] ?? Decode(496, 13209, 5);
        public static string eo() => cache[497] ?? Decode(497, 13214, 32);
        public static string eP() => cache[498] ?? Decode(498, 13246, 31);
        public static string ep() => cache[499] ?? Decode(499, 13277, 18);
        public static string eQ() => cache[500] ?? Decode(500, 13295, 35);
        public static string eq() => cache[501] ?? Decode(501, 13330, 37);
        public static string eR() => cache[502] ?? Decode(502, 13367, 10);
        public static string er() => cache[503] ?? Decode(503, 13377, 30);
        public static string eS() => cache[504] ?? Decode(504, 13407, 31);
        public static string es() => cache[505] ?? Decode(505, 13438, 12);
        public static string eT() => cache[506] ?? Decode(506, 13450, 18);
        public static string et() => cache[507] ?? Decode(507, 13468, 37);
        public static string eU() => cache[508] ?? Decode(508, 13505, 39);
        public static string eu() => cache[509] ?? Decode(509, 13544, 16);
        public static string eV() => cache[510] ?? Decode(510, 13560, 4);
        public static string ev() => cache[511] ?? Decode(511, 13564, 5);
        public static string eW() => cache[512] ?? Decode(512, 13569, 14);
        public static string ew() => cache[513] ?? Decode(513, 13583, 10);
        public static string eX() => cache[514] ?? Decode(514, 13593, 13);
        public static string ex() => cache[515] ?? Decode(515, 13606, 15);
        public static string eY() => cache[516] ?? Decode(516, 13621, 123);
        public static string ey() => cache[517] ?? Decode(517, 13744, 19);
        public static string eZ() => cache[518] ?? Decode(518, 13763, 9);
        public static string ez() => cache[519] ?? Decode(519, 13772, 12);
        public static string FA() => cache[520] ?? Decode(520, 13784, 104);
        public static string Fa() => cache[521] ?? Decode(521, 13888, 41);
        public static string FB() => cache[522] ?? Decode(522, 13929, 44);
        public static string Fb() => cache[523] ?? Decode(523, 13973, 39);
        public static string FC() => cache[524] ?? Decode(524, 14012, 40);
        public static string Fc() => cache[525] ?? Decode(525, 14052, 82);
        public static string FD() => cache[526] ?? Decode(526, 14134, 80);
        public static string Fd() => cache[527] ?? Decode(527, 14214, 81);
        public static string FE() => cache[528] ?? Decode(528, 14295, 80);
        public static string Fe() => cache[529] ?? Decode(529, 14375, 77);
        public static string FF() => cache[530] ?? Decode(530, 14452, 64);
        public static string Ff() => cache[531] ?? Decode(531, 14516, 59);
        public static string FG() => cache[532] ?? Decode(532, 14575, 58);
        public static string Fg() => cache[533] ?? Decode(533, 14633, 36);
        /// <summary>
        /// The span runs from 14669 for 34 bytes. Slot 534 is the last slot before the literal
        /// accessor Fh, which reads no slot at all.
        /// </summary>
        public static string FH() => cache[534] ?? Decode(534, 14669, 34);
        // A flow-regime code that the code only compares with the other regime codes: it serves
        // its own name, so that the regimes stay apart.
        public static string Fh() => "Fh";
        /// <summary>
        /// FI reads slot 536, not 535, because slot numbers follow the listing and the position
        /// after FH belongs to Fh. The span here starts at 14714 and has 59 bytes.
        /// </summary>
        public static string FI() => cache[536] ?? Decode(536, 14714, 59);
        public static string Fi() => cache[537] ?? Decode(537, 14773, 56);
        public static string FJ() => cache[538] ?? Decode(538, 14829, 73);
        public static string Fj() => cache[539] ?? Decode(539, 14902, 67);
        public static string FK() => cache[540] ?? Decode(540, 14969, 6);
        public static string Fk() => cache[541] ?? Decode(541, 14975, 115);
        public static string FL() => cache[542] ?? Decode(542, 15090, 105);
        public static string Fl() => cache[543] ?? Decode(543, 15195, 77);
        public static string FM() => cache[544] ?? Decode(544, 15272, 69);
        public static string Fm() => cache[545] ?? Decode(545, 15341, 62);
        public static string FN() => cache[546] ?? Decode(546, 15403, 67);
        public static string Fn() => cache[547] ?? Decode(547, 15470, 81);
        public static string FO() => cache[548] ?? Decode(548, 15551, 88);
        public static string Fo() => cache[549] ?? Decode(549, 15639, 67);
        public static string FP() => cache[550] ?? Decode(550, 15706, 68);
        public static string Fp() => cache[551] ?? Decode(551, 15774, 51);
        public static string FQ() => cache[552] ?? Decode(552, 15825, 50);
        public static string Fq() => cache[553] ?? Decode(553, 15875, 1);
        public static string FR() => cache[554] ?? Decode(554, 15876, 12);
        public static string Fr() => cache[555] ?? Decode(555, 15888, 11);
        public static string FS() => cache[556] ?? Decode(556, 15899, 32);
        public static string Fs() => cache[557] ?? Decode(557, 15931, 11);
        public static string FT() => cache[558] ?? Decode(558, 15942, 26);
        public static string Ft() => cache[559] ?? Decode(559, 15968, 9);
        public static string FU() => cache[560] ?? Decode(560, 15977, 3);
        /// <summary>
        /// This is a 742-byte span: 15980 + 742 = 16722, where FV starts.
        /// </summary>
        public static string Fu() => cache[561] ?? Decode(561, 15980, 742);
        public static string FV() => cache[562] ?? Decode(562, 16722, 11);
        public static string Fv() => cache[563] ?? Decode(563, 16733, 300);
        public static string FW() => cache[564] ?? Decode(564, 17033, 417);
        public static string Fw() => cache[565] ?? Decode(565, 17450, 15);
        public static string FX() => cache[566] ?? Decode(566, 17465, 6);
        public static string Fx() => cache[567] ?? Decode(567, 17471, 10);
        /// <summary>
        /// 17481 + 597 = 18078, matching Fy's offset.
        /// </summary>
        public static string FY() => cache[568] ?? Decode(568, 17481, 597);
        public static string Fy() => cache[569] ?? Decode(569, 18078, 223);
        public static string FZ() => cache[570] ?? Decode(570, 18301, 111);
        /// <summary>
        /// The span reads 3020 bytes from 18412, ending just before 21432, the offset fA uses.
        /// Decoding it allocates a string of up to 3020 chars.
        /// </summary>
        public static string Fz() => cache[571] ?? Decode(571, 18412, 3020);
        /// <summary>
        /// 21432 + 147 = 21579, fa's offset, so the chain resumes right after the 3020-byte span.
        /// </summary>
        public static string fA() => cache[572] ?? Decode(572, 21432, 147);
        public static string fa() => cache[573] ?? Decode(573, 21579, 8);
        public static string fB() => cache[574] ?? Decode(574, 21587, 14);
        public static string fb() => cache[575] ?? Decode(575, 21601, 5);
        public static string fC() => cache[576] ?? Decode(576, 21606, 52);
        public static string fc() => cache[577] ?? Decode(577, 21658, 10);
        public static string fD() => cache[578] ?? Decode(578, 21668, 18);
        public static string fd() => cache[579] ?? Decode(579, 21686, 5);
        public static string fE() => cache[580] ?? Decode(580, 21691, 6);
        public static string fe() => cache[581] ?? Decode(581, 21697, 12);
        public static string fF() => cache[582] ?? Decode(582, 21709, 13);
        public static string ff() => cache[583] ?? Decode(583, 21722, 17);
        public static string fG() => cache[584] ?? Decode(584, 21739, 13);
        public static string fg() => cache[585] ?? Decode(585, 21752, 15);
        public static string fH() => cache[586] ?? Decode(586, 21767, 9);
        public static string fh() => cache[587] ?? Decode(587, 21776, 9);
        public static string fI() => cache[588] ?? Decode(588, 21785, 9);
        public static string fi() => cache[589] ?? Decode(589, 21794, 11);
        public static string fJ() => cache[590] ?? Decode(590, 21805, 9);
        public static string fj() => cache[591] ?? Decode(591, 21814, 12);
        public static string fK() => cache[592] ?? Decode(592, 21826, 12);
        public static string fk() => cache[593] ?? Decode(593, 21838, 14);
        public static string fL() => cache[594] ?? Decode(594, 21852, 13);
        public static string fl() => cache[595] ?? Decode(595, 21865, 24);
        public static string fM() => cache[596] ?? Decode(596, 21889, 15);
        public static string fm() => cache[597] ?? Decode(597, 21904, 23);
        public static string fN() => cache[598] ?? Decode(598, 21927, 7);
        public static string fn() => cache[599] ?? Decode(599, 21934, 13);
        public static string fO() => cache[600] ?? Decode(600, 21947, 12);
        public static string fo() => cache[601] ?? Decode(601, 21959, 60);
        /// <summary>
        /// The 503-byte span from 22019 ends before 22522, where fp starts.
        /// </summary>
        public static string fP() => cache[602] ?? Decode(602, 22019, 503);
        public static string fp() => cache[603] ?? Decode(603, 22522, 42);
        public static string fQ() => cache[604] ?? Decode(604, 22564, 15);
        public static string fq() => cache[605] ?? Decode(605, 22579, 23);
        public static string fR() => cache[606] ?? Decode(606, 22602, 64);
        public static string fr() => cache[607] ?? Decode(607, 22666, 20);
        public static string fS() => cache[608] ?? Decode(608, 22686, 23);
        public static string fs() => cache[609] ?? Decode(609, 22709, 33);
        public static string fT() => cache[610] ?? Decode(610, 22742, 18);
        public static string ft() => cache[611] ?? Decode(611, 22760, 22);
        public static string fU() => cache[612] ?? Decode(612, 22782, 20);
        public static string fu() => cache[613] ?? Decode(613, 22802, 1);
        public static string fV() => cache[614] ?? Decode(614, 22803, 26);
        public static string fv() => cache[615] ?? Decode(615, 22829, 1);
        public static string fW() => cache[616] ?? Decode(616, 22830, 1);
        public static string fw() => cache[617] ?? Decode(617, 22831, 38);
        public static string fX() => cache[618] ?? Decode(618, 22869, 3);
        public static string fx() => cache[619] ?? Decode(619, 22872, 8);
        public static string fY() => cache[620] ?? Decode(620, 22880, 28);
        public static string fy() => cache[621] ?? Decode(621, 22908, 3);
        public static string fZ() => cache[622] ?? Decode(622, 22911, 37);
        public static string fz() => cache[623] ?? Decode(623, 22948, 7);
        public static string GA() => cache[624] ?? Decode(624, 22955, 1);
        public static string Ga() => cache[625] ?? Decode(625, 22956, 18);
        public static string GB() => cache[626] ?? Decode(626, 22974, 5);
        public static string Gb() => cache[627] ?? Decode(627, 22979, 11);
        public static string GC() => cache[628] ?? Decode(628, 22990, 50);
        public static string Gc() => cache[629] ?? Decode(629, 23040, 4);
        public static string GD() => cache[630] ?? Decode(630, 23044, 43);
        public static string Gd() => cache[631] ?? Decode(631, 23087, 10);
        public static string GE() => cache[632] ?? Decode(632, 23097, 56);
        public static string Ge() => cache[633] ?? Decode(633, 23153, 3);
        public static string GF() => cache[634] ?? Decode(634, 23156, 30);
        public static string Gf() => cache[635] ?? Decode(635, 23186, 3);
        public static string GG() => cache[636] ?? Decode(636, 23189, 3);
        public static string Gg() => cache[637] ?? Decode(637, 23192, 30);
        public static string GH() => cache[638] ?? Decode(638, 23222, 7);
        public static string Gh() => cache[639] ?? Decode(639, 23229, 38);
        public static string GI() => cache[640] ?? Decode(640, 23267, 3);
        public static string Gi() => cache[641] ?? Decode(641, 23270, 27);
        public static string GJ() => cache[642] ?? Decode(642, 23297, 22);
        public static string Gj() => cache[643] ?? Decode(643, 23319, 83);
        public static string GK() => cache[644] ?? Decode(644, 23402, 18);
        public static string Gk() => cache[645] ?? Decode(645, 23420, 1);
        public static string GL() => cache[646] ?? Decode(646, 23421, 27);
        public static string Gl() => cache[647] ?? Decode(647, 23448, 2);
        public static string GM() => cache[648] ?? Decode(648, 23450, 2);
        public static string Gm() => cache[649] ?? Decode(649, 23452, 45);
        public static string GN() => cache[650] ?? Decode(650, 23497, 4);
        public static string Gn() => cache[651] ?? Decode(651, 23501, 12);
        public static string GO() => cache[652] ?? Decode(652, 23513, 6);
        public static string Go() => cache[653] ?? Decode(653, 23519, 46);
        public static string GP() => cache[654] ?? Decode(654, 23565, 1);
        public static string Gp() => cache[655] ?? Decode(655, 23566, 3);
        public static string GQ() => cache[656] ?? Decode(656, 23569, 41);
        public static string Gq() => cache[657] ?? Decode(657, 23610, 6);
        public static string GR() => cache[658] ?? Decode(658, 23616, 67);
        public static string Gr() => cache[659] ?? Decode(659, 23683, 222);
        public static string GS() => cache[660] ?? Decode(660, 23905, 21);
        public static string Gs() => cache[661] ?? Decode(661, 23926, 16);
        public static string GT() => cache[662] ?? Decode(662, 23942, 14);
        public static string Gt() => cache[663] ?? Decode(663, 23956, 16);
        public static string GU() => cache[664] ?? Decode(664, 23972, 20);
        public static string Gu() => cache[665] ?? Decode(665, 23992, 11);
        public static string GV() => cache[666] ?? Decode(666, 24003, 6);
        public static string Gv() => cache[667] ?? Decode(667, 24009, 25);
        public static string GW() => cache[668] ?? Decode(668, 24034, 31);
        public static string Gw() => cache[669] ?? Decode(669, 24065, 29);
        public static string GX() => cache[670] ?? Decode(670, 24094, 23);
        public static string Gx() => cache[671] ?? Decode(671, 24117, 14);
        public static string GY() => cache[672] ?? Decode(672, 24131, 11);
        public static string Gy() => cache[673] ?? Decode(673, 24142, 27);
        public static string GZ() => cache[674] ?? Decode(674, 24169, 9);
        public static string Gz() => cache[675] ?? Decode(675, 24178, 31);
        public static string gA() => cache[676] ?? Decode(676, 24209, 11);
        public static string ga() => cache[677] ?? Decode(677, 24220, 21);
        public static string gB() => cache[678] ?? Decode(678, 24241, 12);
        public static string gb() => cache[679] ?? Decode(679, 24253, 24);
        public static string gC() => cache[680] ?? Decode(680, 24277, 20);
        public static string gc() => cache[681] ?? Decode(681, 24297, 31);
        public static string gD() => cache[682] ?? Decode(682, 24328, 9);
        public static string gd() => cache[683] ?? Decode(683, 24337, 31);
        public static string gE() => cache[684] ?? Decode(684, 24368, 11);
        public static string ge() => cache[685] ?? Decode(685, 24379, 24);
        public static string gF() => cache[686] ?? Decode(686, 24403, 35);
        /// <summary>
        /// 24438 + 288 = 24726, the offset gG passes.
        /// </summary>
        public static string gf() => cache[687] ?? Decode(687, 24438, 288);
        public static string gG() => cache[688] ?? Decode(688, 24726, 6);
        public static string gg() => cache[689] ?? Decode(689, 24732, 12);
        public static string gH() => cache[690] ?? Decode(690, 24744, 11);
        public static string gh() => cache[691] ?? Decode(691, 24755, 7);
        public static string gI() => cache[692] ?? Decode(692, 24762, 9);
        public static string gi() => cache[693] ?? Decode(693, 24771, 9);
        public static string gJ() => cache[694] ?? Decode(694, 24780, 24);
        public static string gj() => cache[695] ?? Decode(695, 24804, 6);
        public static string gK() => cache[696] ?? Decode(696, 24810, 8);
        public static string gk() => cache[697] ?? Decode(697, 24818, 9);
        public static string gL() => cache[698] ?? Decode(698, 24827, 9);
        public static string gl() => cache[699] ?? Decode(699, 24836, 13);
        public static string gM() => cache[700] ?? Decode(700, 24849, 8);
        public static string gm() => cache[701] ?? Decode(701, 24857, 8);
        public static string gN() => cache[702] ?? Decode(702, 24865, 10);
        public static string gn() => cache[703] ?? Decode(703, 24875, 12);
        public static string gO() => cache[704] ?? Decode(704, 24887, 41);
        public static string go() => cache[705] ?? Decode(705, 24928, 9);
        public static string gP() => cache[706] ?? Decode(706, 24937, 9);
        public static string gp() => cache[707] ?? Decode(707, 24946, 9);
        public static string gQ() => cache[708] ?? Decode(708, 24955, 3);
        public static string gq() => cache[709] ?? Decode(709, 24958, 3);
        public static string gR() => cache[710] ?? Decode(710, 24961, 3);
        public static string gr() => cache[711] ?? Decode(711, 24964, 13);
        /// <summary>
        /// gS and the seven accessors after it through gv read eight-byte spans: 24977, 24985,
        /// 24993, 25001, 25009, 25017, 25025, 25033. Each offset is the previous one plus 8.
        /// </summary>
        public static string gS() => cache[712] ?? Decode(712, 24977, 8);
        public static string gs() => cache[713] ?? Decode(713, 24985, 8);
        public static string gT() => cache[714] ?? Decode(714, 24993, 8);
        public static string gt() => cache[715] ?? Decode(715, 25001, 8);
        public static string gU() => cache[716] ?? Decode(716, 25009, 8);
        public static string gu() => cache[717] ?? Decode(717, 25017, 8);
        public static string gV() => cache[718] ?? Decode(718, 25025, 8);
        public static string gv() => cache[719] ?? Decode(719, 25033, 8);
        public static string gW() => cache[720] ?? Decode(720, 25041, 104);
        public static string gw() => cache[721] ?? Decode(721, 25145, 36);
        public static string gX() => cache[722] ?? Decode(722, 25181, 23);
        public static string gx() => cache[723] ?? Decode(723, 25204, 12);
        public static string gY() => cache[724] ?? Decode(724, 25216, 11);
        public static string gy() => cache[725] ?? Decode(725, 25227, 23);
        public static string gZ() => cache[726] ?? Decode(726, 25250, 32);
        public static string gz() => cache[727] ?? Decode(727, 25282, 39);
        public static string HA() => cache[728] ?? Decode(728, 25321, 41);
        public static string Ha() => cache[729] ?? Decode(729, 25362, 14);
        public static string HB() => cache[730] ?? Decode(730, 25376, 5);
        public static string Hb() => cache[731] ?? Decode(731, 25381, 17);
        public static string HC() => cache[732] ?? Decode(732, 25398, 12);
        public static string Hc() => cache[733] ?? Decode(733, 25410, 13);
        public static string HD() => cache[734] ?? Decode(734, 25423, 7);
        public static string Hd() => cache[735] ?? Decode(735, 25430, 3);
        public static string HE() => cache[736] ?? Decode(736, 25433, 9);
        public static string He() => cache[737] ?? Decode(737, 25442, 21);
        public static string HF() => cache[738] ?? Decode(738, 25463, 7);
        public static string Hf() => cache[739] ?? Decode(739, 25470, 4);
        public static string HG() => cache[740] ?? Decode(740, 25474, 8);
        public static string Hg() => cache[741] ?? Decode(741, 25482, 9);
        public static string HH() => cache[742] ?? Decode(742, 25491, 11);
        public static string Hh() => cache[743] ?? Decode(743, 25502, 108);
        public static string HI() => cache[744] ?? Decode(744, 25610, 49);
        public static string Hi() => cache[745] ?? Decode(745, 25659, 318);
        public static string HJ() => cache[746] ?? Decode(746, 25977, 4);
        public static string Hj() => cache[747] ?? Decode(747, 25981, 5);
        public static string HK() => cache[748] ?? Decode(748, 25986, 10);
        public static string Hk() => cache[749] ?? Decode(749, 25996, 11);
        public static string HL() => cache[750] ?? Decode(750, 26007, 16);
        public static string Hl() => cache[751] ?? Decode(751, 26023, 17);
        public static string HM() => cache[752] ?? Decode(752, 26040, 12);
        public static string Hm() => cache[753] ?? Decode(753, 26052, 17);
        public static string HN() => cache[754] ?? Decode(754, 26069, 8);
        public static string Hn() => cache[755] ?? Decode(755, 26077, 7);
        public static string HO() => cache[756] ?? Decode(756, 26084, 12);
        public static string Ho() => cache[757] ?? Decode(757, 26096, 11);
        public static string HP() => cache[758] ?? Decode(758, 26107, 8);
        public static string Hp() => cache[759] ?? Decode(759, 26115, 7);
        public static string HQ() => cache[760] ?? Decode(760, 26122, 7);
        public static string Hq() => cache[761] ?? Decode(761, 26129, 9);
        public static string HR() => cache[762] ?? Decode(762, 26138, 28);
        public static string Hr() => cache[763] ?? Decode(763, 26166, 29);
        public static string HS() => cache[764] ?? Decode(764, 26195, 23);
        public static string Hs() => cache[765] ?? Decode(765, 26218, 47);
        public static string HT() => cache[766] ?? Decode(766, 26265, 5);
        public static string Ht() => cache[767] ?? Decode(767, 26270, 21);
        public static string HU() => cache[768] ?? Decode(768, 26291, 8);
        public static string Hu() => cache[769] ?? Decode(769, 26299, 7);
        public static string HV() => cache[770] ?? Decode(770, 26306, 7);
        public static string Hv() => cache[771] ?? Decode(771, 26313, 26);
        public static string HW() => cache[772] ?? Decode(772, 26339, 92);
        public static string Hw() => cache[773] ?? Decode(773, 26431, 32);
        public static string HX() => cache[774] ?? Decode(774, 26463, 41);
        public static string Hx() => cache[775] ?? Decode(775, 26504, 14);
        public static string HY() => cache[776] ?? Decode(776, 26518, 12);
        public static string Hy() => cache[777] ?? Decode(777, 26530, 17);
        public static string HZ() => cache[778] ?? Decode(778, 26547, 16);
        public static string Hz() => cache[779] ?? Decode(779, 26563, 7);
        public static string hA() => cache[780] ?? Decode(780, 26570, 10);
        public static string ha() => cache[781] ?? Decode(781, 26580, 8);
        public static string hB() => cache[782] ?? Decode(782, 26588, 69);
        public static string hb() => cache[783] ?? Decode(783, 26657, 45);
        public static string hC() => cache[784] ?? Decode(784, 26702, 233);
        public static string hc() => cache[785] ?? Decode(785, 26935, 75);
        /// <summary>
        /// The span is 555 bytes: 27010 + 555 = 27565, the start of hd.
        /// </summary>
        public static string hD() => cache[786] ?? Decode(786, 27010, 555);
        public static string hd() => cache[787] ?? Decode(787, 27565, 6);
        public static string hE() => cache[788] ?? Decode(788, 27571, 9);
        public static string he() => cache[789] ?? Decode(789, 27580, 11);
        public static string hF() => cache[790] ?? Decode(790, 27591, 19);
        public static string hf() => cache[791] ?? Decode(791, 27610, 33);
        public static string hG() => cache[792] ?? Decode(792, 27643, 33);
        public static string hg() => cache[793] ?? Decode(793, 27676, 9);
        public static string hH() => cache[794] ?? Decode(794, 27685, 13);
        public static string hh() => cache[795] ?? Decode(795, 27698, 7);
        public static string hI() => cache[796] ?? Decode(796, 27705, 8);
        public static string hi() => cache[797] ?? Decode(797, 27713, 11);
        public static string hJ() => cache[798] ?? Decode(798, 27724, 8);
        public static string hj() => cache[799] ?? Decode(799, 27732, 7);
        public static string hK() => cache[800] ?? Decode(800, 27739, 9);
        public static string hk() => cache[801] ?? Decode(801, 27748, 12);
        public static string hL() => cache[802] ?? Decode(802, 27760, 8);
        public static string hl() => cache[803] ?? Decode(803, 27768, 10);
        public static string hM() => cache[804] ?? Decode(804, 27778, 11);
        public static string hm() => cache[805] ?? Decode(805, 27789, 38);
        public static string hN() => cache[806] ?? Decode(806, 27827, 11);
        public static string hn() => cache[807] ?? Decode(807, 27838, 286);
        public static string hO() => cache[808] ?? Decode(808, 28124, 7);
        public static string ho() => cache[809] ?? Decode(809, 28131, 12);
        public static string hP() => cache[810] ?? Decode(810, 28143, 11);
        public static string hp() => cache[811] ?? Decode(811, 28154, 11);
        public static string hQ() => cache[812] ?? Decode(812, 28165, 23);
        public static string hq() => cache[813] ?? Decode(813, 28188, 17);
        public static string hR() => cache[814] ?? Decode(814, 28205, 16);
        public static string hr() => cache[815] ?? Decode(815, 28221, 10);
        public static string hS() => cache[816] ?? Decode(816, 28231, 11);
        public static string hs() => cache[817] ?? Decode(817, 28242, 9);
        public static string hT() => cache[818] ?? Decode(818, 28251, 10);
        public static string ht() => cache[819] ?? Decode(819, 28261, 13);
        public static string hU() => cache[820] ?? Decode(820, 28274, 12);
        public static string hu() => cache[821] ?? Decode(821, 28286, 10);
        public static string hV() => cache[822] ?? Decode(822, 28296, 94);
        public static string hv() => cache[823] ?? Decode(823, 28390, 49);
        /// <summary>
        /// 28439 + 584 = 29023, the offset hw uses.
        /// </summary>
        public static string hW() => cache[824] ?? Decode(824, 28439, 584);
        public static string hw() => cache[825] ?? Decode(825, 29023, 6);
        public static string hX() => cache[826] ?? Decode(826, 29029, 11);
        public static string hx() => cache[827] ?? Decode(827, 29040, 6);
        public static string hY() => cache[828] ?? Decode(828, 29046, 6);
        public static string hy() => cache[829] ?? Decode(829, 29052, 32);
        public static string hZ() => cache[830] ?? Decode(830, 29084, 7);
        public static string hz() => cache[831] ?? Decode(831, 29091, 18);
        public static string IA() => cache[832] ?? Decode(832, 29109, 6);
        public static string Ia() => cache[833] ?? Decode(833, 29115, 10);
        public static string IB() => cache[834] ?? Decode(834, 29125, 42);
        public static string Ib() => cache[835] ?? Decode(835, 29167, 10);
        public static string IC() => cache[836] ?? Decode(836, 29177, 15);
        public static string Ic() => cache[837] ?? Decode(837, 29192, 13);
        public static string ID() => cache[838] ?? Decode(838, 29205, 41);
        public static string Id() => cache[839] ?? Decode(839, 29246, 5);
        public static string IE() => cache[840] ?? Decode(840, 29251, 7);
        public static string Ie() => cache[841] ?? Decode(841, 29258, 23);
        public static string IF() => cache[842] ?? Decode(842, 29281, 12);
        public static string If() => cache[843] ?? Decode(843, 29293, 5);
        public static string IG() => cache[844] ?? Decode(844, 29298, 8);
        public static string Ig() => cache[845] ?? Decode(845, 29306, 7);
        public static string IH() => cache[846] ?? Decode(846, 29313, 7);
        public static string Ih() => cache[847] ?? Decode(847, 29320, 7);
        public static string II() => cache[848] ?? Decode(848, 29327, 8);
        public static string Ii() => cache[849] ?? Decode(849, 29335, 9);
        public static string IJ() => cache[850] ?? Decode(850, 29344, 11);
        public static string Ij() => cache[851] ?? Decode(851, 29355, 58);
        public static string IK() => cache[852] ?? Decode(852, 29413, 16);
        public static string Ik() => cache[853] ?? Decode(853, 29429, 14);
        public static string IL() => cache[854] ?? Decode(854, 29443, 9);
        public static string Il() => cache[855] ?? Decode(855, 29452, 8);
        public static string IM() => cache[856] ?? Decode(856, 29460, 8);
        public static string Im() => cache[857] ?? Decode(857, 29468, 8);
        public static string IN() => cache[858] ?? Decode(858, 29476, 47);
        public static string In() => cache[859] ?? Decode(859, 29523, 10);
        public static string IO() => cache[860] ?? Decode(860, 29533, 275);
        public static string Io() => cache[861] ?? Decode(861, 29808, 52);
        public static string IP() => cache[862] ?? Decode(862, 29860, 14);
        public static string Ip() => cache[863] ?? Decode(863, 29874, 180);
        public static string IQ() => cache[864] ?? Decode(864, 30054, 55);
        public static string Iq() => cache[865] ?? Decode(865, 30109, 8);
        public static string IR() => cache[866] ?? Decode(866, 30117, 22);
        public static string Ir() => cache[867] ?? Decode(867, 30139, 25);
        public static string IS() => cache[868] ?? Decode(868, 30164, 24);
        public static string Is() => cache[869] ?? Decode(869, 30188, 7);
        public static string IT() => cache[870] ?? Decode(870, 30195, 12);
        public static string It() => cache[871] ?? Decode(871, 30207, 12);
        public static string IU() => cache[872] ?? Decode(872, 30219, 7);
        public static string Iu() => cache[873] ?? Decode(873, 30226, 62);
        public static string IV() => cache[874] ?? Decode(874, 30288, 29);
        /// <summary>
        /// This is a 349-byte span: 30317 + 349 = 30666, IW's start.
        /// </summary>
        public static string Iv() => cache[875] ?? Decode(875, 30317, 349);
        public static string IW() => cache[876] ?? Decode(876, 30666, 58);
        public static string Iw() => cache[877] ?? Decode(877, 30724, 17);
        public static string IX() => cache[878] ?? Decode(878, 30741, 14);
        public static string Ix() => cache[879] ?? Decode(879, 30755, 11);
        public static string IY() => cache[880] ?? Decode(880, 30766, 15);
        public static string Iy() => cache[881] ?? Decode(881, 30781, 7);
        public static string IZ() => cache[882] ?? Decode(882, 30788, 9);
        public static string Iz() => cache[883] ?? Decode(883, 30797, 8);
        public static string iA() => cache[884] ?? Decode(884, 30805, 8);
        public static string ia() => cache[885] ?? Decode(885, 30813, 10);
        public static string iB() => cache[886] ?? Decode(886, 30823, 9);
        public static string ib() => cache[887] ?? Decode(887, 30832, 45);
        public static string iC() => cache[888] ?? Decode(888, 30877, 30);
        public static string ic() => cache[889] ?? Decode(889, 30907, 11);
        public static string iD() => cache[890] ?? Decode(890, 30918, 11);
        public static string id() => cache[891] ?? Decode(891, 30929, 13);
        public static string iE() => cache[892] ?? Decode(892, 30942, 28);
        public static string ie() => cache[893] ?? Decode(893, 30970, 39);
        public static string iF() => cache[894] ?? Decode(894, 31009, 408);
        /// <summary>
        /// The @ prefix makes the keyword if usable as the method name. This accessor's span is
        /// only 5 bytes at 31417.
        /// </summary>
        public static string @if() => cache[895] ?? Decode(895, 31417, 5);
        public static string iG() => cache[896] ?? Decode(896, 31422, 10);
        public static string ig() => cache[897] ?? Decode(897, 31432, 16);
        public static string iH() => cache[898] ?? Decode(898, 31448, 4);
        public static string ih() => cache[899] ?? Decode(899, 31452, 10);
        public static string iI() => cache[900] ?? Decode(900, 31462, 10);
        public static string ii() => cache[901] ?? Decode(901, 31472, 8);
        public static string iJ() => cache[902] ?? Decode(902, 31480, 7);
        public static string ij() => cache[903] ?? Decode(903, 31487, 8);
        public static string iK() => cache[904] ?? Decode(904, 31495, 8);
        public static string ik() => cache[905] ?? Decode(905, 31503, 7);
        public static string iL() => cache[906] ?? Decode(906, 31510, 10);
        public static string il() => cache[907] ?? Decode(907, 31520, 10);
        public static string iM() => cache[908] ?? Decode(908, 31530, 8);
        public static string im() => cache[909] ?? Decode(909, 31538, 9);
        public static string iN() => cache[910] ?? Decode(910, 31547, 9);
        /// <summary>
        /// The @ prefix is needed because in is a keyword. The 8-byte span runs 31556 to 31563.
        /// </summary>
        public static string @in() => cache[911] ?? Decode(911, 31556, 8);
        public static string iO() => cache[912] ?? Decode(912, 31564, 52);
        public static string io() => cache[913] ?? Decode(913, 31616, 267);
        public static string iP() => cache[914] ?? Decode(914, 31883, 38);
        public static string ip() => cache[915] ?? Decode(915, 31921, 131);
        public static string iQ() => cache[916] ?? Decode(916, 32052, 24);
        public static string iq() => cache[917] ?? Decode(917, 32076, 132);
        public static string iR() => cache[918] ?? Decode(918, 32208, 4);
        public static string ir() => cache[919] ?? Decode(919, 32212, 8);
        public static string iS() => cache[920] ?? Decode(920, 32220, 5);
        /// <summary>
        /// is is a keyword, hence the @ prefix. The span is 12 bytes from 32225.
        /// </summary>
        public static string @is() => cache[921] ?? Decode(921, 32225, 12);
        public static string iT() => cache[922] ?? Decode(922, 32237, 13);
        public static string it() => cache[923] ?? Decode(923, 32250, 11);
        public static string iU() => cache[924] ?? Decode(924, 32261, 12);
        public static string iu() => cache[925] ?? Decode(925, 32273, 30);
        public static string iV() => cache[926] ?? Decode(926, 32303, 29);
        public static string iv() => cache[927] ?? Decode(927, 32332, 16);
        public static string iW() => cache[928] ?? Decode(928, 32348, 40);
        public static string iw() => cache[929] ?? Decode(929, 32388, 141);
        public static string iX() => cache[930] ?? Decode(930, 32529, 3);
        public static string ix() => cache[931] ?? Decode(931, 32532, 8);
        public static string iY() => cache[932] ?? Decode(932, 32540, 57);
        public static string iy() => cache[933] ?? Decode(933, 32597, 13);
        public static string iZ() => cache[934] ?? Decode(934, 32610, 60);
        public static string iz() => cache[935] ?? Decode(935, 32670, 78);
        public static string JA() => cache[936] ?? Decode(936, 32748, 164);
        public static string Ja() => cache[937] ?? Decode(937, 32912, 107);
        public static string JB() => cache[938] ?? Decode(938, 33019, 193);
        public static string Jb() => cache[939] ?? Decode(939, 33212, 282);
        public static string JC() => cache[940] ?? Decode(940, 33494, 190);
        public static string Jc() => cache[941] ?? Decode(941, 33684, 185);
        public static string JD() => cache[942] ?? Decode(942, 33869, 146);
        public static string Jd() => cache[943] ?? Decode(943, 34015, 169);
        /// <summary>
        /// 34184 + 360 = 34544, Je's offset.
        /// </summary>
        public static string JE() => cache[944] ?? Decode(944, 34184, 360);
        public static string Je() => cache[945] ?? Decode(945, 34544, 264);
        public static string JF() => cache[946] ?? Decode(946, 34808, 20);
        public static string Jf() => cache[947] ?? Decode(947, 34828, 115);
        public static string JG() => cache[948] ?? Decode(948, 34943, 304);
        public static string Jg() => cache[949] ?? Decode(949, 35247, 5);
        public static string JH() => cache[950] ?? Decode(950, 35252, 7);
        public static string Jh() => cache[951] ?? Decode(951, 35259, 47);
        public static string JI() => cache[952] ?? Decode(952, 35306, 31);
        public static string Ji() => cache[953] ?? Decode(953, 35337, 13);
        public static string JJ() => cache[954] ?? Decode(954, 35350, 12);
        public static string Jj() => cache[955] ?? Decode(955, 35362, 5);
        public static string JK() => cache[956] ?? Decode(956, 35367, 11);
        public static string Jk() => cache[957] ?? Decode(957, 35378, 22);
        public static string JL() => cache[958] ?? Decode(958, 35400, 39);
        public static string Jl() => cache[959] ?? Decode(959, 35439, 36);
        public static string JM() => cache[960] ?? Decode(960, 35475, 43);
        public static string Jm() => cache[961] ?? Decode(961, 35518, 27);
        public static string JN() => cache[962] ?? Decode(962, 35545, 7);
        public static string Jn() => cache[963] ?? Decode(963, 35552, 32);
        public static string JO() => cache[964] ?? Decode(964, 35584, 37);
        public static string Jo() => cache[965] ?? Decode(965, 35621, 5);
        public static string JP() => cache[966] ?? Decode(966, 35626, 10);
        public static string Jp() => cache[967] ?? Decode(967, 35636, 5);
        public static string JQ() => cache[968] ?? Decode(968, 35641, 7);
        public static string Jq() => cache[969] ?? Decode(969, 35648, 6);
        public static string JR() => cache[970] ?? Decode(970, 35654, 8);
        public static string Jr() => cache[971] ?? Decode(971, 35662, 13);
        public static string JS() => cache[972] ?? Decode(972, 35675, 15);
        /// <summary>
        /// The 429-byte span runs from 35690 to 36118. JT starts at 36119.
        /// </summary>
        public static string Js() => cache[973] ?? Decode(973, 35690, 429);
        public static string JT() => cache[974] ?? Decode(974, 36119, 21);
        public static string Jt() => cache[975] ?? Decode(975, 36140, 35);
        public static string JU() => cache[976] ?? Decode(976, 36175, 73);
        public static string Ju() => cache[977] ?? Decode(977, 36248, 11);
        public static string JV() => cache[978] ?? Decode(978, 36259, 5);
        public static string Jv() => cache[979] ?? Decode(979, 36264, 25);
        public static string JW() => cache[980] ?? Decode(980, 36289, 41);
        public static string Jw() => cache[981] ?? Decode(981, 36330, 19);
        public static string JX() => cache[982] ?? Decode(982, 36349, 44);
        public static string Jx() => cache[983] ?? Decode(983, 36393, 34);
        public static string JY() => cache[984] ?? Decode(984, 36427, 47);
        public static string Jy() => cache[985] ?? Decode(985, 36474, 42);
        public static string JZ() => cache[986] ?? Decode(986, 36516, 33);
        public static string Jz() => cache[987] ?? Decode(987, 36549, 49);
        public static string jA() => cache[988] ?? Decode(988, 36598, 67);
        public static string ja() => cache[989] ?? Decode(989, 36665, 23);
        public static string jB() => cache[990] ?? Decode(990, 36688, 96);
        public static string jb() => cache[991] ?? Decode(991, 36784, 12);
        // A flow-regime code that the code only compares with the other regime codes: it serves
        // its own name, so that the regimes stay apart.
        public static string jC() => "jC";
        /// <summary>
        /// jc reads slot 993, one past the 992 that the listing position of jC would take. jC
        /// returns a literal, so slot 993 follows jb's 991 in reading order.
        /// </summary>
        public static string jc() => cache[993] ?? Decode(993, 36815, 23);
        public static string jD() => cache[994] ?? Decode(994, 36838, 30);
        public static string jd() => cache[995] ?? Decode(995, 36868, 43);
        public static string jE() => cache[996] ?? Decode(996, 36911, 45);
        public static string je() => cache[997] ?? Decode(997, 36956, 11);
        public static string jF() => cache[998] ?? Decode(998, 36967, 49);
        public static string jf() => cache[999] ?? Decode(999, 37016, 58);
        public static string jG() => cache[1000] ?? Decode(1000, 37074, 56);
        public static string jg() => cache[1001] ?? Decode(1001, 37130, 43);
        public static string jH() => cache[1002] ?? Decode(1002, 37173, 56);
        public static string jh() => cache[1003] ?? Decode(1003, 37229, 25);
        public static string jI() => cache[1004] ?? Decode(1004, 37254, 3);
        public static string ji() => cache[1005] ?? Decode(1005, 37257, 8);
        public static string jJ() => cache[1006] ?? Decode(1006, 37265, 48);
        public static string jj() => cache[1007] ?? Decode(1007, 37313, 8);
        public static string jK() => cache[1008] ?? Decode(1008, 37321, 32);
        public static string jk() => cache[1009] ?? Decode(1009, 37353, 3);
        public static string jL() => cache[1010] ?? Decode(1010, 37356, 3);
        public static string jl() => cache[1011] ?? Decode(1011, 37359, 40);
        public static string jM() => cache[1012] ?? Decode(1012, 37399, 32);
        public static string jm() => cache[1013] ?? Decode(1013, 37431, 40);
        public static string jN() => cache[1014] ?? Decode(1014, 37471, 73);
        public static string jn() => cache[1015] ?? Decode(1015, 37544, 9);
        // A flow-regime code that the code only compares with the other regime codes: it serves
        // its own name, so that the regimes stay apart.
        public static string jO() => "jO";
        /// <summary>
        /// jo reads slot 1017, which follows jn's 1015 in reading order. The position in between
        /// belongs to the literal accessor jO.
        /// </summary>
        public static string jo() => cache[1017] ?? Decode(1017, 37566, 43);
        public static string jP() => cache[1018] ?? Decode(1018, 37609, 74);
        public static string jp() => cache[1019] ?? Decode(1019, 37683, 9);
        /// <summary>
        /// 37692 + 259 = 37951, the offset jq uses.
        /// </summary>
        public static string jQ() => cache[1020] ?? Decode(1020, 37692, 259);
        public static string jq() => cache[1021] ?? Decode(1021, 37951, 107);
        public static string jR() => cache[1022] ?? Decode(1022, 38058, 171);
        public static string jr() => cache[1023] ?? Decode(1023, 38229, 40);
        public static string jS() => cache[1024] ?? Decode(1024, 38269, 59);
        public static string js() => cache[1025] ?? Decode(1025, 38328, 42);
        public static string jT() => cache[1026] ?? Decode(1026, 38370, 28);
        public static string jt() => cache[1027] ?? Decode(1027, 38398, 49);
        public static string jU() => cache[1028] ?? Decode(1028, 38447, 180);
        public static string ju() => cache[1029] ?? Decode(1029, 38627, 186);
        public static string jV() => cache[1030] ?? Decode(1030, 38813, 4);
        public static string jv() => cache[1031] ?? Decode(1031, 38817, 43);
        public static string jW() => cache[1032] ?? Decode(1032, 38860, 10);
        public static string jw() => cache[1033] ?? Decode(1033, 38870, 59);
        public static string jX() => cache[1034] ?? Decode(1034, 38929, 3);
        public static string jx() => cache[1035] ?? Decode(1035, 38932, 47);
        public static string jY() => cache[1036] ?? Decode(1036, 38979, 11);
        public static string jy() => cache[1037] ?? Decode(1037, 38990, 70);
        public static string jZ() => cache[1038] ?? Decode(1038, 39060, 8);
        public static string jz() => cache[1039] ?? Decode(1039, 39068, 59);
        public static string KA() => cache[1040] ?? Decode(1040, 39127, 15);
        public static string Ka() => cache[1041] ?? Decode(1041, 39142, 43);
        public static string KB() => cache[1042] ?? Decode(1042, 39185, 15);
        public static string Kb() => cache[1043] ?? Decode(1043, 39200, 43);
        public static string KC() => cache[1044] ?? Decode(1044, 39243, 18);
        public static string Kc() => cache[1045] ?? Decode(1045, 39261, 73);
        public static string KD() => cache[1046] ?? Decode(1046, 39334, 14);
        public static string Kd() => cache[1047] ?? Decode(1047, 39348, 60);
        public static string KE() => cache[1048] ?? Decode(1048, 39408, 19);
        public static string Ke() => cache[1049] ?? Decode(1049, 39427, 60);
        public static string KF() => cache[1050] ?? Decode(1050, 39487, 22);
        public static string Kf() => cache[1051] ?? Decode(1051, 39509, 65);
        public static string KG() => cache[1052] ?? Decode(1052, 39574, 18);
        public static string Kg() => cache[1053] ?? Decode(1053, 39592, 64);
        public static string KH() => cache[1054] ?? Decode(1054, 39656, 22);
        public static string Kh() => cache[1055] ?? Decode(1055, 39678, 65);
        public static string KI() => cache[1056] ?? Decode(1056, 39743, 22);
        public static string Ki() => cache[1057] ?? Decode(1057, 39765, 64);
        public static string KJ() => cache[1058] ?? Decode(1058, 39829, 20);
        public static string Kj() => cache[1059] ?? Decode(1059, 39849, 65);
        public static string KK() => cache[1060] ?? Decode(1060, 39914, 21);
        public static string Kk() => cache[1061] ?? Decode(1061, 39935, 72);
        public static string KL() => cache[1062] ?? Decode(1062, 40007, 19);
        public static string Kl() => cache[1063] ?? Decode(1063, 40026, 63);
        public static string KM() => cache[1064] ?? Decode(1064, 40089, 22);
        public static string Km() => cache[1065] ?? Decode(1065, 40111, 72);
        public static string KN() => cache[1066] ?? Decode(1066, 40183, 148);
        public static string Kn() => cache[1067] ?? Decode(1067, 40331, 36);
        /// <summary>
        /// 40367 + 254 = 40621, matching Ko's offset.
        /// </summary>
        public static string KO() => cache[1068] ?? Decode(1068, 40367, 254);
        public static string Ko() => cache[1069] ?? Decode(1069, 40621, 14);
        public static string KP() => cache[1070] ?? Decode(1070, 40635, 46);
        public static string Kp() => cache[1071] ?? Decode(1071, 40681, 70);
        public static string KQ() => cache[1072] ?? Decode(1072, 40751, 12);
        public static string Kq() => cache[1073] ?? Decode(1073, 40763, 7);
        public static string KR() => cache[1074] ?? Decode(1074, 40770, 60);
        public static string Kr() => cache[1075] ?? Decode(1075, 40830, 80);
        public static string KS() => cache[1076] ?? Decode(1076, 40910, 16);
        public static string Ks() => cache[1077] ?? Decode(1077, 40926, 2);
        public static string KT() => cache[1078] ?? Decode(1078, 40928, 112);
        public static string Kt() => cache[1079] ?? Decode(1079, 41040, 140);
        public static string KU() => cache[1080] ?? Decode(1080, 41180, 225);
        public static string Ku() => cache[1081] ?? Decode(1081, 41405, 27);
        public static string KV() => cache[1082] ?? Decode(1082, 41432, 40);
        /// <summary>
        /// The 420-byte span starts at 41472 and ends before 41892, where KW begins.
        /// </summary>
        public static string Kv() => cache[1083] ?? Decode(1083, 41472, 420);
        public static string KW() => cache[1084] ?? Decode(1084, 41892, 33);
        public static string Kw() => cache[1085] ?? Decode(1085, 41925, 32);
        public static string KX() => cache[1086] ?? Decode(1086, 41957, 142);
        public static string Kx() => cache[1087] ?? Decode(1087, 42099, 18);
        public static string KY() => cache[1088] ?? Decode(1088, 42117, 12);
        public static string Ky() => cache[1089] ?? Decode(1089, 42129, 3);
        public static string KZ() => cache[1090] ?? Decode(1090, 42132, 6);
        public static string Kz() => cache[1091] ?? Decode(1091, 42138, 20);
        public static string kA() => cache[1092] ?? Decode(1092, 42158, 4);
        /// <summary>
        /// ka and the four accessors after it through kc read two-byte spans at 42162, 42164,
        /// 42166, 42168 and 42170. kD then starts at 42172.
        /// </summary>
        public static string ka() => cache[1093] ?? Decode(1093, 42162, 2);
        public static string kB() => cache[1094] ?? Decode(1094, 42164, 2);
        public static string kb() => cache[1095] ?? Decode(1095, 42166, 2);
        public static string kC() => cache[1096] ?? Decode(1096, 42168, 2);
        public static string kc() => cache[1097] ?? Decode(1097, 42170, 2);
        public static string kD() => cache[1098] ?? Decode(1098, 42172, 40);
        public static string kd() => cache[1099] ?? Decode(1099, 42212, 91);
        public static string kE() => cache[1100] ?? Decode(1100, 42303, 10);
        public static string ke() => cache[1101] ?? Decode(1101, 42313, 64);
        public static string kF() => cache[1102] ?? Decode(1102, 42377, 13);
        public static string kf() => cache[1103] ?? Decode(1103, 42390, 17);
        public static string kG() => cache[1104] ?? Decode(1104, 42407, 8);
        public static string kg() => cache[1105] ?? Decode(1105, 42415, 17);
        public static string kH() => cache[1106] ?? Decode(1106, 42432, 14);
        public static string kh() => cache[1107] ?? Decode(1107, 42446, 86);
        public static string kI() => cache[1108] ?? Decode(1108, 42532, 30);
        public static string ki() => cache[1109] ?? Decode(1109, 42562, 12);
        public static string kJ() => cache[1110] ?? Decode(1110, 42574, 186);
        public static string kj() => cache[1111] ?? Decode(1111, 42760, 167);
        public static string kK() => cache[1112] ?? Decode(1112, 42927, 23);
        public static string kk() => cache[1113] ?? Decode(1113, 42950, 31);
        public static string kL() => cache[1114] ?? Decode(1114, 42981, 13);
        public static string kl() => cache[1115] ?? Decode(1115, 42994, 70);
        public static string kM() => cache[1116] ?? Decode(1116, 43064, 4);
        public static string km() => cache[1117] ?? Decode(1117, 43068, 66);
        public static string kN() => cache[1118] ?? Decode(1118, 43134, 5);
        public static string kn() => cache[1119] ?? Decode(1119, 43139, 11);
        public static string kO() => cache[1120] ?? Decode(1120, 43150, 27);
        public static string ko() => cache[1121] ?? Decode(1121, 43177, 7);
        public static string kP() => cache[1122] ?? Decode(1122, 43184, 12);
        public static string kp() => cache[1123] ?? Decode(1123, 43196, 6);
        public static string kQ() => cache[1124] ?? Decode(1124, 43202, 8);
        public static string kq() => cache[1125] ?? Decode(1125, 43210, 42);
        public static string kR() => cache[1126] ?? Decode(1126, 43252, 60);
        public static string kr() => cache[1127] ?? Decode(1127, 43312, 14);
        public static string kS() => cache[1128] ?? Decode(1128, 43326, 4);
        public static string ks() => cache[1129] ?? Decode(1129, 43330, 55);
        public static string kT() => cache[1130] ?? Decode(1130, 43385, 7);
        public static string kt() => cache[1131] ?? Decode(1131, 43392, 151);
        public static string kU() => cache[1132] ?? Decode(1132, 43543, 54);
        public static string ku() => cache[1133] ?? Decode(1133, 43597, 43);
        public static string kV() => cache[1134] ?? Decode(1134, 43640, 75);
        public static string kv() => cache[1135] ?? Decode(1135, 43715, 35);
        public static string kW() => cache[1136] ?? Decode(1136, 43750, 149);
        public static string kw() => cache[1137] ?? Decode(1137, 43899, 162);
        public static string kX() => cache[1138] ?? Decode(1138, 44061, 60);
        public static string kx() => cache[1139] ?? Decode(1139, 44121, 56);
        public static string kY() => cache[1140] ?? Decode(1140, 44177, 53);
        public static string ky() => cache[1141] ?? Decode(1141, 44230, 9);
        public static string kZ() => cache[1142] ?? Decode(1142, 44239, 10);
        public static string kz() => cache[1143] ?? Decode(1143, 44249, 8);
        public static string LA() => cache[1144] ?? Decode(1144, 44257, 9);
        public static string La() => cache[1145] ?? Decode(1145, 44266, 9);
        public static string LB() => cache[1146] ?? Decode(1146, 44275, 36);
        public static string Lb() => cache[1147] ?? Decode(1147, 44311, 120);
        /// <summary>
        /// 44431 + 334 = 44765, which is Lc's offset.
        /// </summary>
        public static string LC() => cache[1148] ?? Decode(1148, 44431, 334);
        public static string Lc() => cache[1149] ?? Decode(1149, 44765, 106);
        public static string LD() => cache[1150] ?? Decode(1150, 44871, 54);
        public static string Ld() => cache[1151] ?? Decode(1151, 44925, 40);
        public static string LE() => cache[1152] ?? Decode(1152, 44965, 105);
        public static string Le() => cache[1153] ?? Decode(1153, 45070, 179);
        public static string LF() => cache[1154] ?? Decode(1154, 45249, 109);
        public static string Lf() => cache[1155] ?? Decode(1155, 45358, 69);
        public static string LG() => cache[1156] ?? Decode(1156, 45427, 64);
        public static string Lg() => cache[1157] ?? Decode(1157, 45491, 11);
        public static string LH() => cache[1158] ?? Decode(1158, 45502, 57);
        public static string Lh() => cache[1159] ?? Decode(1159, 45559, 14);
        public static string LI() => cache[1160] ?? Decode(1160, 45573, 15);
        public static string Li() => cache[1161] ?? Decode(1161, 45588, 22);
        public static string LJ() => cache[1162] ?? Decode(1162, 45610, 2);
        public static string Lj() => cache[1163] ?? Decode(1163, 45612, 2);
        public static string LK() => cache[1164] ?? Decode(1164, 45614, 24);
        public static string Lk() => cache[1165] ?? Decode(1165, 45638, 4);
        public static string LL() => cache[1166] ?? Decode(1166, 45642, 12);
        public static string Ll() => cache[1167] ?? Decode(1167, 45654, 51);
        public static string LM() => cache[1168] ?? Decode(1168, 45705, 16);
        public static string Lm() => cache[1169] ?? Decode(1169, 45721, 10);
        public static string LN() => cache[1170] ?? Decode(1170, 45731, 21);
        public static string Ln() => cache[1171] ?? Decode(1171, 45752, 8);
        public static string LO() => cache[1172] ?? Decode(1172, 45760, 5);
        public static string Lo() => cache[1173] ?? Decode(1173, 45765, 13);
        public static string LP() => cache[1174] ?? Decode(1174, 45778, 5);
        public static string Lp() => cache[1175] ?? Decode(1175, 45783, 19);
        public static string LQ() => cache[1176] ?? Decode(1176, 45802, 13);
        public static string Lq() => cache[1177] ?? Decode(1177, 45815, 10);
        public static string LR() => cache[1178] ?? Decode(1178, 45825, 16);
        public static string Lr() => cache[1179] ?? Decode(1179, 45841, 20);
        public static string LS() => cache[1180] ?? Decode(1180, 45861, 72);
        public static string Ls() => cache[1181] ?? Decode(1181, 45933, 22);
        public static string LT() => cache[1182] ?? Decode(1182, 45955, 9);
        public static string Lt() => cache[1183] ?? Decode(1183, 45964, 17);
        public static string LU() => cache[1184] ?? Decode(1184, 45981, 11);
        public static string Lu() => cache[1185] ?? Decode(1185, 45992, 13);
        public static string LV() => cache[1186] ?? Decode(1186, 46005, 12);
        public static string Lv() => cache[1187] ?? Decode(1187, 46017, 10);
        public static string LW() => cache[1188] ?? Decode(1188, 46027, 8);
        public static string Lw() => cache[1189] ?? Decode(1189, 46035, 4);
        public static string LX() => cache[1190] ?? Decode(1190, 46039, 27);
        public static string Lx() => cache[1191] ?? Decode(1191, 46066, 27);
        public static string LY() => cache[1192] ?? Decode(1192, 46093, 12);
        public static string Ly() => cache[1193] ?? Decode(1193, 46105, 18);
        public static string LZ() => cache[1194] ?? Decode(1194, 46123, 18);
        public static string Lz() => cache[1195] ?? Decode(1195, 46141, 18);
        public static string lA() => cache[1196] ?? Decode(1196, 46159, 21);
        public static string la() => cache[1197] ?? Decode(1197, 46180, 53);
        public static string lB() => cache[1198] ?? Decode(1198, 46233, 32);
        public static string lb() => cache[1199] ?? Decode(1199, 46265, 13);
        public static string lC() => cache[1200] ?? Decode(1200, 46278, 22);
        public static string lc() => cache[1201] ?? Decode(1201, 46300, 28);
        public static string lD() => cache[1202] ?? Decode(1202, 46328, 6);
        public static string ld() => cache[1203] ?? Decode(1203, 46334, 5);
        public static string lE() => cache[1204] ?? Decode(1204, 46339, 3);
        public static string le() => cache[1205] ?? Decode(1205, 46342, 16);
        public static string lF() => cache[1206] ?? Decode(1206, 46358, 10);
        public static string lf() => cache[1207] ?? Decode(1207, 46368, 16);
        public static string lG() => cache[1208] ?? Decode(1208, 46384, 13);
        public static string lg() => cache[1209] ?? Decode(1209, 46397, 11);
        public static string lH() => cache[1210] ?? Decode(1210, 46408, 2);
        public static string lh() => cache[1211] ?? Decode(1211, 46410, 8);
        public static string lI() => cache[1212] ?? Decode(1212, 46418, 6);
        public static string li() => cache[1213] ?? Decode(1213, 46424, 8);
        public static string lJ() => cache[1214] ?? Decode(1214, 46432, 3);
        public static string lj() => cache[1215] ?? Decode(1215, 46435, 11);
        public static string lK() => cache[1216] ?? Decode(1216, 46446, 19);
        public static string lk() => cache[1217] ?? Decode(1217, 46465, 19);
        public static string lL() => cache[1218] ?? Decode(1218, 46484, 35);
        public static string ll() => cache[1219] ?? Decode(1219, 46519, 3);
        public static string lM() => cache[1220] ?? Decode(1220, 46522, 117);
        public static string lm() => cache[1221] ?? Decode(1221, 46639, 69);
        public static string lN() => cache[1222] ?? Decode(1222, 46708, 10);
        public static string ln() => cache[1223] ?? Decode(1223, 46718, 4);
        public static string lO() => cache[1224] ?? Decode(1224, 46722, 11);
        public static string lo() => cache[1225] ?? Decode(1225, 46733, 15);
        public static string lP() => cache[1226] ?? Decode(1226, 46748, 10);
        public static string lp() => cache[1227] ?? Decode(1227, 46758, 24);
        public static string lQ() => cache[1228] ?? Decode(1228, 46782, 6);
        public static string lq() => cache[1229] ?? Decode(1229, 46788, 32);
        public static string lR() => cache[1230] ?? Decode(1230, 46820, 3);
        public static string lr() => cache[1231] ?? Decode(1231, 46823, 16);
        public static string lS() => cache[1232] ?? Decode(1232, 46839, 18);
        public static string ls() => cache[1233] ?? Decode(1233, 46857, 21);
        public static string lT() => cache[1234] ?? Decode(1234, 46878, 18);
        public static string lt() => cache[1235] ?? Decode(1235, 46896, 22);
        public static string lU() => cache[1236] ?? Decode(1236, 46918, 7);
        public static string lu() => cache[1237] ?? Decode(1237, 46925, 2);
        public static string lV() => cache[1238] ?? Decode(1238, 46927, 2);
        public static string lv() => cache[1239] ?? Decode(1239, 46929, 9);
        public static string lW() => cache[1240] ?? Decode(1240, 46938, 13);
        public static string lw() => cache[1241] ?? Decode(1241, 46951, 18);
        public static string lX() => cache[1242] ?? Decode(1242, 46969, 23);
        public static string lx() => cache[1243] ?? Decode(1243, 46992, 34);
        public static string lY() => cache[1244] ?? Decode(1244, 47026, 25);
        public static string ly() => cache[1245] ?? Decode(1245, 47051, 21);
        public static string lZ() => cache[1246] ?? Decode(1246, 47072, 2);
        public static string lz() => cache[1247] ?? Decode(1247, 47074, 1);
        public static string MA() => cache[1248] ?? Decode(1248, 47075, 17);
        public static string Ma() => cache[1249] ?? Decode(1249, 47092, 124);
        public static string MB() => cache[1250] ?? Decode(1250, 47216, 4);
        public static string Mb() => cache[1251] ?? Decode(1251, 47220, 9);
        public static string MC() => cache[1252] ?? Decode(1252, 47229, 18);
        public static string Mc() => cache[1253] ?? Decode(1253, 47247, 5);
        public static string MD() => cache[1254] ?? Decode(1254, 47252, 8);
        /// <summary>
        /// Md, ME, Me, MF and Mf read one byte each at 47260 through 47264. MG then starts at
        /// 47265.
        /// </summary>
        public static string Md() => cache[1255] ?? Decode(1255, 47260, 1);
        public static string ME() => cache[1256] ?? Decode(1256, 47261, 1);
        public static string Me() => cache[1257] ?? Decode(1257, 47262, 1);
        public static string MF() => cache[1258] ?? Decode(1258, 47263, 1);
        public static string Mf() => cache[1259] ?? Decode(1259, 47264, 1);
        public static string MG() => cache[1260] ?? Decode(1260, 47265, 8);
        public static string Mg() => cache[1261] ?? Decode(1261, 47273, 5);
        public static string MH() => cache[1262] ?? Decode(1262, 47278, 5);
        public static string Mh() => cache[1263] ?? Decode(1263, 47283, 8);
        public static string MI() => cache[1264] ?? Decode(1264, 47291, 5);
        public static string Mi() => cache[1265] ?? Decode(1265, 47296, 4);
        public static string MJ() => cache[1266] ?? Decode(1266, 47300, 2);
        public static string Mj() => cache[1267] ?? Decode(1267, 47302, 7);
        public static string MK() => cache[1268] ?? Decode(1268, 47309, 1);
        public static string Mk() => cache[1269] ?? Decode(1269, 47310, 3);
        public static string ML() => cache[1270] ?? Decode(1270, 47313, 4);
        public static string Ml() => cache[1271] ?? Decode(1271, 47317, 6);
        public static string MM() => cache[1272] ?? Decode(1272, 47323, 34);
        public static string Mm() => cache[1273] ?? Decode(1273, 47357, 40);
        public static string MN() => cache[1274] ?? Decode(1274, 47397, 8);
        public static string Mn() => cache[1275] ?? Decode(1275, 47405, 2);
        public static string MO() => cache[1276] ?? Decode(1276, 47407, 22);
        public static string Mo() => cache[1277] ?? Decode(1277, 47429, 43);
        public static string MP() => cache[1278] ?? Decode(1278, 47472, 119);
        public static string Mp() => cache[1279] ?? Decode(1279, 47591, 55);
        public static string MQ() => cache[1280] ?? Decode(1280, 47646, 28);
        public static string Mq() => cache[1281] ?? Decode(1281, 47674, 42);
        public static string MR() => cache[1282] ?? Decode(1282, 47716, 38);
        public static string Mr() => cache[1283] ?? Decode(1283, 47754, 10);
        public static string MS() => cache[1284] ?? Decode(1284, 47764, 11);
        public static string Ms() => cache[1285] ?? Decode(1285, 47775, 9);
        public static string MT() => cache[1286] ?? Decode(1286, 47784, 56);
        public static string Mt() => cache[1287] ?? Decode(1287, 47840, 66);
        public static string MU() => cache[1288] ?? Decode(1288, 47906, 121);
        public static string Mu() => cache[1289] ?? Decode(1289, 48027, 119);
        public static string MV() => cache[1290] ?? Decode(1290, 48146, 90);
        public static string Mv() => cache[1291] ?? Decode(1291, 48236, 35);
        public static string MW() => cache[1292] ?? Decode(1292, 48271, 29);
        public static string Mw() => cache[1293] ?? Decode(1293, 48300, 120);
        public static string MX() => cache[1294] ?? Decode(1294, 48420, 50);
        public static string Mx() => cache[1295] ?? Decode(1295, 48470, 65);
        public static string MY() => cache[1296] ?? Decode(1296, 48535, 106);
        public static string My() => cache[1297] ?? Decode(1297, 48641, 13);
        public static string MZ() => cache[1298] ?? Decode(1298, 48654, 139);
        /// <summary>
        /// 48793 + 182 = 48975, mA's offset.
        /// </summary>
        public static string Mz() => cache[1299] ?? Decode(1299, 48793, 182);
        public static string mA() => cache[1300] ?? Decode(1300, 48975, 94);
        public static string ma() => cache[1301] ?? Decode(1301, 49069, 149);
        public static string mB() => cache[1302] ?? Decode(1302, 49218, 220);
        public static string mb() => cache[1303] ?? Decode(1303, 49438, 12);
        public static string mC() => cache[1304] ?? Decode(1304, 49450, 14);
        public static string mc() => cache[1305] ?? Decode(1305, 49464, 41);
        public static string mD() => cache[1306] ?? Decode(1306, 49505, 41);
        public static string md() => cache[1307] ?? Decode(1307, 49546, 62);
        public static string mE() => cache[1308] ?? Decode(1308, 49608, 183);
        public static string me() => cache[1309] ?? Decode(1309, 49791, 70);
        public static string mF() => cache[1310] ?? Decode(1310, 49861, 25);
        public static string mf() => cache[1311] ?? Decode(1311, 49886, 140);
        public static string mG() => cache[1312] ?? Decode(1312, 50026, 31);
        public static string mg() => cache[1313] ?? Decode(1313, 50057, 137);
        public static string mH() => cache[1314] ?? Decode(1314, 50194, 143);
        public static string mh() => cache[1315] ?? Decode(1315, 50337, 108);
        public static string mI() => cache[1316] ?? Decode(1316, 50445, 68);
        public static string mi() => cache[1317] ?? Decode(1317, 50513, 105);
        public static string mJ() => cache[1318] ?? Decode(1318, 50618, 78);
        public static string mj() => cache[1319] ?? Decode(1319, 50696, 191);
        public static string mK() => cache[1320] ?? Decode(1320, 50887, 3);
        public static string mk() => cache[1321] ?? Decode(1321, 50890, 8);
        public static string mL() => cache[1322] ?? Decode(1322, 50898, 4);
        public static string ml() => cache[1323] ?? Decode(1323, 50902, 9);
        public static string mM() => cache[1324] ?? Decode(1324, 50911, 8);
        public static string mm() => cache[1325] ?? Decode(1325, 50919, 11);
        public static string mN() => cache[1326] ?? Decode(1326, 50930, 10);
        public static string mn() => cache[1327] ?? Decode(1327, 50940, 5);
        public static string mO() => cache[1328] ?? Decode(1328, 50945, 35);
        public static string mo() => cache[1329] ?? Decode(1329, 50980, 136);
        public static string mP() => cache[1330] ?? Decode(1330, 51116, 99);
        public static string mp() => cache[1331] ?? Decode(1331, 51215, 61);
        public static string mQ() => cache[1332] ?? Decode(1332, 51276, 2);
        public static string mq() => cache[1333] ?? Decode(1333, 51278, 4);
        public static string mR() => cache[1334] ?? Decode(1334, 51282, 5);
        public static string mr() => cache[1335] ?? Decode(1335, 51287, 4);
        public static string mS() => cache[1336] ?? Decode(1336, 51291, 8);
        public static string ms() => cache[1337] ?? Decode(1337, 51299, 4);
        public static string mT() => cache[1338] ?? Decode(1338, 51303, 7);
        public static string mt() => cache[1339] ?? Decode(1339, 51310, 71);
        public static string mU() => cache[1340] ?? Decode(1340, 51381, 67);
        public static string mu() => cache[1341] ?? Decode(1341, 51448, 82);
        public static string mV() => cache[1342] ?? Decode(1342, 51530, 24);
        public static string mv() => cache[1343] ?? Decode(1343, 51554, 29);
        public static string mW() => cache[1344] ?? Decode(1344, 51583, 52);
        public static string mw() => cache[1345] ?? Decode(1345, 51635, 81);
        public static string mX() => cache[1346] ?? Decode(1346, 51716, 42);
        /// <summary>
        /// The 229-byte span from 51758 ends before 51987, where mY starts.
        /// </summary>
        public static string mx() => cache[1347] ?? Decode(1347, 51758, 229);
        public static string mY() => cache[1348] ?? Decode(1348, 51987, 23);
        public static string my() => cache[1349] ?? Decode(1349, 52010, 87);
        public static string mZ() => cache[1350] ?? Decode(1350, 52097, 103);
        public static string mz() => cache[1351] ?? Decode(1351, 52200, 16);
        public static string NA() => cache[1352] ?? Decode(1352, 52216, 7);
        public static string Na() => cache[1353] ?? Decode(1353, 52223, 12);
        public static string NB() => cache[1354] ?? Decode(1354, 52235, 5);
        public static string Nb() => cache[1355] ?? Decode(1355, 52240, 18);
        public static string NC() => cache[1356] ?? Decode(1356, 52258, 20);
        public static string Nc() => cache[1357] ?? Decode(1357, 52278, 27);
        public static string ND() => cache[1358] ?? Decode(1358, 52305, 29);
        public static string Nd() => cache[1359] ?? Decode(1359, 52334, 12);
        public static string NE() => cache[1360] ?? Decode(1360, 52346, 3);
        public static string Ne() => cache[1361] ?? Decode(1361, 52349, 10);
        public static string NF() => cache[1362] ?? Decode(1362, 52359, 7);
        public static string Nf() => cache[1363] ?? Decode(1363, 52366, 12);
        public static string NG() => cache[1364] ?? Decode(1364, 52378, 65);
        public static string Ng() => cache[1365] ?? Decode(1365, 52443, 8);
        public static string NH() => cache[1366] ?? Decode(1366, 52451, 43);
        public static string Nh() => cache[1367] ?? Decode(1367, 52494, 9);
        public static string NI() => cache[1368] ?? Decode(1368, 52503, 52);
        public static string Ni() => cache[1369] ?? Decode(1369, 52555, 2);
        public static string NJ() => cache[1370] ?? Decode(1370, 52557, 26);
        public static string Nj() => cache[1371] ?? Decode(1371, 52583, 5);
        public static string NK() => cache[1372] ?? Decode(1372, 52588, 40);
        public static string Nk() => cache[1373] ?? Decode(1373, 52628, 14);
        public static string NL() => cache[1374] ?? Decode(1374, 52642, 8);
        public static string Nl() => cache[1375] ?? Decode(1375, 52650, 38);
        public static string NM() => cache[1376] ?? Decode(1376, 52688, 7);
        public static string Nm() => cache[1377] ?? Decode(1377, 52695, 43);
        public static string NN() => cache[1378] ?? Decode(1378, 52738, 5);
        public static string Nn() => cache[1379] ?? Decode(1379, 52743, 36);
        public static string NO() => cache[1380] ?? Decode(1380, 52779, 17);
        public static string No() => cache[1381] ?? Decode(1381, 52796, 5);
        public static string NP() => cache[1382] ?? Decode(1382, 52801, 25);
        public static string Np() => cache[1383] ?? Decode(1383, 52826, 6);
        public static string NQ() => cache[1384] ?? Decode(1384, 52832, 31);
        public static string Nq() => cache[1385] ?? Decode(1385, 52863, 6);
        public static string NR() => cache[1386] ?? Decode(1386, 52869, 22);
        public static string Nr() => cache[1387] ?? Decode(1387, 52891, 4);
        public static string NS() => cache[1388] ?? Decode(1388, 52895, 29);
        public static string Ns() => cache[1389] ?? Decode(1389, 52924, 5);
        public static string NT() => cache[1390] ?? Decode(1390, 52929, 20);
        public static string Nt() => cache[1391] ?? Decode(1391, 52949, 2);
        public static string NU() => cache[1392] ?? Decode(1392, 52951, 2);
        public static string Nu() => cache[1393] ?? Decode(1393, 52953, 2);
        public static string NV() => cache[1394] ?? Decode(1394, 52955, 5);
        public static string Nv() => cache[1395] ?? Decode(1395, 52960, 6);
        public static string NW() => cache[1396] ?? Decode(1396, 52966, 3);
        public static string Nw() => cache[1397] ?? Decode(1397, 52969, 4);
        public static string NX() => cache[1398] ?? Decode(1398, 52973, 4);
        public static string Nx() => cache[1399] ?? Decode(1399, 52977, 3);
        public static string NY() => cache[1400] ?? Decode(1400, 52980, 4);
        public static string Ny() => cache[1401] ?? Decode(1401, 52984, 3);
        public static string NZ() => cache[1402] ?? Decode(1402, 52987, 3);
        public static string Nz() => cache[1403] ?? Decode(1403, 52990, 2);
        public static string nA() => cache[1404] ?? Decode(1404, 52992, 2);
        public static string na() => cache[1405] ?? Decode(1405, 52994, 1);
        public static string nB() => cache[1406] ?? Decode(1406, 52995, 2);
        public static string nb() => cache[1407] ?? Decode(1407, 52997, 2);
        public static string nC() => cache[1408] ?? Decode(1408, 52999, 22);
        public static string nc() => cache[1409] ?? Decode(1409, 53021, 6);
        public static string nD() => cache[1410] ?? Decode(1410, 53027, 10);
        public static string nd() => cache[1411] ?? Decode(1411, 53037, 9);
        public static string nE() => cache[1412] ?? Decode(1412, 53046, 10);
        public static string ne() => cache[1413] ?? Decode(1413, 53056, 10);
        public static string nF() => cache[1414] ?? Decode(1414, 53066, 13);
        public static string nf() => cache[1415] ?? Decode(1415, 53079, 8);
        public static string nG() => cache[1416] ?? Decode(1416, 53087, 35);
        public static string ng() => cache[1417] ?? Decode(1417, 53122, 4);
        public static string nH() => cache[1418] ?? Decode(1418, 53126, 31);
        public static string nh() => cache[1419] ?? Decode(1419, 53157, 25);
        public static string nI() => cache[1420] ?? Decode(1420, 53182, 8);
        public static string ni() => cache[1421] ?? Decode(1421, 53190, 24);
        public static string nJ() => cache[1422] ?? Decode(1422, 53214, 43);
        public static string nj() => cache[1423] ?? Decode(1423, 53257, 39);
        public static string nK() => cache[1424] ?? Decode(1424, 53296, 3);
        public static string nk() => cache[1425] ?? Decode(1425, 53299, 13);
        public static string nL() => cache[1426] ?? Decode(1426, 53312, 34);
        public static string nl() => cache[1427] ?? Decode(1427, 53346, 8);
        public static string nM() => cache[1428] ?? Decode(1428, 53354, 21);
        public static string nm() => cache[1429] ?? Decode(1429, 53375, 17);
        public static string nN() => cache[1430] ?? Decode(1430, 53392, 27);
        public static string nn() => cache[1431] ?? Decode(1431, 53419, 32);
        public static string nO() => cache[1432] ?? Decode(1432, 53451, 71);
        public static string no() => cache[1433] ?? Decode(1433, 53522, 20);
        public static string nP() => cache[1434] ?? Decode(1434, 53542, 14);
        public static string np() => cache[1435] ?? Decode(1435, 53556, 9);
        public static string nQ() => cache[1436] ?? Decode(1436, 53565, 61);
        public static string nq() => cache[1437] ?? Decode(1437, 53626, 21);
        public static string nR() => cache[1438] ?? Decode(1438, 53647, 6);
        public static string nr() => cache[1439] ?? Decode(1439, 53653, 99);
        public static string nS() => cache[1440] ?? Decode(1440, 53752, 17);
        public static string ns() => cache[1441] ?? Decode(1441, 53769, 45);
        public static string nT() => cache[1442] ?? Decode(1442, 53814, 11);
        public static string nt() => cache[1443] ?? Decode(1443, 53825, 23);
        public static string nU() => cache[1444] ?? Decode(1444, 53848, 14);
        public static string nu() => cache[1445] ?? Decode(1445, 53862, 10);
        public static string nV() => cache[1446] ?? Decode(1446, 53872, 60);
        public static string nv() => cache[1447] ?? Decode(1447, 53932, 25);
        public static string nW() => cache[1448] ?? Decode(1448, 53957, 13);
        public static string nw() => cache[1449] ?? Decode(1449, 53970, 64);
        public static string nX() => cache[1450] ?? Decode(1450, 54034, 6);
        /// <summary>
        /// 54040 + 312 = 54352, the offset nY passes.
        /// </summary>
        public static string nx() => cache[1451] ?? Decode(1451, 54040, 312);
        public static string nY() => cache[1452] ?? Decode(1452, 54352, 9);
        public static string ny() => cache[1453] ?? Decode(1453, 54361, 8);
        public static string nZ() => cache[1454] ?? Decode(1454, 54369, 55);
        public static string nz() => cache[1455] ?? Decode(1455, 54424, 35);
        public static string OA() => cache[1456] ?? Decode(1456, 54459, 119);
        public static string Oa() => cache[1457] ?? Decode(1457, 54578, 92);
        public static string OB() => cache[1458] ?? Decode(1458, 54670, 12);
        public static string Ob() => cache[1459] ?? Decode(1459, 54682, 36);
        public static string OC() => cache[1460] ?? Decode(1460, 54718, 145);
        public static string Oc() => cache[1461] ?? Decode(1461, 54863, 7);
        public static string OD() => cache[1462] ?? Decode(1462, 54870, 8);
        public static string Od() => cache[1463] ?? Decode(1463, 54878, 5);
        public static string OE() => cache[1464] ?? Decode(1464, 54883, 4);
        public static string Oe() => cache[1465] ?? Decode(1465, 54887, 9);
        public static string OF() => cache[1466] ?? Decode(1466, 54896, 5);
        public static string Of() => cache[1467] ?? Decode(1467, 54901, 8);
        public static string OG() => cache[1468] ?? Decode(1468, 54909, 6);
        public static string Og() => cache[1469] ?? Decode(1469, 54915, 6);
        public static string OH() => cache[1470] ?? Decode(1470, 54921, 9);
        public static string Oh() => cache[1471] ?? Decode(1471, 54930, 10);
        public static string OI() => cache[1472] ?? Decode(1472, 54940, 9);
        public static string Oi() => cache[1473] ?? Decode(1473, 54949, 28);
        public static string OJ() => cache[1474] ?? Decode(1474, 54977, 40);
        public static string Oj() => cache[1475] ?? Decode(1475, 55017, 59);
        public static string OK() => cache[1476] ?? Decode(1476, 55076, 23);
        public static string Ok() => cache[1477] ?? Decode(1477, 55099, 194);
        public static string OL() => cache[1478] ?? Decode(1478, 55293, 60);
        public static string Ol() => cache[1479] ?? Decode(1479, 55353, 72);
        public static string OM() => cache[1480] ?? Decode(1480, 55425, 14);
        public static string Om() => cache[1481] ?? Decode(1481, 55439, 96);
        public static string ON() => cache[1482] ?? Decode(1482, 55535, 18);
        public static string On() => cache[1483] ?? Decode(1483, 55553, 5);
        public static string OO() => cache[1484] ?? Decode(1484, 55558, 19);
        public static string Oo() => cache[1485] ?? Decode(1485, 55577, 7);
        public static string OP() => cache[1486] ?? Decode(1486, 55584, 75);
        public static string Op() => cache[1487] ?? Decode(1487, 55659, 10);
        public static string OQ() => cache[1488] ?? Decode(1488, 55669, 16);
        public static string Oq() => cache[1489] ?? Decode(1489, 55685, 44);
        public static string OR() => cache[1490] ?? Decode(1490, 55729, 15);
        public static string Or() => cache[1491] ?? Decode(1491, 55744, 40);
        public static string OS() => cache[1492] ?? Decode(1492, 55784, 15);
        public static string Os() => cache[1493] ?? Decode(1493, 55799, 16);
        public static string OT() => cache[1494] ?? Decode(1494, 55815, 6);
        public static string Ot() => cache[1495] ?? Decode(1495, 55821, 49);
        public static string OU() => cache[1496] ?? Decode(1496, 55870, 41);
        public static string Ou() => cache[1497] ?? Decode(1497, 55911, 13);
        public static string OV() => cache[1498] ?? Decode(1498, 55924, 19);
        public static string Ov() => cache[1499] ?? Decode(1499, 55943, 17);
        public static string OW() => cache[1500] ?? Decode(1500, 55960, 16);
        public static string Ow() => cache[1501] ?? Decode(1501, 55976, 208);
        public static string OX() => cache[1502] ?? Decode(1502, 56184, 161);
        public static string Ox() => cache[1503] ?? Decode(1503, 56345, 175);
        public static string OY() => cache[1504] ?? Decode(1504, 56520, 66);
        public static string Oy() => cache[1505] ?? Decode(1505, 56586, 37);
        public static string OZ() => cache[1506] ?? Decode(1506, 56623, 77);
        public static string Oz() => cache[1507] ?? Decode(1507, 56700, 54);
        public static string oA() => cache[1508] ?? Decode(1508, 56754, 45);
        public static string oa() => cache[1509] ?? Decode(1509, 56799, 20);
        public static string oB() => cache[1510] ?? Decode(1510, 56819, 20);
        public static string ob() => cache[1511] ?? Decode(1511, 56839, 4);
        public static string oC() => cache[1512] ?? Decode(1512, 56843, 8);
        public static string oc() => cache[1513] ?? Decode(1513, 56851, 5);
        public static string oD() => cache[1514] ?? Decode(1514, 56856, 6);
        public static string od() => cache[1515] ?? Decode(1515, 56862, 10);
        public static string oE() => cache[1516] ?? Decode(1516, 56872, 11);
        public static string oe() => cache[1517] ?? Decode(1517, 56883, 16);
        public static string oF() => cache[1518] ?? Decode(1518, 56899, 10);
        public static string of() => cache[1519] ?? Decode(1519, 56909, 8);
        public static string oG() => cache[1520] ?? Decode(1520, 56917, 10);
        public static string og() => cache[1521] ?? Decode(1521, 56927, 122);
        public static string oH() => cache[1522] ?? Decode(1522, 57049, 103);
        public static string oh() => cache[1523] ?? Decode(1523, 57152, 101);
        public static string oI() => cache[1524] ?? Decode(1524, 57253, 196);
        public static string oi() => cache[1525] ?? Decode(1525, 57449, 93);
        public static string oJ() => cache[1526] ?? Decode(1526, 57542, 35);
        public static string oj() => cache[1527] ?? Decode(1527, 57577, 125);
        public static string oK() => cache[1528] ?? Decode(1528, 57702, 107);
        /// <summary>
        /// 57809 + 295 = 58104, matching oL's offset.
        /// </summary>
        public static string ok() => cache[1529] ?? Decode(1529, 57809, 295);
        public static string oL() => cache[1530] ?? Decode(1530, 58104, 10);
        public static string ol() => cache[1531] ?? Decode(1531, 58114, 9);
        public static string oM() => cache[1532] ?? Decode(1532, 58123, 47);
        public static string om() => cache[1533] ?? Decode(1533, 58170, 19);
        public static string oN() => cache[1534] ?? Decode(1534, 58189, 157);
        public static string on() => cache[1535] ?? Decode(1535, 58346, 170);
        public static string oO() => cache[1536] ?? Decode(1536, 58516, 231);
        public static string oo() => cache[1537] ?? Decode(1537, 58747, 24);
        public static string oP() => cache[1538] ?? Decode(1538, 58771, 22);
        public static string op() => cache[1539] ?? Decode(1539, 58793, 2);
        public static string oQ() => cache[1540] ?? Decode(1540, 58795, 16);
        public static string oq() => cache[1541] ?? Decode(1541, 58811, 18);
        public static string oR() => cache[1542] ?? Decode(1542, 58829, 6);
        /// <summary>
        /// The @ prefix lets the query keyword or serve as the method name. The span is 91 bytes
        /// from 58835.
        /// </summary>
        public static string @or() => cache[1543] ?? Decode(1543, 58835, 91);
        public static string oS() => cache[1544] ?? Decode(1544, 58926, 154);
        /// <summary>
        /// This is a one-byte span at 59080. oT follows at 59081.
        /// </summary>
        public static string os() => cache[1545] ?? Decode(1545, 59080, 1);
        public static string oT() => cache[1546] ?? Decode(1546, 59081, 10);
        public static string ot() => cache[1547] ?? Decode(1547, 59091, 5);
        public static string oU() => cache[1548] ?? Decode(1548, 59096, 7);
        public static string ou() => cache[1549] ?? Decode(1549, 59103, 7);
        public static string oV() => cache[1550] ?? Decode(1550, 59110, 11);
        public static string ov() => cache[1551] ?? Decode(1551, 59121, 11);
        public static string oW() => cache[1552] ?? Decode(1552, 59132, 15);
        public static string ow() => cache[1553] ?? Decode(1553, 59147, 10);
        public static string oX() => cache[1554] ?? Decode(1554, 59157, 14);
        public static string ox() => cache[1555] ?? Decode(1555, 59171, 25);
        public static string oY() => cache[1556] ?? Decode(1556, 59196, 68);
        public static string oy() => cache[1557] ?? Decode(1557, 59264, 69);
        public static string oZ() => cache[1558] ?? Decode(1558, 59333, 31);
        public static string oz() => cache[1559] ?? Decode(1559, 59364, 50);
        public static string PA() => cache[1560] ?? Decode(1560, 59414, 56);
        public static string Pa() => cache[1561] ?? Decode(1561, 59470, 34);
        public static string PB() => cache[1562] ?? Decode(1562, 59504, 117);
        public static string Pb() => cache[1563] ?? Decode(1563, 59621, 9);
        public static string PC() => cache[1564] ?? Decode(1564, 59630, 72);
        public static string Pc() => cache[1565] ?? Decode(1565, 59702, 33);
        public static string PD() => cache[1566] ?? Decode(1566, 59735, 46);
        public static string Pd() => cache[1567] ?? Decode(1567, 59781, 33);
        public static string PE() => cache[1568] ?? Decode(1568, 59814, 84);
        public static string Pe() => cache[1569] ?? Decode(1569, 59898, 104);
        public static string PF() => cache[1570] ?? Decode(1570, 60002, 19);
        public static string Pf() => cache[1571] ?? Decode(1571, 60021, 68);
        public static string PG() => cache[1572] ?? Decode(1572, 60089, 54);
        public static string Pg() => cache[1573] ?? Decode(1573, 60143, 41);
        public static string PH() => cache[1574] ?? Decode(1574, 60184, 49);
        public static string Ph() => cache[1575] ?? Decode(1575, 60233, 35);
        public static string PI() => cache[1576] ?? Decode(1576, 60268, 108);
        public static string Pi() => cache[1577] ?? Decode(1577, 60376, 126);
        public static string PJ() => cache[1578] ?? Decode(1578, 60502, 130);
        public static string Pj() => cache[1579] ?? Decode(1579, 60632, 187);
        public static string PK() => cache[1580] ?? Decode(1580, 60819, 175);
        public static string Pk() => cache[1581] ?? Decode(1581, 60994, 82);
        public static string PL() => cache[1582] ?? Decode(1582, 61076, 78);
        public static string Pl() => cache[1583] ?? Decode(1583, 61154, 230);
        public static string PM() => cache[1584] ?? Decode(1584, 61384, 2);
        public static string Pm() => cache[1585] ?? Decode(1585, 61386, 97);
        public static string PN() => cache[1586] ?? Decode(1586, 61483, 10);
        public static string Pn() => cache[1587] ?? Decode(1587, 61493, 23);
        public static string PO() => cache[1588] ?? Decode(1588, 61516, 13);
        public static string Po() => cache[1589] ?? Decode(1589, 61529, 50);
        public static string PP() => cache[1590] ?? Decode(1590, 61579, 40);
        public static string Pp() => cache[1591] ?? Decode(1591, 61619, 7);
        public static string PQ() => cache[1592] ?? Decode(1592, 61626, 13);
        public static string Pq() => cache[1593] ?? Decode(1593, 61639, 93);
        public static string PR() => cache[1594] ?? Decode(1594, 61732, 4);
        public static string Pr() => cache[1595] ?? Decode(1595, 61736, 48);
        public static string PS() => cache[1596] ?? Decode(1596, 61784, 9);
        public static string Ps() => cache[1597] ?? Decode(1597, 61793, 12);
        public static string PT() => cache[1598] ?? Decode(1598, 61805, 12);
        public static string Pt() => cache[1599] ?? Decode(1599, 61817, 56);
        public static string PU() => cache[1600] ?? Decode(1600, 61873, 20);
        public static string Pu() => cache[1601] ?? Decode(1601, 61893, 230);
        public static string PV() => cache[1602] ?? Decode(1602, 62123, 207);
        public static string Pv() => cache[1603] ?? Decode(1603, 62330, 134);
        public static string PW() => cache[1604] ?? Decode(1604, 62464, 186);
        public static string Pw() => cache[1605] ?? Decode(1605, 62650, 45);
        public static string PX() => cache[1606] ?? Decode(1606, 62695, 152);
        public static string Px() => cache[1607] ?? Decode(1607, 62847, 37);
        public static string PY() => cache[1608] ?? Decode(1608, 62884, 37);
        public static string Py() => cache[1609] ?? Decode(1609, 62921, 25);
        public static string PZ() => cache[1610] ?? Decode(1610, 62946, 82);
        public static string Pz() => cache[1611] ?? Decode(1611, 63028, 57);
        public static string pA() => cache[1612] ?? Decode(1612, 63085, 78);
        public static string pa() => cache[1613] ?? Decode(1613, 63163, 117);
        public static string pB() => cache[1614] ?? Decode(1614, 63280, 89);
        public static string pb() => cache[1615] ?? Decode(1615, 63369, 79);
        public static string pC() => cache[1616] ?? Decode(1616, 63448, 28);
        public static string pc() => cache[1617] ?? Decode(1617, 63476, 108);
        public static string pD() => cache[1618] ?? Decode(1618, 63584, 139);
        public static string pd() => cache[1619] ?? Decode(1619, 63723, 3);
        public static string pE() => cache[1620] ?? Decode(1620, 63726, 68);
        public static string pe() => cache[1621] ?? Decode(1621, 63794, 74);
        public static string pF() => cache[1622] ?? Decode(1622, 63868, 17);
        public static string pf() => cache[1623] ?? Decode(1623, 63885, 91);
        public static string pG() => cache[1624] ?? Decode(1624, 63976, 92);
        public static string pg() => cache[1625] ?? Decode(1625, 64068, 33);
        public static string pH() => cache[1626] ?? Decode(1626, 64101, 35);
        public static string ph() => cache[1627] ?? Decode(1627, 64136, 18);
        public static string pI() => cache[1628] ?? Decode(1628, 64154, 18);
        public static string pi() => cache[1629] ?? Decode(1629, 64172, 59);
        public static string pJ() => cache[1630] ?? Decode(1630, 64231, 62);
        public static string pj() => cache[1631] ?? Decode(1631, 64293, 107);
        public static string pK() => cache[1632] ?? Decode(1632, 64400, 95);
        public static string pk() => cache[1633] ?? Decode(1633, 64495, 13);
        public static string pL() => cache[1634] ?? Decode(1634, 64508, 20);
        public static string pl() => cache[1635] ?? Decode(1635, 64528, 61);
        public static string pM() => cache[1636] ?? Decode(1636, 64589, 45);
        public static string pm() => cache[1637] ?? Decode(1637, 64634, 44);
        public static string pN() => cache[1638] ?? Decode(1638, 64678, 87);
        public static string pn() => cache[1639] ?? Decode(1639, 64765, 65);
        public static string pO() => cache[1640] ?? Decode(1640, 64830, 20);
        public static string po() => cache[1641] ?? Decode(1641, 64850, 58);
        public static string pP() => cache[1642] ?? Decode(1642, 64908, 129);
        public static string pp() => cache[1643] ?? Decode(1643, 65037, 19);
        public static string pQ() => cache[1644] ?? Decode(1644, 65056, 61);
        public static string pq() => cache[1645] ?? Decode(1645, 65117, 76);
        public static string pR() => cache[1646] ?? Decode(1646, 65193, 80);
        public static string pr() => cache[1647] ?? Decode(1647, 65273, 74);
        /// <summary>
        /// 65347 + 253 = 65600, which is ps's offset.
        /// </summary>
        public static string pS() => cache[1648] ?? Decode(1648, 65347, 253);
        public static string ps() => cache[1649] ?? Decode(1649, 65600, 9);
        public static string pT() => cache[1650] ?? Decode(1650, 65609, 29);
        public static string pt() => cache[1651] ?? Decode(1651, 65638, 69);
        public static string pU() => cache[1652] ?? Decode(1652, 65707, 11);
        public static string pu() => cache[1653] ?? Decode(1653, 65718, 11);
        public static string pV() => cache[1654] ?? Decode(1654, 65729, 121);
        public static string pv() => cache[1655] ?? Decode(1655, 65850, 59);
        public static string pW() => cache[1656] ?? Decode(1656, 65909, 128);
        public static string pw() => cache[1657] ?? Decode(1657, 66037, 160);
        public static string pX() => cache[1658] ?? Decode(1658, 66197, 158);
        public static string px() => cache[1659] ?? Decode(1659, 66355, 227);
        public static string pY() => cache[1660] ?? Decode(1660, 66582, 220);
        public static string py() => cache[1661] ?? Decode(1661, 66802, 41);
        public static string pZ() => cache[1662] ?? Decode(1662, 66843, 41);
        public static string pz() => cache[1663] ?? Decode(1663, 66884, 186);
        public static string QA() => cache[1664] ?? Decode(1664, 67070, 178);
        public static string Qa() => cache[1665] ?? Decode(1665, 67248, 63);
        public static string QB() => cache[1666] ?? Decode(1666, 67311, 54);
        public static string Qb() => cache[1667] ?? Decode(1667, 67365, 31);
        public static string QC() => cache[1668] ?? Decode(1668, 67396, 22);
        public static string Qc() => cache[1669] ?? Decode(1669, 67418, 168);
        public static string QD() => cache[1670] ?? Decode(1670, 67586, 164);
        public static string Qd() => cache[1671] ?? Decode(1671, 67750, 123);
        public static string QE() => cache[1672] ?? Decode(1672, 67873, 6);
        public static string Qe() => cache[1673] ?? Decode(1673, 67879, 142);
        public static string QF() => cache[1674] ?? Decode(1674, 68021, 134);
        public static string Qf() => cache[1675] ?? Decode(1675, 68155, 97);
        public static string QG() => cache[1676] ?? Decode(1676, 68252, 99);
        public static string Qg() => cache[1677] ?? Decode(1677, 68351, 167);
        public static string QH() => cache[1678] ?? Decode(1678, 68518, 169);
        public static string Qh() => cache[1679] ?? Decode(1679, 68687, 42);
        /// <summary>
        /// The 250-byte span from 68729 ends before 68979, where Qi begins.
        /// </summary>
        public static string QI() => cache[1680] ?? Decode(1680, 68729, 250);
        public static string Qi() => cache[1681] ?? Decode(1681, 68979, 65);
        public static string QJ() => cache[1682] ?? Decode(1682, 69044, 87);
        public static string Qj() => cache[1683] ?? Decode(1683, 69131, 51);
        public static string QK() => cache[1684] ?? Decode(1684, 69182, 13);
        public static string Qk() => cache[1685] ?? Decode(1685, 69195, 9);
        public static string QL() => cache[1686] ?? Decode(1686, 69204, 168);
        public static string Ql() => cache[1687] ?? Decode(1687, 69372, 33);
        public static string QM() => cache[1688] ?? Decode(1688, 69405, 203);
        public static string Qm() => cache[1689] ?? Decode(1689, 69608, 197);
        public static string QN() => cache[1690] ?? Decode(1690, 69805, 152);
        public static string Qn() => cache[1691] ?? Decode(1691, 69957, 38);
        public static string QO() => cache[1692] ?? Decode(1692, 69995, 16);
        public static string Qo() => cache[1693] ?? Decode(1693, 70011, 140);
        public static string QP() => cache[1694] ?? Decode(1694, 70151, 141);
        public static string Qp() => cache[1695] ?? Decode(1695, 70292, 96);
        public static string QQ() => cache[1696] ?? Decode(1696, 70388, 223);
        /// <summary>
        /// 70611 + 240 = 70851, QR's offset.
        /// </summary>
        public static string Qq() => cache[1697] ?? Decode(1697, 70611, 240);
        public static string QR() => cache[1698] ?? Decode(1698, 70851, 36);
        public static string Qr() => cache[1699] ?? Decode(1699, 70887, 46);
        public static string QS() => cache[1700] ?? Decode(1700, 70933, 185);
        public static string Qs() => cache[1701] ?? Decode(1701, 71118, 30);
        public static string QT() => cache[1702] ?? Decode(1702, 71148, 27);
        public static string Qt() => cache[1703] ?? Decode(1703, 71175, 18);
        public static string QU() => cache[1704] ?? Decode(1704, 71193, 65);
        public static string Qu() => cache[1705] ?? Decode(1705, 71258, 23);
        public static string QV() => cache[1706] ?? Decode(1706, 71281, 18);
        public static string Qv() => cache[1707] ?? Decode(1707, 71299, 130);
        public static string QW() => cache[1708] ?? Decode(1708, 71429, 22);
        public static string Qw() => cache[1709] ?? Decode(1709, 71451, 17);
        public static string QX() => cache[1710] ?? Decode(1710, 71468, 150);
        public static string Qx() => cache[1711] ?? Decode(1711, 71618, 49);
        public static string QY() => cache[1712] ?? Decode(1712, 71667, 54);
        public static string Qy() => cache[1713] ?? Decode(1713, 71721, 218);
        public static string QZ() => cache[1714] ?? Decode(1714, 71939, 220);
        public static string Qz() => cache[1715] ?? Decode(1715, 72159, 117);
        public static string qA() => cache[1716] ?? Decode(1716, 72276, 93);
        public static string qa() => cache[1717] ?? Decode(1717, 72369, 107);
        public static string qB() => cache[1718] ?? Decode(1718, 72476, 176);
        public static string qb() => cache[1719] ?? Decode(1719, 72652, 12);
        public static string qC() => cache[1720] ?? Decode(1720, 72664, 21);
        public static string qc() => cache[1721] ?? Decode(1721, 72685, 19);
        public static string qD() => cache[1722] ?? Decode(1722, 72704, 81);
        public static string qd() => cache[1723] ?? Decode(1723, 72785, 80);
        public static string qE() => cache[1724] ?? Decode(1724, 72865, 63);
        public static string qe() => cache[1725] ?? Decode(1725, 72928, 59);
        public static string qF() => cache[1726] ?? Decode(1726, 72987, 95);
        public static string qf() => cache[1727] ?? Decode(1727, 73082, 88);
        public static string qG() => cache[1728] ?? Decode(1728, 73170, 8);
        public static string qg() => cache[1729] ?? Decode(1729, 73178, 11);
        public static string qH() => cache[1730] ?? Decode(1730, 73189, 24);
        public static string qh() => cache[1731] ?? Decode(1731, 73213, 81);
        public static string qI() => cache[1732] ?? Decode(1732, 73294, 101);
        public static string qi() => cache[1733] ?? Decode(1733, 73395, 64);
        public static string qJ() => cache[1734] ?? Decode(1734, 73459, 56);
        public static string qj() => cache[1735] ?? Decode(1735, 73515, 63);
        public static string qK() => cache[1736] ?? Decode(1736, 73578, 66);
        public static string qk() => cache[1737] ?? Decode(1737, 73644, 6);
        public static string qL() => cache[1738] ?? Decode(1738, 73650, 127);
        public static string ql() => cache[1739] ?? Decode(1739, 73777, 62);
        public static string qM() => cache[1740] ?? Decode(1740, 73839, 13);
        public static string qm() => cache[1741] ?? Decode(1741, 73852, 75);
        public static string qN() => cache[1742] ?? Decode(1742, 73927, 59);
        public static string qn() => cache[1743] ?? Decode(1743, 73986, 68);
        public static string qO() => cache[1744] ?? Decode(1744, 74054, 17);
        public static string qo() => cache[1745] ?? Decode(1745, 74071, 233);
        public static string qP() => cache[1746] ?? Decode(1746, 74304, 110);
        public static string qp() => cache[1747] ?? Decode(1747, 74414, 131);
        public static string qQ() => cache[1748] ?? Decode(1748, 74545, 75);
        public static string qq() => cache[1749] ?? Decode(1749, 74620, 194);
        public static string qR() => cache[1750] ?? Decode(1750, 74814, 114);
        public static string qr() => cache[1751] ?? Decode(1751, 74928, 163);
        public static string qS() => cache[1752] ?? Decode(1752, 75091, 120);
        public static string qs() => cache[1753] ?? Decode(1753, 75211, 210);
        public static string qT() => cache[1754] ?? Decode(1754, 75421, 87);
        public static string qt() => cache[1755] ?? Decode(1755, 75508, 44);
        public static string qU() => cache[1756] ?? Decode(1756, 75552, 96);
        public static string qu() => cache[1757] ?? Decode(1757, 75648, 32);
        public static string qV() => cache[1758] ?? Decode(1758, 75680, 10);
        public static string qv() => cache[1759] ?? Decode(1759, 75690, 9);
        public static string qW() => cache[1760] ?? Decode(1760, 75699, 17);
        public static string qw() => cache[1761] ?? Decode(1761, 75716, 54);
        public static string qX() => cache[1762] ?? Decode(1762, 75770, 31);
        public static string qx() => cache[1763] ?? Decode(1763, 75801, 10);
        public static string qY() => cache[1764] ?? Decode(1764, 75811, 9);
        public static string qy() => cache[1765] ?? Decode(1765, 75820, 20);
        public static string qZ() => cache[1766] ?? Decode(1766, 75840, 52);
        public static string qz() => cache[1767] ?? Decode(1767, 75892, 126);
        public static string RA() => cache[1768] ?? Decode(1768, 76018, 93);
        public static string Ra() => cache[1769] ?? Decode(1769, 76111, 76);
        public static string RB() => cache[1770] ?? Decode(1770, 76187, 16);
        public static string Rb() => cache[1771] ?? Decode(1771, 76203, 17);
        public static string RC() => cache[1772] ?? Decode(1772, 76220, 54);
        public static string Rc() => cache[1773] ?? Decode(1773, 76274, 73);
        public static string RD() => cache[1774] ?? Decode(1774, 76347, 60);
        public static string Rd() => cache[1775] ?? Decode(1775, 76407, 59);
        public static string RE() => cache[1776] ?? Decode(1776, 76466, 38);
        public static string Re() => cache[1777] ?? Decode(1777, 76504, 91);
        public static string RF() => cache[1778] ?? Decode(1778, 76595, 97);
        public static string Rf() => cache[1779] ?? Decode(1779, 76692, 96);
        public static string RG() => cache[1780] ?? Decode(1780, 76788, 84);
        public static string Rg() => cache[1781] ?? Decode(1781, 76872, 129);
        public static string RH() => cache[1782] ?? Decode(1782, 77001, 7);
        public static string Rh() => cache[1783] ?? Decode(1783, 77008, 6);
        public static string RI() => cache[1784] ?? Decode(1784, 77014, 4);
        public static string Ri() => cache[1785] ?? Decode(1785, 77018, 4);
        public static string RJ() => cache[1786] ?? Decode(1786, 77022, 10);
        public static string Rj() => cache[1787] ?? Decode(1787, 77032, 7);
        public static string RK() => cache[1788] ?? Decode(1788, 77039, 74);
        public static string Rk() => cache[1789] ?? Decode(1789, 77113, 32);
        public static string RL() => cache[1790] ?? Decode(1790, 77145, 132);
        public static string Rl() => cache[1791] ?? Decode(1791, 77277, 75);
        public static string RM() => cache[1792] ?? Decode(1792, 77352, 7);
        public static string Rm() => cache[1793] ?? Decode(1793, 77359, 6);
        public static string RN() => cache[1794] ?? Decode(1794, 77365, 29);
        public static string Rn() => cache[1795] ?? Decode(1795, 77394, 12);
        public static string RO() => cache[1796] ?? Decode(1796, 77406, 11);
        /// <summary>
        /// This is a one-byte span at 77417. RP starts at the next byte, 77418.
        /// </summary>
        public static string Ro() => cache[1797] ?? Decode(1797, 77417, 1);
        public static string RP() => cache[1798] ?? Decode(1798, 77418, 14);
        public static string Rp() => cache[1799] ?? Decode(1799, 77432, 12);
        public static string RQ() => cache[1800] ?? Decode(1800, 77444, 8);
        public static string Rq() => cache[1801] ?? Decode(1801, 77452, 18);
        public static string RR() => cache[1802] ?? Decode(1802, 77470, 13);
        public static string Rr() => cache[1803] ?? Decode(1803, 77483, 10);
        public static string RS() => cache[1804] ?? Decode(1804, 77493, 11);
        public static string Rs() => cache[1805] ?? Decode(1805, 77504, 10);
        public static string RT() => cache[1806] ?? Decode(1806, 77514, 11);
        public static string Rt() => cache[1807] ?? Decode(1807, 77525, 4);
        public static string RU() => cache[1808] ?? Decode(1808, 77529, 3);
        public static string Ru() => cache[1809] ?? Decode(1809, 77532, 10);
        public static string RV() => cache[1810] ?? Decode(1810, 77542, 10);
        public static string Rv() => cache[1811] ?? Decode(1811, 77552, 12);
        public static string RW() => cache[1812] ?? Decode(1812, 77564, 38);
        public static string Rw() => cache[1813] ?? Decode(1813, 77602, 11);
        public static string RX() => cache[1814] ?? Decode(1814, 77613, 7);
        public static string Rx() => cache[1815] ?? Decode(1815, 77620, 14);
        public static string RY() => cache[1816] ?? Decode(1816, 77634, 8);
        public static string Ry() => cache[1817] ?? Decode(1817, 77642, 12);
        public static string RZ() => cache[1818] ?? Decode(1818, 77654, 13);
        public static string Rz() => cache[1819] ?? Decode(1819, 77667, 87);
        public static string rA() => cache[1820] ?? Decode(1820, 77754, 82);
        public static string ra() => cache[1821] ?? Decode(1821, 77836, 86);
        public static string rB() => cache[1822] ?? Decode(1822, 77922, 3);
        public static string rb() => cache[1823] ?? Decode(1823, 77925, 6);
        public static string rC() => cache[1824] ?? Decode(1824, 77931, 30);
        public static string rc() => cache[1825] ?? Decode(1825, 77961, 9);
        public static string rD() => cache[1826] ?? Decode(1826, 77970, 13);
        public static string rd() => cache[1827] ?? Decode(1827, 77983, 5);
        public static string rE() => cache[1828] ?? Decode(1828, 77988, 3);
        /// <summary>
        /// re, rF, rf, rG and rg read two bytes each at 77991, 77993, 77995, 77997 and 77999. rH
        /// starts at 78001.
        /// </summary>
        public static string re() => cache[1829] ?? Decode(1829, 77991, 2);
        public static string rF() => cache[1830] ?? Decode(1830, 77993, 2);
        public static string rf() => cache[1831] ?? Decode(1831, 77995, 2);
        public static string rG() => cache[1832] ?? Decode(1832, 77997, 2);
        public static string rg() => cache[1833] ?? Decode(1833, 77999, 2);
        public static string rH() => cache[1834] ?? Decode(1834, 78001, 5);
        public static string rh() => cache[1835] ?? Decode(1835, 78006, 5);
        public static string rI() => cache[1836] ?? Decode(1836, 78011, 8);
        public static string ri() => cache[1837] ?? Decode(1837, 78019, 4);
        public static string rJ() => cache[1838] ?? Decode(1838, 78023, 8);
        public static string rj() => cache[1839] ?? Decode(1839, 78031, 6);
        public static string rK() => cache[1840] ?? Decode(1840, 78037, 6);
        public static string rk() => cache[1841] ?? Decode(1841, 78043, 5);
        public static string rL() => cache[1842] ?? Decode(1842, 78048, 6);
        public static string rl() => cache[1843] ?? Decode(1843, 78054, 4);
        public static string rM() => cache[1844] ?? Decode(1844, 78058, 4);
        public static string rm() => cache[1845] ?? Decode(1845, 78062, 3);
        public static string rN() => cache[1846] ?? Decode(1846, 78065, 2);
        public static string rn() => cache[1847] ?? Decode(1847, 78067, 7);
        public static string rO() => cache[1848] ?? Decode(1848, 78074, 6);
        public static string ro() => cache[1849] ?? Decode(1849, 78080, 8);
        public static string rP() => cache[1850] ?? Decode(1850, 78088, 6);
        public static string rp() => cache[1851] ?? Decode(1851, 78094, 12);
        public static string rQ() => cache[1852] ?? Decode(1852, 78106, 9);
        public static string rq() => cache[1853] ?? Decode(1853, 78115, 8);
        public static string rR() => cache[1854] ?? Decode(1854, 78123, 7);
        public static string rr() => cache[1855] ?? Decode(1855, 78130, 1);
        public static string rS() => cache[1856] ?? Decode(1856, 78131, 12);
        public static string rs() => cache[1857] ?? Decode(1857, 78143, 1);
        public static string rT() => cache[1858] ?? Decode(1858, 78144, 6);
        public static string rt() => cache[1859] ?? Decode(1859, 78150, 6);
        public static string rU() => cache[1860] ?? Decode(1860, 78156, 5);
        public static string ru() => cache[1861] ?? Decode(1861, 78161, 5);
        public static string rV() => cache[1862] ?? Decode(1862, 78166, 10);
        public static string rv() => cache[1863] ?? Decode(1863, 78176, 10);
        public static string rW() => cache[1864] ?? Decode(1864, 78186, 2);
        public static string rw() => cache[1865] ?? Decode(1865, 78188, 6);
        public static string rX() => cache[1866] ?? Decode(1866, 78194, 5);
        public static string rx() => cache[1867] ?? Decode(1867, 78199, 5);
        public static string rY() => cache[1868] ?? Decode(1868, 78204, 3);
        public static string ry() => cache[1869] ?? Decode(1869, 78207, 9);
        public static string rZ() => cache[1870] ?? Decode(1870, 78216, 8);
        public static string rz() => cache[1871] ?? Decode(1871, 78224, 3);
        public static string SA() => cache[1872] ?? Decode(1872, 78227, 11);
        public static string Sa() => cache[1873] ?? Decode(1873, 78238, 10);
        public static string SB() => cache[1874] ?? Decode(1874, 78248, 9);
        /// <summary>
        /// Sb and the accessors after it through Sn read five-byte spans, each offset 5 past the
        /// last, from 78257 up to 78377. SO starts at 78377 + 5 = 78382.
        /// </summary>
        public static string Sb() => cache[1875] ?? Decode(1875, 78257, 5);
        public static string SC() => cache[1876] ?? Decode(1876, 78262, 5);
        public static string Sc() => cache[1877] ?? Decode(1877, 78267, 5);
        public static string SD() => cache[1878] ?? Decode(1878, 78272, 5);
        public static string Sd() => cache[1879] ?? Decode(1879, 78277, 5);
        public static string SE() => cache[1880] ?? Decode(1880, 78282, 5);
        public static string Se() => cache[1881] ?? Decode(1881, 78287, 5);
        public static string SF() => cache[1882] ?? Decode(1882, 78292, 5);
        public static string Sf() => cache[1883] ?? Decode(1883, 78297, 5);
        public static string SG() => cache[1884] ?? Decode(1884, 78302, 5);
        public static string Sg() => cache[1885] ?? Decode(1885, 78307, 5);
        public static string SH() => cache[1886] ?? Decode(1886, 78312, 5);
        public static string Sh() => cache[1887] ?? Decode(1887, 78317, 5);
        public static string SI() => cache[1888] ?? Decode(1888, 78322, 5);
        public static string Si() => cache[1889] ?? Decode(1889, 78327, 5);
        public static string SJ() => cache[1890] ?? Decode(1890, 78332, 5);
        public static string Sj() => cache[1891] ?? Decode(1891, 78337, 5);
        public static string SK() => cache[1892] ?? Decode(1892, 78342, 5);
        public static string Sk() => cache[1893] ?? Decode(1893, 78347, 5);
        public static string SL() => cache[1894] ?? Decode(1894, 78352, 5);
        public static string Sl() => cache[1895] ?? Decode(1895, 78357, 5);
        public static string SM() => cache[1896] ?? Decode(1896, 78362, 5);
        public static string Sm() => cache[1897] ?? Decode(1897, 78367, 5);
        public static string SN() => cache[1898] ?? Decode(1898, 78372, 5);
        public static string Sn() => cache[1899] ?? Decode(1899, 78377, 5);
        public static string SO() => cache[1900] ?? Decode(1900, 78382, 4);
        public static string So() => cache[1901] ?? Decode(1901, 78386, 1);
        public static string SP() => cache[1902] ?? Decode(1902, 78387, 44);
        public static string Sp() => cache[1903] ?? Decode(1903, 78431, 9);
        public static string SQ() => cache[1904] ?? Decode(1904, 78440, 12);
        public static string Sq() => cache[1905] ?? Decode(1905, 78452, 4);
        public static string SR() => cache[1906] ?? Decode(1906, 78456, 9);
        public static string Sr() => cache[1907] ?? Decode(1907, 78465, 9);
        public static string SS() => cache[1908] ?? Decode(1908, 78474, 34);
        public static string Ss() => cache[1909] ?? Decode(1909, 78508, 12);
        public static string ST() => cache[1910] ?? Decode(1910, 78520, 10);
        public static string St() => cache[1911] ?? Decode(1911, 78530, 19);
        public static string SU() => cache[1912] ?? Decode(1912, 78549, 30);
        public static string Su() => cache[1913] ?? Decode(1913, 78579, 44);
        public static string SV() => cache[1914] ?? Decode(1914, 78623, 58);
        public static string Sv() => cache[1915] ?? Decode(1915, 78681, 71);
        public static string SW() => cache[1916] ?? Decode(1916, 78752, 27);
        public static string Sw() => cache[1917] ?? Decode(1917, 78779, 18);
        public static string SX() => cache[1918] ?? Decode(1918, 78797, 13);
        public static string Sx() => cache[1919] ?? Decode(1919, 78810, 24);
        public static string SY() => cache[1920] ?? Decode(1920, 78834, 17);
        public static string Sy() => cache[1921] ?? Decode(1921, 78851, 27);
        public static string SZ() => cache[1922] ?? Decode(1922, 78878, 16);
        public static string Sz() => cache[1923] ?? Decode(1923, 78894, 10);
        public static string sA() => cache[1924] ?? Decode(1924, 78904, 6);
        public static string sa() => cache[1925] ?? Decode(1925, 78910, 11);
        public static string sB() => cache[1926] ?? Decode(1926, 78921, 7);
        public static string sb() => cache[1927] ?? Decode(1927, 78928, 12);
        public static string sC() => cache[1928] ?? Decode(1928, 78940, 11);
        public static string sc() => cache[1929] ?? Decode(1929, 78951, 8);
        public static string sD() => cache[1930] ?? Decode(1930, 78959, 15);
        public static string sd() => cache[1931] ?? Decode(1931, 78974, 10);
        public static string sE() => cache[1932] ?? Decode(1932, 78984, 7);
        public static string se() => cache[1933] ?? Decode(1933, 78991, 14);
        public static string sF() => cache[1934] ?? Decode(1934, 79005, 4);
        public static string sf() => cache[1935] ?? Decode(1935, 79009, 6);
        public static string sG() => cache[1936] ?? Decode(1936, 79015, 6);
        public static string sg() => cache[1937] ?? Decode(1937, 79021, 6);
        public static string sH() => cache[1938] ?? Decode(1938, 79027, 6);
        public static string sh() => cache[1939] ?? Decode(1939, 79033, 7);
        public static string sI() => cache[1940] ?? Decode(1940, 79040, 6);
        public static string si() => cache[1941] ?? Decode(1941, 79046, 11);
        /// <summary>
        /// 79057 + 168 = 79225, sj's offset.
        /// </summary>
        public static string sJ() => cache[1942] ?? Decode(1942, 79057, 168);
        public static string sj() => cache[1943] ?? Decode(1943, 79225, 12);
        public static string sK() => cache[1944] ?? Decode(1944, 79237, 40);
        public static string sk() => cache[1945] ?? Decode(1945, 79277, 7);
        public static string sL() => cache[1946] ?? Decode(1946, 79284, 6);
        public static string sl() => cache[1947] ?? Decode(1947, 79290, 9);
        public static string sM() => cache[1948] ?? Decode(1948, 79299, 9);
        public static string sm() => cache[1949] ?? Decode(1949, 79308, 11);
        public static string sN() => cache[1950] ?? Decode(1950, 79319, 15);
        public static string sn() => cache[1951] ?? Decode(1951, 79334, 26);
        public static string sO() => cache[1952] ?? Decode(1952, 79360, 37);
        public static string so() => cache[1953] ?? Decode(1953, 79397, 9);
        public static string sP() => cache[1954] ?? Decode(1954, 79406, 11);
        public static string sp() => cache[1955] ?? Decode(1955, 79417, 32);
        public static string sQ() => cache[1956] ?? Decode(1956, 79449, 33);
        public static string sq() => cache[1957] ?? Decode(1957, 79482, 25);
        public static string sR() => cache[1958] ?? Decode(1958, 79507, 79);
        public static string sr() => cache[1959] ?? Decode(1959, 79586, 77);
        public static string sS() => cache[1960] ?? Decode(1960, 79663, 25);
        public static string ss() => cache[1961] ?? Decode(1961, 79688, 58);
        public static string sT() => cache[1962] ?? Decode(1962, 79746, 58);
        public static string st() => cache[1963] ?? Decode(1963, 79804, 22);
        public static string sU() => cache[1964] ?? Decode(1964, 79826, 10);
        public static string su() => cache[1965] ?? Decode(1965, 79836, 20);
        public static string sV() => cache[1966] ?? Decode(1966, 79856, 13);
        public static string sv() => cache[1967] ?? Decode(1967, 79869, 14);
        public static string sW() => cache[1968] ?? Decode(1968, 79883, 46);
        public static string sw() => cache[1969] ?? Decode(1969, 79929, 50);
        public static string sX() => cache[1970] ?? Decode(1970, 79979, 7);
        public static string sx() => cache[1971] ?? Decode(1971, 79986, 26);
        public static string sY() => cache[1972] ?? Decode(1972, 80012, 22);
        public static string sy() => cache[1973] ?? Decode(1973, 80034, 6);
        public static string sZ() => cache[1974] ?? Decode(1974, 80040, 12);
        public static string sz() => cache[1975] ?? Decode(1975, 80052, 14);
        public static string TA() => cache[1976] ?? Decode(1976, 80066, 16);
        public static string Ta() => cache[1977] ?? Decode(1977, 80082, 44);
        public static string TB() => cache[1978] ?? Decode(1978, 80126, 42);
        public static string Tb() => cache[1979] ?? Decode(1979, 80168, 15);
        public static string TC() => cache[1980] ?? Decode(1980, 80183, 15);
        public static string Tc() => cache[1981] ?? Decode(1981, 80198, 37);
        public static string TD() => cache[1982] ?? Decode(1982, 80235, 38);
        public static string Td() => cache[1983] ?? Decode(1983, 80273, 8);
        public static string TE() => cache[1984] ?? Decode(1984, 80281, 19);
        public static string Te() => cache[1985] ?? Decode(1985, 80300, 15);
        public static string TF() => cache[1986] ?? Decode(1986, 80315, 3);
        public static string Tf() => cache[1987] ?? Decode(1987, 80318, 32);
        public static string TG() => cache[1988] ?? Decode(1988, 80350, 33);
        public static string Tg() => cache[1989] ?? Decode(1989, 80383, 11);
        public static string TH() => cache[1990] ?? Decode(1990, 80394, 51);
        public static string Th() => cache[1991] ?? Decode(1991, 80445, 50);
        public static string TI() => cache[1992] ?? Decode(1992, 80495, 23);
        public static string Ti() => cache[1993] ?? Decode(1993, 80518, 5);
        public static string TJ() => cache[1994] ?? Decode(1994, 80523, 32);
        public static string Tj() => cache[1995] ?? Decode(1995, 80555, 29);
        public static string TK() => cache[1996] ?? Decode(1996, 80584, 10);
        public static string Tk() => cache[1997] ?? Decode(1997, 80594, 11);
        public static string TL() => cache[1998] ?? Decode(1998, 80605, 42);
        public static string Tl() => cache[1999] ?? Decode(1999, 80647, 29);
        public static string TM() => cache[2000] ?? Decode(2000, 80676, 11);
        public static string Tm() => cache[2001] ?? Decode(2001, 80687, 29);
        public static string TN() => cache[2002] ?? Decode(2002, 80716, 24);
        public static string Tn() => cache[2003] ?? Decode(2003, 80740, 13);
        public static string TO() => cache[2004] ?? Decode(2004, 80753, 81);
        public static string To() => cache[2005] ?? Decode(2005, 80834, 73);
        public static string TP() => cache[2006] ?? Decode(2006, 80907, 59);
        public static string Tp() => cache[2007] ?? Decode(2007, 80966, 10);
        public static string TQ() => cache[2008] ?? Decode(2008, 80976, 27);
        public static string Tq() => cache[2009] ?? Decode(2009, 81003, 11);
        public static string TR() => cache[2010] ?? Decode(2010, 81014, 12);
        public static string Tr() => cache[2011] ?? Decode(2011, 81026, 80);
        public static string TS() => cache[2012] ?? Decode(2012, 81106, 36);
        public static string Ts() => cache[2013] ?? Decode(2013, 81142, 33);
        public static string TT() => cache[2014] ?? Decode(2014, 81175, 50);
        public static string Tt() => cache[2015] ?? Decode(2015, 81225, 50);
        public static string TU() => cache[2016] ?? Decode(2016, 81275, 48);
        public static string Tu() => cache[2017] ?? Decode(2017, 81323, 97);
        public static string TV() => cache[2018] ?? Decode(2018, 81420, 68);
        public static string Tv() => cache[2019] ?? Decode(2019, 81488, 9);
        public static string TW() => cache[2020] ?? Decode(2020, 81497, 29);
        public static string Tw() => cache[2021] ?? Decode(2021, 81526, 34);
        public static string TX() => cache[2022] ?? Decode(2022, 81560, 16);
        /// <summary>
        /// 81576 + 136 = 81712, matching TY's offset.
        /// </summary>
        public static string Tx() => cache[2023] ?? Decode(2023, 81576, 136);
        public static string TY() => cache[2024] ?? Decode(2024, 81712, 101);
        public static string Ty() => cache[2025] ?? Decode(2025, 81813, 74);
        public static string TZ() => cache[2026] ?? Decode(2026, 81887, 46);
        public static string Tz() => cache[2027] ?? Decode(2027, 81933, 41);
        public static string tA() => cache[2028] ?? Decode(2028, 81974, 12);
        public static string ta() => cache[2029] ?? Decode(2029, 81986, 31);
        public static string tB() => cache[2030] ?? Decode(2030, 82017, 40);
        public static string tb() => cache[2031] ?? Decode(2031, 82057, 27);
        public static string tC() => cache[2032] ?? Decode(2032, 82084, 33);
        public static string tc() => cache[2033] ?? Decode(2033, 82117, 33);
        public static string tD() => cache[2034] ?? Decode(2034, 82150, 47);
        public static string td() => cache[2035] ?? Decode(2035, 82197, 27);
        public static string tE() => cache[2036] ?? Decode(2036, 82224, 63);
        public static string te() => cache[2037] ?? Decode(2037, 82287, 54);
        public static string tF() => cache[2038] ?? Decode(2038, 82341, 49);
        public static string tf() => cache[2039] ?? Decode(2039, 82390, 36);
        public static string tG() => cache[2040] ?? Decode(2040, 82426, 45);
        public static string tg() => cache[2041] ?? Decode(2041, 82471, 44);
        public static string tH() => cache[2042] ?? Decode(2042, 82515, 29);
        public static string th() => cache[2043] ?? Decode(2043, 82544, 33);
        public static string tI() => cache[2044] ?? Decode(2044, 82577, 30);
        public static string ti() => cache[2045] ?? Decode(2045, 82607, 21);
        public static string tJ() => cache[2046] ?? Decode(2046, 82628, 23);
        public static string tj() => cache[2047] ?? Decode(2047, 82651, 22);
        public static string tK() => cache[2048] ?? Decode(2048, 82673, 36);
        public static string tk() => cache[2049] ?? Decode(2049, 82709, 34);
        public static string tL() => cache[2050] ?? Decode(2050, 82743, 19);
        public static string tl() => cache[2051] ?? Decode(2051, 82762, 19);
        public static string tM() => cache[2052] ?? Decode(2052, 82781, 40);
        public static string tm() => cache[2053] ?? Decode(2053, 82821, 40);
        public static string tN() => cache[2054] ?? Decode(2054, 82861, 33);
        public static string tn() => cache[2055] ?? Decode(2055, 82894, 31);
        public static string tO() => cache[2056] ?? Decode(2056, 82925, 8);
        public static string to() => cache[2057] ?? Decode(2057, 82933, 44);
        public static string tP() => cache[2058] ?? Decode(2058, 82977, 67);
        /// <summary>
        /// The 214-byte span from 83044 ends before 83258, where tQ starts.
        /// </summary>
        public static string tp() => cache[2059] ?? Decode(2059, 83044, 214);
        public static string tQ() => cache[2060] ?? Decode(2060, 83258, 190);
        /// <summary>
        /// This is a one-byte span at 83448. tR starts at 83449.
        /// </summary>
        public static string tq() => cache[2061] ?? Decode(2061, 83448, 1);
        public static string tR() => cache[2062] ?? Decode(2062, 83449, 44);
        public static string tr() => cache[2063] ?? Decode(2063, 83493, 19);
        public static string tS() => cache[2064] ?? Decode(2064, 83512, 97);
        public static string ts() => cache[2065] ?? Decode(2065, 83609, 45);
        public static string tT() => cache[2066] ?? Decode(2066, 83654, 60);
        public static string tt() => cache[2067] ?? Decode(2067, 83714, 52);
        public static string tU() => cache[2068] ?? Decode(2068, 83766, 23);
        public static string tu() => cache[2069] ?? Decode(2069, 83789, 30);
        public static string tV() => cache[2070] ?? Decode(2070, 83819, 31);
        public static string tv() => cache[2071] ?? Decode(2071, 83850, 21);
        public static string tW() => cache[2072] ?? Decode(2072, 83871, 22);
        public static string tw() => cache[2073] ?? Decode(2073, 83893, 43);
        public static string tX() => cache[2074] ?? Decode(2074, 83936, 20);
        public static string tx() => cache[2075] ?? Decode(2075, 83956, 40);
        public static string tY() => cache[2076] ?? Decode(2076, 83996, 12);
        public static string ty() => cache[2077] ?? Decode(2077, 84008, 11);
        public static string tZ() => cache[2078] ?? Decode(2078, 84019, 32);
        public static string tz() => cache[2079] ?? Decode(2079, 84051, 26);
        public static string UA() => cache[2080] ?? Decode(2080, 84077, 11);
        public static string Ua() => cache[2081] ?? Decode(2081, 84088, 9);
        public static string UB() => cache[2082] ?? Decode(2082, 84097, 69);
        public static string Ub() => cache[2083] ?? Decode(2083, 84166, 6);
        public static string UC() => cache[2084] ?? Decode(2084, 84172, 5);
        public static string Uc() => cache[2085] ?? Decode(2085, 84177, 22);
        public static string UD() => cache[2086] ?? Decode(2086, 84199, 37);
        public static string Ud() => cache[2087] ?? Decode(2087, 84236, 80);
        public static string UE() => cache[2088] ?? Decode(2088, 84316, 32);
        public static string Ue() => cache[2089] ?? Decode(2089, 84348, 6);
        public static string UF() => cache[2090] ?? Decode(2090, 84354, 8);
        public static string Uf() => cache[2091] ?? Decode(2091, 84362, 16);
        public static string UG() => cache[2092] ?? Decode(2092, 84378, 9);
        public static string Ug() => cache[2093] ?? Decode(2093, 84387, 14);
        public static string UH() => cache[2094] ?? Decode(2094, 84401, 12);
        public static string Uh() => cache[2095] ?? Decode(2095, 84413, 17);
        public static string UI() => cache[2096] ?? Decode(2096, 84430, 5);
        public static string Ui() => cache[2097] ?? Decode(2097, 84435, 2);
        public static string UJ() => cache[2098] ?? Decode(2098, 84437, 14);
        public static string Uj() => cache[2099] ?? Decode(2099, 84451, 15);
        public static string UK() => cache[2100] ?? Decode(2100, 84466, 7);
        public static string Uk() => cache[2101] ?? Decode(2101, 84473, 21);
        public static string UL() => cache[2102] ?? Decode(2102, 84494, 6);
        public static string Ul() => cache[2103] ?? Decode(2103, 84500, 18);
        public static string UM() => cache[2104] ?? Decode(2104, 84518, 12);
        public static string Um() => cache[2105] ?? Decode(2105, 84530, 23);
        public static string UN() => cache[2106] ?? Decode(2106, 84553, 7);
        public static string Un() => cache[2107] ?? Decode(2107, 84560, 9);
        /// <summary>
        /// This is a one-byte span at 84569. Uo starts at 84570.
        /// </summary>
        public static string UO() => cache[2108] ?? Decode(2108, 84569, 1);
        public static string Uo() => cache[2109] ?? Decode(2109, 84570, 9);
        public static string UP() => cache[2110] ?? Decode(2110, 84579, 11);
        public static string Up() => cache[2111] ?? Decode(2111, 84590, 5);
        public static string UQ() => cache[2112] ?? Decode(2112, 84595, 6);
        public static string Uq() => cache[2113] ?? Decode(2113, 84601, 6);
        public static string UR() => cache[2114] ?? Decode(2114, 84607, 6);
        public static string Ur() => cache[2115] ?? Decode(2115, 84613, 6);
        public static string US() => cache[2116] ?? Decode(2116, 84619, 8);
        public static string Us() => cache[2117] ?? Decode(2117, 84627, 6);
        public static string UT() => cache[2118] ?? Decode(2118, 84633, 10);
        public static string Ut() => cache[2119] ?? Decode(2119, 84643, 7);
        public static string UU() => cache[2120] ?? Decode(2120, 84650, 7);
        public static string Uu() => cache[2121] ?? Decode(2121, 84657, 13);
        public static string UV() => cache[2122] ?? Decode(2122, 84670, 5);
        public static string Uv() => cache[2123] ?? Decode(2123, 84675, 2);
        /// <summary>
        /// This is a one-byte span at 84677. Uw follows at 84678.
        /// </summary>
        public static string UW() => cache[2124] ?? Decode(2124, 84677, 1);
        public static string Uw() => cache[2125] ?? Decode(2125, 84678, 5);
        public static string UX() => cache[2126] ?? Decode(2126, 84683, 9);
        public static string Ux() => cache[2127] ?? Decode(2127, 84692, 11);
        public static string UY() => cache[2128] ?? Decode(2128, 84703, 13);
        public static string Uy() => cache[2129] ?? Decode(2129, 84716, 12);
        public static string UZ() => cache[2130] ?? Decode(2130, 84728, 42);
        public static string Uz() => cache[2131] ?? Decode(2131, 84770, 37);
        public static string uA() => cache[2132] ?? Decode(2132, 84807, 25);
        public static string ua() => cache[2133] ?? Decode(2133, 84832, 21);
        public static string uB() => cache[2134] ?? Decode(2134, 84853, 16);
        public static string ub() => cache[2135] ?? Decode(2135, 84869, 96);
        public static string uC() => cache[2136] ?? Decode(2136, 84965, 92);
        /// <summary>
        /// 85057 + 138 = 85195, the offset uD uses.
        /// </summary>
        public static string uc() => cache[2137] ?? Decode(2137, 85057, 138);
        public static string uD() => cache[2138] ?? Decode(2138, 85195, 139);
        public static string ud() => cache[2139] ?? Decode(2139, 85334, 98);
        public static string uE() => cache[2140] ?? Decode(2140, 85432, 22);
        public static string ue() => cache[2141] ?? Decode(2141, 85454, 25);
        public static string uF() => cache[2142] ?? Decode(2142, 85479, 5);
        public static string uf() => cache[2143] ?? Decode(2143, 85484, 61);
        public static string uG() => cache[2144] ?? Decode(2144, 85545, 55);
        public static string ug() => cache[2145] ?? Decode(2145, 85600, 36);
        public static string uH() => cache[2146] ?? Decode(2146, 85636, 35);
        public static string uh() => cache[2147] ?? Decode(2147, 85671, 27);
        public static string uI() => cache[2148] ?? Decode(2148, 85698, 16);
        /// <summary>
        /// This is the highest slot, 2149, the last index the 2150-slot cache can hold. Its span
        /// ends at 85714 + 18 = 85732, the byte length data must reach before this accessor could
        /// decode.
        /// </summary>
        public static string ui() => cache[2149] ?? Decode(2149, 85714, 18);
    }
}
