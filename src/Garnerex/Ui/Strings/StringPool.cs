/*
 * Serves a fixed table of text values out of one shared UTF-8 byte buffer. Each value is decoded
 * only the first time it is asked for, and the result is kept. Every numbered accessor pairs a
 * slot index with a byte offset and a byte length. It passes these to Load, which decodes that
 * range of Data, stores the string in Cache and returns it, so later calls find the slot filled
 * and skip decoding. The ranges sit back to back, each starting where the previous one ends, and
 * together they cover bytes 0 through 12018. Both static arrays must be assigned before any
 * accessor runs.
 */
#pragma warning disable

namespace Garnerex.Ui.Strings;

using System.Runtime.InteropServices;
using System.Text;

[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
internal partial class StringPool
{
	/// <summary>
	/// Shared buffer that holds every string's UTF-8 bytes end to end, with no separators or length
	/// prefixes. Only the offset and length hard-coded in each accessor mark where one string stops
	/// and the next begins. It must be non-null and at least 12019 bytes long (the end of the last
	/// range, 12009 + 10) before the first accessor call, or the decode throws. Changing its
	/// contents after some slots are filled does not refresh those slots, because cached strings
	/// are returned without looking at Data again.
	/// </summary>
	internal static byte[] Data;

	/// <summary>
	/// One slot per accessor, indexed by the number in the accessor's name, holding either the
	/// decoded string or null for not yet decoded. Null is the only "not loaded" marker, so every
	/// slot must start as null and the array needs at least 386 entries, since Text385 uses index
	/// 385. Setting a slot back to null makes the next call decode again. Storing any other string
	/// in a slot makes its accessor return that string instead of the bytes.
	/// </summary>
	internal static string[] Cache;

	/// <summary>
	/// Decodes one range and memoizes it. The index is the Cache slot, offset is the first byte in
	/// Data, and length is the byte count. It is reached only from an accessor whose slot was null.
	/// It checks nothing itself, so an offset or length outside Data surfaces as the exception
	/// thrown by GetString, and in that case no slot is written.
	/// </summary>
	private static string Load(int index, int offset, int length)
	{
		// Length counts bytes, not characters, so a range holding multi-byte sequences yields a
		// shorter string. For example, 4 bytes forming two 2-byte characters decode to a string of
		// length 2. Encoding.UTF8 substitutes U+FFFD for malformed sequences instead of throwing.
		// A length of 0 gives the empty string.
		string result = Encoding.UTF8.GetString(Data, offset, length);
		// Storing before returning is what lets later calls skip decoding. There is no lock, so
		// two threads that find the same slot empty may each decode and each write. Both write
		// strings with equal content, and whichever write lands last stays in the slot.
		Cache[index] = result;
		// The caller gets the same instance that now sits in the slot, so the first call and all
		// later calls return one object unless the slot is written again.
		return result;
	}

	/// <summary>
	/// Slot 0 covers bytes 0 and 1 (offset 0, length 2). Text1 therefore starts at 2 = 0 + 2, and
	/// every later accessor follows the same rule: offset equals the previous offset plus the
	/// previous length.
	/// </summary>
	public static string Text0()
	{
		// The ?? operator returns the cached string when the slot is non-null and calls Load only
		// otherwise, so each slot pays the decode cost once.
		return Cache[0] ?? Load(0, 0, 2);
	}

	public static string Text1()
	{
		// The slot number appears twice, in the Cache lookup and as Load's first argument, and the
		// two must match. If they differed, the check would read one slot while Load filled
		// another, so this accessor would decode on every call and overwrite the other slot.
		return Cache[1] ?? Load(1, 2, 5);
	}

	public static string Text2()
	{
		// Reads bytes 7 and 8. With Text1's 5 bytes at 2 through 6, the first three ranges use
		// bytes 0 through 8 exactly.
		return Cache[2] ?? Load(2, 7, 2);
	}

	public static string Text3()
	{
		// 12 bytes from 9 through 20, so Text4 begins at 21 = 9 + 12.
		return Cache[3] ?? Load(3, 9, 12);
	}

	public static string Text4()
	{
		// Offsets are written out as literals, not computed from earlier lengths. Changing this
		// length from 10 means rewriting the offset of Text5 (31 = 21 + 10) and of every accessor
		// after it, unless Data is rearranged to match.
		return Cache[4] ?? Load(4, 21, 10);
	}

	public static string Text5()
	{
		return Cache[5] ?? Load(5, 31, 6);
	}

	public static string Text6()
	{
		return Cache[6] ?? Load(6, 37, 8);
	}

	public static string Text7()
	{
		return Cache[7] ?? Load(7, 45, 4);
	}

	public static string Text8()
	{
		return Cache[8] ?? Load(8, 49, 6);
	}

	public static string Text9()
	{
		return Cache[9] ?? Load(9, 55, 7);
	}

	public static string Text10()
	{
		// 18 bytes from 62 through 79, ending where Text11 starts at 80.
		return Cache[10] ?? Load(10, 62, 18);
	}

	public static string Text11()
	{
		return Cache[11] ?? Load(11, 80, 5);
	}

	public static string Text12()
	{
		return Cache[12] ?? Load(12, 85, 5);
	}

	public static string Text13()
	{
		return Cache[13] ?? Load(13, 90, 4);
	}

	public static string Text14()
	{
		// 46 bytes from 94 through 139. Text15 then takes 53 bytes from 140, so Text16 starts at
		// 193 = 140 + 53.
		return Cache[14] ?? Load(14, 94, 46);
	}

	public static string Text15()
	{
		return Cache[15] ?? Load(15, 140, 53);
	}

	public static string Text16()
	{
		return Cache[16] ?? Load(16, 193, 2);
	}

	public static string Text17()
	{
		return Cache[17] ?? Load(17, 195, 3);
	}

	public static string Text18()
	{
		return Cache[18] ?? Load(18, 198, 13);
	}

	public static string Text19()
	{
		return Cache[19] ?? Load(19, 211, 12);
	}

	public static string Text20()
	{
		return Cache[20] ?? Load(20, 223, 8);
	}

	public static string Text21()
	{
		return Cache[21] ?? Load(21, 231, 30);
	}

	public static string Text22()
	{
		return Cache[22] ?? Load(22, 261, 34);
	}

	public static string Text23()
	{
		return Cache[23] ?? Load(23, 295, 7);
	}

	public static string Text24()
	{
		return Cache[24] ?? Load(24, 302, 7);
	}

	public static string Text25()
	{
		return Cache[25] ?? Load(25, 309, 6);
	}

	public static string Text26()
	{
		return Cache[26] ?? Load(26, 315, 3);
	}

	public static string Text27()
	{
		return Cache[27] ?? Load(27, 318, 6);
	}

	public static string Text28()
	{
		return Cache[28] ?? Load(28, 324, 2);
	}

	public static string Text29()
	{
		return Cache[29] ?? Load(29, 326, 17);
	}

	public static string Text30()
	{
		return Cache[30] ?? Load(30, 343, 22);
	}

	public static string Text31()
	{
		return Cache[31] ?? Load(31, 365, 8);
	}

	public static string Text32()
	{
		return Cache[32] ?? Load(32, 373, 7);
	}

	public static string Text33()
	{
		// A 1-byte range reads only byte 380. A lone byte of 0x80 or above is not a complete UTF-8
		// sequence and decodes to U+FFFD. Lower bytes decode to one character.
		return Cache[33] ?? Load(33, 380, 1);
	}

	public static string Text34()
	{
		return Cache[34] ?? Load(34, 381, 21);
	}

	public static string Text35()
	{
		return Cache[35] ?? Load(35, 402, 30);
	}

	public static string Text36()
	{
		return Cache[36] ?? Load(36, 432, 5);
	}

	public static string Text37()
	{
		return Cache[37] ?? Load(37, 437, 2);
	}

	public static string Text38()
	{
		return Cache[38] ?? Load(38, 439, 6);
	}

	public static string Text39()
	{
		return Cache[39] ?? Load(39, 445, 6);
	}

	public static string Text40()
	{
		return Cache[40] ?? Load(40, 451, 16);
	}

	public static string Text41()
	{
		return Cache[41] ?? Load(41, 467, 16);
	}

	public static string Text42()
	{
		return Cache[42] ?? Load(42, 483, 4);
	}

	public static string Text43()
	{
		return Cache[43] ?? Load(43, 487, 29);
	}

	public static string Text44()
	{
		return Cache[44] ?? Load(44, 516, 24);
	}

	public static string Text45()
	{
		return Cache[45] ?? Load(45, 540, 15);
	}

	public static string Text46()
	{
		return Cache[46] ?? Load(46, 555, 27);
	}

	public static string Text47()
	{
		return Cache[47] ?? Load(47, 582, 15);
	}

	public static string Text48()
	{
		return Cache[48] ?? Load(48, 597, 48);
	}

	public static string Text49()
	{
		return Cache[49] ?? Load(49, 645, 15);
	}

	public static string Text50()
	{
		return Cache[50] ?? Load(50, 660, 54);
	}

	public static string Text51()
	{
		return Cache[51] ?? Load(51, 714, 18);
	}

	public static string Text52()
	{
		return Cache[52] ?? Load(52, 732, 26);
	}

	public static string Text53()
	{
		return Cache[53] ?? Load(53, 758, 42);
	}

	public static string Text54()
	{
		// Another single byte, at 800. Text55 then starts at 801 = 800 + 1.
		return Cache[54] ?? Load(54, 800, 1);
	}

	public static string Text55()
	{
		return Cache[55] ?? Load(55, 801, 16);
	}

	public static string Text56()
	{
		return Cache[56] ?? Load(56, 817, 4);
	}

	public static string Text57()
	{
		return Cache[57] ?? Load(57, 821, 6);
	}

	public static string Text58()
	{
		return Cache[58] ?? Load(58, 827, 15);
	}

	public static string Text59()
	{
		return Cache[59] ?? Load(59, 842, 6);
	}

	public static string Text60()
	{
		return Cache[60] ?? Load(60, 848, 23);
	}

	public static string Text61()
	{
		return Cache[61] ?? Load(61, 871, 12);
	}

	public static string Text62()
	{
		// 116 bytes from 883 through 998. Text63 starts at 999 = 883 + 116 and takes 118 bytes,
		// ending at 1116.
		return Cache[62] ?? Load(62, 883, 116);
	}

	public static string Text63()
	{
		return Cache[63] ?? Load(63, 999, 118);
	}

	public static string Text64()
	{
		return Cache[64] ?? Load(64, 1117, 16);
	}

	public static string Text65()
	{
		return Cache[65] ?? Load(65, 1133, 16);
	}

	public static string Text66()
	{
		return Cache[66] ?? Load(66, 1149, 64);
	}

	public static string Text67()
	{
		return Cache[67] ?? Load(67, 1213, 59);
	}

	public static string Text68()
	{
		return Cache[68] ?? Load(68, 1272, 10);
	}

	public static string Text69()
	{
		return Cache[69] ?? Load(69, 1282, 30);
	}

	public static string Text70()
	{
		return Cache[70] ?? Load(70, 1312, 33);
	}

	public static string Text71()
	{
		return Cache[71] ?? Load(71, 1345, 22);
	}

	public static string Text72()
	{
		return Cache[72] ?? Load(72, 1367, 6);
	}

	public static string Text73()
	{
		return Cache[73] ?? Load(73, 1373, 9);
	}

	public static string Text74()
	{
		return Cache[74] ?? Load(74, 1382, 44);
	}

	public static string Text75()
	{
		return Cache[75] ?? Load(75, 1426, 46);
	}

	public static string Text76()
	{
		// 221 bytes from 1472 through 1692, ending where Text77 starts at 1693.
		return Cache[76] ?? Load(76, 1472, 221);
	}

	public static string Text77()
	{
		return Cache[77] ?? Load(77, 1693, 236);
	}

	public static string Text78()
	{
		return Cache[78] ?? Load(78, 1929, 166);
	}

	public static string Text79()
	{
		return Cache[79] ?? Load(79, 2095, 150);
	}

	public static string Text80()
	{
		// 254 bytes from 2245 through 2498. The decoded string has fewer than 254 characters if
		// any character in the range takes more than one byte.
		return Cache[80] ?? Load(80, 2245, 254);
	}

	public static string Text81()
	{
		return Cache[81] ?? Load(81, 2499, 252);
	}

	public static string Text82()
	{
		return Cache[82] ?? Load(82, 2751, 91);
	}

	public static string Text83()
	{
		return Cache[83] ?? Load(83, 2842, 83);
	}

	public static string Text84()
	{
		return Cache[84] ?? Load(84, 2925, 18);
	}

	public static string Text85()
	{
		return Cache[85] ?? Load(85, 2943, 18);
	}

	public static string Text86()
	{
		return Cache[86] ?? Load(86, 2961, 28);
	}

	public static string Text87()
	{
		return Cache[87] ?? Load(87, 2989, 24);
	}

	public static string Text88()
	{
		return Cache[88] ?? Load(88, 3013, 18);
	}

	public static string Text89()
	{
		return Cache[89] ?? Load(89, 3031, 73);
	}

	public static string Text90()
	{
		return Cache[90] ?? Load(90, 3104, 68);
	}

	public static string Text91()
	{
		return Cache[91] ?? Load(91, 3172, 58);
	}

	public static string Text92()
	{
		return Cache[92] ?? Load(92, 3230, 47);
	}

	public static string Text93()
	{
		return Cache[93] ?? Load(93, 3277, 21);
	}

	public static string Text94()
	{
		return Cache[94] ?? Load(94, 3298, 25);
	}

	public static string Text95()
	{
		return Cache[95] ?? Load(95, 3323, 26);
	}

	public static string Text96()
	{
		return Cache[96] ?? Load(96, 3349, 21);
	}

	public static string Text97()
	{
		return Cache[97] ?? Load(97, 3370, 22);
	}

	public static string Text98()
	{
		return Cache[98] ?? Load(98, 3392, 33);
	}

	public static string Text99()
	{
		return Cache[99] ?? Load(99, 3425, 24);
	}

	public static string Text100()
	{
		return Cache[100] ?? Load(100, 3449, 22);
	}

	public static string Text101()
	{
		// 346 bytes from 3471 through 3816, the longest range in the table. Text102 follows at
		// 3817 = 3471 + 346.
		return Cache[101] ?? Load(101, 3471, 346);
	}

	public static string Text102()
	{
		return Cache[102] ?? Load(102, 3817, 320);
	}

	public static string Text103()
	{
		return Cache[103] ?? Load(103, 4137, 122);
	}

	public static string Text104()
	{
		return Cache[104] ?? Load(104, 4259, 129);
	}

	public static string Text105()
	{
		return Cache[105] ?? Load(105, 4388, 66);
	}

	public static string Text106()
	{
		return Cache[106] ?? Load(106, 4454, 62);
	}

	public static string Text107()
	{
		return Cache[107] ?? Load(107, 4516, 37);
	}

	public static string Text108()
	{
		return Cache[108] ?? Load(108, 4553, 6);
	}

	public static string Text109()
	{
		return Cache[109] ?? Load(109, 4559, 8);
	}

	public static string Text110()
	{
		return Cache[110] ?? Load(110, 4567, 7);
	}

	public static string Text111()
	{
		return Cache[111] ?? Load(111, 4574, 8);
	}

	public static string Text112()
	{
		return Cache[112] ?? Load(112, 4582, 14);
	}

	public static string Text113()
	{
		// 31 bytes from 4596 through 4626. Text114 then takes 135 bytes from 4627, ending at 4761.
		return Cache[113] ?? Load(113, 4596, 31);
	}

	public static string Text114()
	{
		return Cache[114] ?? Load(114, 4627, 135);
	}

	public static string Text115()
	{
		return Cache[115] ?? Load(115, 4762, 54);
	}

	public static string Text116()
	{
		return Cache[116] ?? Load(116, 4816, 63);
	}

	public static string Text117()
	{
		return Cache[117] ?? Load(117, 4879, 120);
	}

	public static string Text118()
	{
		return Cache[118] ?? Load(118, 4999, 75);
	}

	public static string Text119()
	{
		return Cache[119] ?? Load(119, 5074, 15);
	}

	public static string Text120()
	{
		return Cache[120] ?? Load(120, 5089, 20);
	}

	public static string Text121()
	{
		return Cache[121] ?? Load(121, 5109, 12);
	}

	public static string Text122()
	{
		return Cache[122] ?? Load(122, 5121, 45);
	}

	public static string Text123()
	{
		return Cache[123] ?? Load(123, 5166, 8);
	}

	public static string Text124()
	{
		return Cache[124] ?? Load(124, 5174, 98);
	}

	public static string Text125()
	{
		return Cache[125] ?? Load(125, 5272, 6);
	}

	public static string Text126()
	{
		return Cache[126] ?? Load(126, 5278, 20);
	}

	public static string Text127()
	{
		return Cache[127] ?? Load(127, 5298, 17);
	}

	public static string Text128()
	{
		return Cache[128] ?? Load(128, 5315, 9);
	}

	public static string Text129()
	{
		return Cache[129] ?? Load(129, 5324, 63);
	}

	public static string Text130()
	{
		return Cache[130] ?? Load(130, 5387, 10);
	}

	public static string Text131()
	{
		return Cache[131] ?? Load(131, 5397, 13);
	}

	public static string Text132()
	{
		return Cache[132] ?? Load(132, 5410, 8);
	}

	public static string Text133()
	{
		return Cache[133] ?? Load(133, 5418, 20);
	}

	public static string Text134()
	{
		return Cache[134] ?? Load(134, 5438, 9);
	}

	public static string Text135()
	{
		return Cache[135] ?? Load(135, 5447, 12);
	}

	public static string Text136()
	{
		return Cache[136] ?? Load(136, 5459, 5);
	}

	public static string Text137()
	{
		return Cache[137] ?? Load(137, 5464, 19);
	}

	public static string Text138()
	{
		return Cache[138] ?? Load(138, 5483, 7);
	}

	public static string Text139()
	{
		return Cache[139] ?? Load(139, 5490, 30);
	}

	public static string Text140()
	{
		return Cache[140] ?? Load(140, 5520, 10);
	}

	public static string Text141()
	{
		return Cache[141] ?? Load(141, 5530, 27);
	}

	public static string Text142()
	{
		return Cache[142] ?? Load(142, 5557, 9);
	}

	public static string Text143()
	{
		return Cache[143] ?? Load(143, 5566, 29);
	}

	public static string Text144()
	{
		return Cache[144] ?? Load(144, 5595, 8);
	}

	public static string Text145()
	{
		return Cache[145] ?? Load(145, 5603, 28);
	}

	public static string Text146()
	{
		return Cache[146] ?? Load(146, 5631, 8);
	}

	public static string Text147()
	{
		return Cache[147] ?? Load(147, 5639, 44);
	}

	public static string Text148()
	{
		return Cache[148] ?? Load(148, 5683, 11);
	}

	public static string Text149()
	{
		return Cache[149] ?? Load(149, 5694, 66);
	}

	public static string Text150()
	{
		return Cache[150] ?? Load(150, 5760, 7);
	}

	public static string Text151()
	{
		return Cache[151] ?? Load(151, 5767, 35);
	}

	public static string Text152()
	{
		return Cache[152] ?? Load(152, 5802, 62);
	}

	public static string Text153()
	{
		return Cache[153] ?? Load(153, 5864, 30);
	}

	public static string Text154()
	{
		return Cache[154] ?? Load(154, 5894, 9);
	}

	public static string Text155()
	{
		// 159 bytes from 5903 through 6061. Text156 starts at 6062 = 5903 + 159.
		return Cache[155] ?? Load(155, 5903, 159);
	}

	public static string Text156()
	{
		return Cache[156] ?? Load(156, 6062, 50);
	}

	public static string Text157()
	{
		return Cache[157] ?? Load(157, 6112, 6);
	}

	public static string Text158()
	{
		// Reads only byte 6118. Text159 starts at 6119.
		return Cache[158] ?? Load(158, 6118, 1);
	}

	public static string Text159()
	{
		return Cache[159] ?? Load(159, 6119, 8);
	}

	public static string Text160()
	{
		// 108 bytes from 6127 through 6234, so Text161 starts at 6235.
		return Cache[160] ?? Load(160, 6127, 108);
	}

	public static string Text161()
	{
		return Cache[161] ?? Load(161, 6235, 8);
	}

	public static string Text162()
	{
		return Cache[162] ?? Load(162, 6243, 8);
	}

	public static string Text163()
	{
		return Cache[163] ?? Load(163, 6251, 11);
	}

	public static string Text164()
	{
		return Cache[164] ?? Load(164, 6262, 9);
	}

	public static string Text165()
	{
		return Cache[165] ?? Load(165, 6271, 6);
	}

	public static string Text166()
	{
		return Cache[166] ?? Load(166, 6277, 8);
	}

	public static string Text167()
	{
		return Cache[167] ?? Load(167, 6285, 7);
	}

	public static string Text168()
	{
		return Cache[168] ?? Load(168, 6292, 16);
	}

	public static string Text169()
	{
		return Cache[169] ?? Load(169, 6308, 25);
	}

	public static string Text170()
	{
		// A zero-length range yields the empty string. Because the empty string is non-null, it is
		// cached like any other string and Load runs only once. The offset 6333 is shared with
		// Text171, since a zero-length range occupies no bytes.
		return Cache[170] ?? Load(170, 6333, 0);
	}

	public static string Text171()
	{
		// Reads byte 6333, the same offset as Text170's empty range. Text172 starts at 6334 = 6333
		// + 1.
		return Cache[171] ?? Load(171, 6333, 1);
	}

	public static string Text172()
	{
		return Cache[172] ?? Load(172, 6334, 4);
	}

	public static string Text173()
	{
		return Cache[173] ?? Load(173, 6338, 1);
	}

	public static string Text174()
	{
		return Cache[174] ?? Load(174, 6339, 14);
	}

	public static string Text175()
	{
		return Cache[175] ?? Load(175, 6353, 3);
	}

	public static string Text176()
	{
		return Cache[176] ?? Load(176, 6356, 49);
	}

	public static string Text177()
	{
		return Cache[177] ?? Load(177, 6405, 3);
	}

	public static string Text178()
	{
		return Cache[178] ?? Load(178, 6408, 4);
	}

	public static string Text179()
	{
		return Cache[179] ?? Load(179, 6412, 5);
	}

	public static string Text180()
	{
		return Cache[180] ?? Load(180, 6417, 4);
	}

	public static string Text181()
	{
		return Cache[181] ?? Load(181, 6421, 2);
	}

	public static string Text182()
	{
		// Single byte at 6423. Text183 then reads 3 bytes at 6424 through 6426, and Text184 reads
		// the single byte at 6427.
		return Cache[182] ?? Load(182, 6423, 1);
	}

	public static string Text183()
	{
		return Cache[183] ?? Load(183, 6424, 3);
	}

	public static string Text184()
	{
		return Cache[184] ?? Load(184, 6427, 1);
	}

	public static string Text185()
	{
		return Cache[185] ?? Load(185, 6428, 5);
	}

	public static string Text186()
	{
		return Cache[186] ?? Load(186, 6433, 4);
	}

	public static string Text187()
	{
		return Cache[187] ?? Load(187, 6437, 7);
	}

	public static string Text188()
	{
		return Cache[188] ?? Load(188, 6444, 10);
	}

	public static string Text189()
	{
		return Cache[189] ?? Load(189, 6454, 3);
	}

	public static string Text190()
	{
		return Cache[190] ?? Load(190, 6457, 25);
	}

	public static string Text191()
	{
		// 112 bytes from 6482 through 6593. Text192 takes the next 136 bytes, ending at 6729.
		return Cache[191] ?? Load(191, 6482, 112);
	}

	public static string Text192()
	{
		return Cache[192] ?? Load(192, 6594, 136);
	}

	public static string Text193()
	{
		return Cache[193] ?? Load(193, 6730, 6);
	}

	public static string Text194()
	{
		return Cache[194] ?? Load(194, 6736, 25);
	}

	public static string Text195()
	{
		return Cache[195] ?? Load(195, 6761, 80);
	}

	public static string Text196()
	{
		return Cache[196] ?? Load(196, 6841, 4);
	}

	public static string Text197()
	{
		return Cache[197] ?? Load(197, 6845, 28);
	}

	public static string Text198()
	{
		return Cache[198] ?? Load(198, 6873, 18);
	}

	public static string Text199()
	{
		return Cache[199] ?? Load(199, 6891, 3);
	}

	public static string Text200()
	{
		return Cache[200] ?? Load(200, 6894, 8);
	}

	public static string Text201()
	{
		return Cache[201] ?? Load(201, 6902, 10);
	}

	public static string Text202()
	{
		return Cache[202] ?? Load(202, 6912, 5);
	}

	public static string Text203()
	{
		return Cache[203] ?? Load(203, 6917, 25);
	}

	public static string Text204()
	{
		return Cache[204] ?? Load(204, 6942, 2);
	}

	public static string Text205()
	{
		return Cache[205] ?? Load(205, 6944, 17);
	}

	public static string Text206()
	{
		return Cache[206] ?? Load(206, 6961, 9);
	}

	public static string Text207()
	{
		return Cache[207] ?? Load(207, 6970, 33);
	}

	public static string Text208()
	{
		return Cache[208] ?? Load(208, 7003, 54);
	}

	public static string Text209()
	{
		// 272 bytes from 7057 through 7328. Text210 starts at 7329 = 7057 + 272.
		return Cache[209] ?? Load(209, 7057, 272);
	}

	public static string Text210()
	{
		return Cache[210] ?? Load(210, 7329, 17);
	}

	public static string Text211()
	{
		return Cache[211] ?? Load(211, 7346, 10);
	}

	public static string Text212()
	{
		return Cache[212] ?? Load(212, 7356, 55);
	}

	public static string Text213()
	{
		return Cache[213] ?? Load(213, 7411, 3);
	}

	public static string Text214()
	{
		return Cache[214] ?? Load(214, 7414, 35);
	}

	public static string Text215()
	{
		return Cache[215] ?? Load(215, 7449, 2);
	}

	public static string Text216()
	{
		// 83 bytes from 7451 through 7533, ending where Text217 starts at 7534.
		return Cache[216] ?? Load(216, 7451, 83);
	}

	public static string Text217()
	{
		return Cache[217] ?? Load(217, 7534, 22);
	}

	public static string Text218()
	{
		return Cache[218] ?? Load(218, 7556, 5);
	}

	public static string Text219()
	{
		return Cache[219] ?? Load(219, 7561, 11);
	}

	public static string Text220()
	{
		return Cache[220] ?? Load(220, 7572, 43);
	}

	public static string Text221()
	{
		return Cache[221] ?? Load(221, 7615, 15);
	}

	public static string Text222()
	{
		return Cache[222] ?? Load(222, 7630, 9);
	}

	public static string Text223()
	{
		return Cache[223] ?? Load(223, 7639, 7);
	}

	public static string Text224()
	{
		return Cache[224] ?? Load(224, 7646, 8);
	}

	public static string Text225()
	{
		return Cache[225] ?? Load(225, 7654, 10);
	}

	public static string Text226()
	{
		return Cache[226] ?? Load(226, 7664, 12);
	}

	public static string Text227()
	{
		return Cache[227] ?? Load(227, 7676, 9);
	}

	public static string Text228()
	{
		return Cache[228] ?? Load(228, 7685, 8);
	}

	public static string Text229()
	{
		return Cache[229] ?? Load(229, 7693, 8);
	}

	public static string Text230()
	{
		return Cache[230] ?? Load(230, 7701, 8);
	}

	public static string Text231()
	{
		// 98 bytes from 7709 through 7806, so Text232 starts at 7807.
		return Cache[231] ?? Load(231, 7709, 98);
	}

	public static string Text232()
	{
		return Cache[232] ?? Load(232, 7807, 9);
	}

	public static string Text233()
	{
		return Cache[233] ?? Load(233, 7816, 9);
	}

	public static string Text234()
	{
		return Cache[234] ?? Load(234, 7825, 12);
	}

	public static string Text235()
	{
		return Cache[235] ?? Load(235, 7837, 15);
	}

	public static string Text236()
	{
		return Cache[236] ?? Load(236, 7852, 8);
	}

	public static string Text237()
	{
		return Cache[237] ?? Load(237, 7860, 14);
	}

	public static string Text238()
	{
		return Cache[238] ?? Load(238, 7874, 9);
	}

	public static string Text239()
	{
		return Cache[239] ?? Load(239, 7883, 3);
	}

	public static string Text240()
	{
		return Cache[240] ?? Load(240, 7886, 6);
	}

	public static string Text241()
	{
		return Cache[241] ?? Load(241, 7892, 8);
	}

	public static string Text242()
	{
		return Cache[242] ?? Load(242, 7900, 6);
	}

	public static string Text243()
	{
		return Cache[243] ?? Load(243, 7906, 5);
	}

	public static string Text244()
	{
		return Cache[244] ?? Load(244, 7911, 5);
	}

	public static string Text245()
	{
		return Cache[245] ?? Load(245, 7916, 7);
	}

	public static string Text246()
	{
		return Cache[246] ?? Load(246, 7923, 7);
	}

	public static string Text247()
	{
		return Cache[247] ?? Load(247, 7930, 9);
	}

	public static string Text248()
	{
		return Cache[248] ?? Load(248, 7939, 5);
	}

	public static string Text249()
	{
		return Cache[249] ?? Load(249, 7944, 5);
	}

	public static string Text250()
	{
		return Cache[250] ?? Load(250, 7949, 8);
	}

	public static string Text251()
	{
		return Cache[251] ?? Load(251, 7957, 64);
	}

	public static string Text252()
	{
		return Cache[252] ?? Load(252, 8021, 9);
	}

	public static string Text253()
	{
		return Cache[253] ?? Load(253, 8030, 8);
	}

	public static string Text254()
	{
		return Cache[254] ?? Load(254, 8038, 18);
	}

	public static string Text255()
	{
		return Cache[255] ?? Load(255, 8056, 6);
	}

	public static string Text256()
	{
		return Cache[256] ?? Load(256, 8062, 8);
	}

	public static string Text257()
	{
		return Cache[257] ?? Load(257, 8070, 13);
	}

	public static string Text258()
	{
		return Cache[258] ?? Load(258, 8083, 26);
	}

	public static string Text259()
	{
		return Cache[259] ?? Load(259, 8109, 19);
	}

	public static string Text260()
	{
		return Cache[260] ?? Load(260, 8128, 5);
	}

	public static string Text261()
	{
		return Cache[261] ?? Load(261, 8133, 7);
	}

	public static string Text262()
	{
		// 123 bytes from 8140 through 8262. Text263 starts at 8263 = 8140 + 123.
		return Cache[262] ?? Load(262, 8140, 123);
	}

	public static string Text263()
	{
		return Cache[263] ?? Load(263, 8263, 7);
	}

	public static string Text264()
	{
		return Cache[264] ?? Load(264, 8270, 15);
	}

	public static string Text265()
	{
		return Cache[265] ?? Load(265, 8285, 13);
	}

	public static string Text266()
	{
		return Cache[266] ?? Load(266, 8298, 12);
	}

	public static string Text267()
	{
		return Cache[267] ?? Load(267, 8310, 11);
	}

	public static string Text268()
	{
		return Cache[268] ?? Load(268, 8321, 12);
	}

	public static string Text269()
	{
		return Cache[269] ?? Load(269, 8333, 14);
	}

	public static string Text270()
	{
		return Cache[270] ?? Load(270, 8347, 12);
	}

	public static string Text271()
	{
		return Cache[271] ?? Load(271, 8359, 29);
	}

	public static string Text272()
	{
		return Cache[272] ?? Load(272, 8388, 20);
	}

	public static string Text273()
	{
		return Cache[273] ?? Load(273, 8408, 18);
	}

	public static string Text274()
	{
		return Cache[274] ?? Load(274, 8426, 23);
	}

	public static string Text275()
	{
		return Cache[275] ?? Load(275, 8449, 19);
	}

	public static string Text276()
	{
		return Cache[276] ?? Load(276, 8468, 23);
	}

	public static string Text277()
	{
		return Cache[277] ?? Load(277, 8491, 30);
	}

	public static string Text278()
	{
		return Cache[278] ?? Load(278, 8521, 15);
	}

	public static string Text279()
	{
		return Cache[279] ?? Load(279, 8536, 28);
	}

	public static string Text280()
	{
		// 2 bytes at 8564 and 8565. Text281 then takes 92 bytes, from 8566 through 8657.
		return Cache[280] ?? Load(280, 8564, 2);
	}

	public static string Text281()
	{
		return Cache[281] ?? Load(281, 8566, 92);
	}

	public static string Text282()
	{
		return Cache[282] ?? Load(282, 8658, 45);
	}

	public static string Text283()
	{
		return Cache[283] ?? Load(283, 8703, 8);
	}

	public static string Text284()
	{
		return Cache[284] ?? Load(284, 8711, 97);
	}

	public static string Text285()
	{
		return Cache[285] ?? Load(285, 8808, 38);
	}

	public static string Text286()
	{
		return Cache[286] ?? Load(286, 8846, 29);
	}

	public static string Text287()
	{
		return Cache[287] ?? Load(287, 8875, 32);
	}

	public static string Text288()
	{
		return Cache[288] ?? Load(288, 8907, 21);
	}

	public static string Text289()
	{
		return Cache[289] ?? Load(289, 8928, 24);
	}

	public static string Text290()
	{
		// 197 bytes from 8952 through 9148. Text291 starts at 9149 = 8952 + 197.
		return Cache[290] ?? Load(290, 8952, 197);
	}

	public static string Text291()
	{
		return Cache[291] ?? Load(291, 9149, 19);
	}

	public static string Text292()
	{
		return Cache[292] ?? Load(292, 9168, 68);
	}

	public static string Text293()
	{
		return Cache[293] ?? Load(293, 9236, 29);
	}

	public static string Text294()
	{
		return Cache[294] ?? Load(294, 9265, 29);
	}

	public static string Text295()
	{
		return Cache[295] ?? Load(295, 9294, 43);
	}

	public static string Text296()
	{
		return Cache[296] ?? Load(296, 9337, 5);
	}

	public static string Text297()
	{
		return Cache[297] ?? Load(297, 9342, 16);
	}

	public static string Text298()
	{
		return Cache[298] ?? Load(298, 9358, 24);
	}

	public static string Text299()
	{
		return Cache[299] ?? Load(299, 9382, 11);
	}

	public static string Text300()
	{
		return Cache[300] ?? Load(300, 9393, 26);
	}

	public static string Text301()
	{
		return Cache[301] ?? Load(301, 9419, 76);
	}

	public static string Text302()
	{
		return Cache[302] ?? Load(302, 9495, 37);
	}

	public static string Text303()
	{
		return Cache[303] ?? Load(303, 9532, 92);
	}

	public static string Text304()
	{
		return Cache[304] ?? Load(304, 9624, 73);
	}

	public static string Text305()
	{
		return Cache[305] ?? Load(305, 9697, 4);
	}

	public static string Text306()
	{
		return Cache[306] ?? Load(306, 9701, 11);
	}

	public static string Text307()
	{
		return Cache[307] ?? Load(307, 9712, 10);
	}

	public static string Text308()
	{
		return Cache[308] ?? Load(308, 9722, 26);
	}

	public static string Text309()
	{
		return Cache[309] ?? Load(309, 9748, 19);
	}

	public static string Text310()
	{
		return Cache[310] ?? Load(310, 9767, 33);
	}

	public static string Text311()
	{
		return Cache[311] ?? Load(311, 9800, 36);
	}

	public static string Text312()
	{
		return Cache[312] ?? Load(312, 9836, 11);
	}

	public static string Text313()
	{
		return Cache[313] ?? Load(313, 9847, 97);
	}

	public static string Text314()
	{
		return Cache[314] ?? Load(314, 9944, 88);
	}

	public static string Text315()
	{
		// The first offset above 10000. 10032 + 109 = 10141 is where Text316 starts. Offsets are
		// int, so the table's 12019-byte span is far below any overflow.
		return Cache[315] ?? Load(315, 10032, 109);
	}

	public static string Text316()
	{
		return Cache[316] ?? Load(316, 10141, 47);
	}

	public static string Text317()
	{
		return Cache[317] ?? Load(317, 10188, 25);
	}

	public static string Text318()
	{
		return Cache[318] ?? Load(318, 10213, 3);
	}

	public static string Text319()
	{
		return Cache[319] ?? Load(319, 10216, 6);
	}

	public static string Text320()
	{
		return Cache[320] ?? Load(320, 10222, 8);
	}

	public static string Text321()
	{
		return Cache[321] ?? Load(321, 10230, 5);
	}

	public static string Text322()
	{
		return Cache[322] ?? Load(322, 10235, 13);
	}

	public static string Text323()
	{
		// 64 bytes from 10248 through 10311. The slots that follow alternate between short and
		// long ranges, for example 13 bytes at 10312, then 66 bytes at 10325.
		return Cache[323] ?? Load(323, 10248, 64);
	}

	public static string Text324()
	{
		return Cache[324] ?? Load(324, 10312, 13);
	}

	public static string Text325()
	{
		return Cache[325] ?? Load(325, 10325, 66);
	}

	public static string Text326()
	{
		return Cache[326] ?? Load(326, 10391, 12);
	}

	public static string Text327()
	{
		return Cache[327] ?? Load(327, 10403, 47);
	}

	public static string Text328()
	{
		return Cache[328] ?? Load(328, 10450, 13);
	}

	public static string Text329()
	{
		return Cache[329] ?? Load(329, 10463, 66);
	}

	public static string Text330()
	{
		return Cache[330] ?? Load(330, 10529, 13);
	}

	public static string Text331()
	{
		return Cache[331] ?? Load(331, 10542, 67);
	}

	public static string Text332()
	{
		return Cache[332] ?? Load(332, 10609, 13);
	}

	public static string Text333()
	{
		// 74 bytes from 10622 through 10695, the longest of the alternating run. Text334 starts at
		// 10696 = 10622 + 74.
		return Cache[333] ?? Load(333, 10622, 74);
	}

	public static string Text334()
	{
		return Cache[334] ?? Load(334, 10696, 18);
	}

	public static string Text335()
	{
		return Cache[335] ?? Load(335, 10714, 66);
	}

	public static string Text336()
	{
		return Cache[336] ?? Load(336, 10780, 17);
	}

	public static string Text337()
	{
		return Cache[337] ?? Load(337, 10797, 69);
	}

	public static string Text338()
	{
		return Cache[338] ?? Load(338, 10866, 18);
	}

	public static string Text339()
	{
		return Cache[339] ?? Load(339, 10884, 56);
	}

	public static string Text340()
	{
		return Cache[340] ?? Load(340, 10940, 15);
	}

	public static string Text341()
	{
		return Cache[341] ?? Load(341, 10955, 46);
	}

	public static string Text342()
	{
		return Cache[342] ?? Load(342, 11001, 15);
	}

	public static string Text343()
	{
		return Cache[343] ?? Load(343, 11016, 54);
	}

	public static string Text344()
	{
		return Cache[344] ?? Load(344, 11070, 15);
	}

	public static string Text345()
	{
		return Cache[345] ?? Load(345, 11085, 36);
	}

	public static string Text346()
	{
		return Cache[346] ?? Load(346, 11121, 15);
	}

	public static string Text347()
	{
		return Cache[347] ?? Load(347, 11136, 66);
	}

	public static string Text348()
	{
		return Cache[348] ?? Load(348, 11202, 15);
	}

	public static string Text349()
	{
		return Cache[349] ?? Load(349, 11217, 47);
	}

	public static string Text350()
	{
		return Cache[350] ?? Load(350, 11264, 19);
	}

	public static string Text351()
	{
		return Cache[351] ?? Load(351, 11283, 47);
	}

	public static string Text352()
	{
		return Cache[352] ?? Load(352, 11330, 14);
	}

	public static string Text353()
	{
		// 59 bytes from 11344 through 11402. Text354 takes the next 14 bytes, ending at 11416.
		return Cache[353] ?? Load(353, 11344, 59);
	}

	public static string Text354()
	{
		return Cache[354] ?? Load(354, 11403, 14);
	}

	public static string Text355()
	{
		return Cache[355] ?? Load(355, 11417, 58);
	}

	public static string Text356()
	{
		return Cache[356] ?? Load(356, 11475, 14);
	}

	public static string Text357()
	{
		return Cache[357] ?? Load(357, 11489, 59);
	}

	public static string Text358()
	{
		return Cache[358] ?? Load(358, 11548, 16);
	}

	public static string Text359()
	{
		return Cache[359] ?? Load(359, 11564, 43);
	}

	public static string Text360()
	{
		return Cache[360] ?? Load(360, 11607, 13);
	}

	public static string Text361()
	{
		return Cache[361] ?? Load(361, 11620, 48);
	}

	public static string Text362()
	{
		return Cache[362] ?? Load(362, 11668, 8);
	}

	public static string Text363()
	{
		return Cache[363] ?? Load(363, 11676, 6);
	}

	public static string Text364()
	{
		return Cache[364] ?? Load(364, 11682, 19);
	}

	public static string Text365()
	{
		return Cache[365] ?? Load(365, 11701, 52);
	}

	public static string Text366()
	{
		return Cache[366] ?? Load(366, 11753, 14);
	}

	public static string Text367()
	{
		return Cache[367] ?? Load(367, 11767, 55);
	}

	public static string Text368()
	{
		return Cache[368] ?? Load(368, 11822, 14);
	}

	public static string Text369()
	{
		// 7 bytes from 11836 through 11842. Text370 and Text371 take 8 bytes each, from 11843
		// through 11858.
		return Cache[369] ?? Load(369, 11836, 7);
	}

	public static string Text370()
	{
		return Cache[370] ?? Load(370, 11843, 8);
	}

	public static string Text371()
	{
		return Cache[371] ?? Load(371, 11851, 8);
	}

	public static string Text372()
	{
		return Cache[372] ?? Load(372, 11859, 13);
	}

	public static string Text373()
	{
		return Cache[373] ?? Load(373, 11872, 15);
	}

	public static string Text374()
	{
		return Cache[374] ?? Load(374, 11887, 13);
	}

	public static string Text375()
	{
		return Cache[375] ?? Load(375, 11900, 26);
	}

	public static string Text376()
	{
		return Cache[376] ?? Load(376, 11926, 10);
	}

	public static string Text377()
	{
		return Cache[377] ?? Load(377, 11936, 7);
	}

	public static string Text378()
	{
		return Cache[378] ?? Load(378, 11943, 13);
	}

	public static string Text379()
	{
		return Cache[379] ?? Load(379, 11956, 8);
	}

	public static string Text380()
	{
		// Slots 379 through 382 each take 8 bytes, at 11956, 11964, 11972 and 11980, each offset 8
		// past the one before.
		return Cache[380] ?? Load(380, 11964, 8);
	}

	public static string Text381()
	{
		return Cache[381] ?? Load(381, 11972, 8);
	}

	public static string Text382()
	{
		return Cache[382] ?? Load(382, 11980, 8);
	}

	public static string Text383()
	{
		return Cache[383] ?? Load(383, 11988, 10);
	}

	public static string Text384()
	{
		// 11 bytes from 11998 through 12008, ending where the last range starts at 12009.
		return Cache[384] ?? Load(384, 11998, 11);
	}

	/// <summary>
	/// The last entry, 10 bytes from 12009 through 12018. Data must hold at least 12019 bytes and
	/// Cache at least 386 slots for this call to succeed. A shorter Data makes GetString throw, and
	/// a shorter Cache makes the slot lookup throw IndexOutOfRangeException.
	/// </summary>
	public static string Text385()
	{
		return Cache[385] ?? Load(385, 12009, 10);
	}
}
