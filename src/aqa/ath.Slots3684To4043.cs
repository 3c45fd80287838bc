/*
 * Holds 360 parameterless accessors for the fixed subscripts 3684 to 4043 of the shared array dig,
 * and each returns a string. An accessor reads its own element of dig and returns it when it is
 * non-null. Only when that element is null does it return what A gives for three integers: the
 * same subscript and two more values. The accessors do not call one another, so the order of calls
 * does not matter. For every accessor after the first, its second argument to A is the previous
 * accessor's second argument plus the previous third argument, for example 90062 + 57 = 90119.
 */
namespace aqa
{
	internal partial class ath
	{
		/// <summary>
		/// Every accessor here has this shape. The null-coalescing operator returns dig[3684]
		/// whenever it is non-null, so A is reached only for a null element. A non-null empty
		/// string counts as present and is returned unchanged. The members are public static inside
		/// an internal class, so they need no instance but can be called only from within the same
		/// assembly. Here A gets 3684, 90062 and 57, and 90062 + 57 = 90119, which is the second
		/// argument that aJw passes next.
		/// </summary>
		public static string aJW() => dig[3684] ?? A(3684, 90062, 57);
		/// <summary>
		/// aJw and aJW are two different methods because C# identifiers are case-sensitive. Most
		/// neighbours come in such pairs, for example aJX and aJx, or ajA and aja. Any search,
		/// rename or edit must therefore match letter case exactly, or it will touch the wrong dig
		/// element. The trace continues here with 90119 + 20 = 90139, the value aJX passes.
		/// </summary>
		public static string aJw() => dig[3685] ?? A(3685, 90119, 20);
		/// <summary>
		/// On each line the dig subscript and the first argument of A are the same number, here
		/// 3686. A hand edit has to keep the two equal. A third argument of 2 moves the running
		/// second argument from 90139 to 90141 for aJx.
		/// </summary>
		public static string aJX() => dig[3686] ?? A(3686, 90139, 2);
		public static string aJx() => dig[3687] ?? A(3687, 90141, 6);
		public static string aJY() => dig[3688] ?? A(3688, 90147, 5);
		public static string aJy() => dig[3689] ?? A(3689, 90152, 3);
		public static string aJZ() => dig[3690] ?? A(3690, 90155, 9);
		public static string aJz() => dig[3691] ?? A(3691, 90164, 3);
		/// <summary>
		/// ajA and aja pass the smallest third argument in the block, 1. The second argument
		/// therefore rises by one at a time, from 90167 to 90168 and then to 90169 for ajB. No
		/// accessor here passes zero, so no two accessors share a second argument.
		/// </summary>
		public static string ajA() => dig[3692] ?? A(3692, 90167, 1);
		public static string aja() => dig[3693] ?? A(3693, 90168, 1);
		public static string ajB() => dig[3694] ?? A(3694, 90169, 9);
		public static string ajb() => dig[3695] ?? A(3695, 90178, 5);
		public static string ajC() => dig[3696] ?? A(3696, 90183, 4);
		public static string ajc() => dig[3697] ?? A(3697, 90187, 31);
		/// <summary>
		/// ajD passes a large third argument, 114, but follows the same rule: 90218 + 114 = 90332,
		/// exactly what ajd passes next. Because the values form one chain, changing a single third
		/// argument puts every later second argument out of step. Keeping the chain intact would
		/// mean moving each of them by the same difference.
		/// </summary>
		public static string ajD() => dig[3698] ?? A(3698, 90218, 114);
		public static string ajd() => dig[3699] ?? A(3699, 90332, 2);
		public static string ajE() => dig[3700] ?? A(3700, 90334, 5);
		public static string aje() => dig[3701] ?? A(3701, 90339, 5);
		public static string ajF() => dig[3702] ?? A(3702, 90344, 2);
		public static string ajf() => dig[3703] ?? A(3703, 90346, 10);
		public static string ajG() => dig[3704] ?? A(3704, 90356, 5);
		public static string ajg() => dig[3705] ?? A(3705, 90361, 4);
		public static string ajH() => dig[3706] ?? A(3706, 90365, 7);
		public static string ajh() => dig[3707] ?? A(3707, 90372, 10);
		public static string ajI() => dig[3708] ?? A(3708, 90382, 5);
		public static string aji() => dig[3709] ?? A(3709, 90387, 4);
		public static string ajJ() => dig[3710] ?? A(3710, 90391, 8);
		public static string ajj() => dig[3711] ?? A(3711, 90399, 6);
		public static string ajK() => dig[3712] ?? A(3712, 90405, 3);
		public static string ajk() => dig[3713] ?? A(3713, 90408, 8);
		public static string ajL() => dig[3714] ?? A(3714, 90416, 8);
		public static string ajl() => dig[3715] ?? A(3715, 90424, 6);
		public static string ajM() => dig[3716] ?? A(3716, 90430, 6);
		public static string ajm() => dig[3717] ?? A(3717, 90436, 10);
		/// <summary>
		/// ajN shows the steady middle of the j run, where small third arguments follow one
		/// another: 90446 + 9 = 90455 for ajn, then + 5 = 90460 for ajO.
		/// </summary>
		public static string ajN() => dig[3718] ?? A(3718, 90446, 9);
		public static string ajn() => dig[3719] ?? A(3719, 90455, 5);
		public static string ajO() => dig[3720] ?? A(3720, 90460, 4);
		public static string ajo() => dig[3721] ?? A(3721, 90464, 6);
		public static string ajP() => dig[3722] ?? A(3722, 90470, 7);
		public static string ajp() => dig[3723] ?? A(3723, 90477, 7);
		public static string ajQ() => dig[3724] ?? A(3724, 90484, 7);
		public static string ajq() => dig[3725] ?? A(3725, 90491, 8);
		public static string ajR() => dig[3726] ?? A(3726, 90499, 6);
		public static string ajr() => dig[3727] ?? A(3727, 90505, 3);
		public static string ajS() => dig[3728] ?? A(3728, 90508, 4);
		public static string ajs() => dig[3729] ?? A(3729, 90512, 2);
		public static string ajT() => dig[3730] ?? A(3730, 90514, 6);
		public static string ajt() => dig[3731] ?? A(3731, 90520, 6);
		/// <summary>
		/// ajU, aju and ajV form a run of wide entries. 90526 + 74 = 90600, 90600 + 44 = 90644, and
		/// 90644 + 78 = 90722, which is the second argument of ajv.
		/// </summary>
		public static string ajU() => dig[3732] ?? A(3732, 90526, 74);
		public static string aju() => dig[3733] ?? A(3733, 90600, 44);
		public static string ajV() => dig[3734] ?? A(3734, 90644, 78);
		public static string ajv() => dig[3735] ?? A(3735, 90722, 22);
		public static string ajW() => dig[3736] ?? A(3736, 90744, 5);
		public static string ajw() => dig[3737] ?? A(3737, 90749, 6);
		public static string ajX() => dig[3738] ?? A(3738, 90755, 3);
		public static string ajx() => dig[3739] ?? A(3739, 90758, 11);
		public static string ajY() => dig[3740] ?? A(3740, 90769, 8);
		public static string ajy() => dig[3741] ?? A(3741, 90777, 3);
		/// <summary>
		/// ajZ and ajz end the lowercase-j names before aKA starts at subscript 3744. The
		/// arithmetic carries straight across that change of name: 90780 + 72 = 90852, and 90852 +
		/// 16 = 90868 for aKA.
		/// </summary>
		public static string ajZ() => dig[3742] ?? A(3742, 90780, 72);
		public static string ajz() => dig[3743] ?? A(3743, 90852, 16);
		public static string aKA() => dig[3744] ?? A(3744, 90868, 5);
		public static string aKa() => dig[3745] ?? A(3745, 90873, 4);
		public static string aKB() => dig[3746] ?? A(3746, 90877, 4);
		/// <summary>
		/// dig is read afresh on every call. Whatever non-null value sits in element 3747 when aKb
		/// runs is therefore what it returns, and only a null there leads to A(3747, 90881, 61).
		/// The chain continues with 90881 + 61 = 90942 for aKC.
		/// </summary>
		public static string aKb() => dig[3747] ?? A(3747, 90881, 61);
		public static string aKC() => dig[3748] ?? A(3748, 90942, 3);
		public static string aKc() => dig[3749] ?? A(3749, 90945, 4);
		public static string aKD() => dig[3750] ?? A(3750, 90949, 3);
		public static string aKd() => dig[3751] ?? A(3751, 90952, 34);
		public static string aKE() => dig[3752] ?? A(3752, 90986, 45);
		public static string aKe() => dig[3753] ?? A(3753, 91031, 4);
		public static string aKF() => dig[3754] ?? A(3754, 91035, 5);
		public static string aKf() => dig[3755] ?? A(3755, 91040, 3);
		/// <summary>
		/// aKG, aKg, aKH and aKh pass 60, 42, 43 and 55 in turn. The second argument moves from
		/// 91043 to 91103, 91145, 91188 and finally 91243 for aKI.
		/// </summary>
		public static string aKG() => dig[3756] ?? A(3756, 91043, 60);
		public static string aKg() => dig[3757] ?? A(3757, 91103, 42);
		public static string aKH() => dig[3758] ?? A(3758, 91145, 43);
		public static string aKh() => dig[3759] ?? A(3759, 91188, 55);
		public static string aKI() => dig[3760] ?? A(3760, 91243, 24);
		public static string aKi() => dig[3761] ?? A(3761, 91267, 3);
		public static string aKJ() => dig[3762] ?? A(3762, 91270, 4);
		public static string aKj() => dig[3763] ?? A(3763, 91274, 5);
		/// <summary>
		/// aKK, aKk and aKL each pass 2. The second argument steps through 91279, 91281 and 91283,
		/// then reaches 91285 for aKl.
		/// </summary>
		public static string aKK() => dig[3764] ?? A(3764, 91279, 2);
		public static string aKk() => dig[3765] ?? A(3765, 91281, 2);
		public static string aKL() => dig[3766] ?? A(3766, 91283, 2);
		public static string aKl() => dig[3767] ?? A(3767, 91285, 42);
		public static string aKM() => dig[3768] ?? A(3768, 91327, 40);
		public static string aKm() => dig[3769] ?? A(3769, 91367, 2);
		public static string aKN() => dig[3770] ?? A(3770, 91369, 6);
		public static string aKn() => dig[3771] ?? A(3771, 91375, 2);
		public static string aKO() => dig[3772] ?? A(3772, 91377, 5);
		public static string aKo() => dig[3773] ?? A(3773, 91382, 4);
		public static string aKP() => dig[3774] ?? A(3774, 91386, 4);
		public static string aKp() => dig[3775] ?? A(3775, 91390, 3);
		/// <summary>
		/// aKQ and aKq pass 31 and 30: 91393 + 31 = 91424, then 91424 + 30 = 91454 for aKR.
		/// </summary>
		public static string aKQ() => dig[3776] ?? A(3776, 91393, 31);
		public static string aKq() => dig[3777] ?? A(3777, 91424, 30);
		public static string aKR() => dig[3778] ?? A(3778, 91454, 9);
		public static string aKr() => dig[3779] ?? A(3779, 91463, 4);
		public static string aKS() => dig[3780] ?? A(3780, 91467, 9);
		public static string aKs() => dig[3781] ?? A(3781, 91476, 4);
		public static string aKT() => dig[3782] ?? A(3782, 91480, 6);
		public static string aKt() => dig[3783] ?? A(3783, 91486, 4);
		public static string aKU() => dig[3784] ?? A(3784, 91490, 5);
		public static string aKu() => dig[3785] ?? A(3785, 91495, 4);
		public static string aKV() => dig[3786] ?? A(3786, 91499, 6);
		public static string aKv() => dig[3787] ?? A(3787, 91505, 5);
		public static string aKW() => dig[3788] ?? A(3788, 91510, 8);
		public static string aKw() => dig[3789] ?? A(3789, 91518, 3);
		public static string aKX() => dig[3790] ?? A(3790, 91521, 9);
		public static string aKx() => dig[3791] ?? A(3791, 91530, 3);
		public static string aKY() => dig[3792] ?? A(3792, 91533, 3);
		public static string aKy() => dig[3793] ?? A(3793, 91536, 16);
		public static string aKZ() => dig[3794] ?? A(3794, 91552, 9);
		public static string aKz() => dig[3795] ?? A(3795, 91561, 8);
		/// <summary>
		/// akA starts the lowercase-k names at subscript 3796, after aKz's 91561 + 8 = 91569.
		/// Subscripts still rise by exactly one per line whatever the names do. It is the
		/// subscript, not the position of a name in the alphabet, that ties an accessor to its dig
		/// element.
		/// </summary>
		public static string akA() => dig[3796] ?? A(3796, 91569, 12);
		public static string aka() => dig[3797] ?? A(3797, 91581, 11);
		public static string akB() => dig[3798] ?? A(3798, 91592, 2);
		public static string akb() => dig[3799] ?? A(3799, 91594, 9);
		/// <summary>
		/// The accessors cross subscript 3800 with nothing special about it. akb's 91594 + 9 gives
		/// 91603, the second argument that akC passes.
		/// </summary>
		public static string akC() => dig[3800] ?? A(3800, 91603, 9);
		public static string akc() => dig[3801] ?? A(3801, 91612, 6);
		public static string akD() => dig[3802] ?? A(3802, 91618, 5);
		public static string akd() => dig[3803] ?? A(3803, 91623, 10);
		public static string akE() => dig[3804] ?? A(3804, 91633, 4);
		public static string ake() => dig[3805] ?? A(3805, 91637, 11);
		public static string akF() => dig[3806] ?? A(3806, 91648, 12);
		public static string akf() => dig[3807] ?? A(3807, 91660, 11);
		public static string akG() => dig[3808] ?? A(3808, 91671, 3);
		/// <summary>
		/// akg, akH, akh and akI pass 28, 26, 21 and 20. The second argument runs from 91674 to
		/// 91702, 91728, 91749 and 91769 for aki.
		/// </summary>
		public static string akg() => dig[3809] ?? A(3809, 91674, 28);
		public static string akH() => dig[3810] ?? A(3810, 91702, 26);
		public static string akh() => dig[3811] ?? A(3811, 91728, 21);
		public static string akI() => dig[3812] ?? A(3812, 91749, 20);
		public static string aki() => dig[3813] ?? A(3813, 91769, 9);
		public static string akJ() => dig[3814] ?? A(3814, 91778, 6);
		public static string akj() => dig[3815] ?? A(3815, 91784, 5);
		public static string akK() => dig[3816] ?? A(3816, 91789, 4);
		public static string akk() => dig[3817] ?? A(3817, 91793, 6);
		public static string akL() => dig[3818] ?? A(3818, 91799, 4);
		public static string akl() => dig[3819] ?? A(3819, 91803, 4);
		public static string akM() => dig[3820] ?? A(3820, 91807, 9);
		public static string akm() => dig[3821] ?? A(3821, 91816, 8);
		public static string akN() => dig[3822] ?? A(3822, 91824, 4);
		public static string akn() => dig[3823] ?? A(3823, 91828, 5);
		public static string akO() => dig[3824] ?? A(3824, 91833, 4);
		public static string ako() => dig[3825] ?? A(3825, 91837, 5);
		public static string akP() => dig[3826] ?? A(3826, 91842, 10);
		public static string akp() => dig[3827] ?? A(3827, 91852, 9);
		public static string akQ() => dig[3828] ?? A(3828, 91861, 8);
		public static string akq() => dig[3829] ?? A(3829, 91869, 8);
		public static string akR() => dig[3830] ?? A(3830, 91877, 4);
		public static string akr() => dig[3831] ?? A(3831, 91881, 15);
		public static string akS() => dig[3832] ?? A(3832, 91896, 9);
		public static string aks() => dig[3833] ?? A(3833, 91905, 9);
		public static string akT() => dig[3834] ?? A(3834, 91914, 7);
		public static string akt() => dig[3835] ?? A(3835, 91921, 10);
		public static string akU() => dig[3836] ?? A(3836, 91931, 6);
		public static string aku() => dig[3837] ?? A(3837, 91937, 7);
		public static string akV() => dig[3838] ?? A(3838, 91944, 11);
		public static string akv() => dig[3839] ?? A(3839, 91955, 9);
		public static string akW() => dig[3840] ?? A(3840, 91964, 11);
		public static string akw() => dig[3841] ?? A(3841, 91975, 4);
		public static string akX() => dig[3842] ?? A(3842, 91979, 4);
		public static string akx() => dig[3843] ?? A(3843, 91983, 3);
		public static string akY() => dig[3844] ?? A(3844, 91986, 4);
		public static string aky() => dig[3845] ?? A(3845, 91990, 4);
		public static string akZ() => dig[3846] ?? A(3846, 91994, 5);
		public static string akz() => dig[3847] ?? A(3847, 91999, 4);
		/// <summary>
		/// aLA begins the uppercase-L names at 3848 and picks up from akz: 91999 + 4 = 92003.
		/// </summary>
		public static string aLA() => dig[3848] ?? A(3848, 92003, 5);
		public static string aLa() => dig[3849] ?? A(3849, 92008, 10);
		public static string aLB() => dig[3850] ?? A(3850, 92018, 12);
		public static string aLb() => dig[3851] ?? A(3851, 92030, 6);
		public static string aLC() => dig[3852] ?? A(3852, 92036, 9);
		public static string aLc() => dig[3853] ?? A(3853, 92045, 7);
		public static string aLD() => dig[3854] ?? A(3854, 92052, 8);
		public static string aLd() => dig[3855] ?? A(3855, 92060, 8);
		public static string aLE() => dig[3856] ?? A(3856, 92068, 7);
		public static string aLe() => dig[3857] ?? A(3857, 92075, 3);
		public static string aLF() => dig[3858] ?? A(3858, 92078, 3);
		public static string aLf() => dig[3859] ?? A(3859, 92081, 6);
		/// <summary>
		/// aLG and aLg both pass 20, and aLH and aLh both pass 16. Equal third arguments still give
		/// distinct second arguments: 92087 and 92107, then 92127 and 92143.
		/// </summary>
		public static string aLG() => dig[3860] ?? A(3860, 92087, 20);
		public static string aLg() => dig[3861] ?? A(3861, 92107, 20);
		public static string aLH() => dig[3862] ?? A(3862, 92127, 16);
		public static string aLh() => dig[3863] ?? A(3863, 92143, 16);
		public static string aLI() => dig[3864] ?? A(3864, 92159, 15);
		public static string aLi() => dig[3865] ?? A(3865, 92174, 19);
		public static string aLJ() => dig[3866] ?? A(3866, 92193, 10);
		public static string aLj() => dig[3867] ?? A(3867, 92203, 9);
		public static string aLK() => dig[3868] ?? A(3868, 92212, 15);
		public static string aLk() => dig[3869] ?? A(3869, 92227, 14);
		public static string aLL() => dig[3870] ?? A(3870, 92241, 14);
		public static string aLl() => dig[3871] ?? A(3871, 92255, 17);
		public static string aLM() => dig[3872] ?? A(3872, 92272, 10);
		public static string aLm() => dig[3873] ?? A(3873, 92282, 9);
		public static string aLN() => dig[3874] ?? A(3874, 92291, 13);
		public static string aLn() => dig[3875] ?? A(3875, 92304, 12);
		/// <summary>
		/// aLO passes 32 and aLo passes 30, going 92316 to 92348 to 92378. aLP and aLp then pass 25
		/// each, reaching 92428 for aLQ.
		/// </summary>
		public static string aLO() => dig[3876] ?? A(3876, 92316, 32);
		public static string aLo() => dig[3877] ?? A(3877, 92348, 30);
		public static string aLP() => dig[3878] ?? A(3878, 92378, 25);
		public static string aLp() => dig[3879] ?? A(3879, 92403, 25);
		public static string aLQ() => dig[3880] ?? A(3880, 92428, 6);
		public static string aLq() => dig[3881] ?? A(3881, 92434, 8);
		public static string aLR() => dig[3882] ?? A(3882, 92442, 10);
		public static string aLr() => dig[3883] ?? A(3883, 92452, 8);
		public static string aLS() => dig[3884] ?? A(3884, 92460, 17);
		public static string aLs() => dig[3885] ?? A(3885, 92477, 16);
		public static string aLT() => dig[3886] ?? A(3886, 92493, 52);
		public static string aLt() => dig[3887] ?? A(3887, 92545, 12);
		public static string aLU() => dig[3888] ?? A(3888, 92557, 19);
		public static string aLu() => dig[3889] ?? A(3889, 92576, 16);
		public static string aLV() => dig[3890] ?? A(3890, 92592, 10);
		/// <summary>
		/// aLv passes 70, and 92602 + 70 = 92672 for aLW.
		/// </summary>
		public static string aLv() => dig[3891] ?? A(3891, 92602, 70);
		public static string aLW() => dig[3892] ?? A(3892, 92672, 11);
		public static string aLw() => dig[3893] ?? A(3893, 92683, 9);
		public static string aLX() => dig[3894] ?? A(3894, 92692, 15);
		public static string aLx() => dig[3895] ?? A(3895, 92707, 12);
		public static string aLY() => dig[3896] ?? A(3896, 92719, 11);
		public static string aLy() => dig[3897] ?? A(3897, 92730, 12);
		public static string aLZ() => dig[3898] ?? A(3898, 92742, 6);
		public static string aLz() => dig[3899] ?? A(3899, 92748, 6);
		/// <summary>
		/// alA and ala carry the two largest third arguments in the block, 139 and 151. 92754 + 139
		/// = 92893, and 92893 + 151 = 93044, which is what alB passes.
		/// </summary>
		public static string alA() => dig[3900] ?? A(3900, 92754, 139);
		public static string ala() => dig[3901] ?? A(3901, 92893, 151);
		public static string alB() => dig[3902] ?? A(3902, 93044, 35);
		public static string alb() => dig[3903] ?? A(3903, 93079, 11);
		public static string alC() => dig[3904] ?? A(3904, 93090, 3);
		public static string alc() => dig[3905] ?? A(3905, 93093, 2);
		/// <summary>
		/// After alc's 93093 + 2 = 93095, alD passes 81, so 93095 + 81 = 93176 for ald.
		/// </summary>
		public static string alD() => dig[3906] ?? A(3906, 93095, 81);
		public static string ald() => dig[3907] ?? A(3907, 93176, 10);
		/// <summary>
		/// alE passes 100: 93186 + 100 = 93286 for ale.
		/// </summary>
		public static string alE() => dig[3908] ?? A(3908, 93186, 100);
		public static string ale() => dig[3909] ?? A(3909, 93286, 5);
		public static string alF() => dig[3910] ?? A(3910, 93291, 9);
		public static string alf() => dig[3911] ?? A(3911, 93300, 13);
		public static string alG() => dig[3912] ?? A(3912, 93313, 10);
		public static string alg() => dig[3913] ?? A(3913, 93323, 4);
		public static string alH() => dig[3914] ?? A(3914, 93327, 5);
		public static string alh() => dig[3915] ?? A(3915, 93332, 5);
		public static string alI() => dig[3916] ?? A(3916, 93337, 4);
		public static string ali() => dig[3917] ?? A(3917, 93341, 4);
		public static string alJ() => dig[3918] ?? A(3918, 93345, 5);
		public static string alj() => dig[3919] ?? A(3919, 93350, 4);
		public static string alK() => dig[3920] ?? A(3920, 93354, 4);
		public static string alk() => dig[3921] ?? A(3921, 93358, 6);
		public static string alL() => dig[3922] ?? A(3922, 93364, 9);
		public static string all() => dig[3923] ?? A(3923, 93373, 9);
		public static string alM() => dig[3924] ?? A(3924, 93382, 9);
		public static string alm() => dig[3925] ?? A(3925, 93391, 6);
		public static string alN() => dig[3926] ?? A(3926, 93397, 9);
		public static string aln() => dig[3927] ?? A(3927, 93406, 9);
		public static string alO() => dig[3928] ?? A(3928, 93415, 9);
		public static string alo() => dig[3929] ?? A(3929, 93424, 4);
		public static string alP() => dig[3930] ?? A(3930, 93428, 24);
		public static string alp() => dig[3931] ?? A(3931, 93452, 12);
		public static string alQ() => dig[3932] ?? A(3932, 93464, 15);
		public static string alq() => dig[3933] ?? A(3933, 93479, 15);
		public static string alR() => dig[3934] ?? A(3934, 93494, 10);
		public static string alr() => dig[3935] ?? A(3935, 93504, 14);
		public static string alS() => dig[3936] ?? A(3936, 93518, 14);
		public static string als() => dig[3937] ?? A(3937, 93532, 12);
		public static string alT() => dig[3938] ?? A(3938, 93544, 17);
		public static string alt() => dig[3939] ?? A(3939, 93561, 19);
		/// <summary>
		/// alU passes 52 and alu passes 42, moving the second argument from 93580 to 93632 to 93674
		/// for alV.
		/// </summary>
		public static string alU() => dig[3940] ?? A(3940, 93580, 52);
		public static string alu() => dig[3941] ?? A(3941, 93632, 42);
		public static string alV() => dig[3942] ?? A(3942, 93674, 30);
		public static string alv() => dig[3943] ?? A(3943, 93704, 7);
		public static string alW() => dig[3944] ?? A(3944, 93711, 8);
		public static string alw() => dig[3945] ?? A(3945, 93719, 11);
		public static string alX() => dig[3946] ?? A(3946, 93730, 14);
		public static string alx() => dig[3947] ?? A(3947, 93744, 10);
		public static string alY() => dig[3948] ?? A(3948, 93754, 9);
		public static string aly() => dig[3949] ?? A(3949, 93763, 10);
		public static string alZ() => dig[3950] ?? A(3950, 93773, 27);
		public static string alz() => dig[3951] ?? A(3951, 93800, 15);
		public static string aMA() => dig[3952] ?? A(3952, 93815, 17);
		public static string aMa() => dig[3953] ?? A(3953, 93832, 6);
		public static string aMB() => dig[3954] ?? A(3954, 93838, 3);
		public static string aMb() => dig[3955] ?? A(3955, 93841, 54);
		public static string aMC() => dig[3956] ?? A(3956, 93895, 56);
		public static string aMc() => dig[3957] ?? A(3957, 93951, 4);
		public static string aMD() => dig[3958] ?? A(3958, 93955, 9);
		public static string aMd() => dig[3959] ?? A(3959, 93964, 7);
		public static string aME() => dig[3960] ?? A(3960, 93971, 10);
		/// <summary>
		/// aMe and aMF both pass 45, then aMf passes 42 and aMG passes 39. The second argument goes
		/// 93981, 94026, 94071, 94113 and then 94152 for aMg.
		/// </summary>
		public static string aMe() => dig[3961] ?? A(3961, 93981, 45);
		public static string aMF() => dig[3962] ?? A(3962, 94026, 45);
		public static string aMf() => dig[3963] ?? A(3963, 94071, 42);
		public static string aMG() => dig[3964] ?? A(3964, 94113, 39);
		public static string aMg() => dig[3965] ?? A(3965, 94152, 25);
		public static string aMH() => dig[3966] ?? A(3966, 94177, 26);
		/// <summary>
		/// aMh, aMI, aMi and aMJ are four wide entries in a row. 94203 + 132 = 94335, + 109 =
		/// 94444, + 101 = 94545, and + 111 = 94656 for aMj.
		/// </summary>
		public static string aMh() => dig[3967] ?? A(3967, 94203, 132);
		public static string aMI() => dig[3968] ?? A(3968, 94335, 109);
		public static string aMi() => dig[3969] ?? A(3969, 94444, 101);
		public static string aMJ() => dig[3970] ?? A(3970, 94545, 111);
		public static string aMj() => dig[3971] ?? A(3971, 94656, 7);
		public static string aMK() => dig[3972] ?? A(3972, 94663, 3);
		public static string aMk() => dig[3973] ?? A(3973, 94666, 6);
		public static string aML() => dig[3974] ?? A(3974, 94672, 7);
		public static string aMl() => dig[3975] ?? A(3975, 94679, 6);
		public static string aMM() => dig[3976] ?? A(3976, 94685, 3);
		public static string aMm() => dig[3977] ?? A(3977, 94688, 10);
		public static string aMN() => dig[3978] ?? A(3978, 94698, 11);
		public static string aMn() => dig[3979] ?? A(3979, 94709, 9);
		public static string aMO() => dig[3980] ?? A(3980, 94718, 15);
		public static string aMo() => dig[3981] ?? A(3981, 94733, 16);
		public static string aMP() => dig[3982] ?? A(3982, 94749, 8);
		public static string aMp() => dig[3983] ?? A(3983, 94757, 15);
		public static string aMQ() => dig[3984] ?? A(3984, 94772, 6);
		public static string aMq() => dig[3985] ?? A(3985, 94778, 5);
		public static string aMR() => dig[3986] ?? A(3986, 94783, 18);
		public static string aMr() => dig[3987] ?? A(3987, 94801, 13);
		public static string aMS() => dig[3988] ?? A(3988, 94814, 14);
		public static string aMs() => dig[3989] ?? A(3989, 94828, 21);
		public static string aMT() => dig[3990] ?? A(3990, 94849, 16);
		public static string aMt() => dig[3991] ?? A(3991, 94865, 19);
		public static string aMU() => dig[3992] ?? A(3992, 94884, 16);
		public static string aMu() => dig[3993] ?? A(3993, 94900, 4);
		public static string aMV() => dig[3994] ?? A(3994, 94904, 4);
		public static string aMv() => dig[3995] ?? A(3995, 94908, 4);
		public static string aMW() => dig[3996] ?? A(3996, 94912, 4);
		public static string aMw() => dig[3997] ?? A(3997, 94916, 9);
		public static string aMX() => dig[3998] ?? A(3998, 94925, 14);
		public static string aMx() => dig[3999] ?? A(3999, 94939, 11);
		/// <summary>
		/// Subscript 4000 is treated like any other. aMx's 94939 + 11 gives 94950, the second
		/// argument of aMY.
		/// </summary>
		public static string aMY() => dig[4000] ?? A(4000, 94950, 5);
		public static string aMy() => dig[4001] ?? A(4001, 94955, 29);
		public static string aMZ() => dig[4002] ?? A(4002, 94984, 17);
		public static string aMz() => dig[4003] ?? A(4003, 95001, 6);
		/// <summary>
		/// amA and ama each pass 24, going 95007 to 95031 to 95055. amB, amb and amC then pass 3
		/// each and reach 95064 for amc.
		/// </summary>
		public static string amA() => dig[4004] ?? A(4004, 95007, 24);
		public static string ama() => dig[4005] ?? A(4005, 95031, 24);
		public static string amB() => dig[4006] ?? A(4006, 95055, 3);
		public static string amb() => dig[4007] ?? A(4007, 95058, 3);
		public static string amC() => dig[4008] ?? A(4008, 95061, 3);
		public static string amc() => dig[4009] ?? A(4009, 95064, 7);
		public static string amD() => dig[4010] ?? A(4010, 95071, 5);
		public static string amd() => dig[4011] ?? A(4011, 95076, 19);
		public static string amE() => dig[4012] ?? A(4012, 95095, 16);
		public static string ame() => dig[4013] ?? A(4013, 95111, 7);
		public static string amF() => dig[4014] ?? A(4014, 95118, 6);
		public static string amf() => dig[4015] ?? A(4015, 95124, 13);
		public static string amG() => dig[4016] ?? A(4016, 95137, 26);
		public static string amg() => dig[4017] ?? A(4017, 95163, 11);
		public static string amH() => dig[4018] ?? A(4018, 95174, 10);
		public static string amh() => dig[4019] ?? A(4019, 95184, 18);
		public static string amI() => dig[4020] ?? A(4020, 95202, 12);
		public static string ami() => dig[4021] ?? A(4021, 95214, 11);
		public static string amJ() => dig[4022] ?? A(4022, 95225, 8);
		public static string amj() => dig[4023] ?? A(4023, 95233, 10);
		public static string amK() => dig[4024] ?? A(4024, 95243, 12);
		public static string amk() => dig[4025] ?? A(4025, 95255, 19);
		public static string amL() => dig[4026] ?? A(4026, 95274, 10);
		public static string aml() => dig[4027] ?? A(4027, 95284, 8);
		public static string amM() => dig[4028] ?? A(4028, 95292, 14);
		public static string amm() => dig[4029] ?? A(4029, 95306, 8);
		/// <summary>
		/// amN passes 21: 95314 + 21 = 95335 for amn, which adds 19 to give 95354 for amO.
		/// </summary>
		public static string amN() => dig[4030] ?? A(4030, 95314, 21);
		public static string amn() => dig[4031] ?? A(4031, 95335, 19);
		public static string amO() => dig[4032] ?? A(4032, 95354, 20);
		public static string amo() => dig[4033] ?? A(4033, 95374, 12);
		public static string amP() => dig[4034] ?? A(4034, 95386, 15);
		public static string amp() => dig[4035] ?? A(4035, 95401, 19);
		public static string amQ() => dig[4036] ?? A(4036, 95420, 10);
		public static string amq() => dig[4037] ?? A(4037, 95430, 16);
		public static string amR() => dig[4038] ?? A(4038, 95446, 13);
		public static string amr() => dig[4039] ?? A(4039, 95459, 17);
		public static string amS() => dig[4040] ?? A(4040, 95476, 13);
		public static string ams() => dig[4041] ?? A(4041, 95489, 13);
		/// <summary>
		/// amT passes 5: 95502 + 5 = 95507, the second argument of amt.
		/// </summary>
		public static string amT() => dig[4042] ?? A(4042, 95502, 5);
		/// <summary>
		/// amt closes the block at subscript 4043. The chain starts at 90062 with aJW and would
		/// continue at 95507 + 19 = 95526 after amt. The third arguments of all 360 accessors
		/// therefore add up to 95526 − 90062 = 5464.
		/// </summary>
		public static string amt() => dig[4043] ?? A(4043, 95507, 19);
	}
}
