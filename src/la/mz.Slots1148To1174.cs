/*
 * Exposes twenty-seven static string accessors over slots 1148 through 1174 of the shared ats
 * array. Each returns its own slot when that slot holds a non-null value, and otherwise returns
 * the result of calling A with the same slot number and two integers.
 */
namespace la
{
    internal partial class mz
    {
        /// <summary>
        /// The first argument to A matches the ats index read on the same line, so a change to one
        /// needs the same change to the other. While the slot is null, every call reaches A again.
        /// </summary>
        public static string LC() => ats[1148] ?? A(1148, 30681, 15);
        /// <summary>
        /// The second argument continues from the previous line: 30681 plus 15 gives 30696. The
        /// same sum holds for each line down the list.
        /// </summary>
        public static string Lc() => ats[1149] ?? A(1149, 30696, 10);
        public static string LD() => ats[1150] ?? A(1150, 30706, 136);
        public static string Ld() => ats[1151] ?? A(1151, 30842, 12);
        public static string LE() => ats[1152] ?? A(1152, 30854, 9);
        public static string Le() => ats[1153] ?? A(1153, 30863, 9);
        public static string LF() => ats[1154] ?? A(1154, 30872, 66);
        public static string Lf() => ats[1155] ?? A(1155, 30938, 11);
        public static string LG() => ats[1156] ?? A(1156, 30949, 14);
        public static string Lg() => ats[1157] ?? A(1157, 30963, 16);
        public static string LH() => ats[1158] ?? A(1158, 30979, 2);
        public static string Lh() => ats[1159] ?? A(1159, 30981, 59);
        public static string LI() => ats[1160] ?? A(1160, 31040, 103);
        public static string Li() => ats[1161] ?? A(1161, 31143, 112);
        public static string LJ() => ats[1162] ?? A(1162, 31255, 14);
        public static string Lj() => ats[1163] ?? A(1163, 31269, 75);
        public static string LK() => ats[1164] ?? A(1164, 31344, 21);
        /// <summary>
        /// This call passes the largest third argument in this range. The next line's second
        /// argument, 31674, is 31365 plus 309.
        /// </summary>
        public static string Lk() => ats[1165] ?? A(1165, 31365, 309);
        public static string LL() => ats[1166] ?? A(1166, 31674, 11);
        public static string Ll() => ats[1167] ?? A(1167, 31685, 49);
        public static string LM() => ats[1168] ?? A(1168, 31734, 34);
        public static string Lm() => ats[1169] ?? A(1169, 31768, 22);
        public static string LN() => ats[1170] ?? A(1170, 31790, 27);
        public static string Ln() => ats[1171] ?? A(1171, 31817, 6);
        public static string LO() => ats[1172] ?? A(1172, 31823, 72);
        public static string Lo() => ats[1173] ?? A(1173, 31895, 40);
        /// <summary>
        /// This is the last slot in this range. Its second argument, 31935, is 31895 plus the 40
        /// passed by Lo.
        /// </summary>
        public static string LP() => ats[1174] ?? A(1174, 31935, 22);
    }
}
