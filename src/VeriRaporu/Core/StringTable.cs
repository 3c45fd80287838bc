/*
 * Turns slices of one shared UTF-8 byte buffer into strings on demand and keeps each result so it
 * is decoded at most once. Each numbered accessor reads its own slot in the cache array. If the
 * slot is empty, the accessor calls Decode with that slot's index, a byte offset and a byte
 * length, and Decode builds the string, stores it in the slot and returns it. This class reads
 * both static arrays but never assigns them, so they must be filled before the first accessor
 * runs. The 388 byte ranges lie back to back from offset 0 up to 6156, with no gaps or overlaps,
 * so entry n starts exactly where entry n-1 ends.
 */
using System.Text;

#pragma warning disable CS8618
using System.Runtime.InteropServices;

namespace VeriRaporu.Core
{
    #pragma warning restore CS8618
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal partial class StringTable
    {
        /// <summary>
        /// Holds the bytes behind every entry, and only Decode reads it. The highest range ends at
        /// byte 6156 (Text387 reads 6128 + 28), so any shorter array makes the later accessors
        /// throw ArgumentOutOfRangeException from GetString instead of returning text. If the array
        /// is null, every cache miss throws.
        /// </summary>
        internal static byte[] data;

        /// <summary>
        /// Has one slot per accessor, indexed by the accessor's number from 0 to 387, so it needs
        /// at least 388 elements. A shorter array throws IndexOutOfRangeException on the accessor's
        /// own read, before Decode is reached. A null slot means not decoded yet. Because accessors
        /// test with ??, any non-null string already in a slot is returned unchanged and data is
        /// never consulted for it.
        /// </summary>
        internal static string[] cache;

        #pragma warning disable CA1822
        /// <summary>
        /// Decodes length bytes of data starting at offset, records the text in cache[index] and
        /// returns it. Offset and length count bytes, not characters, so a character that takes two
        /// to four UTF-8 bytes makes the string shorter than length. Each accessor passes its own
        /// slot number as index. Passing another number would file one entry's text under another
        /// entry's slot, and that slot would then never be decoded from its own range.
        /// </summary>
        private static string Decode
        #pragma warning restore CA1822
        (int index,int offset,int length)
        {
            // The UTF8 instance replaces malformed byte sequences with U+FFFD instead of throwing,
            // so bad bytes show up as replacement characters in the text. A range that cuts
            // through a multi-byte character gives replacement characters at the cut in the same
            // way. The call throws only for a null array, a negative offset or length, or offset +
            // length past data.Length.
            string text = Encoding.UTF8.GetString(data,offset,length);
            // Storing the text before returning it is what lets later calls for this index skip
            // decoding. If two threads miss the same slot at once, both decode, both get equal
            // text and both write. The later write replaces the earlier string object, so callers
            // should compare these strings by value, not by reference.
            cache[index] = text;
            // Returns the same object that was just cached, so the first caller and later callers
            // normally share one string instance for this entry.
            return text;
        }

        /// <summary>
        /// The first entry covers bytes 0..2. Every accessor follows this shape: read cache[0],
        /// return it if non-null, or otherwise call Decode(0, 0, 3), which fills cache[0]. A second
        /// call returns the stored object without touching data.
        /// </summary>
        public static string Text0()
        {
            return cache[0] ?? Decode(0,0,3);
        }

        /// <summary>
        /// Starts at byte 3 because the previous entry used bytes 0..2 (0 + 3 = 3), and reads one
        /// byte.
        /// </summary>
        public static string Text1()
        {
            return cache[1] ?? Decode(1,3,1);
        }

        /// <summary>
        /// Reads the single byte at offset 4, directly after the one-byte range at 3 (3 + 1 = 4).
        /// </summary>
        public static string Text2()
        {
            return cache[2] ?? Decode(2,4,1);
        }

        /// <summary>
        /// Takes five bytes starting at 5 (4 + 1 from the previous entry), so it covers 5..9 and
        /// the next entry begins at 10.
        /// </summary>
        public static string Text3()
        {
            return cache[3] ?? Decode(3,5,5);
        }

        /// <summary>
        /// Starts at 10, which is 5 + 5 from the entry before, and reads three bytes, ending at 12.
        /// </summary>
        public static string Text4()
        {
            return cache[4] ?? Decode(4,10,3);
        }

        public static string Text5()
        {
            return cache[5] ?? Decode(5,13,2);
        }

        public static string Text6()
        {
            return cache[6] ?? Decode(6,15,4);
        }

        public static string Text7()
        {
            return cache[7] ?? Decode(7,19,1);
        }

        /// <summary>
        /// Has length zero. GetString returns an empty string for it, which is non-null, so the
        /// first call caches it and later calls return it from the slot. A zero-length range uses
        /// up no bytes, so the next accessor also starts at offset 20.
        /// </summary>
        public static string Text8()
        {
            return cache[8] ?? Decode(8,20,0);
        }

        /// <summary>
        /// Reads byte 20, the same offset as the zero-length entry before it, because that entry
        /// consumed nothing (20 + 0 = 20).
        /// </summary>
        public static string Text9()
        {
            return cache[9] ?? Decode(9,20,1);
        }

        /// <summary>
        /// Two bytes at 21..22, following the one byte read at 20.
        /// </summary>
        public static string Text10()
        {
            return cache[10] ?? Decode(10,21,2);
        }

        public static string Text11()
        {
            return cache[11] ?? Decode(11,23,1);
        }

        public static string Text12()
        {
            return cache[12] ?? Decode(12,24,5);
        }

        /// <summary>
        /// Covers eight bytes, 29..36. The offset 29 comes from the five-byte entry at 24 before it
        /// (24 + 5 = 29).
        /// </summary>
        public static string Text13()
        {
            return cache[13] ?? Decode(13,29,8);
        }

        public static string Text14()
        {
            return cache[14] ?? Decode(14,37,3);
        }

        public static string Text15()
        {
            return cache[15] ?? Decode(15,40,6);
        }

        public static string Text16()
        {
            return cache[16] ?? Decode(16,46,7);
        }

        public static string Text17()
        {
            return cache[17] ?? Decode(17,53,5);
        }

        public static string Text18()
        {
            return cache[18] ?? Decode(18,58,2);
        }

        public static string Text19()
        {
            return cache[19] ?? Decode(19,60,6);
        }

        public static string Text20()
        {
            return cache[20] ?? Decode(20,66,1);
        }

        public static string Text21()
        {
            return cache[21] ?? Decode(21,67,4);
        }

        public static string Text22()
        {
            return cache[22] ?? Decode(22,71,4);
        }

        public static string Text23()
        {
            return cache[23] ?? Decode(23,75,6);
        }

        public static string Text24()
        {
            return cache[24] ?? Decode(24,81,6);
        }

        public static string Text25()
        {
            return cache[25] ?? Decode(25,87,7);
        }

        public static string Text26()
        {
            return cache[26] ?? Decode(26,94,6);
        }

        public static string Text27()
        {
            return cache[27] ?? Decode(27,100,5);
        }

        public static string Text28()
        {
            return cache[28] ?? Decode(28,105,5);
        }

        public static string Text29()
        {
            return cache[29] ?? Decode(29,110,5);
        }

        public static string Text30()
        {
            return cache[30] ?? Decode(30,115,5);
        }

        public static string Text31()
        {
            return cache[31] ?? Decode(31,120,6);
        }

        /// <summary>
        /// Uses a two-byte range at 126..127, placed right after the six-byte entry at 120 (120 + 6
        /// = 126).
        /// </summary>
        public static string Text32()
        {
            return cache[32] ?? Decode(32,126,2);
        }

        public static string Text33()
        {
            return cache[33] ?? Decode(33,128,2);
        }

        public static string Text34()
        {
            return cache[34] ?? Decode(34,130,5);
        }

        public static string Text35()
        {
            return cache[35] ?? Decode(35,135,2);
        }

        public static string Text36()
        {
            return cache[36] ?? Decode(36,137,4);
        }

        /// <summary>
        /// Reads ten bytes from 141, ending at 150. The following entry starts at 151 (141 + 10 =
        /// 151).
        /// </summary>
        public static string Text37()
        {
            return cache[37] ?? Decode(37,141,10);
        }

        public static string Text38()
        {
            return cache[38] ?? Decode(38,151,5);
        }

        public static string Text39()
        {
            return cache[39] ?? Decode(39,156,7);
        }

        /// <summary>
        /// Eleven bytes at 163..173. Its offset is 156 + 7 from the entry before, and the next
        /// starts at 174.
        /// </summary>
        public static string Text40()
        {
            return cache[40] ?? Decode(40,163,11);
        }

        public static string Text41()
        {
            return cache[41] ?? Decode(41,174,3);
        }

        /// <summary>
        /// A long entry of 56 bytes at 177..232. Because the next accessor hard-codes offset 233
        /// (177 + 56), changing this length without shifting every later offset would make all
        /// following entries decode the wrong bytes.
        /// </summary>
        public static string Text42()
        {
            return cache[42] ?? Decode(42,177,56);
        }

        /// <summary>
        /// Starts at 233, the first byte after the 56-byte range, and reads three bytes.
        /// </summary>
        public static string Text43()
        {
            return cache[43] ?? Decode(43,233,3);
        }

        public static string Text44()
        {
            return cache[44] ?? Decode(44,236,7);
        }

        public static string Text45()
        {
            return cache[45] ?? Decode(45,243,5);
        }

        public static string Text46()
        {
            return cache[46] ?? Decode(46,248,8);
        }

        public static string Text47()
        {
            return cache[47] ?? Decode(47,256,8);
        }

        public static string Text48()
        {
            return cache[48] ?? Decode(48,264,4);
        }

        public static string Text49()
        {
            return cache[49] ?? Decode(49,268,5);
        }

        public static string Text50()
        {
            return cache[50] ?? Decode(50,273,7);
        }

        public static string Text51()
        {
            return cache[51] ?? Decode(51,280,8);
        }

        public static string Text52()
        {
            return cache[52] ?? Decode(52,288,4);
        }

        public static string Text53()
        {
            return cache[53] ?? Decode(53,292,4);
        }

        public static string Text54()
        {
            return cache[54] ?? Decode(54,296,3);
        }

        /// <summary>
        /// Reads one byte at 299, and the next accessor reads one byte at 300. Single-byte entries
        /// always decode to exactly one character, or to U+FFFD if that byte is not valid UTF-8 on
        /// its own.
        /// </summary>
        public static string Text55()
        {
            return cache[55] ?? Decode(55,299,1);
        }

        public static string Text56()
        {
            return cache[56] ?? Decode(56,300,1);
        }

        public static string Text57()
        {
            return cache[57] ?? Decode(57,301,3);
        }

        public static string Text58()
        {
            return cache[58] ?? Decode(58,304,8);
        }

        public static string Text59()
        {
            return cache[59] ?? Decode(59,312,4);
        }

        public static string Text60()
        {
            return cache[60] ?? Decode(60,316,4);
        }

        public static string Text61()
        {
            return cache[61] ?? Decode(61,320,5);
        }

        /// <summary>
        /// Begins a run of six long entries (60, 67, 53, 70, 60 and 60 bytes) that fill 325..694.
        /// For example, 325 + 60 = 385, which is where the next entry starts.
        /// </summary>
        public static string Text62()
        {
            return cache[62] ?? Decode(62,325,60);
        }

        /// <summary>
        /// 67 bytes starting at 385, so the following entry starts at 452.
        /// </summary>
        public static string Text63()
        {
            return cache[63] ?? Decode(63,385,67);
        }

        public static string Text64()
        {
            return cache[64] ?? Decode(64,452,53);
        }

        /// <summary>
        /// The longest of this run at 70 bytes, 505..574. The next entry starts at 575 (505 + 70).
        /// </summary>
        public static string Text65()
        {
            return cache[65] ?? Decode(65,505,70);
        }

        public static string Text66()
        {
            return cache[66] ?? Decode(66,575,60);
        }

        public static string Text67()
        {
            return cache[67] ?? Decode(67,635,60);
        }

        /// <summary>
        /// Follows the run of long entries at 695 (635 + 60) and reads twelve bytes.
        /// </summary>
        public static string Text68()
        {
            return cache[68] ?? Decode(68,695,12);
        }

        public static string Text69()
        {
            return cache[69] ?? Decode(69,707,3);
        }

        public static string Text70()
        {
            return cache[70] ?? Decode(70,710,8);
        }

        public static string Text71()
        {
            return cache[71] ?? Decode(71,718,10);
        }

        public static string Text72()
        {
            return cache[72] ?? Decode(72,728,14);
        }

        public static string Text73()
        {
            return cache[73] ?? Decode(73,742,11);
        }

        public static string Text74()
        {
            return cache[74] ?? Decode(74,753,13);
        }

        /// <summary>
        /// One byte at 766, after thirteen bytes at 753 (753 + 13 = 766). Two one-byte entries sit
        /// back to back here.
        /// </summary>
        public static string Text75()
        {
            return cache[75] ?? Decode(75,766,1);
        }

        public static string Text76()
        {
            return cache[76] ?? Decode(76,767,1);
        }

        public static string Text77()
        {
            return cache[77] ?? Decode(77,768,5);
        }

        public static string Text78()
        {
            return cache[78] ?? Decode(78,773,4);
        }

        public static string Text79()
        {
            return cache[79] ?? Decode(79,777,6);
        }

        public static string Text80()
        {
            return cache[80] ?? Decode(80,783,6);
        }

        public static string Text81()
        {
            return cache[81] ?? Decode(81,789,3);
        }

        public static string Text82()
        {
            return cache[82] ?? Decode(82,792,2);
        }

        public static string Text83()
        {
            return cache[83] ?? Decode(83,794,3);
        }

        /// <summary>
        /// A two-byte range at 797..798. It is one of several short entries of two to four bytes
        /// between offsets 789 and 814.
        /// </summary>
        public static string Text84()
        {
            return cache[84] ?? Decode(84,797,2);
        }

        public static string Text85()
        {
            return cache[85] ?? Decode(85,799,2);
        }

        public static string Text86()
        {
            return cache[86] ?? Decode(86,801,3);
        }

        public static string Text87()
        {
            return cache[87] ?? Decode(87,804,3);
        }

        public static string Text88()
        {
            return cache[88] ?? Decode(88,807,4);
        }

        public static string Text89()
        {
            return cache[89] ?? Decode(89,811,3);
        }

        public static string Text90()
        {
            return cache[90] ?? Decode(90,814,7);
        }

        public static string Text91()
        {
            return cache[91] ?? Decode(91,821,8);
        }

        public static string Text92()
        {
            return cache[92] ?? Decode(92,829,1);
        }

        public static string Text93()
        {
            return cache[93] ?? Decode(93,830,4);
        }

        public static string Text94()
        {
            return cache[94] ?? Decode(94,834,8);
        }

        public static string Text95()
        {
            return cache[95] ?? Decode(95,842,3);
        }

        public static string Text96()
        {
            return cache[96] ?? Decode(96,845,3);
        }

        public static string Text97()
        {
            return cache[97] ?? Decode(97,848,7);
        }

        public static string Text98()
        {
            return cache[98] ?? Decode(98,855,9);
        }

        public static string Text99()
        {
            return cache[99] ?? Decode(99,864,10);
        }

        /// <summary>
        /// Eleven bytes at 874..884, following ten bytes at 864 (864 + 10 = 874).
        /// </summary>
        public static string Text100()
        {
            return cache[100] ?? Decode(100,874,11);
        }

        public static string Text101()
        {
            return cache[101] ?? Decode(101,885,5);
        }

        public static string Text102()
        {
            return cache[102] ?? Decode(102,890,9);
        }

        public static string Text103()
        {
            return cache[103] ?? Decode(103,899,11);
        }

        public static string Text104()
        {
            return cache[104] ?? Decode(104,910,9);
        }

        public static string Text105()
        {
            return cache[105] ?? Decode(105,919,5);
        }

        /// <summary>
        /// Nineteen bytes at 924..942. The next entry begins at 943 (924 + 19).
        /// </summary>
        public static string Text106()
        {
            return cache[106] ?? Decode(106,924,19);
        }

        public static string Text107()
        {
            return cache[107] ?? Decode(107,943,1);
        }

        public static string Text108()
        {
            return cache[108] ?? Decode(108,944,1);
        }

        public static string Text109()
        {
            return cache[109] ?? Decode(109,945,2);
        }

        public static string Text110()
        {
            return cache[110] ?? Decode(110,947,6);
        }

        public static string Text111()
        {
            return cache[111] ?? Decode(111,953,5);
        }

        public static string Text112()
        {
            return cache[112] ?? Decode(112,958,7);
        }

        public static string Text113()
        {
            return cache[113] ?? Decode(113,965,3);
        }

        /// <summary>
        /// Ninety bytes at 968..1057. The offset passes 255, which makes no difference here because
        /// Decode takes plain int offsets into the array.
        /// </summary>
        public static string Text114()
        {
            return cache[114] ?? Decode(114,968,90);
        }

        /// <summary>
        /// Starts at 1058 (968 + 90) and reads 74 bytes, so the next entry starts at 1132.
        /// </summary>
        public static string Text115()
        {
            return cache[115] ?? Decode(115,1058,74);
        }

        /// <summary>
        /// Ninety-three bytes at 1132..1224. With the two entries before it, this forms one stretch
        /// of 257 bytes from 968 to 1224.
        /// </summary>
        public static string Text116()
        {
            return cache[116] ?? Decode(116,1132,93);
        }

        public static string Text117()
        {
            return cache[117] ?? Decode(117,1225,47);
        }

        public static string Text118()
        {
            return cache[118] ?? Decode(118,1272,8);
        }

        public static string Text119()
        {
            return cache[119] ?? Decode(119,1280,42);
        }

        public static string Text120()
        {
            return cache[120] ?? Decode(120,1322,13);
        }

        public static string Text121()
        {
            return cache[121] ?? Decode(121,1335,26);
        }

        public static string Text122()
        {
            return cache[122] ?? Decode(122,1361,41);
        }

        /// <summary>
        /// Fifty-six bytes at 1402..1457, following 41 bytes at 1361 (1361 + 41 = 1402).
        /// </summary>
        public static string Text123()
        {
            return cache[123] ?? Decode(123,1402,56);
        }

        public static string Text124()
        {
            return cache[124] ?? Decode(124,1458,12);
        }

        public static string Text125()
        {
            return cache[125] ?? Decode(125,1470,8);
        }

        public static string Text126()
        {
            return cache[126] ?? Decode(126,1478,22);
        }

        public static string Text127()
        {
            return cache[127] ?? Decode(127,1500,8);
        }

        public static string Text128()
        {
            return cache[128] ?? Decode(128,1508,9);
        }

        public static string Text129()
        {
            return cache[129] ?? Decode(129,1517,5);
        }

        public static string Text130()
        {
            return cache[130] ?? Decode(130,1522,2);
        }

        public static string Text131()
        {
            return cache[131] ?? Decode(131,1524,14);
        }

        public static string Text132()
        {
            return cache[132] ?? Decode(132,1538,1);
        }

        public static string Text133()
        {
            return cache[133] ?? Decode(133,1539,17);
        }

        public static string Text134()
        {
            return cache[134] ?? Decode(134,1556,4);
        }

        public static string Text135()
        {
            return cache[135] ?? Decode(135,1560,9);
        }

        public static string Text136()
        {
            return cache[136] ?? Decode(136,1569,2);
        }

        public static string Text137()
        {
            return cache[137] ?? Decode(137,1571,4);
        }

        public static string Text138()
        {
            return cache[138] ?? Decode(138,1575,16);
        }

        public static string Text139()
        {
            return cache[139] ?? Decode(139,1591,2);
        }

        public static string Text140()
        {
            return cache[140] ?? Decode(140,1593,15);
        }

        /// <summary>
        /// One byte at 1608, between fifteen bytes at 1593 (1593 + 15 = 1608) and nine bytes at
        /// 1609.
        /// </summary>
        public static string Text141()
        {
            return cache[141] ?? Decode(141,1608,1);
        }

        public static string Text142()
        {
            return cache[142] ?? Decode(142,1609,9);
        }

        public static string Text143()
        {
            return cache[143] ?? Decode(143,1618,21);
        }

        public static string Text144()
        {
            return cache[144] ?? Decode(144,1639,21);
        }

        public static string Text145()
        {
            return cache[145] ?? Decode(145,1660,19);
        }

        public static string Text146()
        {
            return cache[146] ?? Decode(146,1679,13);
        }

        public static string Text147()
        {
            return cache[147] ?? Decode(147,1692,4);
        }

        public static string Text148()
        {
            return cache[148] ?? Decode(148,1696,7);
        }

        public static string Text149()
        {
            return cache[149] ?? Decode(149,1703,4);
        }

        public static string Text150()
        {
            return cache[150] ?? Decode(150,1707,2);
        }

        public static string Text151()
        {
            return cache[151] ?? Decode(151,1709,27);
        }

        public static string Text152()
        {
            return cache[152] ?? Decode(152,1736,18);
        }

        public static string Text153()
        {
            return cache[153] ?? Decode(153,1754,9);
        }

        public static string Text154()
        {
            return cache[154] ?? Decode(154,1763,2);
        }

        /// <summary>
        /// The first of six entries of 28 to 37 bytes that run from 1765 to 1961. This one ends at
        /// 1800 (1765 + 36 = 1801 is the next start).
        /// </summary>
        public static string Text155()
        {
            return cache[155] ?? Decode(155,1765,36);
        }

        public static string Text156()
        {
            return cache[156] ?? Decode(156,1801,33);
        }

        public static string Text157()
        {
            return cache[157] ?? Decode(157,1834,30);
        }

        public static string Text158()
        {
            return cache[158] ?? Decode(158,1864,37);
        }

        public static string Text159()
        {
            return cache[159] ?? Decode(159,1901,33);
        }

        public static string Text160()
        {
            return cache[160] ?? Decode(160,1934,28);
        }

        public static string Text161()
        {
            return cache[161] ?? Decode(161,1962,8);
        }

        /// <summary>
        /// Sixty-three bytes at 1970..2032. The entry after it starts at 2033.
        /// </summary>
        public static string Text162()
        {
            return cache[162] ?? Decode(162,1970,63);
        }

        public static string Text163()
        {
            return cache[163] ?? Decode(163,2033,6);
        }

        public static string Text164()
        {
            return cache[164] ?? Decode(164,2039,9);
        }

        public static string Text165()
        {
            return cache[165] ?? Decode(165,2048,16);
        }

        public static string Text166()
        {
            return cache[166] ?? Decode(166,2064,19);
        }

        /// <summary>
        /// Sixty-nine bytes at 2083..2151, following nineteen bytes at 2064 (2064 + 19 = 2083).
        /// </summary>
        public static string Text167()
        {
            return cache[167] ?? Decode(167,2083,69);
        }

        public static string Text168()
        {
            return cache[168] ?? Decode(168,2152,3);
        }

        public static string Text169()
        {
            return cache[169] ?? Decode(169,2155,5);
        }

        public static string Text170()
        {
            return cache[170] ?? Decode(170,2160,15);
        }

        public static string Text171()
        {
            return cache[171] ?? Decode(171,2175,16);
        }

        public static string Text172()
        {
            return cache[172] ?? Decode(172,2191,9);
        }

        public static string Text173()
        {
            return cache[173] ?? Decode(173,2200,9);
        }

        public static string Text174()
        {
            return cache[174] ?? Decode(174,2209,21);
        }

        public static string Text175()
        {
            return cache[175] ?? Decode(175,2230,21);
        }

        /// <summary>
        /// The first of three 32-byte entries in a row at 2251, 2283 and 2315. Each starts 32 bytes
        /// after the one before, and the run ends at 2346.
        /// </summary>
        public static string Text176()
        {
            return cache[176] ?? Decode(176,2251,32);
        }

        public static string Text177()
        {
            return cache[177] ?? Decode(177,2283,32);
        }

        public static string Text178()
        {
            return cache[178] ?? Decode(178,2315,32);
        }

        public static string Text179()
        {
            return cache[179] ?? Decode(179,2347,5);
        }

        public static string Text180()
        {
            return cache[180] ?? Decode(180,2352,4);
        }

        public static string Text181()
        {
            return cache[181] ?? Decode(181,2356,9);
        }

        public static string Text182()
        {
            return cache[182] ?? Decode(182,2365,9);
        }

        public static string Text183()
        {
            return cache[183] ?? Decode(183,2374,5);
        }

        public static string Text184()
        {
            return cache[184] ?? Decode(184,2379,4);
        }

        public static string Text185()
        {
            return cache[185] ?? Decode(185,2383,4);
        }

        public static string Text186()
        {
            return cache[186] ?? Decode(186,2387,5);
        }

        public static string Text187()
        {
            return cache[187] ?? Decode(187,2392,11);
        }

        public static string Text188()
        {
            return cache[188] ?? Decode(188,2403,7);
        }

        public static string Text189()
        {
            return cache[189] ?? Decode(189,2410,10);
        }

        public static string Text190()
        {
            return cache[190] ?? Decode(190,2420,7);
        }

        public static string Text191()
        {
            return cache[191] ?? Decode(191,2427,8);
        }

        public static string Text192()
        {
            return cache[192] ?? Decode(192,2435,4);
        }

        public static string Text193()
        {
            return cache[193] ?? Decode(193,2439,6);
        }

        public static string Text194()
        {
            return cache[194] ?? Decode(194,2445,4);
        }

        /// <summary>
        /// 103 bytes at 2449..2551. The next entry starts at 2552 (2449 + 103) and takes 83 bytes.
        /// </summary>
        public static string Text195()
        {
            return cache[195] ?? Decode(195,2449,103);
        }

        public static string Text196()
        {
            return cache[196] ?? Decode(196,2552,83);
        }

        public static string Text197()
        {
            return cache[197] ?? Decode(197,2635,18);
        }

        public static string Text198()
        {
            return cache[198] ?? Decode(198,2653,3);
        }

        public static string Text199()
        {
            return cache[199] ?? Decode(199,2656,10);
        }

        /// <summary>
        /// One byte at 2666, after ten bytes at 2656 (2656 + 10 = 2666).
        /// </summary>
        public static string Text200()
        {
            return cache[200] ?? Decode(200,2666,1);
        }

        public static string Text201()
        {
            return cache[201] ?? Decode(201,2667,10);
        }

        public static string Text202()
        {
            return cache[202] ?? Decode(202,2677,6);
        }

        public static string Text203()
        {
            return cache[203] ?? Decode(203,2683,11);
        }

        public static string Text204()
        {
            return cache[204] ?? Decode(204,2694,12);
        }

        public static string Text205()
        {
            return cache[205] ?? Decode(205,2706,7);
        }

        public static string Text206()
        {
            return cache[206] ?? Decode(206,2713,9);
        }

        public static string Text207()
        {
            return cache[207] ?? Decode(207,2722,5);
        }

        public static string Text208()
        {
            return cache[208] ?? Decode(208,2727,5);
        }

        public static string Text209()
        {
            return cache[209] ?? Decode(209,2732,5);
        }

        public static string Text210()
        {
            return cache[210] ?? Decode(210,2737,9);
        }

        public static string Text211()
        {
            return cache[211] ?? Decode(211,2746,5);
        }

        public static string Text212()
        {
            return cache[212] ?? Decode(212,2751,10);
        }

        public static string Text213()
        {
            return cache[213] ?? Decode(213,2761,4);
        }

        public static string Text214()
        {
            return cache[214] ?? Decode(214,2765,5);
        }

        public static string Text215()
        {
            return cache[215] ?? Decode(215,2770,3);
        }

        public static string Text216()
        {
            return cache[216] ?? Decode(216,2773,3);
        }

        public static string Text217()
        {
            return cache[217] ?? Decode(217,2776,9);
        }

        /// <summary>
        /// 109 bytes at 2785..2893. Only two later entries are longer, at 107 bytes and 116 bytes.
        /// </summary>
        public static string Text218()
        {
            return cache[218] ?? Decode(218,2785,109);
        }

        public static string Text219()
        {
            return cache[219] ?? Decode(219,2894,9);
        }

        /// <summary>
        /// Seventy-seven bytes starting at 2903, which is 2894 + 9 from the short entry before. The
        /// next entry starts at 2980.
        /// </summary>
        public static string Text220()
        {
            return cache[220] ?? Decode(220,2903,77);
        }

        public static string Text221()
        {
            return cache[221] ?? Decode(221,2980,4);
        }

        public static string Text222()
        {
            return cache[222] ?? Decode(222,2984,3);
        }

        public static string Text223()
        {
            return cache[223] ?? Decode(223,2987,5);
        }

        public static string Text224()
        {
            return cache[224] ?? Decode(224,2992,22);
        }

        public static string Text225()
        {
            return cache[225] ?? Decode(225,3014,29);
        }

        public static string Text226()
        {
            return cache[226] ?? Decode(226,3043,3);
        }

        public static string Text227()
        {
            return cache[227] ?? Decode(227,3046,20);
        }

        public static string Text228()
        {
            return cache[228] ?? Decode(228,3066,22);
        }

        public static string Text229()
        {
            return cache[229] ?? Decode(229,3088,19);
        }

        public static string Text230()
        {
            return cache[230] ?? Decode(230,3107,17);
        }

        public static string Text231()
        {
            return cache[231] ?? Decode(231,3124,25);
        }

        public static string Text232()
        {
            return cache[232] ?? Decode(232,3149,16);
        }

        public static string Text233()
        {
            return cache[233] ?? Decode(233,3165,23);
        }

        public static string Text234()
        {
            return cache[234] ?? Decode(234,3188,30);
        }

        public static string Text235()
        {
            return cache[235] ?? Decode(235,3218,13);
        }

        public static string Text236()
        {
            return cache[236] ?? Decode(236,3231,14);
        }

        public static string Text237()
        {
            return cache[237] ?? Decode(237,3245,19);
        }

        public static string Text238()
        {
            return cache[238] ?? Decode(238,3264,27);
        }

        public static string Text239()
        {
            return cache[239] ?? Decode(239,3291,17);
        }

        public static string Text240()
        {
            return cache[240] ?? Decode(240,3308,8);
        }

        public static string Text241()
        {
            return cache[241] ?? Decode(241,3316,22);
        }

        public static string Text242()
        {
            return cache[242] ?? Decode(242,3338,14);
        }

        /// <summary>
        /// Forty-two bytes at 3352..3393, followed by 45 bytes at 3394 (3352 + 42).
        /// </summary>
        public static string Text243()
        {
            return cache[243] ?? Decode(243,3352,42);
        }

        public static string Text244()
        {
            return cache[244] ?? Decode(244,3394,45);
        }

        public static string Text245()
        {
            return cache[245] ?? Decode(245,3439,4);
        }

        public static string Text246()
        {
            return cache[246] ?? Decode(246,3443,9);
        }

        public static string Text247()
        {
            return cache[247] ?? Decode(247,3452,12);
        }

        public static string Text248()
        {
            return cache[248] ?? Decode(248,3464,14);
        }

        public static string Text249()
        {
            return cache[249] ?? Decode(249,3478,10);
        }

        public static string Text250()
        {
            return cache[250] ?? Decode(250,3488,10);
        }

        public static string Text251()
        {
            return cache[251] ?? Decode(251,3498,9);
        }

        public static string Text252()
        {
            return cache[252] ?? Decode(252,3507,3);
        }

        public static string Text253()
        {
            return cache[253] ?? Decode(253,3510,5);
        }

        public static string Text254()
        {
            return cache[254] ?? Decode(254,3515,6);
        }

        public static string Text255()
        {
            return cache[255] ?? Decode(255,3521,26);
        }

        public static string Text256()
        {
            return cache[256] ?? Decode(256,3547,30);
        }

        public static string Text257()
        {
            return cache[257] ?? Decode(257,3577,2);
        }

        public static string Text258()
        {
            return cache[258] ?? Decode(258,3579,5);
        }

        public static string Text259()
        {
            return cache[259] ?? Decode(259,3584,9);
        }

        public static string Text260()
        {
            return cache[260] ?? Decode(260,3593,10);
        }

        public static string Text261()
        {
            return cache[261] ?? Decode(261,3603,12);
        }

        public static string Text262()
        {
            return cache[262] ?? Decode(262,3615,3);
        }

        public static string Text263()
        {
            return cache[263] ?? Decode(263,3618,7);
        }

        public static string Text264()
        {
            return cache[264] ?? Decode(264,3625,6);
        }

        public static string Text265()
        {
            return cache[265] ?? Decode(265,3631,9);
        }

        public static string Text266()
        {
            return cache[266] ?? Decode(266,3640,12);
        }

        public static string Text267()
        {
            return cache[267] ?? Decode(267,3652,15);
        }

        public static string Text268()
        {
            return cache[268] ?? Decode(268,3667,12);
        }

        public static string Text269()
        {
            return cache[269] ?? Decode(269,3679,10);
        }

        public static string Text270()
        {
            return cache[270] ?? Decode(270,3689,14);
        }

        public static string Text271()
        {
            return cache[271] ?? Decode(271,3703,16);
        }

        public static string Text272()
        {
            return cache[272] ?? Decode(272,3719,15);
        }

        public static string Text273()
        {
            return cache[273] ?? Decode(273,3734,23);
        }

        public static string Text274()
        {
            return cache[274] ?? Decode(274,3757,3);
        }

        public static string Text275()
        {
            return cache[275] ?? Decode(275,3760,25);
        }

        public static string Text276()
        {
            return cache[276] ?? Decode(276,3785,32);
        }

        public static string Text277()
        {
            return cache[277] ?? Decode(277,3817,18);
        }

        public static string Text278()
        {
            return cache[278] ?? Decode(278,3835,34);
        }

        /// <summary>
        /// Fifty-seven bytes at 3869..3925. The offset is 3835 + 34 from the entry before.
        /// </summary>
        public static string Text279()
        {
            return cache[279] ?? Decode(279,3869,57);
        }

        public static string Text280()
        {
            return cache[280] ?? Decode(280,3926,11);
        }

        /// <summary>
        /// One byte at 3937, between eleven bytes at 3926 and nine bytes at 3938.
        /// </summary>
        public static string Text281()
        {
            return cache[281] ?? Decode(281,3937,1);
        }

        public static string Text282()
        {
            return cache[282] ?? Decode(282,3938,9);
        }

        public static string Text283()
        {
            return cache[283] ?? Decode(283,3947,11);
        }

        public static string Text284()
        {
            return cache[284] ?? Decode(284,3958,7);
        }

        public static string Text285()
        {
            return cache[285] ?? Decode(285,3965,11);
        }

        public static string Text286()
        {
            return cache[286] ?? Decode(286,3976,12);
        }

        public static string Text287()
        {
            return cache[287] ?? Decode(287,3988,16);
        }

        public static string Text288()
        {
            return cache[288] ?? Decode(288,4004,8);
        }

        public static string Text289()
        {
            return cache[289] ?? Decode(289,4012,19);
        }

        public static string Text290()
        {
            return cache[290] ?? Decode(290,4031,18);
        }

        public static string Text291()
        {
            return cache[291] ?? Decode(291,4049,8);
        }

        public static string Text292()
        {
            return cache[292] ?? Decode(292,4057,19);
        }

        public static string Text293()
        {
            return cache[293] ?? Decode(293,4076,18);
        }

        public static string Text294()
        {
            return cache[294] ?? Decode(294,4094,14);
        }

        public static string Text295()
        {
            return cache[295] ?? Decode(295,4108,7);
        }

        public static string Text296()
        {
            return cache[296] ?? Decode(296,4115,10);
        }

        public static string Text297()
        {
            return cache[297] ?? Decode(297,4125,14);
        }

        public static string Text298()
        {
            return cache[298] ?? Decode(298,4139,9);
        }

        public static string Text299()
        {
            return cache[299] ?? Decode(299,4148,11);
        }

        public static string Text300()
        {
            return cache[300] ?? Decode(300,4159,10);
        }

        /// <summary>
        /// Thirty-two bytes at 4169..4200, following ten bytes at 4159 (4159 + 10 = 4169).
        /// </summary>
        public static string Text301()
        {
            return cache[301] ?? Decode(301,4169,32);
        }

        public static string Text302()
        {
            return cache[302] ?? Decode(302,4201,11);
        }

        public static string Text303()
        {
            return cache[303] ?? Decode(303,4212,16);
        }

        public static string Text304()
        {
            return cache[304] ?? Decode(304,4228,24);
        }

        public static string Text305()
        {
            return cache[305] ?? Decode(305,4252,24);
        }

        public static string Text306()
        {
            return cache[306] ?? Decode(306,4276,27);
        }

        public static string Text307()
        {
            return cache[307] ?? Decode(307,4303,7);
        }

        public static string Text308()
        {
            return cache[308] ?? Decode(308,4310,36);
        }

        public static string Text309()
        {
            return cache[309] ?? Decode(309,4346,29);
        }

        /// <summary>
        /// 107 bytes at 4375..4481. The next accessor depends on its end, since it starts at 4482
        /// (4375 + 107).
        /// </summary>
        public static string Text310()
        {
            return cache[310] ?? Decode(310,4375,107);
        }

        /// <summary>
        /// The longest range in the table at 116 bytes, covering 4482..4597. The next entry starts
        /// at 4598.
        /// </summary>
        public static string Text311()
        {
            return cache[311] ?? Decode(311,4482,116);
        }

        public static string Text312()
        {
            return cache[312] ?? Decode(312,4598,50);
        }

        public static string Text313()
        {
            return cache[313] ?? Decode(313,4648,34);
        }

        public static string Text314()
        {
            return cache[314] ?? Decode(314,4682,13);
        }

        public static string Text315()
        {
            return cache[315] ?? Decode(315,4695,22);
        }

        public static string Text316()
        {
            return cache[316] ?? Decode(316,4717,5);
        }

        /// <summary>
        /// The first of four three-byte entries in a row at 4722, 4725, 4728 and 4731. Each offset
        /// is the one before plus 3.
        /// </summary>
        public static string Text317()
        {
            return cache[317] ?? Decode(317,4722,3);
        }

        public static string Text318()
        {
            return cache[318] ?? Decode(318,4725,3);
        }

        public static string Text319()
        {
            return cache[319] ?? Decode(319,4728,3);
        }

        public static string Text320()
        {
            return cache[320] ?? Decode(320,4731,3);
        }

        public static string Text321()
        {
            return cache[321] ?? Decode(321,4734,4);
        }

        public static string Text322()
        {
            return cache[322] ?? Decode(322,4738,2);
        }

        public static string Text323()
        {
            return cache[323] ?? Decode(323,4740,2);
        }

        public static string Text324()
        {
            return cache[324] ?? Decode(324,4742,3);
        }

        public static string Text325()
        {
            return cache[325] ?? Decode(325,4745,5);
        }

        /// <summary>
        /// 107 bytes at 4750..4856, following five bytes at 4745 (4745 + 5 = 4750).
        /// </summary>
        public static string Text326()
        {
            return cache[326] ?? Decode(326,4750,107);
        }

        public static string Text327()
        {
            return cache[327] ?? Decode(327,4857,4);
        }

        public static string Text328()
        {
            return cache[328] ?? Decode(328,4861,27);
        }

        public static string Text329()
        {
            return cache[329] ?? Decode(329,4888,30);
        }

        public static string Text330()
        {
            return cache[330] ?? Decode(330,4918,18);
        }

        public static string Text331()
        {
            return cache[331] ?? Decode(331,4936,12);
        }

        public static string Text332()
        {
            return cache[332] ?? Decode(332,4948,5);
        }

        public static string Text333()
        {
            return cache[333] ?? Decode(333,4953,25);
        }

        public static string Text334()
        {
            return cache[334] ?? Decode(334,4978,28);
        }

        public static string Text335()
        {
            return cache[335] ?? Decode(335,5006,19);
        }

        public static string Text336()
        {
            return cache[336] ?? Decode(336,5025,10);
        }

        public static string Text337()
        {
            return cache[337] ?? Decode(337,5035,27);
        }

        public static string Text338()
        {
            return cache[338] ?? Decode(338,5062,20);
        }

        public static string Text339()
        {
            return cache[339] ?? Decode(339,5082,19);
        }

        public static string Text340()
        {
            return cache[340] ?? Decode(340,5101,20);
        }

        public static string Text341()
        {
            return cache[341] ?? Decode(341,5121,5);
        }

        public static string Text342()
        {
            return cache[342] ?? Decode(342,5126,27);
        }

        public static string Text343()
        {
            return cache[343] ?? Decode(343,5153,30);
        }

        public static string Text344()
        {
            return cache[344] ?? Decode(344,5183,21);
        }

        public static string Text345()
        {
            return cache[345] ?? Decode(345,5204,12);
        }

        public static string Text346()
        {
            return cache[346] ?? Decode(346,5216,5);
        }

        public static string Text347()
        {
            return cache[347] ?? Decode(347,5221,36);
        }

        public static string Text348()
        {
            return cache[348] ?? Decode(348,5257,39);
        }

        public static string Text349()
        {
            return cache[349] ?? Decode(349,5296,17);
        }

        public static string Text350()
        {
            return cache[350] ?? Decode(350,5313,21);
        }

        public static string Text351()
        {
            return cache[351] ?? Decode(351,5334,7);
        }

        /// <summary>
        /// Thirty-one bytes at 5341..5371. The next entry starts at 5372 (5341 + 31) and takes 34
        /// bytes.
        /// </summary>
        public static string Text352()
        {
            return cache[352] ?? Decode(352,5341,31);
        }

        public static string Text353()
        {
            return cache[353] ?? Decode(353,5372,34);
        }

        public static string Text354()
        {
            return cache[354] ?? Decode(354,5406,31);
        }

        public static string Text355()
        {
            return cache[355] ?? Decode(355,5437,16);
        }

        public static string Text356()
        {
            return cache[356] ?? Decode(356,5453,4);
        }

        public static string Text357()
        {
            return cache[357] ?? Decode(357,5457,28);
        }

        public static string Text358()
        {
            return cache[358] ?? Decode(358,5485,31);
        }

        public static string Text359()
        {
            return cache[359] ?? Decode(359,5516,22);
        }

        public static string Text360()
        {
            return cache[360] ?? Decode(360,5538,13);
        }

        public static string Text361()
        {
            return cache[361] ?? Decode(361,5551,5);
        }

        public static string Text362()
        {
            return cache[362] ?? Decode(362,5556,22);
        }

        public static string Text363()
        {
            return cache[363] ?? Decode(363,5578,25);
        }

        public static string Text364()
        {
            return cache[364] ?? Decode(364,5603,17);
        }

        public static string Text365()
        {
            return cache[365] ?? Decode(365,5620,7);
        }

        public static string Text366()
        {
            return cache[366] ?? Decode(366,5627,5);
        }

        public static string Text367()
        {
            return cache[367] ?? Decode(367,5632,29);
        }

        public static string Text368()
        {
            return cache[368] ?? Decode(368,5661,32);
        }

        public static string Text369()
        {
            return cache[369] ?? Decode(369,5693,19);
        }

        public static string Text370()
        {
            return cache[370] ?? Decode(370,5712,14);
        }

        public static string Text371()
        {
            return cache[371] ?? Decode(371,5726,4);
        }

        /// <summary>
        /// Forty bytes at 5730..5769, then forty-three bytes at 5770 (5730 + 40).
        /// </summary>
        public static string Text372()
        {
            return cache[372] ?? Decode(372,5730,40);
        }

        public static string Text373()
        {
            return cache[373] ?? Decode(373,5770,43);
        }

        public static string Text374()
        {
            return cache[374] ?? Decode(374,5813,34);
        }

        public static string Text375()
        {
            return cache[375] ?? Decode(375,5847,25);
        }

        public static string Text376()
        {
            return cache[376] ?? Decode(376,5872,5);
        }

        public static string Text377()
        {
            return cache[377] ?? Decode(377,5877,25);
        }

        public static string Text378()
        {
            return cache[378] ?? Decode(378,5902,21);
        }

        public static string Text379()
        {
            return cache[379] ?? Decode(379,5923,15);
        }

        public static string Text380()
        {
            return cache[380] ?? Decode(380,5938,33);
        }

        /// <summary>
        /// Forty-one bytes at 5971..6011, following 33 bytes at 5938 (5938 + 33 = 5971).
        /// </summary>
        public static string Text381()
        {
            return cache[381] ?? Decode(381,5971,41);
        }

        public static string Text382()
        {
            return cache[382] ?? Decode(382,6012,25);
        }

        /// <summary>
        /// Three bytes at 6037..6039. This is the last short entry before the final four ranges.
        /// </summary>
        public static string Text383()
        {
            return cache[383] ?? Decode(383,6037,3);
        }

        public static string Text384()
        {
            return cache[384] ?? Decode(384,6040,28);
        }

        public static string Text385()
        {
            return cache[385] ?? Decode(385,6068,39);
        }

        public static string Text386()
        {
            return cache[386] ?? Decode(386,6107,21);
        }

        /// <summary>
        /// The last entry, slot 387 and bytes 6128..6155. Its end, 6128 + 28 = 6156, is the minimum
        /// length data must have. A new accessor would need offset 6156, a larger data array and a
        /// cache array of at least 389 elements.
        /// </summary>
        public static string Text387()
        {
            return cache[387] ?? Decode(387,6128,28);
        }
    }
}
