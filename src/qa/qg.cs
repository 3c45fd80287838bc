/*
 * Serves 387 fixed strings, each decoded lazily from one shared UTF-8 byte buffer and then cached.
 * Each public accessor reads its own slot in the string cache. Only when that slot is still null
 * does it call the private three-argument A, which decodes a fixed byte range and stores the
 * result. The ranges run end to end in slot order, from byte 0 to byte 7732. Both static arrays
 * must be assigned before the first accessor runs: the buffer needs at least 7732 bytes and the
 * cache at least 387 entries, or calls throw.
 */
using System.Runtime.InteropServices;

namespace qa
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal partial class qg
    {
        /// <summary>
        /// This is the source buffer for every slot, and each slot reads its own fixed range of it.
        /// If the buffer is shorter than 7732 bytes, GetString throws ArgumentOutOfRangeException
        /// for any slot whose range runs past the end. A slot that is already cached does not
        /// change if these bytes are changed later, because the cached string is returned without
        /// reading the buffer again.
        /// </summary>
        internal static byte[] aad;

        /// <summary>
        /// This cache has one slot per accessor, at indices 0 to 386, so it needs at least 387
        /// entries. A null slot means the string is not yet decoded. Any non-null value is returned
        /// exactly as stored, whoever put it there, and the bytes for that slot are never read.
        /// Setting a slot back to null makes the next call decode it again.
        /// </summary>
        internal static string[] aae;

        /// <summary>
        /// This decodes length bytes from offset as UTF-8, stores the string in aae[index], and
        /// returns it, because a C# assignment expression yields the value assigned. It is the only
        /// place in this class that writes the cache. The default UTF8 encoding replaces invalid
        /// byte sequences with U+FFFD instead of throwing. The string's Length can be smaller than
        /// length, because one character may take two to four bytes.
        /// </summary>
        private static string A(int index, int offset, int length) => aae[index] = global::System.Text.Encoding.UTF8.GetString(aad, offset, length);

        /// <summary>
        /// This parameterless A is separate from the private three-argument A. Many names here
        /// differ only by letter case, so A and a, or B and b, are unrelated slots. On the first
        /// call aae[0] is null, so bytes 0 through 25 (26 bytes) are decoded and stored in slot 0.
        /// Later calls return that same string object. If either array is null, the call throws
        /// NullReferenceException.
        /// </summary>
        public static string A() => qg.aae[0] ?? qg.A(0, 0, 26);

        /// <summary>
        /// Offset 26 is exactly where slot 0's 26 bytes end. Every later slot follows the same
        /// rule: its offset equals the previous slot's offset plus its length. If one length is
        /// changed without shifting every following offset, neighbouring slots will overlap or
        /// leave bytes unread.
        /// </summary>
        public static string a() => qg.aae[1] ?? qg.A(1, 26, 30);

        /// <summary>
        /// Because of the ?? operator, a slot is decoded at most once in single-threaded use,
        /// unless something resets it to null. If two threads find the slot null at the same time,
        /// both decode and both store. The later write replaces the earlier one, and the text is
        /// equal as long as aad did not change in between.
        /// </summary>
        public static string B() => qg.aae[2] ?? qg.A(2, 56, 183);

        /// <summary>
        /// The offset follows the chain: 56 + 183 = 239, right after B's long range.
        /// </summary>
        public static string b() => qg.aae[3] ?? qg.A(3, 239, 190);

        public static string C() => qg.aae[4] ?? qg.A(4, 429, 6);

        public static string c() => qg.aae[5] ?? qg.A(5, 435, 2);

        public static string D() => qg.aae[6] ?? qg.A(6, 437, 5);

        public static string d() => qg.aae[7] ?? qg.A(7, 442, 5);

        public static string E() => qg.aae[8] ?? qg.A(8, 447, 6);

        public static string e() => qg.aae[9] ?? qg.A(9, 453, 5);

        public static string F() => qg.aae[10] ?? qg.A(10, 458, 5);

        public static string f() => qg.aae[11] ?? qg.A(11, 463, 4);

        public static string G() => qg.aae[12] ?? qg.A(12, 467, 3);

        public static string g() => qg.aae[13] ?? qg.A(13, 470, 8);

        public static string H() => qg.aae[14] ?? qg.A(14, 478, 6);

        public static string h() => qg.aae[15] ?? qg.A(15, 484, 3);

        public static string I() => qg.aae[16] ?? qg.A(16, 487, 9);

        public static string i() => qg.aae[17] ?? qg.A(17, 496, 7);

        public static string J() => qg.aae[18] ?? qg.A(18, 503, 11);

        public static string j() => qg.aae[19] ?? qg.A(19, 514, 8);

        public static string K() => qg.aae[20] ?? qg.A(20, 522, 3);

        public static string k() => qg.aae[21] ?? qg.A(21, 525, 4);

        /// <summary>
        /// This is the only range with length zero, so it uses no bytes and the next slot, l(),
        /// starts at the same offset, 529. GetString with a count of zero returns an empty,
        /// non-null string. So after the first call this slot is cached like any other and is not
        /// decoded again.
        /// </summary>
        public static string L() => qg.aae[22] ?? qg.A(22, 529, 0);

        /// <summary>
        /// This slot shares offset 529 with L() because L() used no bytes. Its own 3 bytes end at
        /// 532, where M() begins.
        /// </summary>
        public static string l() => qg.aae[23] ?? qg.A(23, 529, 3);

        public static string M() => qg.aae[24] ?? qg.A(24, 532, 6);

        public static string m() => qg.aae[25] ?? qg.A(25, 538, 6);

        public static string N() => qg.aae[26] ?? qg.A(26, 544, 9);

        public static string n() => qg.aae[27] ?? qg.A(27, 553, 8);

        public static string O() => qg.aae[28] ?? qg.A(28, 561, 4);

        public static string o() => qg.aae[29] ?? qg.A(29, 565, 6);

        public static string P() => qg.aae[30] ?? qg.A(30, 571, 5);

        public static string p() => qg.aae[31] ?? qg.A(31, 576, 5);

        public static string Q() => qg.aae[32] ?? qg.A(32, 581, 2);

        public static string q() => qg.aae[33] ?? qg.A(33, 583, 2);

        public static string R() => qg.aae[34] ?? qg.A(34, 585, 2);

        public static string r() => qg.aae[35] ?? qg.A(35, 587, 2);

        /// <summary>
        /// Offset 589 comes after four consecutive 2-byte slots that start at 581: 581 + 4 × 2 =
        /// 589. This range runs 17 bytes, to 605.
        /// </summary>
        public static string S() => qg.aae[36] ?? qg.A(36, 589, 17);

        public static string s() => qg.aae[37] ?? qg.A(37, 606, 16);

        public static string T() => qg.aae[38] ?? qg.A(38, 622, 6);

        public static string t() => qg.aae[39] ?? qg.A(39, 628, 6);

        public static string U() => qg.aae[40] ?? qg.A(40, 634, 8);

        public static string u() => qg.aae[41] ?? qg.A(41, 642, 6);

        public static string V() => qg.aae[42] ?? qg.A(42, 648, 8);

        public static string v() => qg.aae[43] ?? qg.A(43, 656, 6);

        public static string W() => qg.aae[44] ?? qg.A(44, 662, 7);

        public static string w() => qg.aae[45] ?? qg.A(45, 669, 10);

        public static string X() => qg.aae[46] ?? qg.A(46, 679, 6);

        public static string x() => qg.aae[47] ?? qg.A(47, 685, 7);

        public static string Y() => qg.aae[48] ?? qg.A(48, 692, 7);

        public static string y() => qg.aae[49] ?? qg.A(49, 699, 6);

        public static string Z() => qg.aae[50] ?? qg.A(50, 705, 7);

        public static string z() => qg.aae[51] ?? qg.A(51, 712, 7);

        public static string aA() => qg.aae[52] ?? qg.A(52, 719, 3);

        public static string aa() => qg.aae[53] ?? qg.A(53, 722, 4);

        public static string aB() => qg.aae[54] ?? qg.A(54, 726, 6);

        public static string ab() => qg.aae[55] ?? qg.A(55, 732, 18);

        public static string aC() => qg.aae[56] ?? qg.A(56, 750, 17);

        public static string ac() => qg.aae[57] ?? qg.A(57, 767, 22);

        public static string aD() => qg.aae[58] ?? qg.A(58, 789, 11);

        public static string ad() => qg.aae[59] ?? qg.A(59, 800, 7);

        public static string aE() => qg.aae[60] ?? qg.A(60, 807, 6);

        public static string ae() => qg.aae[61] ?? qg.A(61, 813, 5);

        public static string aF() => qg.aae[62] ?? qg.A(62, 818, 5);

        public static string af() => qg.aae[63] ?? qg.A(63, 823, 16);

        public static string aG() => qg.aae[64] ?? qg.A(64, 839, 16);

        public static string ag() => qg.aae[65] ?? qg.A(65, 855, 6);

        public static string aH() => qg.aae[66] ?? qg.A(66, 861, 5);

        public static string ah() => qg.aae[67] ?? qg.A(67, 866, 3);

        public static string aI() => qg.aae[68] ?? qg.A(68, 869, 6);

        /// <summary>
        /// ai() and ah() are both 3 bytes long but cover different ranges: ah() covers 866 to 868
        /// and ai() covers 875 to 877. They can hold different text.
        /// </summary>
        public static string ai() => qg.aae[69] ?? qg.A(69, 875, 3);

        public static string aJ() => qg.aae[70] ?? qg.A(70, 878, 8);

        public static string aj() => qg.aae[71] ?? qg.A(71, 886, 5);

        public static string aK() => qg.aae[72] ?? qg.A(72, 891, 14);

        public static string ak() => qg.aae[73] ?? qg.A(73, 905, 3);

        public static string aL() => qg.aae[74] ?? qg.A(74, 908, 3);

        public static string al() => qg.aae[75] ?? qg.A(75, 911, 2);

        public static string aM() => qg.aae[76] ?? qg.A(76, 913, 3);

        public static string am() => qg.aae[77] ?? qg.A(77, 916, 3);

        public static string aN() => qg.aae[78] ?? qg.A(78, 919, 20);

        public static string an() => qg.aae[79] ?? qg.A(79, 939, 20);

        public static string aO() => qg.aae[80] ?? qg.A(80, 959, 6);

        public static string ao() => qg.aae[81] ?? qg.A(81, 965, 5);

        public static string aP() => qg.aae[82] ?? qg.A(82, 970, 14);

        public static string ap() => qg.aae[83] ?? qg.A(83, 984, 6);

        public static string aQ() => qg.aae[84] ?? qg.A(84, 990, 7);

        public static string aq() => qg.aae[85] ?? qg.A(85, 997, 3);

        public static string aR() => qg.aae[86] ?? qg.A(86, 1000, 14);

        /// <summary>
        /// This range is a single byte at 1014. It decodes to one character if the byte is below
        /// 0x80. Otherwise it decodes to U+FFFD, because a lone byte of 0x80 or above cannot form a
        /// complete UTF-8 sequence.
        /// </summary>
        public static string ar() => qg.aae[87] ?? qg.A(87, 1014, 1);

        public static string aS() => qg.aae[88] ?? qg.A(88, 1015, 2);

        /// <summary>
        /// The @ prefix lets the C# keyword as serve as a method name. Callers must also write
        /// qg.@as().
        /// </summary>
        public static string @as() => qg.aae[89] ?? qg.A(89, 1017, 2);

        public static string aT() => qg.aae[90] ?? qg.A(90, 1019, 2);

        public static string at() => qg.aae[91] ?? qg.A(91, 1021, 2);

        public static string aU() => qg.aae[92] ?? qg.A(92, 1023, 2);

        public static string au() => qg.aae[93] ?? qg.A(93, 1025, 2);

        public static string aV() => qg.aae[94] ?? qg.A(94, 1027, 11);

        public static string av() => qg.aae[95] ?? qg.A(95, 1038, 11);

        public static string aW() => qg.aae[96] ?? qg.A(96, 1049, 3);

        public static string aw() => qg.aae[97] ?? qg.A(97, 1052, 4);

        public static string aX() => qg.aae[98] ?? qg.A(98, 1056, 10);

        public static string ax() => qg.aae[99] ?? qg.A(99, 1066, 4);

        public static string aY() => qg.aae[100] ?? qg.A(100, 1070, 3);

        public static string ay() => qg.aae[101] ?? qg.A(101, 1073, 4);

        public static string aZ() => qg.aae[102] ?? qg.A(102, 1077, 6);

        public static string az() => qg.aae[103] ?? qg.A(103, 1083, 5);

        public static string BA() => qg.aae[104] ?? qg.A(104, 1088, 7);

        public static string Ba() => qg.aae[105] ?? qg.A(105, 1095, 6);

        public static string BB() => qg.aae[106] ?? qg.A(106, 1101, 2);

        /// <summary>
        /// This is a single byte at 1103, placed between two 2-byte slots, so BC() starts at 1104.
        /// </summary>
        public static string Bb() => qg.aae[107] ?? qg.A(107, 1103, 1);

        public static string BC() => qg.aae[108] ?? qg.A(108, 1104, 2);

        public static string Bc() => qg.aae[109] ?? qg.A(109, 1106, 15);

        public static string BD() => qg.aae[110] ?? qg.A(110, 1121, 16);

        public static string Bd() => qg.aae[111] ?? qg.A(111, 1137, 3);

        public static string BE() => qg.aae[112] ?? qg.A(112, 1140, 3);

        public static string Be() => qg.aae[113] ?? qg.A(113, 1143, 3);

        public static string BF() => qg.aae[114] ?? qg.A(114, 1146, 14);

        public static string Bf() => qg.aae[115] ?? qg.A(115, 1160, 4);

        public static string BG() => qg.aae[116] ?? qg.A(116, 1164, 6);

        public static string Bg() => qg.aae[117] ?? qg.A(117, 1170, 5);

        public static string BH() => qg.aae[118] ?? qg.A(118, 1175, 5);

        public static string Bh() => qg.aae[119] ?? qg.A(119, 1180, 7);

        public static string BI() => qg.aae[120] ?? qg.A(120, 1187, 5);

        public static string Bi() => qg.aae[121] ?? qg.A(121, 1192, 6);

        public static string BJ() => qg.aae[122] ?? qg.A(122, 1198, 8);

        public static string Bj() => qg.aae[123] ?? qg.A(123, 1206, 3);

        public static string BK() => qg.aae[124] ?? qg.A(124, 1209, 7);

        public static string Bk() => qg.aae[125] ?? qg.A(125, 1216, 2);

        public static string BL() => qg.aae[126] ?? qg.A(126, 1218, 3);

        public static string Bl() => qg.aae[127] ?? qg.A(127, 1221, 1);

        public static string BM() => qg.aae[128] ?? qg.A(128, 1222, 7);

        public static string Bm() => qg.aae[129] ?? qg.A(129, 1229, 1);

        public static string BN() => qg.aae[130] ?? qg.A(130, 1230, 3);

        public static string Bn() => qg.aae[131] ?? qg.A(131, 1233, 5);

        public static string BO() => qg.aae[132] ?? qg.A(132, 1238, 13);

        public static string Bo() => qg.aae[133] ?? qg.A(133, 1251, 2);

        public static string BP() => qg.aae[134] ?? qg.A(134, 1253, 1);

        /// <summary>
        /// This 25-byte range starts at 1254, right after the 1-byte slot BP() at 1253.
        /// </summary>
        public static string Bp() => qg.aae[135] ?? qg.A(135, 1254, 25);

        public static string BQ() => qg.aae[136] ?? qg.A(136, 1279, 2);

        public static string Bq() => qg.aae[137] ?? qg.A(137, 1281, 26);

        public static string BR() => qg.aae[138] ?? qg.A(138, 1307, 24);

        public static string Br() => qg.aae[139] ?? qg.A(139, 1331, 3);

        public static string BS() => qg.aae[140] ?? qg.A(140, 1334, 2);

        public static string Bs() => qg.aae[141] ?? qg.A(141, 1336, 9);

        public static string BT() => qg.aae[142] ?? qg.A(142, 1345, 7);

        public static string Bt() => qg.aae[143] ?? qg.A(143, 1352, 10);

        public static string BU() => qg.aae[144] ?? qg.A(144, 1362, 10);

        public static string Bu() => qg.aae[145] ?? qg.A(145, 1372, 9);

        public static string BV() => qg.aae[146] ?? qg.A(146, 1381, 8);

        public static string Bv() => qg.aae[147] ?? qg.A(147, 1389, 9);

        public static string BW() => qg.aae[148] ?? qg.A(148, 1398, 1);

        public static string Bw() => qg.aae[149] ?? qg.A(149, 1399, 6);

        public static string BX() => qg.aae[150] ?? qg.A(150, 1405, 4);

        public static string Bx() => qg.aae[151] ?? qg.A(151, 1409, 3);

        public static string BY() => qg.aae[152] ?? qg.A(152, 1412, 1);

        public static string By() => qg.aae[153] ?? qg.A(153, 1413, 1);

        public static string BZ() => qg.aae[154] ?? qg.A(154, 1414, 1);

        public static string Bz() => qg.aae[155] ?? qg.A(155, 1415, 1);

        public static string bA() => qg.aae[156] ?? qg.A(156, 1416, 2);

        public static string ba() => qg.aae[157] ?? qg.A(157, 1418, 3);

        /// <summary>
        /// The 61-byte range covers 1421 through 1481. Because UTF-8 can use several bytes per
        /// character, the decoded Length is at most 61 and is smaller whenever the range holds
        /// multi-byte sequences.
        /// </summary>
        public static string bB() => qg.aae[158] ?? qg.A(158, 1421, 61);

        public static string bb() => qg.aae[159] ?? qg.A(159, 1482, 56);

        public static string bC() => qg.aae[160] ?? qg.A(160, 1538, 45);

        public static string bc() => qg.aae[161] ?? qg.A(161, 1583, 43);

        public static string bD() => qg.aae[162] ?? qg.A(162, 1626, 3);

        public static string bd() => qg.aae[163] ?? qg.A(163, 1629, 17);

        public static string bE() => qg.aae[164] ?? qg.A(164, 1646, 12);

        public static string be() => qg.aae[165] ?? qg.A(165, 1658, 28);

        public static string bF() => qg.aae[166] ?? qg.A(166, 1686, 15);

        public static string bf() => qg.aae[167] ?? qg.A(167, 1701, 41);

        public static string bG() => qg.aae[168] ?? qg.A(168, 1742, 36);

        public static string bg() => qg.aae[169] ?? qg.A(169, 1778, 12);

        public static string bH() => qg.aae[170] ?? qg.A(170, 1790, 65);

        public static string bh() => qg.aae[171] ?? qg.A(171, 1855, 45);

        public static string bI() => qg.aae[172] ?? qg.A(172, 1900, 88);

        public static string bi() => qg.aae[173] ?? qg.A(173, 1988, 99);

        public static string bJ() => qg.aae[174] ?? qg.A(174, 2087, 51);

        public static string bj() => qg.aae[175] ?? qg.A(175, 2138, 47);

        public static string bK() => qg.aae[176] ?? qg.A(176, 2185, 2);

        public static string bk() => qg.aae[177] ?? qg.A(177, 2187, 2);

        public static string bL() => qg.aae[178] ?? qg.A(178, 2189, 4);

        public static string bl() => qg.aae[179] ?? qg.A(179, 2193, 4);

        public static string bM() => qg.aae[180] ?? qg.A(180, 2197, 9);

        public static string bm() => qg.aae[181] ?? qg.A(181, 2206, 25);

        public static string bN() => qg.aae[182] ?? qg.A(182, 2231, 8);

        public static string bn() => qg.aae[183] ?? qg.A(183, 2239, 24);

        public static string bO() => qg.aae[184] ?? qg.A(184, 2263, 12);

        public static string bo() => qg.aae[185] ?? qg.A(185, 2275, 35);

        public static string bP() => qg.aae[186] ?? qg.A(186, 2310, 10);

        public static string bp() => qg.aae[187] ?? qg.A(187, 2320, 10);

        public static string bQ() => qg.aae[188] ?? qg.A(188, 2330, 12);

        public static string bq() => qg.aae[189] ?? qg.A(189, 2342, 12);

        public static string bR() => qg.aae[190] ?? qg.A(190, 2354, 12);

        public static string br() => qg.aae[191] ?? qg.A(191, 2366, 11);

        public static string bS() => qg.aae[192] ?? qg.A(192, 2377, 11);

        /// <summary>
        /// Offset 2388 = 2377 + 11, following the two 11-byte slots br() and bS().
        /// </summary>
        public static string bs() => qg.aae[193] ?? qg.A(193, 2388, 9);

        public static string bT() => qg.aae[194] ?? qg.A(194, 2397, 6);

        public static string bt() => qg.aae[195] ?? qg.A(195, 2403, 6);

        public static string bU() => qg.aae[196] ?? qg.A(196, 2409, 14);

        public static string bu() => qg.aae[197] ?? qg.A(197, 2423, 10);

        public static string bV() => qg.aae[198] ?? qg.A(198, 2433, 18);

        public static string bv() => qg.aae[199] ?? qg.A(199, 2451, 12);

        public static string bW() => qg.aae[200] ?? qg.A(200, 2463, 1);

        public static string bw() => qg.aae[201] ?? qg.A(201, 2464, 1);

        /// <summary>
        /// This 97-byte range starts at 2465, after the single-byte slots at 2463 and 2464.
        /// </summary>
        public static string bX() => qg.aae[202] ?? qg.A(202, 2465, 97);

        public static string bx() => qg.aae[203] ?? qg.A(203, 2562, 90);

        public static string bY() => qg.aae[204] ?? qg.A(204, 2652, 96);

        public static string by() => qg.aae[205] ?? qg.A(205, 2748, 96);

        public static string bZ() => qg.aae[206] ?? qg.A(206, 2844, 6);

        public static string bz() => qg.aae[207] ?? qg.A(207, 2850, 4);

        public static string CA() => qg.aae[208] ?? qg.A(208, 2854, 7);

        public static string Ca() => qg.aae[209] ?? qg.A(209, 2861, 3);

        public static string CB() => qg.aae[210] ?? qg.A(210, 2864, 1);

        public static string Cb() => qg.aae[211] ?? qg.A(211, 2865, 1);

        public static string CC() => qg.aae[212] ?? qg.A(212, 2866, 66);

        public static string Cc() => qg.aae[213] ?? qg.A(213, 2932, 61);

        public static string CD() => qg.aae[214] ?? qg.A(214, 2993, 4);

        public static string Cd() => qg.aae[215] ?? qg.A(215, 2997, 1);

        public static string CE() => qg.aae[216] ?? qg.A(216, 2998, 3);

        public static string Ce() => qg.aae[217] ?? qg.A(217, 3001, 10);

        public static string CF() => qg.aae[218] ?? qg.A(218, 3011, 7);

        public static string Cf() => qg.aae[219] ?? qg.A(219, 3018, 7);

        public static string CG() => qg.aae[220] ?? qg.A(220, 3025, 6);

        public static string Cg() => qg.aae[221] ?? qg.A(221, 3031, 24);

        public static string CH() => qg.aae[222] ?? qg.A(222, 3055, 17);

        public static string Ch() => qg.aae[223] ?? qg.A(223, 3072, 21);

        public static string CI() => qg.aae[224] ?? qg.A(224, 3093, 15);

        public static string Ci() => qg.aae[225] ?? qg.A(225, 3108, 90);

        /// <summary>
        /// This is exactly 100 bytes, from 3198 through 3297. The next slot, Cj(), starts at 3298.
        /// </summary>
        public static string CJ() => qg.aae[226] ?? qg.A(226, 3198, 100);

        public static string Cj() => qg.aae[227] ?? qg.A(227, 3298, 78);

        public static string CK() => qg.aae[228] ?? qg.A(228, 3376, 73);

        public static string Ck() => qg.aae[229] ?? qg.A(229, 3449, 1);

        public static string CL() => qg.aae[230] ?? qg.A(230, 3450, 1);

        public static string Cl() => qg.aae[231] ?? qg.A(231, 3451, 36);

        public static string CM() => qg.aae[232] ?? qg.A(232, 3487, 32);

        public static string Cm() => qg.aae[233] ?? qg.A(233, 3519, 13);

        public static string CN() => qg.aae[234] ?? qg.A(234, 3532, 2);

        public static string Cn() => qg.aae[235] ?? qg.A(235, 3534, 2);

        public static string CO() => qg.aae[236] ?? qg.A(236, 3536, 2);

        public static string Co() => qg.aae[237] ?? qg.A(237, 3538, 2);

        public static string CP() => qg.aae[238] ?? qg.A(238, 3540, 20);

        public static string Cp() => qg.aae[239] ?? qg.A(239, 3560, 22);

        public static string CQ() => qg.aae[240] ?? qg.A(240, 3582, 21);

        public static string Cq() => qg.aae[241] ?? qg.A(241, 3603, 25);

        public static string CR() => qg.aae[242] ?? qg.A(242, 3628, 2);

        public static string Cr() => qg.aae[243] ?? qg.A(243, 3630, 18);

        public static string CS() => qg.aae[244] ?? qg.A(244, 3648, 20);

        public static string Cs() => qg.aae[245] ?? qg.A(245, 3668, 17);

        public static string CT() => qg.aae[246] ?? qg.A(246, 3685, 21);

        /// <summary>
        /// Offset 3706 = 3685 + 21, following CT().
        /// </summary>
        public static string Ct() => qg.aae[247] ?? qg.A(247, 3706, 11);

        public static string CU() => qg.aae[248] ?? qg.A(248, 3717, 13);

        public static string Cu() => qg.aae[249] ?? qg.A(249, 3730, 9);

        public static string CV() => qg.aae[250] ?? qg.A(250, 3739, 13);

        public static string Cv() => qg.aae[251] ?? qg.A(251, 3752, 10);

        public static string CW() => qg.aae[252] ?? qg.A(252, 3762, 12);

        public static string Cw() => qg.aae[253] ?? qg.A(253, 3774, 10);

        public static string CX() => qg.aae[254] ?? qg.A(254, 3784, 14);

        public static string Cx() => qg.aae[255] ?? qg.A(255, 3798, 36);

        public static string CY() => qg.aae[256] ?? qg.A(256, 3834, 30);

        public static string Cy() => qg.aae[257] ?? qg.A(257, 3864, 1);

        public static string CZ() => qg.aae[258] ?? qg.A(258, 3865, 1);

        public static string Cz() => qg.aae[259] ?? qg.A(259, 3866, 18);

        public static string cA() => qg.aae[260] ?? qg.A(260, 3884, 12);

        public static string ca() => qg.aae[261] ?? qg.A(261, 3896, 3);

        public static string cB() => qg.aae[262] ?? qg.A(262, 3899, 19);

        public static string cb() => qg.aae[263] ?? qg.A(263, 3918, 13);

        /// <summary>
        /// This 110-byte range covers 3931 through 4040. The next slot, cc(), begins at 4041 = 3931
        /// + 110.
        /// </summary>
        public static string cC() => qg.aae[264] ?? qg.A(264, 3931, 110);

        public static string cc() => qg.aae[265] ?? qg.A(265, 4041, 81);

        public static string cD() => qg.aae[266] ?? qg.A(266, 4122, 6);

        public static string cd() => qg.aae[267] ?? qg.A(267, 4128, 5);

        public static string cE() => qg.aae[268] ?? qg.A(268, 4133, 4);

        public static string ce() => qg.aae[269] ?? qg.A(269, 4137, 9);

        public static string cF() => qg.aae[270] ?? qg.A(270, 4146, 41);

        public static string cf() => qg.aae[271] ?? qg.A(271, 4187, 37);

        public static string cG() => qg.aae[272] ?? qg.A(272, 4224, 65);

        public static string cg() => qg.aae[273] ?? qg.A(273, 4289, 72);

        public static string cH() => qg.aae[274] ?? qg.A(274, 4361, 80);

        public static string ch() => qg.aae[275] ?? qg.A(275, 4441, 87);

        public static string cI() => qg.aae[276] ?? qg.A(276, 4528, 10);

        public static string ci() => qg.aae[277] ?? qg.A(277, 4538, 76);

        public static string cJ() => qg.aae[278] ?? qg.A(278, 4614, 70);

        public static string cj() => qg.aae[279] ?? qg.A(279, 4684, 110);

        public static string cK() => qg.aae[280] ?? qg.A(280, 4794, 98);

        public static string ck() => qg.aae[281] ?? qg.A(281, 4892, 18);

        public static string cL() => qg.aae[282] ?? qg.A(282, 4910, 2);

        public static string cl() => qg.aae[283] ?? qg.A(283, 4912, 94);

        public static string cM() => qg.aae[284] ?? qg.A(284, 5006, 106);

        public static string cm() => qg.aae[285] ?? qg.A(285, 5112, 5);

        public static string cN() => qg.aae[286] ?? qg.A(286, 5117, 5);

        public static string cn() => qg.aae[287] ?? qg.A(287, 5122, 3);

        public static string cO() => qg.aae[288] ?? qg.A(288, 5125, 5);

        public static string co() => qg.aae[289] ?? qg.A(289, 5130, 5);

        public static string cP() => qg.aae[290] ?? qg.A(290, 5135, 5);

        public static string cp() => qg.aae[291] ?? qg.A(291, 5140, 5);

        public static string cQ() => qg.aae[292] ?? qg.A(292, 5145, 3);

        public static string cq() => qg.aae[293] ?? qg.A(293, 5148, 3);

        public static string cR() => qg.aae[294] ?? qg.A(294, 5151, 3);

        public static string cr() => qg.aae[295] ?? qg.A(295, 5154, 5);

        public static string cS() => qg.aae[296] ?? qg.A(296, 5159, 5);

        /// <summary>
        /// This is the first of a run of longer slots, 67 bytes from 5164. They begin after a
        /// series of 3- to 5-byte slots that end at 5164.
        /// </summary>
        public static string cs() => qg.aae[297] ?? qg.A(297, 5164, 67);

        public static string cT() => qg.aae[298] ?? qg.A(298, 5231, 63);

        public static string ct() => qg.aae[299] ?? qg.A(299, 5294, 44);

        public static string cU() => qg.aae[300] ?? qg.A(300, 5338, 40);

        public static string cu() => qg.aae[301] ?? qg.A(301, 5378, 67);

        public static string cV() => qg.aae[302] ?? qg.A(302, 5445, 62);

        public static string cv() => qg.aae[303] ?? qg.A(303, 5507, 45);

        public static string cW() => qg.aae[304] ?? qg.A(304, 5552, 37);

        public static string cw() => qg.aae[305] ?? qg.A(305, 5589, 44);

        public static string cX() => qg.aae[306] ?? qg.A(306, 5633, 38);

        public static string cx() => qg.aae[307] ?? qg.A(307, 5671, 23);

        public static string cY() => qg.aae[308] ?? qg.A(308, 5694, 21);

        public static string cy() => qg.aae[309] ?? qg.A(309, 5715, 92);

        public static string cZ() => qg.aae[310] ?? qg.A(310, 5807, 91);

        public static string cz() => qg.aae[311] ?? qg.A(311, 5898, 77);

        public static string DA() => qg.aae[312] ?? qg.A(312, 5975, 74);

        public static string Da() => qg.aae[313] ?? qg.A(313, 6049, 2);

        public static string DB() => qg.aae[314] ?? qg.A(314, 6051, 2);

        public static string Db() => qg.aae[315] ?? qg.A(315, 6053, 62);

        public static string DC() => qg.aae[316] ?? qg.A(316, 6115, 54);

        public static string Dc() => qg.aae[317] ?? qg.A(317, 6169, 21);

        public static string DD() => qg.aae[318] ?? qg.A(318, 6190, 19);

        public static string Dd() => qg.aae[319] ?? qg.A(319, 6209, 51);

        public static string DE() => qg.aae[320] ?? qg.A(320, 6260, 52);

        /// <summary>
        /// This 117-byte range covers 6312 through 6428. Only dc() and dD() have longer ranges.
        /// </summary>
        public static string De() => qg.aae[321] ?? qg.A(321, 6312, 117);

        public static string DF() => qg.aae[322] ?? qg.A(322, 6429, 87);

        public static string Df() => qg.aae[323] ?? qg.A(323, 6516, 10);

        public static string DG() => qg.aae[324] ?? qg.A(324, 6526, 5);

        public static string Dg() => qg.aae[325] ?? qg.A(325, 6531, 4);

        public static string DH() => qg.aae[326] ?? qg.A(326, 6535, 9);

        public static string Dh() => qg.aae[327] ?? qg.A(327, 6544, 4);

        public static string DI() => qg.aae[328] ?? qg.A(328, 6548, 4);

        public static string Di() => qg.aae[329] ?? qg.A(329, 6552, 2);

        public static string DJ() => qg.aae[330] ?? qg.A(330, 6554, 12);

        public static string Dj() => qg.aae[331] ?? qg.A(331, 6566, 6);

        public static string DK() => qg.aae[332] ?? qg.A(332, 6572, 5);

        public static string Dk() => qg.aae[333] ?? qg.A(333, 6577, 12);

        public static string DL() => qg.aae[334] ?? qg.A(334, 6589, 5);

        public static string Dl() => qg.aae[335] ?? qg.A(335, 6594, 6);

        public static string DM() => qg.aae[336] ?? qg.A(336, 6600, 2);

        public static string Dm() => qg.aae[337] ?? qg.A(337, 6602, 2);

        public static string DN() => qg.aae[338] ?? qg.A(338, 6604, 2);

        public static string Dn() => qg.aae[339] ?? qg.A(339, 6606, 5);

        public static string DO() => qg.aae[340] ?? qg.A(340, 6611, 5);

        public static string Do() => qg.aae[341] ?? qg.A(341, 6616, 2);

        public static string DP() => qg.aae[342] ?? qg.A(342, 6618, 10);

        public static string Dp() => qg.aae[343] ?? qg.A(343, 6628, 8);

        public static string DQ() => qg.aae[344] ?? qg.A(344, 6636, 2);

        /// <summary>
        /// Offset 6638 = 6636 + 2, following the 2-byte DQ().
        /// </summary>
        public static string Dq() => qg.aae[345] ?? qg.A(345, 6638, 46);

        public static string DR() => qg.aae[346] ?? qg.A(346, 6684, 47);

        public static string Dr() => qg.aae[347] ?? qg.A(347, 6731, 9);

        public static string DS() => qg.aae[348] ?? qg.A(348, 6740, 16);

        public static string Ds() => qg.aae[349] ?? qg.A(349, 6756, 2);

        public static string DT() => qg.aae[350] ?? qg.A(350, 6758, 3);

        public static string Dt() => qg.aae[351] ?? qg.A(351, 6761, 4);

        public static string DU() => qg.aae[352] ?? qg.A(352, 6765, 2);

        public static string Du() => qg.aae[353] ?? qg.A(353, 6767, 6);

        public static string DV() => qg.aae[354] ?? qg.A(354, 6773, 6);

        public static string Dv() => qg.aae[355] ?? qg.A(355, 6779, 2);

        public static string DW() => qg.aae[356] ?? qg.A(356, 6781, 55);

        public static string Dw() => qg.aae[357] ?? qg.A(357, 6836, 72);

        public static string DX() => qg.aae[358] ?? qg.A(358, 6908, 7);

        public static string Dx() => qg.aae[359] ?? qg.A(359, 6915, 6);

        public static string DY() => qg.aae[360] ?? qg.A(360, 6921, 2);

        public static string Dy() => qg.aae[361] ?? qg.A(361, 6923, 3);

        public static string DZ() => qg.aae[362] ?? qg.A(362, 6926, 9);

        public static string Dz() => qg.aae[363] ?? qg.A(363, 6935, 1);

        public static string dA() => qg.aae[364] ?? qg.A(364, 6936, 1);

        public static string da() => qg.aae[365] ?? qg.A(365, 6937, 59);

        public static string dB() => qg.aae[366] ?? qg.A(366, 6996, 59);

        public static string db() => qg.aae[367] ?? qg.A(367, 7055, 55);

        public static string dC() => qg.aae[368] ?? qg.A(368, 7110, 59);

        /// <summary>
        /// This is the longest range, 161 bytes from 7169 through 7329. Like every slot, it is
        /// decoded only when this accessor is first called, not when the class is first used.
        /// </summary>
        public static string dc() => qg.aae[369] ?? qg.A(369, 7169, 161);

        public static string dD() => qg.aae[370] ?? qg.A(370, 7330, 150);

        public static string dd() => qg.aae[371] ?? qg.A(371, 7480, 25);

        public static string dE() => qg.aae[372] ?? qg.A(372, 7505, 20);

        public static string de() => qg.aae[373] ?? qg.A(373, 7525, 20);

        public static string dF() => qg.aae[374] ?? qg.A(374, 7545, 15);

        public static string df() => qg.aae[375] ?? qg.A(375, 7560, 17);

        public static string dG() => qg.aae[376] ?? qg.A(376, 7577, 23);

        public static string dg() => qg.aae[377] ?? qg.A(377, 7600, 21);

        public static string dH() => qg.aae[378] ?? qg.A(378, 7621, 14);

        public static string dh() => qg.aae[379] ?? qg.A(379, 7635, 14);

        public static string dI() => qg.aae[380] ?? qg.A(380, 7649, 12);

        public static string di() => qg.aae[381] ?? qg.A(381, 7661, 21);

        public static string dJ() => qg.aae[382] ?? qg.A(382, 7682, 18);

        public static string dj() => qg.aae[383] ?? qg.A(383, 7700, 11);

        public static string dK() => qg.aae[384] ?? qg.A(384, 7711, 10);

        public static string dk() => qg.aae[385] ?? qg.A(385, 7721, 6);

        /// <summary>
        /// This is the last slot, index 386, covering bytes 7727 through 7731. Its end, 7732, is
        /// the minimum buffer length. A new slot added after it would use index 387 and offset
        /// 7732, and both arrays would have to be enlarged to match.
        /// </summary>
        public static string dL() => qg.aae[386] ?? qg.A(386, 7727, 5);
    }
}
