// Hidden string table of the CPT window (App.Text). Shaped like the module's other table
// (im.jl), with the accessors the callers use. Its packed texts are in no file of this
// repository: the data stays empty and every slot serves an empty string.
using System.Runtime.InteropServices;
using System.Text;

namespace App.Text
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	internal partial class StringTable
	{
		/// <summary>Packed UTF-8 texts; empty, since no packed data exists.</summary>
		internal static byte[] data = new byte[0];

		/// <summary>Decode cache, one slot per accessor; every slot is filled with an empty string.</summary>
		internal static string[] cache = Bos(356);

		private static string[] Bos(int adet)
		{
			// A new string array starts with every element null, so without the loop below each
			// accessor would find null on its first call and go through Decode.
			var slotlar = new string[adet];
			// The loop covers indexes 0 through adet − 1, so every slot an accessor can name is
			// set before any accessor runs.
			for (int i = 0; i < adet; i++) slotlar[i] = string.Empty;
			// The array itself is returned and stored in cache, so the accessors and Decode all
			// read and write this one shared array.
			return slotlar;
		}

		/// <summary>
		/// Decode reads length bytes of data starting at offset, treats them as UTF-8, stores the
		/// text in cache[index] and returns it. Later calls to the same accessor then find the
		/// stored text and skip decoding. Encoding.GetString throws ArgumentOutOfRangeException
		/// when offset and length reach past the end of data. Writing to cache throws
		/// IndexOutOfRangeException for an index at or above cache.Length, which is 356 here.
		/// </summary>
		private static string Decode(int index, int offset, int length)
		{
			// Every call in this class passes offset 0 and length 0, and that range is valid for
			// any array, even one with no bytes. For example, GetString(data, 0, 0) reads nothing
			// and yields a zero-length string.
			string text = Encoding.UTF8.GetString(data, offset, length);
			// The cache write takes no lock. If two threads make the first call for one slot at
			// the same time, both decode the same bytes and both store equal text, so a caller
			// never sees a mixed result.
			cache[index] = text;
			return text;
		}

		public static string @as()
		{
			 // The ?? returns cache[0] when it is not null, and only otherwise does Decode fill
			 // slot 0. The index given to cache and the index given to Decode must be the same, or
			 // the decoded text would land in another accessor's slot.
			 return cache[0] ?? Decode(0, 0, 0);
		}
		public static string A()
		{
			 // A reads slot 1, the next slot after @as. Each accessor uses its own index, and no
			 // two share one. If an index were reused, both accessors would return whichever text
			 // reached that slot first.
			 return cache[1] ?? Decode(1, 0, 0);
		}
		public static string BA()
		{
			 // BA reads slot 2. From here the two-letter uppercase names run through BZ in slots 2
			 // to 27, then Ba to Bz in slots 28 to 53.
			 return cache[2] ?? Decode(2, 0, 0);
		}
		public static string BB()
		{
			 return cache[3] ?? Decode(3, 0, 0);
		}
		public static string BC()
		{
			 return cache[4] ?? Decode(4, 0, 0);
		}
		public static string BD()
		{
			 return cache[5] ?? Decode(5, 0, 0);
		}
		public static string BE()
		{
			 return cache[6] ?? Decode(6, 0, 0);
		}
		public static string BF()
		{
			 return cache[7] ?? Decode(7, 0, 0);
		}
		public static string BG()
		{
			 return cache[8] ?? Decode(8, 0, 0);
		}
		public static string BH()
		{
			 return cache[9] ?? Decode(9, 0, 0);
		}
		public static string BI()
		{
			 return cache[10] ?? Decode(10, 0, 0);
		}
		public static string BJ()
		{
			 return cache[11] ?? Decode(11, 0, 0);
		}
		public static string BK()
		{
			 return cache[12] ?? Decode(12, 0, 0);
		}
		public static string BL()
		{
			 return cache[13] ?? Decode(13, 0, 0);
		}
		public static string BM()
		{
			 return cache[14] ?? Decode(14, 0, 0);
		}
		public static string BN()
		{
			 return cache[15] ?? Decode(15, 0, 0);
		}
		public static string BO()
		{
			 return cache[16] ?? Decode(16, 0, 0);
		}
		public static string BP()
		{
			 return cache[17] ?? Decode(17, 0, 0);
		}
		public static string BQ()
		{
			 return cache[18] ?? Decode(18, 0, 0);
		}
		public static string BR()
		{
			 return cache[19] ?? Decode(19, 0, 0);
		}
		public static string BS()
		{
			 return cache[20] ?? Decode(20, 0, 0);
		}
		public static string BT()
		{
			 return cache[21] ?? Decode(21, 0, 0);
		}
		public static string BU()
		{
			 return cache[22] ?? Decode(22, 0, 0);
		}
		public static string BV()
		{
			 return cache[23] ?? Decode(23, 0, 0);
		}
		public static string BW()
		{
			 return cache[24] ?? Decode(24, 0, 0);
		}
		public static string BX()
		{
			 return cache[25] ?? Decode(25, 0, 0);
		}
		public static string BY()
		{
			 return cache[26] ?? Decode(26, 0, 0);
		}
		public static string BZ()
		{
			 return cache[27] ?? Decode(27, 0, 0);
		}
		public static string Ba()
		{
			 return cache[28] ?? Decode(28, 0, 0);
		}
		public static string Bb()
		{
			 return cache[29] ?? Decode(29, 0, 0);
		}
		public static string Bc()
		{
			 return cache[30] ?? Decode(30, 0, 0);
		}
		public static string Bd()
		{
			 return cache[31] ?? Decode(31, 0, 0);
		}
		public static string Be()
		{
			 return cache[32] ?? Decode(32, 0, 0);
		}
		public static string Bf()
		{
			 return cache[33] ?? Decode(33, 0, 0);
		}
		public static string Bg()
		{
			 return cache[34] ?? Decode(34, 0, 0);
		}
		public static string Bh()
		{
			 return cache[35] ?? Decode(35, 0, 0);
		}
		public static string Bi()
		{
			 return cache[36] ?? Decode(36, 0, 0);
		}
		public static string Bj()
		{
			 return cache[37] ?? Decode(37, 0, 0);
		}
		public static string Bk()
		{
			 return cache[38] ?? Decode(38, 0, 0);
		}
		public static string Bl()
		{
			 return cache[39] ?? Decode(39, 0, 0);
		}
		public static string Bm()
		{
			 return cache[40] ?? Decode(40, 0, 0);
		}
		public static string Bn()
		{
			 return cache[41] ?? Decode(41, 0, 0);
		}
		public static string Bo()
		{
			 return cache[42] ?? Decode(42, 0, 0);
		}
		public static string Bp()
		{
			 return cache[43] ?? Decode(43, 0, 0);
		}
		public static string Bq()
		{
			 return cache[44] ?? Decode(44, 0, 0);
		}
		public static string Br()
		{
			 return cache[45] ?? Decode(45, 0, 0);
		}
		public static string Bs()
		{
			 return cache[46] ?? Decode(46, 0, 0);
		}
		public static string Bt()
		{
			 return cache[47] ?? Decode(47, 0, 0);
		}
		public static string Bu()
		{
			 return cache[48] ?? Decode(48, 0, 0);
		}
		public static string Bv()
		{
			 return cache[49] ?? Decode(49, 0, 0);
		}
		public static string Bw()
		{
			 return cache[50] ?? Decode(50, 0, 0);
		}
		public static string Bx()
		{
			 return cache[51] ?? Decode(51, 0, 0);
		}
		public static string By()
		{
			 return cache[52] ?? Decode(52, 0, 0);
		}
		public static string Bz()
		{
			 return cache[53] ?? Decode(53, 0, 0);
		}
		/// <summary>
		/// CA reads slot 54. The C block fills slots 54 to 105 in the same order as the B block,
		/// uppercase second letters before lowercase.
		/// </summary>
		public static string CA()
		{
			 return cache[54] ?? Decode(54, 0, 0);
		}
		public static string CB()
		{
			 return cache[55] ?? Decode(55, 0, 0);
		}
		public static string CC()
		{
			 return cache[56] ?? Decode(56, 0, 0);
		}
		public static string CD()
		{
			 return cache[57] ?? Decode(57, 0, 0);
		}
		public static string CE()
		{
			 return cache[58] ?? Decode(58, 0, 0);
		}
		public static string CF()
		{
			 return cache[59] ?? Decode(59, 0, 0);
		}
		public static string CG()
		{
			 return cache[60] ?? Decode(60, 0, 0);
		}
		public static string CH()
		{
			 return cache[61] ?? Decode(61, 0, 0);
		}
		public static string CI()
		{
			 return cache[62] ?? Decode(62, 0, 0);
		}
		public static string CJ()
		{
			 return cache[63] ?? Decode(63, 0, 0);
		}
		public static string CK()
		{
			 return cache[64] ?? Decode(64, 0, 0);
		}
		public static string CL()
		{
			 return cache[65] ?? Decode(65, 0, 0);
		}
		public static string CM()
		{
			 return cache[66] ?? Decode(66, 0, 0);
		}
		public static string CN()
		{
			 return cache[67] ?? Decode(67, 0, 0);
		}
		public static string CO()
		{
			 return cache[68] ?? Decode(68, 0, 0);
		}
		public static string CP()
		{
			 return cache[69] ?? Decode(69, 0, 0);
		}
		public static string CQ()
		{
			 return cache[70] ?? Decode(70, 0, 0);
		}
		public static string CR()
		{
			 return cache[71] ?? Decode(71, 0, 0);
		}
		public static string CS()
		{
			 return cache[72] ?? Decode(72, 0, 0);
		}
		public static string CT()
		{
			 return cache[73] ?? Decode(73, 0, 0);
		}
		public static string CU()
		{
			 return cache[74] ?? Decode(74, 0, 0);
		}
		public static string CV()
		{
			 return cache[75] ?? Decode(75, 0, 0);
		}
		public static string CW()
		{
			 return cache[76] ?? Decode(76, 0, 0);
		}
		public static string CX()
		{
			 return cache[77] ?? Decode(77, 0, 0);
		}
		public static string CY()
		{
			 return cache[78] ?? Decode(78, 0, 0);
		}
		public static string CZ()
		{
			 return cache[79] ?? Decode(79, 0, 0);
		}
		public static string Ca()
		{
			 return cache[80] ?? Decode(80, 0, 0);
		}
		public static string Cb()
		{
			 return cache[81] ?? Decode(81, 0, 0);
		}
		public static string Cc()
		{
			 return cache[82] ?? Decode(82, 0, 0);
		}
		public static string Cd()
		{
			 return cache[83] ?? Decode(83, 0, 0);
		}
		public static string Ce()
		{
			 return cache[84] ?? Decode(84, 0, 0);
		}
		public static string Cf()
		{
			 return cache[85] ?? Decode(85, 0, 0);
		}
		public static string Cg()
		{
			 return cache[86] ?? Decode(86, 0, 0);
		}
		public static string Ch()
		{
			 return cache[87] ?? Decode(87, 0, 0);
		}
		public static string Ci()
		{
			 return cache[88] ?? Decode(88, 0, 0);
		}
		public static string Cj()
		{
			 return cache[89] ?? Decode(89, 0, 0);
		}
		public static string Ck()
		{
			 return cache[90] ?? Decode(90, 0, 0);
		}
		public static string Cl()
		{
			 return cache[91] ?? Decode(91, 0, 0);
		}
		public static string Cm()
		{
			 return cache[92] ?? Decode(92, 0, 0);
		}
		public static string Cn()
		{
			 return cache[93] ?? Decode(93, 0, 0);
		}
		public static string Co()
		{
			 return cache[94] ?? Decode(94, 0, 0);
		}
		public static string Cp()
		{
			 return cache[95] ?? Decode(95, 0, 0);
		}
		public static string Cq()
		{
			 return cache[96] ?? Decode(96, 0, 0);
		}
		public static string Cr()
		{
			 return cache[97] ?? Decode(97, 0, 0);
		}
		public static string Cs()
		{
			 return cache[98] ?? Decode(98, 0, 0);
		}
		public static string Ct()
		{
			 return cache[99] ?? Decode(99, 0, 0);
		}
		public static string Cu()
		{
			 return cache[100] ?? Decode(100, 0, 0);
		}
		public static string Cv()
		{
			 return cache[101] ?? Decode(101, 0, 0);
		}
		public static string Cw()
		{
			 return cache[102] ?? Decode(102, 0, 0);
		}
		public static string Cx()
		{
			 return cache[103] ?? Decode(103, 0, 0);
		}
		public static string Cy()
		{
			 return cache[104] ?? Decode(104, 0, 0);
		}
		public static string Cz()
		{
			 return cache[105] ?? Decode(105, 0, 0);
		}
		/// <summary>
		/// DI reads slot 106, right after Cz at 105. The letters missing between them in the names
		/// leave no gap in the slot numbers, which stay consecutive.
		/// </summary>
		public static string DI()
		{
			 return cache[106] ?? Decode(106, 0, 0);
		}
		public static string DJ()
		{
			 return cache[107] ?? Decode(107, 0, 0);
		}
		public static string DK()
		{
			 return cache[108] ?? Decode(108, 0, 0);
		}
		public static string DL()
		{
			 return cache[109] ?? Decode(109, 0, 0);
		}
		public static string DM()
		{
			 return cache[110] ?? Decode(110, 0, 0);
		}
		public static string DN()
		{
			 return cache[111] ?? Decode(111, 0, 0);
		}
		/// <summary>
		/// DY reads slot 112. It and the D names after it are not one alphabet run, yet each still
		/// takes the next slot, ending with Dy at 119.
		/// </summary>
		public static string DY()
		{
			 return cache[112] ?? Decode(112, 0, 0);
		}
		public static string Dh()
		{
			 return cache[113] ?? Decode(113, 0, 0);
		}
		public static string Di()
		{
			 return cache[114] ?? Decode(114, 0, 0);
		}
		public static string Dj()
		{
			 return cache[115] ?? Decode(115, 0, 0);
		}
		public static string Dk()
		{
			 return cache[116] ?? Decode(116, 0, 0);
		}
		public static string Dl()
		{
			 return cache[117] ?? Decode(117, 0, 0);
		}
		public static string Dm()
		{
			 return cache[118] ?? Decode(118, 0, 0);
		}
		public static string Dy()
		{
			 return cache[119] ?? Decode(119, 0, 0);
		}
		/// <summary>
		/// FA reads slot 120. The F block runs through Fz at slot 171, fifty-two accessors in all.
		/// </summary>
		public static string FA()
		{
			 return cache[120] ?? Decode(120, 0, 0);
		}
		public static string FB()
		{
			 return cache[121] ?? Decode(121, 0, 0);
		}
		public static string FC()
		{
			 return cache[122] ?? Decode(122, 0, 0);
		}
		public static string FD()
		{
			 return cache[123] ?? Decode(123, 0, 0);
		}
		public static string FE()
		{
			 return cache[124] ?? Decode(124, 0, 0);
		}
		public static string FF()
		{
			 return cache[125] ?? Decode(125, 0, 0);
		}
		public static string FG()
		{
			 return cache[126] ?? Decode(126, 0, 0);
		}
		public static string FH()
		{
			 return cache[127] ?? Decode(127, 0, 0);
		}
		public static string FI()
		{
			 return cache[128] ?? Decode(128, 0, 0);
		}
		public static string FJ()
		{
			 return cache[129] ?? Decode(129, 0, 0);
		}
		public static string FK()
		{
			 return cache[130] ?? Decode(130, 0, 0);
		}
		public static string FL()
		{
			 return cache[131] ?? Decode(131, 0, 0);
		}
		public static string FM()
		{
			 return cache[132] ?? Decode(132, 0, 0);
		}
		public static string FN()
		{
			 return cache[133] ?? Decode(133, 0, 0);
		}
		public static string FO()
		{
			 return cache[134] ?? Decode(134, 0, 0);
		}
		public static string FP()
		{
			 return cache[135] ?? Decode(135, 0, 0);
		}
		public static string FQ()
		{
			 return cache[136] ?? Decode(136, 0, 0);
		}
		public static string FR()
		{
			 return cache[137] ?? Decode(137, 0, 0);
		}
		public static string FS()
		{
			 return cache[138] ?? Decode(138, 0, 0);
		}
		public static string FT()
		{
			 return cache[139] ?? Decode(139, 0, 0);
		}
		public static string FU()
		{
			 return cache[140] ?? Decode(140, 0, 0);
		}
		public static string FV()
		{
			 return cache[141] ?? Decode(141, 0, 0);
		}
		public static string FW()
		{
			 return cache[142] ?? Decode(142, 0, 0);
		}
		public static string FX()
		{
			 return cache[143] ?? Decode(143, 0, 0);
		}
		public static string FY()
		{
			 return cache[144] ?? Decode(144, 0, 0);
		}
		public static string FZ()
		{
			 return cache[145] ?? Decode(145, 0, 0);
		}
		public static string Fa()
		{
			 return cache[146] ?? Decode(146, 0, 0);
		}
		public static string Fb()
		{
			 return cache[147] ?? Decode(147, 0, 0);
		}
		public static string Fc()
		{
			 return cache[148] ?? Decode(148, 0, 0);
		}
		public static string Fd()
		{
			 return cache[149] ?? Decode(149, 0, 0);
		}
		public static string Fe()
		{
			 return cache[150] ?? Decode(150, 0, 0);
		}
		public static string Ff()
		{
			 return cache[151] ?? Decode(151, 0, 0);
		}
		public static string Fg()
		{
			 return cache[152] ?? Decode(152, 0, 0);
		}
		public static string Fh()
		{
			 return cache[153] ?? Decode(153, 0, 0);
		}
		public static string Fi()
		{
			 return cache[154] ?? Decode(154, 0, 0);
		}
		public static string Fj()
		{
			 return cache[155] ?? Decode(155, 0, 0);
		}
		public static string Fk()
		{
			 return cache[156] ?? Decode(156, 0, 0);
		}
		public static string Fl()
		{
			 return cache[157] ?? Decode(157, 0, 0);
		}
		public static string Fm()
		{
			 return cache[158] ?? Decode(158, 0, 0);
		}
		public static string Fn()
		{
			 return cache[159] ?? Decode(159, 0, 0);
		}
		public static string Fo()
		{
			 return cache[160] ?? Decode(160, 0, 0);
		}
		public static string Fp()
		{
			 return cache[161] ?? Decode(161, 0, 0);
		}
		public static string Fq()
		{
			 return cache[162] ?? Decode(162, 0, 0);
		}
		public static string Fr()
		{
			 return cache[163] ?? Decode(163, 0, 0);
		}
		public static string Fs()
		{
			 return cache[164] ?? Decode(164, 0, 0);
		}
		public static string Ft()
		{
			 return cache[165] ?? Decode(165, 0, 0);
		}
		public static string Fu()
		{
			 return cache[166] ?? Decode(166, 0, 0);
		}
		public static string Fv()
		{
			 return cache[167] ?? Decode(167, 0, 0);
		}
		public static string Fw()
		{
			 return cache[168] ?? Decode(168, 0, 0);
		}
		public static string Fx()
		{
			 return cache[169] ?? Decode(169, 0, 0);
		}
		public static string Fy()
		{
			 return cache[170] ?? Decode(170, 0, 0);
		}
		public static string Fz()
		{
			 return cache[171] ?? Decode(171, 0, 0);
		}
		/// <summary>
		/// HA reads slot 172. The single letters J, K, X, Y and Z follow in slots 173 to 177, ahead
		/// of the lowercase names, as ordinal order requires.
		/// </summary>
		public static string HA()
		{
			 return cache[172] ?? Decode(172, 0, 0);
		}
		public static string J()
		{
			 return cache[173] ?? Decode(173, 0, 0);
		}
		public static string K()
		{
			 return cache[174] ?? Decode(174, 0, 0);
		}
		public static string X()
		{
			 return cache[175] ?? Decode(175, 0, 0);
		}
		public static string Y()
		{
			 return cache[176] ?? Decode(176, 0, 0);
		}
		public static string Z()
		{
			 return cache[177] ?? Decode(177, 0, 0);
		}
		/// <summary>
		/// aA reads slot 178, the first lowercase name. Because uppercase letters sort before
		/// lowercase in ordinal order, every uppercase name before it has a lower slot.
		/// </summary>
		public static string aA()
		{
			 return cache[178] ?? Decode(178, 0, 0);
		}
		public static string aB()
		{
			 return cache[179] ?? Decode(179, 0, 0);
		}
		public static string aC()
		{
			 return cache[180] ?? Decode(180, 0, 0);
		}
		public static string aD()
		{
			 return cache[181] ?? Decode(181, 0, 0);
		}
		public static string aE()
		{
			 return cache[182] ?? Decode(182, 0, 0);
		}
		public static string aF()
		{
			 return cache[183] ?? Decode(183, 0, 0);
		}
		public static string aG()
		{
			 return cache[184] ?? Decode(184, 0, 0);
		}
		public static string aH()
		{
			 return cache[185] ?? Decode(185, 0, 0);
		}
		public static string aI()
		{
			 return cache[186] ?? Decode(186, 0, 0);
		}
		public static string aJ()
		{
			 return cache[187] ?? Decode(187, 0, 0);
		}
		public static string aK()
		{
			 return cache[188] ?? Decode(188, 0, 0);
		}
		public static string aL()
		{
			 return cache[189] ?? Decode(189, 0, 0);
		}
		public static string aM()
		{
			 return cache[190] ?? Decode(190, 0, 0);
		}
		public static string aN()
		{
			 return cache[191] ?? Decode(191, 0, 0);
		}
		public static string aO()
		{
			 return cache[192] ?? Decode(192, 0, 0);
		}
		public static string aP()
		{
			 return cache[193] ?? Decode(193, 0, 0);
		}
		public static string aQ()
		{
			 return cache[194] ?? Decode(194, 0, 0);
		}
		public static string aR()
		{
			 return cache[195] ?? Decode(195, 0, 0);
		}
		public static string aS()
		{
			 return cache[196] ?? Decode(196, 0, 0);
		}
		public static string aT()
		{
			 return cache[197] ?? Decode(197, 0, 0);
		}
		public static string aU()
		{
			 return cache[198] ?? Decode(198, 0, 0);
		}
		public static string aV()
		{
			 return cache[199] ?? Decode(199, 0, 0);
		}
		public static string aW()
		{
			 return cache[200] ?? Decode(200, 0, 0);
		}
		public static string aX()
		{
			 return cache[201] ?? Decode(201, 0, 0);
		}
		public static string aY()
		{
			 return cache[202] ?? Decode(202, 0, 0);
		}
		public static string aZ()
		{
			 return cache[203] ?? Decode(203, 0, 0);
		}
		public static string aa()
		{
			 return cache[204] ?? Decode(204, 0, 0);
		}
		public static string ab()
		{
			 return cache[205] ?? Decode(205, 0, 0);
		}
		public static string ac()
		{
			 return cache[206] ?? Decode(206, 0, 0);
		}
		public static string ad()
		{
			 return cache[207] ?? Decode(207, 0, 0);
		}
		public static string ae()
		{
			 return cache[208] ?? Decode(208, 0, 0);
		}
		public static string af()
		{
			 return cache[209] ?? Decode(209, 0, 0);
		}
		public static string ag()
		{
			 return cache[210] ?? Decode(210, 0, 0);
		}
		public static string ah()
		{
			 return cache[211] ?? Decode(211, 0, 0);
		}
		public static string ai()
		{
			 return cache[212] ?? Decode(212, 0, 0);
		}
		public static string aj()
		{
			 return cache[213] ?? Decode(213, 0, 0);
		}
		public static string ak()
		{
			 return cache[214] ?? Decode(214, 0, 0);
		}
		public static string al()
		{
			 return cache[215] ?? Decode(215, 0, 0);
		}
		public static string am()
		{
			 return cache[216] ?? Decode(216, 0, 0);
		}
		public static string an()
		{
			 return cache[217] ?? Decode(217, 0, 0);
		}
		public static string ao()
		{
			 return cache[218] ?? Decode(218, 0, 0);
		}
		public static string ap()
		{
			 return cache[219] ?? Decode(219, 0, 0);
		}
		public static string aq()
		{
			 return cache[220] ?? Decode(220, 0, 0);
		}
		public static string ar()
		{
			 return cache[221] ?? Decode(221, 0, 0);
		}
		public static string at()
		{
			 return cache[222] ?? Decode(222, 0, 0);
		}
		public static string au()
		{
			 return cache[223] ?? Decode(223, 0, 0);
		}
		public static string av()
		{
			 return cache[224] ?? Decode(224, 0, 0);
		}
		public static string aw()
		{
			 return cache[225] ?? Decode(225, 0, 0);
		}
		public static string ax()
		{
			 return cache[226] ?? Decode(226, 0, 0);
		}
		public static string ay()
		{
			 return cache[227] ?? Decode(227, 0, 0);
		}
		public static string az()
		{
			 return cache[228] ?? Decode(228, 0, 0);
		}
		/// <summary>
		/// bA reads slot 229. The b block fills slots 229 to 280, again with uppercase second
		/// letters first.
		/// </summary>
		public static string bA()
		{
			 return cache[229] ?? Decode(229, 0, 0);
		}
		public static string bB()
		{
			 return cache[230] ?? Decode(230, 0, 0);
		}
		public static string bC()
		{
			 return cache[231] ?? Decode(231, 0, 0);
		}
		public static string bD()
		{
			 return cache[232] ?? Decode(232, 0, 0);
		}
		public static string bE()
		{
			 return cache[233] ?? Decode(233, 0, 0);
		}
		public static string bF()
		{
			 return cache[234] ?? Decode(234, 0, 0);
		}
		public static string bG()
		{
			 return cache[235] ?? Decode(235, 0, 0);
		}
		public static string bH()
		{
			 return cache[236] ?? Decode(236, 0, 0);
		}
		public static string bI()
		{
			 return cache[237] ?? Decode(237, 0, 0);
		}
		public static string bJ()
		{
			 return cache[238] ?? Decode(238, 0, 0);
		}
		public static string bK()
		{
			 return cache[239] ?? Decode(239, 0, 0);
		}
		public static string bL()
		{
			 return cache[240] ?? Decode(240, 0, 0);
		}
		public static string bM()
		{
			 return cache[241] ?? Decode(241, 0, 0);
		}
		public static string bN()
		{
			 return cache[242] ?? Decode(242, 0, 0);
		}
		public static string bO()
		{
			 return cache[243] ?? Decode(243, 0, 0);
		}
		public static string bP()
		{
			 return cache[244] ?? Decode(244, 0, 0);
		}
		public static string bQ()
		{
			 return cache[245] ?? Decode(245, 0, 0);
		}
		public static string bR()
		{
			 return cache[246] ?? Decode(246, 0, 0);
		}
		public static string bS()
		{
			 return cache[247] ?? Decode(247, 0, 0);
		}
		public static string bT()
		{
			 return cache[248] ?? Decode(248, 0, 0);
		}
		public static string bU()
		{
			 return cache[249] ?? Decode(249, 0, 0);
		}
		public static string bV()
		{
			 return cache[250] ?? Decode(250, 0, 0);
		}
		public static string bW()
		{
			 return cache[251] ?? Decode(251, 0, 0);
		}
		public static string bX()
		{
			 return cache[252] ?? Decode(252, 0, 0);
		}
		public static string bY()
		{
			 return cache[253] ?? Decode(253, 0, 0);
		}
		public static string bZ()
		{
			 return cache[254] ?? Decode(254, 0, 0);
		}
		public static string ba()
		{
			 return cache[255] ?? Decode(255, 0, 0);
		}
		public static string bb()
		{
			 return cache[256] ?? Decode(256, 0, 0);
		}
		public static string bc()
		{
			 return cache[257] ?? Decode(257, 0, 0);
		}
		public static string bd()
		{
			 return cache[258] ?? Decode(258, 0, 0);
		}
		public static string be()
		{
			 return cache[259] ?? Decode(259, 0, 0);
		}
		public static string bf()
		{
			 return cache[260] ?? Decode(260, 0, 0);
		}
		public static string bg()
		{
			 return cache[261] ?? Decode(261, 0, 0);
		}
		public static string bh()
		{
			 return cache[262] ?? Decode(262, 0, 0);
		}
		public static string bi()
		{
			 return cache[263] ?? Decode(263, 0, 0);
		}
		public static string bj()
		{
			 return cache[264] ?? Decode(264, 0, 0);
		}
		public static string bk()
		{
			 return cache[265] ?? Decode(265, 0, 0);
		}
		public static string bl()
		{
			 return cache[266] ?? Decode(266, 0, 0);
		}
		public static string bm()
		{
			 return cache[267] ?? Decode(267, 0, 0);
		}
		public static string bn()
		{
			 return cache[268] ?? Decode(268, 0, 0);
		}
		public static string bo()
		{
			 return cache[269] ?? Decode(269, 0, 0);
		}
		public static string bp()
		{
			 return cache[270] ?? Decode(270, 0, 0);
		}
		public static string bq()
		{
			 return cache[271] ?? Decode(271, 0, 0);
		}
		public static string br()
		{
			 return cache[272] ?? Decode(272, 0, 0);
		}
		public static string bs()
		{
			 return cache[273] ?? Decode(273, 0, 0);
		}
		public static string bt()
		{
			 return cache[274] ?? Decode(274, 0, 0);
		}
		public static string bu()
		{
			 return cache[275] ?? Decode(275, 0, 0);
		}
		public static string bv()
		{
			 return cache[276] ?? Decode(276, 0, 0);
		}
		public static string bw()
		{
			 return cache[277] ?? Decode(277, 0, 0);
		}
		public static string bx()
		{
			 return cache[278] ?? Decode(278, 0, 0);
		}
		public static string by()
		{
			 return cache[279] ?? Decode(279, 0, 0);
		}
		public static string bz()
		{
			 return cache[280] ?? Decode(280, 0, 0);
		}
		/// <summary>
		/// cA reads slot 281. The c block is shorter than the b block and skips some letters, but
		/// its slots stay consecutive from 281 to 307.
		/// </summary>
		public static string cA()
		{
			 return cache[281] ?? Decode(281, 0, 0);
		}
		public static string cB()
		{
			 return cache[282] ?? Decode(282, 0, 0);
		}
		public static string cC()
		{
			 return cache[283] ?? Decode(283, 0, 0);
		}
		public static string cD()
		{
			 return cache[284] ?? Decode(284, 0, 0);
		}
		/// <summary>
		/// cG reads slot 285, directly after cD at 284. The names in between do not exist, so no
		/// slot is left unused.
		/// </summary>
		public static string cG()
		{
			 return cache[285] ?? Decode(285, 0, 0);
		}
		public static string cH()
		{
			 return cache[286] ?? Decode(286, 0, 0);
		}
		public static string cI()
		{
			 return cache[287] ?? Decode(287, 0, 0);
		}
		public static string cJ()
		{
			 return cache[288] ?? Decode(288, 0, 0);
		}
		public static string cK()
		{
			 return cache[289] ?? Decode(289, 0, 0);
		}
		public static string cL()
		{
			 return cache[290] ?? Decode(290, 0, 0);
		}
		public static string cM()
		{
			 return cache[291] ?? Decode(291, 0, 0);
		}
		public static string cN()
		{
			 return cache[292] ?? Decode(292, 0, 0);
		}
		public static string cO()
		{
			 return cache[293] ?? Decode(293, 0, 0);
		}
		public static string cP()
		{
			 return cache[294] ?? Decode(294, 0, 0);
		}
		public static string cX()
		{
			 return cache[295] ?? Decode(295, 0, 0);
		}
		public static string ca()
		{
			 return cache[296] ?? Decode(296, 0, 0);
		}
		public static string cb()
		{
			 return cache[297] ?? Decode(297, 0, 0);
		}
		public static string cc()
		{
			 return cache[298] ?? Decode(298, 0, 0);
		}
		public static string cf()
		{
			 return cache[299] ?? Decode(299, 0, 0);
		}
		public static string cg()
		{
			 return cache[300] ?? Decode(300, 0, 0);
		}
		public static string ch()
		{
			 return cache[301] ?? Decode(301, 0, 0);
		}
		public static string ci()
		{
			 return cache[302] ?? Decode(302, 0, 0);
		}
		public static string cj()
		{
			 return cache[303] ?? Decode(303, 0, 0);
		}
		public static string ck()
		{
			 return cache[304] ?? Decode(304, 0, 0);
		}
		public static string cl()
		{
			 return cache[305] ?? Decode(305, 0, 0);
		}
		public static string cm()
		{
			 return cache[306] ?? Decode(306, 0, 0);
		}
		public static string cn()
		{
			 return cache[307] ?? Decode(307, 0, 0);
		}
		/// <summary>
		/// d reads slot 308. A one-letter name sorts before every longer name that starts with the
		/// same letter, so d comes ahead of dJ at 309.
		/// </summary>
		public static string d()
		{
			 return cache[308] ?? Decode(308, 0, 0);
		}
		public static string dJ()
		{
			 return cache[309] ?? Decode(309, 0, 0);
		}
		public static string dO()
		{
			 return cache[310] ?? Decode(310, 0, 0);
		}
		public static string da()
		{
			 return cache[311] ?? Decode(311, 0, 0);
		}
		/// <summary>
		/// eY reads slot 312. The e accessors take slots 312 to 316, with uppercase Y and Z before
		/// lowercase x, y and z.
		/// </summary>
		public static string eY()
		{
			 return cache[312] ?? Decode(312, 0, 0);
		}
		public static string eZ()
		{
			 return cache[313] ?? Decode(313, 0, 0);
		}
		public static string ex()
		{
			 return cache[314] ?? Decode(314, 0, 0);
		}
		public static string ey()
		{
			 return cache[315] ?? Decode(315, 0, 0);
		}
		public static string ez()
		{
			 return cache[316] ?? Decode(316, 0, 0);
		}
		/// <summary>
		/// fA reads slot 317. The f block spans slots 317 to 350, with fA to fQ first and then fa
		/// to fq.
		/// </summary>
		public static string fA()
		{
			 return cache[317] ?? Decode(317, 0, 0);
		}
		public static string fB()
		{
			 return cache[318] ?? Decode(318, 0, 0);
		}
		public static string fC()
		{
			 return cache[319] ?? Decode(319, 0, 0);
		}
		public static string fD()
		{
			 return cache[320] ?? Decode(320, 0, 0);
		}
		public static string fE()
		{
			 return cache[321] ?? Decode(321, 0, 0);
		}
		public static string fF()
		{
			 return cache[322] ?? Decode(322, 0, 0);
		}
		public static string fG()
		{
			 return cache[323] ?? Decode(323, 0, 0);
		}
		public static string fH()
		{
			 return cache[324] ?? Decode(324, 0, 0);
		}
		public static string fI()
		{
			 return cache[325] ?? Decode(325, 0, 0);
		}
		public static string fJ()
		{
			 return cache[326] ?? Decode(326, 0, 0);
		}
		public static string fK()
		{
			 return cache[327] ?? Decode(327, 0, 0);
		}
		public static string fL()
		{
			 return cache[328] ?? Decode(328, 0, 0);
		}
		public static string fM()
		{
			 return cache[329] ?? Decode(329, 0, 0);
		}
		public static string fN()
		{
			 return cache[330] ?? Decode(330, 0, 0);
		}
		public static string fO()
		{
			 return cache[331] ?? Decode(331, 0, 0);
		}
		public static string fP()
		{
			 return cache[332] ?? Decode(332, 0, 0);
		}
		public static string fQ()
		{
			 return cache[333] ?? Decode(333, 0, 0);
		}
		/// <summary>
		/// fa reads slot 334, right after fQ at 333. Uppercase second letters come before lowercase
		/// ones here too.
		/// </summary>
		public static string fa()
		{
			 return cache[334] ?? Decode(334, 0, 0);
		}
		public static string fb()
		{
			 return cache[335] ?? Decode(335, 0, 0);
		}
		public static string fc()
		{
			 return cache[336] ?? Decode(336, 0, 0);
		}
		public static string fd()
		{
			 return cache[337] ?? Decode(337, 0, 0);
		}
		public static string fe()
		{
			 return cache[338] ?? Decode(338, 0, 0);
		}
		public static string ff()
		{
			 return cache[339] ?? Decode(339, 0, 0);
		}
		public static string fg()
		{
			 return cache[340] ?? Decode(340, 0, 0);
		}
		public static string fh()
		{
			 return cache[341] ?? Decode(341, 0, 0);
		}
		public static string fi()
		{
			 return cache[342] ?? Decode(342, 0, 0);
		}
		public static string fj()
		{
			 return cache[343] ?? Decode(343, 0, 0);
		}
		public static string fk()
		{
			 return cache[344] ?? Decode(344, 0, 0);
		}
		public static string fl()
		{
			 return cache[345] ?? Decode(345, 0, 0);
		}
		public static string fm()
		{
			 return cache[346] ?? Decode(346, 0, 0);
		}
		public static string fn()
		{
			 return cache[347] ?? Decode(347, 0, 0);
		}
		public static string fo()
		{
			 return cache[348] ?? Decode(348, 0, 0);
		}
		public static string fp()
		{
			 return cache[349] ?? Decode(349, 0, 0);
		}
		public static string fq()
		{
			 return cache[350] ?? Decode(350, 0, 0);
		}
		/// <summary>
		/// j reads slot 351. From here the one-letter lowercase names j, k, x, y and z take the
		/// last five slots.
		/// </summary>
		public static string j()
		{
			 return cache[351] ?? Decode(351, 0, 0);
		}
		public static string k()
		{
			 return cache[352] ?? Decode(352, 0, 0);
		}
		public static string x()
		{
			 return cache[353] ?? Decode(353, 0, 0);
		}
		public static string y()
		{
			 return cache[354] ?? Decode(354, 0, 0);
		}
		/// <summary>
		/// z reads slot 355, the last slot, since 356 − 1 = 355. An accessor added after it would
		/// take index 356, which is only valid once the count passed to Bos is raised to at least
		/// 357.
		/// </summary>
		public static string z()
		{
			 return cache[355] ?? Decode(355, 0, 0);
		}
	}
}
