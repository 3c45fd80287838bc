/*
 * Hands out strings stored in one concatenated UTF-8 byte buffer, decoding each slice the first
 * time it is asked for and caching the result. Each public accessor has a fixed slot number, byte
 * offset and byte length. It returns the cached string when its slot is non-null, and otherwise
 * calls the private three-argument A, which decodes the slice, stores it in the slot and returns
 * it. Both static arrays must be assigned before the first accessor call, because nothing here
 * fills them. The slices lie end to end in slot order, so each offset equals the previous offset
 * plus the previous length.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace im
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	internal partial class jl
	{
		/// <summary>
		/// Packed UTF-8 text for every slot. It must hold at least 16214 bytes, which is where the
		/// last slice ends (16211 + 3); otherwise the final accessors throw while decoding. A null
		/// buffer makes every first call throw.
		/// </summary>
		internal static byte[] vh;

		/// <summary>
		/// Decode cache indexed by slot number, where a null entry means the slot has not been
		/// decoded yet. It needs at least 386 elements for slots 0 through 385, and in this class
		/// only the private A writes to it.
		/// </summary>
		internal static string[] vi;

		/// <summary>
		/// Decodes the bytes from offset through offset + length - 1 of vh as UTF-8, caches the
		/// string in vi at index and returns it. Since this is the only writer to vi here, the
		/// three numbers each accessor passes fully define what its slot will ever hold.
		/// </summary>
		private static string A(int index, int offset, int length)
		{
			// Offsets and lengths count bytes, not characters, so a 5-byte slice can yield fewer
			// than 5 chars when it holds multi-byte sequences. If vh is null or the range runs
			// past its end, GetString throws before anything is cached, and the next call attempts
			// the same decode again.
			string value = Encoding.UTF8.GetString(vh, offset, length);
			// Storing the string before returning is what lets the ?? in the accessors skip
			// decoding on later calls. There is no lock, so two threads making the first call at
			// the same moment may both decode and each write an equal string into the same slot.
			vi[index] = value;
			// Returning the local instead of rereading vi[index] gives the caller the string this
			// call produced, whatever another thread writes to the slot in the meantime.
			return value;
		}
		public static string A()
		{
			 // The decoder runs only while vi[0] is null. Slot 0 covers bytes 0 to 129, so the
			 // next slice has to begin at 130.
			 return vi[0] ?? A(0, 0, 130 );
		}
		public static string a()
		{
			 // Slot 1 starts where slot 0 ends, at 0 + 130 = 130, and its 22 bytes run through
			 // 151.
			 return vi[1] ?? A(1, 130, 22 );
		}
		public static string B()
		{
			 // Starts at 130 + 22 = 152 and spans bytes 152 to 190, which keeps the slices end to
			 // end.
			 return vi[2] ?? A(2, 152, 39 );
		}
		public static string b()
		{
			 // 77 bytes starting at 191, so the next slot begins at 191 + 77 = 268.
			 return vi[3] ?? A(3, 191, 77 );
		}
		public static string C()
		{
			 // Each accessor passes its own slot number both to vi and to A. If two accessors
			 // shared an index, both would return whichever slice was cached first.
			 return vi[4] ?? A(4, 268, 42 );
		}
		public static string c()
		{
			 // Because offsets are absolute, inserting or lengthening a slice earlier in the
			 // buffer means shifting every later offset by the same number of bytes. Here 310 =
			 // 268 + 42.
			 return vi[5] ?? A(5, 310, 18 );
		}
		public static string D()
		{
			 return vi[6] ?? A(6, 328, 20 );
		}
		public static string d()
		{
			 return vi[7] ?? A(7, 348, 18 );
		}
		public static string E()
		{
			 // Slots 8 and 9 are contiguous: 366 + 44 = 410, and 410 + 43 = 453 is where slot 10
			 // starts.
			 return vi[8] ?? A(8, 366, 44 );
		}
		public static string e()
		{
			 return vi[9] ?? A(9, 410, 43 );
		}
		public static string F()
		{
			 return vi[10] ?? A(10, 453, 29 );
		}
		public static string f()
		{
			 return vi[11] ?? A(11, 482, 29 );
		}
		public static string G()
		{
			 return vi[12] ?? A(12, 511, 59 );
		}
		public static string g()
		{
			 return vi[13] ?? A(13, 570, 53 );
		}
		public static string H()
		{
			 // A 3-byte slice at 623 to 625. Short slices use the same cache path as long ones.
			 return vi[14] ?? A(14, 623, 3 );
		}
		public static string h()
		{
			 return vi[15] ?? A(15, 626, 5 );
		}
		public static string I()
		{
			 // A length of 0 makes GetString return an empty string. That string is non-null, so
			 // after the first call the ?? treats the slot as filled and returns the cached value.
			 return vi[16] ?? A(16, 631, 0 );
		}
		public static string i()
		{
			 // Shares offset 631 with slot 16 because the zero-length slice before it consumes no
			 // bytes. This slot takes bytes 631 to 634.
			 return vi[17] ?? A(17, 631, 4 );
		}
		public static string J()
		{
			 return vi[18] ?? A(18, 635, 5 );
		}
		public static string j()
		{
			 return vi[19] ?? A(19, 640, 12 );
		}
		public static string K()
		{
			 // A single byte at 652. The next slot starts at 653.
			 return vi[20] ?? A(20, 652, 1 );
		}
		public static string k()
		{
			 return vi[21] ?? A(21, 653, 8 );
		}
		public static string L()
		{
			 return vi[22] ?? A(22, 661, 11 );
		}
		public static string l()
		{
			 return vi[23] ?? A(23, 672, 5 );
		}
		public static string M()
		{
			 return vi[24] ?? A(24, 677, 5 );
		}
		public static string m()
		{
			 return vi[25] ?? A(25, 682, 8 );
		}
		public static string N()
		{
			 return vi[26] ?? A(26, 690, 4 );
		}
		public static string n()
		{
			 return vi[27] ?? A(27, 694, 2 );
		}
		public static string O()
		{
			 return vi[28] ?? A(28, 696, 3 );
		}
		public static string o()
		{
			 // One byte at 699, so slot 30 begins at 700.
			 return vi[29] ?? A(29, 699, 1 );
		}
		public static string P()
		{
			 return vi[30] ?? A(30, 700, 9 );
		}
		public static string p()
		{
			 return vi[31] ?? A(31, 709, 15 );
		}
		public static string Q()
		{
			 return vi[32] ?? A(32, 724, 47 );
		}
		public static string q()
		{
			 return vi[33] ?? A(33, 771, 63 );
		}
		public static string R()
		{
			 return vi[34] ?? A(34, 834, 9 );
		}
		public static string r()
		{
			 return vi[35] ?? A(35, 843, 8 );
		}
		public static string S()
		{
			 return vi[36] ?? A(36, 851, 41 );
		}
		public static string s()
		{
			 return vi[37] ?? A(37, 892, 76 );
		}
		public static string T()
		{
			 return vi[38] ?? A(38, 968, 76 );
		}
		public static string t()
		{
			 return vi[39] ?? A(39, 1044, 73 );
		}
		public static string U()
		{
			 // A 162-byte slice from 1117 to 1278. The next slot begins at 1117 + 162 = 1279.
			 return vi[40] ?? A(40, 1117, 162 );
		}
		public static string u()
		{
			 return vi[41] ?? A(41, 1279, 7 );
		}
		public static string V()
		{
			 return vi[42] ?? A(42, 1286, 11 );
		}
		public static string v()
		{
			 return vi[43] ?? A(43, 1297, 33 );
		}
		public static string W()
		{
			 return vi[44] ?? A(44, 1330, 7 );
		}
		public static string w()
		{
			 return vi[45] ?? A(45, 1337, 12 );
		}
		public static string X()
		{
			 return vi[46] ?? A(46, 1349, 44 );
		}
		public static string x()
		{
			 return vi[47] ?? A(47, 1393, 66 );
		}
		public static string Y()
		{
			 return vi[48] ?? A(48, 1459, 30 );
		}
		public static string y()
		{
			 return vi[49] ?? A(49, 1489, 13 );
		}
		public static string Z()
		{
			 return vi[50] ?? A(50, 1502, 5 );
		}
		public static string z()
		{
			 // 77 bytes from 1507. The sum 1584 is the offset of slot 52.
			 return vi[51] ?? A(51, 1507, 77 );
		}
		public static string aA()
		{
			 return vi[52] ?? A(52, 1584, 3 );
		}
		public static string aa()
		{
			 return vi[53] ?? A(53, 1587, 29 );
		}
		public static string aB()
		{
			 return vi[54] ?? A(54, 1616, 58 );
		}
		public static string ab()
		{
			 return vi[55] ?? A(55, 1674, 64 );
		}
		public static string aC()
		{
			 return vi[56] ?? A(56, 1738, 64 );
		}
		public static string ac()
		{
			 return vi[57] ?? A(57, 1802, 8 );
		}
		public static string aD()
		{
			 return vi[58] ?? A(58, 1810, 7 );
		}
		public static string ad()
		{
			 return vi[59] ?? A(59, 1817, 30 );
		}
		public static string aE()
		{
			 return vi[60] ?? A(60, 1847, 21 );
		}
		public static string ae()
		{
			 return vi[61] ?? A(61, 1868, 6 );
		}
		public static string aF()
		{
			 return vi[62] ?? A(62, 1874, 11 );
		}
		public static string af()
		{
			 return vi[63] ?? A(63, 1885, 39 );
		}
		public static string aG()
		{
			 return vi[64] ?? A(64, 1924, 92 );
		}
		public static string ag()
		{
			 // A 100-byte slice from 2016, which ends where slot 66 begins, at 2116.
			 return vi[65] ?? A(65, 2016, 100 );
		}
		public static string aH()
		{
			 return vi[66] ?? A(66, 2116, 12 );
		}
		public static string ah()
		{
			 return vi[67] ?? A(67, 2128, 7 );
		}
		public static string aI()
		{
			 return vi[68] ?? A(68, 2135, 8 );
		}
		public static string ai()
		{
			 return vi[69] ?? A(69, 2143, 13 );
		}
		public static string aJ()
		{
			 return vi[70] ?? A(70, 2156, 11 );
		}
		public static string aj()
		{
			 return vi[71] ?? A(71, 2167, 4 );
		}
		public static string aK()
		{
			 return vi[72] ?? A(72, 2171, 1 );
		}
		public static string ak()
		{
			 return vi[73] ?? A(73, 2172, 5 );
		}
		public static string aL()
		{
			 return vi[74] ?? A(74, 2177, 44 );
		}
		public static string al()
		{
			 return vi[75] ?? A(75, 2221, 28 );
		}
		public static string aM()
		{
			 return vi[76] ?? A(76, 2249, 9 );
		}
		public static string am()
		{
			 return vi[77] ?? A(77, 2258, 18 );
		}
		public static string aN()
		{
			 return vi[78] ?? A(78, 2276, 1 );
		}
		public static string an()
		{
			 return vi[79] ?? A(79, 2277, 72 );
		}
		public static string aO()
		{
			 return vi[80] ?? A(80, 2349, 87 );
		}
		public static string ao()
		{
			 return vi[81] ?? A(81, 2436, 12 );
		}
		public static string aP()
		{
			 return vi[82] ?? A(82, 2448, 12 );
		}
		public static string ap()
		{
			 return vi[83] ?? A(83, 2460, 10 );
		}
		public static string aQ()
		{
			 return vi[84] ?? A(84, 2470, 23 );
		}
		public static string aq()
		{
			 return vi[85] ?? A(85, 2493, 30 );
		}
		public static string aR()
		{
			 return vi[86] ?? A(86, 2523, 31 );
		}
		public static string ar()
		{
			 return vi[87] ?? A(87, 2554, 1 );
		}
		public static string aS()
		{
			 return vi[88] ?? A(88, 2555, 29 );
		}
		public static string @as()
		{
			 return vi[89] ?? A(89, 2584, 14 );
		}
		public static string aT()
		{
			 return vi[90] ?? A(90, 2598, 39 );
		}
		public static string at()
		{
			 return vi[91] ?? A(91, 2637, 33 );
		}
		public static string aU()
		{
			 return vi[92] ?? A(92, 2670, 29 );
		}
		public static string au()
		{
			 return vi[93] ?? A(93, 2699, 39 );
		}
		public static string aV()
		{
			 return vi[94] ?? A(94, 2738, 29 );
		}
		public static string av()
		{
			 return vi[95] ?? A(95, 2767, 35 );
		}
		public static string aW()
		{
			 return vi[96] ?? A(96, 2802, 31 );
		}
		public static string aw()
		{
			 return vi[97] ?? A(97, 2833, 13 );
		}
		public static string aX()
		{
			 return vi[98] ?? A(98, 2846, 38 );
		}
		public static string ax()
		{
			 return vi[99] ?? A(99, 2884, 17 );
		}
		public static string aY()
		{
			 return vi[100] ?? A(100, 2901, 17 );
		}
		public static string ay()
		{
			 return vi[101] ?? A(101, 2918, 14 );
		}
		public static string aZ()
		{
			 return vi[102] ?? A(102, 2932, 11 );
		}
		public static string az()
		{
			 return vi[103] ?? A(103, 2943, 30 );
		}
		public static string BA()
		{
			 // 181 bytes from 2973. Slot 105 starts at 2973 + 181 = 3154.
			 return vi[104] ?? A(104, 2973, 181 );
		}
		public static string Ba()
		{
			 return vi[105] ?? A(105, 3154, 28 );
		}
		public static string BB()
		{
			 return vi[106] ?? A(106, 3182, 22 );
		}
		public static string Bb()
		{
			 return vi[107] ?? A(107, 3204, 16 );
		}
		public static string BC()
		{
			 // 151 bytes from 3220 through 3370.
			 return vi[108] ?? A(108, 3220, 151 );
		}
		public static string Bc()
		{
			 return vi[109] ?? A(109, 3371, 19 );
		}
		public static string BD()
		{
			 return vi[110] ?? A(110, 3390, 18 );
		}
		public static string Bd()
		{
			 return vi[111] ?? A(111, 3408, 8 );
		}
		public static string BE()
		{
			 return vi[112] ?? A(112, 3416, 139 );
		}
		public static string Be()
		{
			 return vi[113] ?? A(113, 3555, 26 );
		}
		public static string BF()
		{
			 return vi[114] ?? A(114, 3581, 36 );
		}
		public static string Bf()
		{
			 return vi[115] ?? A(115, 3617, 34 );
		}
		public static string BG()
		{
			 return vi[116] ?? A(116, 3651, 22 );
		}
		public static string Bg()
		{
			 return vi[117] ?? A(117, 3673, 28 );
		}
		public static string BH()
		{
			 return vi[118] ?? A(118, 3701, 70 );
		}
		public static string Bh()
		{
			 return vi[119] ?? A(119, 3771, 3 );
		}
		public static string BI()
		{
			 return vi[120] ?? A(120, 3774, 50 );
		}
		public static string Bi()
		{
			 return vi[121] ?? A(121, 3824, 3 );
		}
		public static string BJ()
		{
			 return vi[122] ?? A(122, 3827, 38 );
		}
		public static string Bj()
		{
			 return vi[123] ?? A(123, 3865, 3 );
		}
		public static string BK()
		{
			 return vi[124] ?? A(124, 3868, 45 );
		}
		public static string Bk()
		{
			 return vi[125] ?? A(125, 3913, 6 );
		}
		public static string BL()
		{
			 return vi[126] ?? A(126, 3919, 35 );
		}
		public static string Bl()
		{
			 return vi[127] ?? A(127, 3954, 25 );
		}
		public static string BM()
		{
			 return vi[128] ?? A(128, 3979, 11 );
		}
		public static string Bm()
		{
			 return vi[129] ?? A(129, 3990, 12 );
		}
		public static string BN()
		{
			 return vi[130] ?? A(130, 4002, 15 );
		}
		public static string Bn()
		{
			 return vi[131] ?? A(131, 4017, 13 );
		}
		public static string BO()
		{
			 return vi[132] ?? A(132, 4030, 13 );
		}
		public static string Bo()
		{
			 return vi[133] ?? A(133, 4043, 8 );
		}
		public static string BP()
		{
			 return vi[134] ?? A(134, 4051, 11 );
		}
		public static string Bp()
		{
			 return vi[135] ?? A(135, 4062, 10 );
		}
		public static string BQ()
		{
			 return vi[136] ?? A(136, 4072, 11 );
		}
		public static string Bq()
		{
			 return vi[137] ?? A(137, 4083, 9 );
		}
		public static string BR()
		{
			 return vi[138] ?? A(138, 4092, 9 );
		}
		public static string Br()
		{
			 return vi[139] ?? A(139, 4101, 2 );
		}
		public static string BS()
		{
			 return vi[140] ?? A(140, 4103, 13 );
		}
		public static string Bs()
		{
			 return vi[141] ?? A(141, 4116, 16 );
		}
		public static string BT()
		{
			 return vi[142] ?? A(142, 4132, 8 );
		}
		public static string Bt()
		{
			 return vi[143] ?? A(143, 4140, 9 );
		}
		public static string BU()
		{
			 return vi[144] ?? A(144, 4149, 19 );
		}
		public static string Bu()
		{
			 return vi[145] ?? A(145, 4168, 14 );
		}
		public static string BV()
		{
			 // A 338-byte slice. 4182 + 338 = 4520 is the offset of slot 147.
			 return vi[146] ?? A(146, 4182, 338 );
		}
		public static string Bv()
		{
			 return vi[147] ?? A(147, 4520, 6 );
		}
		public static string BW()
		{
			 return vi[148] ?? A(148, 4526, 12 );
		}
		public static string Bw()
		{
			 return vi[149] ?? A(149, 4538, 16 );
		}
		public static string BX()
		{
			 return vi[150] ?? A(150, 4554, 14 );
		}
		public static string Bx()
		{
			 // Slots 151 and 152 are consecutive long slices: 4568 + 256 = 4824, and 4824 + 390 =
			 // 5214, where slot 153 begins.
			 return vi[151] ?? A(151, 4568, 256 );
		}
		public static string BY()
		{
			 return vi[152] ?? A(152, 4824, 390 );
		}
		public static string By()
		{
			 return vi[153] ?? A(153, 5214, 12 );
		}
		public static string BZ()
		{
			 return vi[154] ?? A(154, 5226, 58 );
		}
		public static string Bz()
		{
			 return vi[155] ?? A(155, 5284, 10 );
		}
		public static string bA()
		{
			 return vi[156] ?? A(156, 5294, 10 );
		}
		public static string ba()
		{
			 return vi[157] ?? A(157, 5304, 5 );
		}
		public static string bB()
		{
			 return vi[158] ?? A(158, 5309, 11 );
		}
		public static string bb()
		{
			 return vi[159] ?? A(159, 5320, 8 );
		}
		public static string bC()
		{
			 return vi[160] ?? A(160, 5328, 9 );
		}
		public static string bc()
		{
			 return vi[161] ?? A(161, 5337, 6 );
		}
		public static string bD()
		{
			 return vi[162] ?? A(162, 5343, 4 );
		}
		public static string bd()
		{
			 return vi[163] ?? A(163, 5347, 2 );
		}
		public static string bE()
		{
			 return vi[164] ?? A(164, 5349, 2 );
		}
		public static string be()
		{
			 return vi[165] ?? A(165, 5351, 3 );
		}
		public static string bF()
		{
			 return vi[166] ?? A(166, 5354, 1 );
		}
		public static string bf()
		{
			 return vi[167] ?? A(167, 5355, 5 );
		}
		public static string bG()
		{
			 return vi[168] ?? A(168, 5360, 11 );
		}
		public static string bg()
		{
			 return vi[169] ?? A(169, 5371, 11 );
		}
		public static string bH()
		{
			 return vi[170] ?? A(170, 5382, 18 );
		}
		public static string bh()
		{
			 return vi[171] ?? A(171, 5400, 4 );
		}
		public static string bI()
		{
			 return vi[172] ?? A(172, 5404, 2 );
		}
		public static string bi()
		{
			 return vi[173] ?? A(173, 5406, 2 );
		}
		public static string bJ()
		{
			 return vi[174] ?? A(174, 5408, 2 );
		}
		public static string bj()
		{
			 return vi[175] ?? A(175, 5410, 5 );
		}
		public static string bK()
		{
			 return vi[176] ?? A(176, 5415, 10 );
		}
		public static string bk()
		{
			 return vi[177] ?? A(177, 5425, 11 );
		}
		public static string bL()
		{
			 return vi[178] ?? A(178, 5436, 8 );
		}
		public static string bl()
		{
			 return vi[179] ?? A(179, 5444, 12 );
		}
		public static string bM()
		{
			 return vi[180] ?? A(180, 5456, 9 );
		}
		public static string bm()
		{
			 return vi[181] ?? A(181, 5465, 13 );
		}
		public static string bN()
		{
			 return vi[182] ?? A(182, 5478, 14 );
		}
		public static string bn()
		{
			 return vi[183] ?? A(183, 5492, 22 );
		}
		public static string bO()
		{
			 return vi[184] ?? A(184, 5514, 33 );
		}
		public static string bo()
		{
			 return vi[185] ?? A(185, 5547, 8 );
		}
		public static string bP()
		{
			 return vi[186] ?? A(186, 5555, 29 );
		}
		public static string bp()
		{
			 return vi[187] ?? A(187, 5584, 3 );
		}
		public static string bQ()
		{
			 return vi[188] ?? A(188, 5587, 13 );
		}
		public static string bq()
		{
			 // 258 bytes from 5600. The next slot starts at 5858.
			 return vi[189] ?? A(189, 5600, 258 );
		}
		public static string bR()
		{
			 return vi[190] ?? A(190, 5858, 5 );
		}
		public static string br()
		{
			 return vi[191] ?? A(191, 5863, 5 );
		}
		public static string bS()
		{
			 return vi[192] ?? A(192, 5868, 6 );
		}
		public static string bs()
		{
			 return vi[193] ?? A(193, 5874, 6 );
		}
		public static string bT()
		{
			 return vi[194] ?? A(194, 5880, 6 );
		}
		public static string bt()
		{
			 return vi[195] ?? A(195, 5886, 8 );
		}
		public static string bU()
		{
			 return vi[196] ?? A(196, 5894, 6 );
		}
		public static string bu()
		{
			 return vi[197] ?? A(197, 5900, 7 );
		}
		public static string bV()
		{
			 return vi[198] ?? A(198, 5907, 6 );
		}
		public static string bv()
		{
			 return vi[199] ?? A(199, 5913, 12 );
		}
		public static string bW()
		{
			 return vi[200] ?? A(200, 5925, 8 );
		}
		public static string bw()
		{
			 return vi[201] ?? A(201, 5933, 2 );
		}
		public static string bX()
		{
			 return vi[202] ?? A(202, 5935, 1 );
		}
		public static string bx()
		{
			 return vi[203] ?? A(203, 5936, 3 );
		}
		public static string bY()
		{
			 return vi[204] ?? A(204, 5939, 14 );
		}
		public static string by()
		{
			 // 261 bytes from 5953, ending where slot 206 begins, at 6214.
			 return vi[205] ?? A(205, 5953, 261 );
		}
		public static string bZ()
		{
			 return vi[206] ?? A(206, 6214, 35 );
		}
		public static string bz()
		{
			 return vi[207] ?? A(207, 6249, 27 );
		}
		public static string CA()
		{
			 return vi[208] ?? A(208, 6276, 44 );
		}
		public static string Ca()
		{
			 return vi[209] ?? A(209, 6320, 18 );
		}
		public static string CB()
		{
			 return vi[210] ?? A(210, 6338, 9 );
		}
		public static string Cb()
		{
			 return vi[211] ?? A(211, 6347, 9 );
		}
		public static string CC()
		{
			 return vi[212] ?? A(212, 6356, 52 );
		}
		public static string Cc()
		{
			 return vi[213] ?? A(213, 6408, 25 );
		}
		public static string CD()
		{
			 return vi[214] ?? A(214, 6433, 6 );
		}
		public static string Cd()
		{
			 return vi[215] ?? A(215, 6439, 2 );
		}
		public static string CE()
		{
			 return vi[216] ?? A(216, 6441, 5 );
		}
		public static string Ce()
		{
			 return vi[217] ?? A(217, 6446, 6 );
		}
		public static string CF()
		{
			 return vi[218] ?? A(218, 6452, 5 );
		}
		public static string Cf()
		{
			 return vi[219] ?? A(219, 6457, 8 );
		}
		public static string CG()
		{
			 return vi[220] ?? A(220, 6465, 10 );
		}
		public static string Cg()
		{
			 return vi[221] ?? A(221, 6475, 8 );
		}
		public static string CH()
		{
			 return vi[222] ?? A(222, 6483, 3 );
		}
		public static string Ch()
		{
			 return vi[223] ?? A(223, 6486, 11 );
		}
		public static string CI()
		{
			 return vi[224] ?? A(224, 6497, 19 );
		}
		public static string Ci()
		{
			 return vi[225] ?? A(225, 6516, 9 );
		}
		public static string CJ()
		{
			 return vi[226] ?? A(226, 6525, 3 );
		}
		public static string Cj()
		{
			 return vi[227] ?? A(227, 6528, 6 );
		}
		public static string CK()
		{
			 return vi[228] ?? A(228, 6534, 11 );
		}
		public static string Ck()
		{
			 return vi[229] ?? A(229, 6545, 5 );
		}
		public static string CL()
		{
			 return vi[230] ?? A(230, 6550, 6 );
		}
		public static string Cl()
		{
			 return vi[231] ?? A(231, 6556, 10 );
		}
		public static string CM()
		{
			 return vi[232] ?? A(232, 6566, 7 );
		}
		public static string Cm()
		{
			 return vi[233] ?? A(233, 6573, 7 );
		}
		public static string CN()
		{
			 return vi[234] ?? A(234, 6580, 6 );
		}
		public static string Cn()
		{
			 return vi[235] ?? A(235, 6586, 6 );
		}
		public static string CO()
		{
			 return vi[236] ?? A(236, 6592, 5 );
		}
		public static string Co()
		{
			 return vi[237] ?? A(237, 6597, 11 );
		}
		public static string CP()
		{
			 // 352 bytes from 6608 through 6959.
			 return vi[238] ?? A(238, 6608, 352 );
		}
		public static string Cp()
		{
			 return vi[239] ?? A(239, 6960, 5 );
		}
		public static string CQ()
		{
			 return vi[240] ?? A(240, 6965, 15 );
		}
		public static string Cq()
		{
			 return vi[241] ?? A(241, 6980, 188 );
		}
		public static string CR()
		{
			 return vi[242] ?? A(242, 7168, 17 );
		}
		public static string Cr()
		{
			 // 318 bytes from 7185. 7185 + 318 = 7503 is slot 244's offset.
			 return vi[243] ?? A(243, 7185, 318 );
		}
		public static string CS()
		{
			 return vi[244] ?? A(244, 7503, 6 );
		}
		public static string Cs()
		{
			 return vi[245] ?? A(245, 7509, 5 );
		}
		public static string CT()
		{
			 return vi[246] ?? A(246, 7514, 10 );
		}
		public static string Ct()
		{
			 return vi[247] ?? A(247, 7524, 9 );
		}
		public static string CU()
		{
			 return vi[248] ?? A(248, 7533, 8 );
		}
		public static string Cu()
		{
			 return vi[249] ?? A(249, 7541, 9 );
		}
		public static string CV()
		{
			 return vi[250] ?? A(250, 7550, 9 );
		}
		public static string Cv()
		{
			 return vi[251] ?? A(251, 7559, 6 );
		}
		public static string CW()
		{
			 return vi[252] ?? A(252, 7565, 6 );
		}
		public static string Cw()
		{
			 return vi[253] ?? A(253, 7571, 6 );
		}
		public static string CX()
		{
			 return vi[254] ?? A(254, 7577, 5 );
		}
		public static string Cx()
		{
			 return vi[255] ?? A(255, 7582, 9 );
		}
		public static string CY()
		{
			 return vi[256] ?? A(256, 7591, 8 );
		}
		public static string Cy()
		{
			 return vi[257] ?? A(257, 7599, 13 );
		}
		public static string CZ()
		{
			 return vi[258] ?? A(258, 7612, 11 );
		}
		public static string Cz()
		{
			 return vi[259] ?? A(259, 7623, 10 );
		}
		public static string cA()
		{
			 return vi[260] ?? A(260, 7633, 11 );
		}
		public static string ca()
		{
			 return vi[261] ?? A(261, 7644, 8 );
		}
		public static string cB()
		{
			 return vi[262] ?? A(262, 7652, 6 );
		}
		public static string cb()
		{
			 return vi[263] ?? A(263, 7658, 6 );
		}
		public static string cC()
		{
			 return vi[264] ?? A(264, 7664, 6 );
		}
		public static string cc()
		{
			 return vi[265] ?? A(265, 7670, 11 );
		}
		public static string cD()
		{
			 return vi[266] ?? A(266, 7681, 11 );
		}
		public static string cd()
		{
			 return vi[267] ?? A(267, 7692, 10 );
		}
		public static string cE()
		{
			 return vi[268] ?? A(268, 7702, 10 );
		}
		public static string ce()
		{
			 return vi[269] ?? A(269, 7712, 11 );
		}
		public static string cF()
		{
			 return vi[270] ?? A(270, 7723, 11 );
		}
		public static string cf()
		{
			 return vi[271] ?? A(271, 7734, 11 );
		}
		public static string cG()
		{
			 // 591 bytes from 7745. The following slot is at 7745 + 591 = 8336.
			 return vi[272] ?? A(272, 7745, 591 );
		}
		public static string cg()
		{
			 return vi[273] ?? A(273, 8336, 5 );
		}
		public static string cH()
		{
			 return vi[274] ?? A(274, 8341, 5 );
		}
		public static string ch()
		{
			 return vi[275] ?? A(275, 8346, 1 );
		}
		public static string cI()
		{
			 return vi[276] ?? A(276, 8347, 5 );
		}
		public static string ci()
		{
			 return vi[277] ?? A(277, 8352, 8 );
		}
		public static string cJ()
		{
			 return vi[278] ?? A(278, 8360, 14 );
		}
		public static string cj()
		{
			 return vi[279] ?? A(279, 8374, 6 );
		}
		public static string cK()
		{
			 return vi[280] ?? A(280, 8380, 14 );
		}
		public static string ck()
		{
			 return vi[281] ?? A(281, 8394, 28 );
		}
		public static string cL()
		{
			 return vi[282] ?? A(282, 8422, 49 );
		}
		public static string cl()
		{
			 return vi[283] ?? A(283, 8471, 10 );
		}
		public static string cM()
		{
			 return vi[284] ?? A(284, 8481, 11 );
		}
		public static string cm()
		{
			 return vi[285] ?? A(285, 8492, 13 );
		}
		public static string cN()
		{
			 return vi[286] ?? A(286, 8505, 11 );
		}
		public static string cn()
		{
			 return vi[287] ?? A(287, 8516, 12 );
		}
		public static string cO()
		{
			 return vi[288] ?? A(288, 8528, 15 );
		}
		public static string co()
		{
			 return vi[289] ?? A(289, 8543, 11 );
		}
		public static string cP()
		{
			 return vi[290] ?? A(290, 8554, 14 );
		}
		public static string cp()
		{
			 return vi[291] ?? A(291, 8568, 6 );
		}
		public static string cQ()
		{
			 return vi[292] ?? A(292, 8574, 8 );
		}
		public static string cq()
		{
			 return vi[293] ?? A(293, 8582, 7 );
		}
		public static string cR()
		{
			 return vi[294] ?? A(294, 8589, 7 );
		}
		public static string cr()
		{
			 return vi[295] ?? A(295, 8596, 12 );
		}
		public static string cS()
		{
			 return vi[296] ?? A(296, 8608, 5 );
		}
		public static string cs()
		{
			 return vi[297] ?? A(297, 8613, 6 );
		}
		public static string cT()
		{
			 return vi[298] ?? A(298, 8619, 9 );
		}
		public static string ct()
		{
			 return vi[299] ?? A(299, 8628, 9 );
		}
		public static string cU()
		{
			 return vi[300] ?? A(300, 8637, 7 );
		}
		public static string cu()
		{
			 return vi[301] ?? A(301, 8644, 6 );
		}
		public static string cV()
		{
			 return vi[302] ?? A(302, 8650, 9 );
		}
		public static string cv()
		{
			 return vi[303] ?? A(303, 8659, 11 );
		}
		public static string cW()
		{
			 // 418 bytes from 8670, ending where slot 305 begins, at 9088.
			 return vi[304] ?? A(304, 8670, 418 );
		}
		public static string cw()
		{
			 return vi[305] ?? A(305, 9088, 34 );
		}
		public static string cX()
		{
			 return vi[306] ?? A(306, 9122, 12 );
		}
		public static string cx()
		{
			 return vi[307] ?? A(307, 9134, 25 );
		}
		public static string cY()
		{
			 return vi[308] ?? A(308, 9159, 20 );
		}
		public static string cy()
		{
			 return vi[309] ?? A(309, 9179, 11 );
		}
		public static string cZ()
		{
			 return vi[310] ?? A(310, 9190, 8 );
		}
		public static string cz()
		{
			 return vi[311] ?? A(311, 9198, 7 );
		}
		public static string DA()
		{
			 return vi[312] ?? A(312, 9205, 6 );
		}
		public static string Da()
		{
			 return vi[313] ?? A(313, 9211, 8 );
		}
		public static string DB()
		{
			 return vi[314] ?? A(314, 9219, 13 );
		}
		public static string Db()
		{
			 return vi[315] ?? A(315, 9232, 7 );
		}
		public static string DC()
		{
			 return vi[316] ?? A(316, 9239, 6 );
		}
		public static string Dc()
		{
			 return vi[317] ?? A(317, 9245, 9 );
		}
		public static string DD()
		{
			 return vi[318] ?? A(318, 9254, 9 );
		}
		public static string Dd()
		{
			 return vi[319] ?? A(319, 9263, 8 );
		}
		public static string DE()
		{
			 // A one-byte slice at 9271. Slot 321 starts at 9272.
			 return vi[320] ?? A(320, 9271, 1 );
		}
		public static string De()
		{
			 return vi[321] ?? A(321, 9272, 38 );
		}
		public static string DF()
		{
			 return vi[322] ?? A(322, 9310, 29 );
		}
		public static string Df()
		{
			 return vi[323] ?? A(323, 9339, 19 );
		}
		public static string DG()
		{
			 return vi[324] ?? A(324, 9358, 19 );
		}
		public static string Dg()
		{
			 return vi[325] ?? A(325, 9377, 17 );
		}
		public static string DH()
		{
			 return vi[326] ?? A(326, 9394, 29 );
		}
		public static string Dh()
		{
			 return vi[327] ?? A(327, 9423, 3 );
		}
		public static string DI()
		{
			 // 742 bytes from 9426. Slot 329 begins at 10168.
			 return vi[328] ?? A(328, 9426, 742 );
		}
		public static string Di()
		{
			 return vi[329] ?? A(329, 10168, 11 );
		}
		public static string DJ()
		{
			 // Slots 330 and 331 run back to back: 10179 + 300 = 10479, and 10479 + 417 = 10896.
			 return vi[330] ?? A(330, 10179, 300 );
		}
		public static string Dj()
		{
			 return vi[331] ?? A(331, 10479, 417 );
		}
		public static string DK()
		{
			 return vi[332] ?? A(332, 10896, 16 );
		}
		public static string Dk()
		{
			 return vi[333] ?? A(333, 10912, 15 );
		}
		public static string DL()
		{
			 return vi[334] ?? A(334, 10927, 6 );
		}
		public static string Dl()
		{
			 return vi[335] ?? A(335, 10933, 1 );
		}
		public static string DM()
		{
			 return vi[336] ?? A(336, 10934, 6 );
		}
		public static string Dm()
		{
			 return vi[337] ?? A(337, 10940, 10 );
		}
		public static string DN()
		{
			 // Slots 338 to 340 chain as 10950 + 597 = 11547, 11547 + 223 = 11770, and 11770 + 111
			 // = 11881.
			 return vi[338] ?? A(338, 10950, 597 );
		}
		public static string Dn()
		{
			 return vi[339] ?? A(339, 11547, 223 );
		}
		public static string DO()
		{
			 return vi[340] ?? A(340, 11770, 111 );
		}
		public static string Do()
		{
			 // At 3020 bytes this is the largest slice, 11881 through 14900. Decoding it once and
			 // caching it avoids repeating that work on every call.
			 return vi[341] ?? A(341, 11881, 3020 );
		}
		public static string DP()
		{
			 // Begins at 11881 + 3020 = 14901, which confirms the preceding slice length.
			 return vi[342] ?? A(342, 14901, 147 );
		}
		public static string Dp()
		{
			 return vi[343] ?? A(343, 15048, 8 );
		}
		public static string DQ()
		{
			 return vi[344] ?? A(344, 15056, 15 );
		}
		public static string Dq()
		{
			 return vi[345] ?? A(345, 15071, 5 );
		}
		public static string DR()
		{
			 return vi[346] ?? A(346, 15076, 54 );
		}
		public static string Dr()
		{
			 return vi[347] ?? A(347, 15130, 10 );
		}
		public static string DS()
		{
			 return vi[348] ?? A(348, 15140, 18 );
		}
		public static string Ds()
		{
			 return vi[349] ?? A(349, 15158, 5 );
		}
		public static string DT()
		{
			 return vi[350] ?? A(350, 15163, 6 );
		}
		public static string Dt()
		{
			 return vi[351] ?? A(351, 15169, 10 );
		}
		public static string DU()
		{
			 return vi[352] ?? A(352, 15179, 13 );
		}
		public static string Du()
		{
			 return vi[353] ?? A(353, 15192, 11 );
		}
		public static string DV()
		{
			 return vi[354] ?? A(354, 15203, 14 );
		}
		public static string Dv()
		{
			 return vi[355] ?? A(355, 15217, 12 );
		}
		public static string DW()
		{
			 return vi[356] ?? A(356, 15229, 17 );
		}
		public static string Dw()
		{
			 return vi[357] ?? A(357, 15246, 9 );
		}
		public static string DX()
		{
			 return vi[358] ?? A(358, 15255, 15 );
		}
		public static string Dx()
		{
			 return vi[359] ?? A(359, 15270, 15 );
		}
		public static string DY()
		{
			 return vi[360] ?? A(360, 15285, 12 );
		}
		public static string Dy()
		{
			 return vi[361] ?? A(361, 15297, 13 );
		}
		public static string DZ()
		{
			 return vi[362] ?? A(362, 15310, 17 );
		}
		public static string Dz()
		{
			 return vi[363] ?? A(363, 15327, 13 );
		}
		public static string dA()
		{
			 return vi[364] ?? A(364, 15340, 32 );
		}
		public static string da()
		{
			 return vi[365] ?? A(365, 15372, 11 );
		}
		public static string dB()
		{
			 return vi[366] ?? A(366, 15383, 14 );
		}
		public static string db()
		{
			 return vi[367] ?? A(367, 15397, 15 );
		}
		public static string dC()
		{
			 return vi[368] ?? A(368, 15412, 23 );
		}
		public static string dc()
		{
			 return vi[369] ?? A(369, 15435, 7 );
		}
		public static string dD()
		{
			 return vi[370] ?? A(370, 15442, 13 );
		}
		public static string dd()
		{
			 return vi[371] ?? A(371, 15455, 12 );
		}
		public static string dE()
		{
			 return vi[372] ?? A(372, 15467, 60 );
		}
		public static string de()
		{
			 // 414 bytes from 15527. Slot 374 starts at 15941.
			 return vi[373] ?? A(373, 15527, 414 );
		}
		public static string dF()
		{
			 return vi[374] ?? A(374, 15941, 15 );
		}
		public static string df()
		{
			 return vi[375] ?? A(375, 15956, 23 );
		}
		public static string dG()
		{
			 // 64 bytes from 15979 through 16042.
			 return vi[376] ?? A(376, 15979, 64 );
		}
		public static string dg()
		{
			 return vi[377] ?? A(377, 16043, 20 );
		}
		public static string dH()
		{
			 return vi[378] ?? A(378, 16063, 23 );
		}
		public static string dh()
		{
			 return vi[379] ?? A(379, 16086, 33 );
		}
		public static string dI()
		{
			 return vi[380] ?? A(380, 16119, 18 );
		}
		public static string di()
		{
			 return vi[381] ?? A(381, 16137, 22 );
		}
		public static string dJ()
		{
			 return vi[382] ?? A(382, 16159, 20 );
		}
		public static string dj()
		{
			 return vi[383] ?? A(383, 16179, 3 );
		}
		public static string dK()
		{
			 // 29 bytes from 16182, ending where the last slot begins, at 16211.
			 return vi[384] ?? A(384, 16182, 29 );
		}
		public static string dk()
		{
			 // The last slot, 385, sets the two minimum sizes. vi needs 386 elements, and vh needs
			 // 16211 + 3 = 16214 bytes.
			 return vi[385] ?? A(385, 16211, 3 );
		}
	}
}
