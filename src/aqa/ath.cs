/*
 * Maps a fixed run of index numbers to string accessors. Each public static method takes no
 * arguments and returns the entry of dig at its own index when that entry is non-null, and
 * otherwise returns whatever A yields for that index plus two more integers. The methods share no
 * state beyond dig and A, so they can be called in any order. Indices climb by one per method,
 * from 773 at the top to 1149 at the bottom, 377 methods in all, and every method passes the same
 * number both to dig and as A's first argument. Each call's second argument equals the previous
 * call's second plus third, so the integer pairs run end to end from 22839 up to 38619.
 */
namespace aqa
{
	internal partial class ath
	{
		/// <summary>
		/// Worked trace: when dig[773] is null, A receives 773, 22839 and 53, and 22839 + 53 =
		/// 22892, the second argument of HX below. When dig[773] is non-null, A is not called at
		/// all, because the ?? operator evaluates its right side only when the left side is null.
		/// </summary>
		public static string Hw()
		{
			// dig is read before A is considered, so any failure in that lookup surfaces before A
			// runs; the indexer on dig has to accept every index from 773 through 1149 for all
			// methods here to reach their fallback.
			return dig[773] ?? A(773, 22839, 53);
		}
		/// <summary>
		/// Many names here differ only by letter case, such as HX at index 774 and hX at index 826.
		/// C# identifiers are case-sensitive, so these are separate methods, and a caller that gets
		/// the case wrong reaches a different index.
		/// </summary>
		public static string HX()
		{
			return dig[774] ?? A(774, 22892, 614);
		}
		/// <summary>
		/// Chaining check: HX ended at 22892 + 614 = 23506, which is the second argument here; this
		/// method's own 23506 + 518 = 24024 feeds HY.
		/// </summary>
		public static string Hx()
		{
			return dig[775] ?? A(775, 23506, 518);
		}
		public static string HY()
		{
			return dig[776] ?? A(776, 24024, 462);
		}
		public static string Hy()
		{
			return dig[777] ?? A(777, 24486, 20);
		}
		public static string HZ()
		{
			return dig[778] ?? A(778, 24506, 247);
		}
		public static string Hz()
		{
			return dig[779] ?? A(779, 24753, 239);
		}
		public static string hA()
		{
			return dig[780] ?? A(780, 24992, 37);
		}
		public static string ha()
		{
			return dig[781] ?? A(781, 25029, 381);
		}
		public static string hB()
		{
			return dig[782] ?? A(782, 25410, 41);
		}
		public static string hb()
		{
			return dig[783] ?? A(783, 25451, 486);
		}
		public static string hC()
		{
			return dig[784] ?? A(784, 25937, 42);
		}
		public static string hc()
		{
			return dig[785] ?? A(785, 25979, 200);
		}
		/// <summary>
		/// Small and large third arguments sit side by side: hc passes 200, and here hD passes 26,
		/// giving 26179 + 26 = 26205 for hd.
		/// </summary>
		public static string hD()
		{
			return dig[786] ?? A(786, 26179, 26);
		}
		public static string hd()
		{
			return dig[787] ?? A(787, 26205, 108);
		}
		public static string hE()
		{
			return dig[788] ?? A(788, 26313, 18);
		}
		public static string he()
		{
			return dig[789] ?? A(789, 26331, 356);
		}
		/// <summary>
		/// The third argument here, 805, is the largest in this run; 26687 + 805 = 27492, which hf
		/// below takes as its second argument.
		/// </summary>
		public static string hF()
		{
			return dig[790] ?? A(790, 26687, 805);
		}
		public static string hf()
		{
			return dig[791] ?? A(791, 27492, 68);
		}
		public static string hG()
		{
			return dig[792] ?? A(792, 27560, 32);
		}
		public static string hg()
		{
			return dig[793] ?? A(793, 27592, 338);
		}
		public static string hH()
		{
			return dig[794] ?? A(794, 27930, 401);
		}
		public static string hh()
		{
			return dig[795] ?? A(795, 28331, 47);
		}
		public static string hI()
		{
			return dig[796] ?? A(796, 28378, 13);
		}
		public static string hi()
		{
			return dig[797] ?? A(797, 28391, 347);
		}
		public static string hJ()
		{
			return dig[798] ?? A(798, 28738, 450);
		}
		public static string hj()
		{
			return dig[799] ?? A(799, 29188, 334);
		}
		public static string hK()
		{
			return dig[800] ?? A(800, 29522, 239);
		}
		public static string hk()
		{
			return dig[801] ?? A(801, 29761, 19);
		}
		public static string hL()
		{
			return dig[802] ?? A(802, 29780, 25);
		}
		/// <summary>
		/// Another wide pair: 29805 + 624 = 30429, the starting value used by hM.
		/// </summary>
		public static string hl()
		{
			return dig[803] ?? A(803, 29805, 624);
		}
		public static string hM()
		{
			return dig[804] ?? A(804, 30429, 311);
		}
		public static string hm()
		{
			return dig[805] ?? A(805, 30740, 28);
		}
		public static string hN()
		{
			return dig[806] ?? A(806, 30768, 17);
		}
		public static string hn()
		{
			return dig[807] ?? A(807, 30785, 14);
		}
		public static string hO()
		{
			return dig[808] ?? A(808, 30799, 70);
		}
		public static string ho()
		{
			return dig[809] ?? A(809, 30869, 97);
		}
		/// <summary>
		/// One of the short pairs: 30966 + 8 = 30974, matching hp's second argument.
		/// </summary>
		public static string hP()
		{
			return dig[810] ?? A(810, 30966, 8);
		}
		public static string hp()
		{
			return dig[811] ?? A(811, 30974, 39);
		}
		public static string hQ()
		{
			return dig[812] ?? A(812, 31013, 17);
		}
		public static string hq()
		{
			return dig[813] ?? A(813, 31030, 10);
		}
		public static string hR()
		{
			return dig[814] ?? A(814, 31040, 6);
		}
		public static string hr()
		{
			return dig[815] ?? A(815, 31046, 16);
		}
		public static string hS()
		{
			return dig[816] ?? A(816, 31062, 5);
		}
		public static string hs()
		{
			return dig[817] ?? A(817, 31067, 29);
		}
		public static string hT()
		{
			return dig[818] ?? A(818, 31096, 46);
		}
		public static string ht()
		{
			return dig[819] ?? A(819, 31142, 20);
		}
		public static string hU()
		{
			return dig[820] ?? A(820, 31162, 14);
		}
		public static string hu()
		{
			return dig[821] ?? A(821, 31176, 5);
		}
		public static string hV()
		{
			return dig[822] ?? A(822, 31181, 10);
		}
		public static string hv()
		{
			return dig[823] ?? A(823, 31191, 13);
		}
		public static string hW()
		{
			return dig[824] ?? A(824, 31204, 14);
		}
		public static string hw()
		{
			return dig[825] ?? A(825, 31218, 15);
		}
		public static string hX()
		{
			return dig[826] ?? A(826, 31233, 21);
		}
		public static string hx()
		{
			return dig[827] ?? A(827, 31254, 22);
		}
		public static string hY()
		{
			return dig[828] ?? A(828, 31276, 183);
		}
		/// <summary>
		/// 31459 + 604 = 32063, which hZ takes as its second argument; the relation holds
		/// regardless of how large the third argument is.
		/// </summary>
		public static string hy()
		{
			return dig[829] ?? A(829, 31459, 604);
		}
		public static string hZ()
		{
			return dig[830] ?? A(830, 32063, 32);
		}
		public static string hz()
		{
			return dig[831] ?? A(831, 32095, 15);
		}
		public static string IA()
		{
			return dig[832] ?? A(832, 32110, 595);
		}
		public static string Ia()
		{
			return dig[833] ?? A(833, 32705, 339);
		}
		public static string IB()
		{
			return dig[834] ?? A(834, 33044, 33);
		}
		public static string Ib()
		{
			return dig[835] ?? A(835, 33077, 58);
		}
		public static string IC()
		{
			return dig[836] ?? A(836, 33135, 282);
		}
		public static string Ic()
		{
			return dig[837] ?? A(837, 33417, 135);
		}
		/// <summary>
		/// ID and IE both pass a third argument of 5, but Id's 13 sits between them: 33552 + 5 =
		/// 33557, then 33557 + 13 = 33570, so IE starts 18 above ID.
		/// </summary>
		public static string ID()
		{
			return dig[838] ?? A(838, 33552, 5);
		}
		public static string Id()
		{
			return dig[839] ?? A(839, 33557, 13);
		}
		public static string IE()
		{
			return dig[840] ?? A(840, 33570, 5);
		}
		public static string Ie()
		{
			return dig[841] ?? A(841, 33575, 13);
		}
		/// <summary>
		/// IF and If are ordinary identifiers because C# keywords are all lowercase and matched
		/// case-sensitively; only the all-lowercase form further down needs the @ prefix.
		/// </summary>
		public static string IF()
		{
			return dig[842] ?? A(842, 33588, 7);
		}
		public static string If()
		{
			return dig[843] ?? A(843, 33595, 15);
		}
		public static string IG()
		{
			return dig[844] ?? A(844, 33610, 7);
		}
		public static string Ig()
		{
			return dig[845] ?? A(845, 33617, 14);
		}
		public static string IH()
		{
			return dig[846] ?? A(846, 33631, 91);
		}
		public static string Ih()
		{
			return dig[847] ?? A(847, 33722, 8);
		}
		public static string II()
		{
			return dig[848] ?? A(848, 33730, 5);
		}
		public static string Ii()
		{
			return dig[849] ?? A(849, 33735, 48);
		}
		public static string IJ()
		{
			return dig[850] ?? A(850, 33783, 31);
		}
		public static string Ij()
		{
			return dig[851] ?? A(851, 33814, 7);
		}
		public static string IK()
		{
			return dig[852] ?? A(852, 33821, 6);
		}
		public static string Ik()
		{
			return dig[853] ?? A(853, 33827, 10);
		}
		public static string IL()
		{
			return dig[854] ?? A(854, 33837, 11);
		}
		public static string Il()
		{
			return dig[855] ?? A(855, 33848, 8);
		}
		public static string IM()
		{
			return dig[856] ?? A(856, 33856, 9);
		}
		public static string Im()
		{
			return dig[857] ?? A(857, 33865, 7);
		}
		public static string IN()
		{
			return dig[858] ?? A(858, 33872, 9);
		}
		public static string In()
		{
			return dig[859] ?? A(859, 33881, 9);
		}
		public static string IO()
		{
			return dig[860] ?? A(860, 33890, 6);
		}
		public static string Io()
		{
			return dig[861] ?? A(861, 33896, 9);
		}
		public static string IP()
		{
			return dig[862] ?? A(862, 33905, 4);
		}
		public static string Ip()
		{
			return dig[863] ?? A(863, 33909, 10);
		}
		public static string IQ()
		{
			return dig[864] ?? A(864, 33919, 13);
		}
		public static string Iq()
		{
			return dig[865] ?? A(865, 33932, 6);
		}
		public static string IR()
		{
			return dig[866] ?? A(866, 33938, 6);
		}
		public static string Ir()
		{
			return dig[867] ?? A(867, 33944, 7);
		}
		/// <summary>
		/// IS and Is, like IN and In above, differ from the keyword forms is and in only by case
		/// and need no escaping.
		/// </summary>
		public static string IS()
		{
			return dig[868] ?? A(868, 33951, 10);
		}
		public static string Is()
		{
			return dig[869] ?? A(869, 33961, 6);
		}
		public static string IT()
		{
			return dig[870] ?? A(870, 33967, 14);
		}
		public static string It()
		{
			return dig[871] ?? A(871, 33981, 12);
		}
		public static string IU()
		{
			return dig[872] ?? A(872, 33993, 17);
		}
		public static string Iu()
		{
			return dig[873] ?? A(873, 34010, 13);
		}
		public static string IV()
		{
			return dig[874] ?? A(874, 34023, 14);
		}
		public static string Iv()
		{
			return dig[875] ?? A(875, 34037, 16);
		}
		public static string IW()
		{
			return dig[876] ?? A(876, 34053, 3);
		}
		public static string Iw()
		{
			return dig[877] ?? A(877, 34056, 22);
		}
		public static string IX()
		{
			return dig[878] ?? A(878, 34078, 33);
		}
		public static string Ix()
		{
			return dig[879] ?? A(879, 34111, 17);
		}
		public static string IY()
		{
			return dig[880] ?? A(880, 34128, 22);
		}
		/// <summary>
		/// Third argument 2: 34150 + 2 = 34152, the second argument of IZ.
		/// </summary>
		public static string Iy()
		{
			return dig[881] ?? A(881, 34150, 2);
		}
		public static string IZ()
		{
			return dig[882] ?? A(882, 34152, 3);
		}
		public static string Iz()
		{
			return dig[883] ?? A(883, 34155, 2);
		}
		public static string iA()
		{
			return dig[884] ?? A(884, 34157, 6);
		}
		public static string ia()
		{
			return dig[885] ?? A(885, 34163, 17);
		}
		public static string iB()
		{
			return dig[886] ?? A(886, 34180, 4);
		}
		/// <summary>
		/// The third argument here, 1, is the smallest value used; 34184 + 1 = 34185 still lines up
		/// with iC's second argument.
		/// </summary>
		public static string ib()
		{
			return dig[887] ?? A(887, 34184, 1);
		}
		public static string iC()
		{
			return dig[888] ?? A(888, 34185, 4);
		}
		public static string ic()
		{
			return dig[889] ?? A(889, 34189, 5);
		}
		public static string iD()
		{
			return dig[890] ?? A(890, 34194, 1);
		}
		public static string id()
		{
			return dig[891] ?? A(891, 34195, 15);
		}
		public static string iE()
		{
			return dig[892] ?? A(892, 34210, 17);
		}
		public static string ie()
		{
			return dig[893] ?? A(893, 34227, 6);
		}
		public static string iF()
		{
			return dig[894] ?? A(894, 34233, 15);
		}
		/// <summary>
		/// The @ prefix lets the keyword if serve as a method name; C# callers write ath.@if(), and
		/// the name stored for the method is plain if.
		/// </summary>
		public static string @if()
		{
			return dig[895] ?? A(895, 34248, 11);
		}
		public static string iG()
		{
			return dig[896] ?? A(896, 34259, 21);
		}
		public static string ig()
		{
			return dig[897] ?? A(897, 34280, 18);
		}
		public static string iH()
		{
			return dig[898] ?? A(898, 34298, 29);
		}
		public static string ih()
		{
			return dig[899] ?? A(899, 34327, 20);
		}
		public static string iI()
		{
			return dig[900] ?? A(900, 34347, 29);
		}
		public static string ii()
		{
			return dig[901] ?? A(901, 34376, 1);
		}
		public static string iJ()
		{
			return dig[902] ?? A(902, 34377, 8);
		}
		public static string ij()
		{
			return dig[903] ?? A(903, 34385, 3);
		}
		public static string iK()
		{
			return dig[904] ?? A(904, 34388, 2);
		}
		public static string ik()
		{
			return dig[905] ?? A(905, 34390, 16);
		}
		public static string iL()
		{
			return dig[906] ?? A(906, 34406, 17);
		}
		public static string il()
		{
			return dig[907] ?? A(907, 34423, 6);
		}
		public static string iM()
		{
			return dig[908] ?? A(908, 34429, 11);
		}
		public static string im()
		{
			return dig[909] ?? A(909, 34440, 3);
		}
		public static string iN()
		{
			return dig[910] ?? A(910, 34443, 3);
		}
		public static string @in()
		{
			return dig[911] ?? A(911, 34446, 8);
		}
		public static string iO()
		{
			return dig[912] ?? A(912, 34454, 1);
		}
		public static string io()
		{
			return dig[913] ?? A(913, 34455, 15);
		}
		public static string iP()
		{
			return dig[914] ?? A(914, 34470, 5);
		}
		public static string ip()
		{
			return dig[915] ?? A(915, 34475, 4);
		}
		public static string iQ()
		{
			return dig[916] ?? A(916, 34479, 1);
		}
		public static string iq()
		{
			return dig[917] ?? A(917, 34480, 7);
		}
		public static string iR()
		{
			return dig[918] ?? A(918, 34487, 10);
		}
		public static string ir()
		{
			return dig[919] ?? A(919, 34497, 7);
		}
		public static string iS()
		{
			return dig[920] ?? A(920, 34504, 11);
		}
		public static string @is()
		{
			return dig[921] ?? A(921, 34515, 8);
		}
		public static string iT()
		{
			return dig[922] ?? A(922, 34523, 7);
		}
		public static string it()
		{
			return dig[923] ?? A(923, 34530, 15);
		}
		public static string iU()
		{
			return dig[924] ?? A(924, 34545, 12);
		}
		public static string iu()
		{
			return dig[925] ?? A(925, 34557, 6);
		}
		public static string iV()
		{
			return dig[926] ?? A(926, 34563, 4);
		}
		public static string iv()
		{
			return dig[927] ?? A(927, 34567, 6);
		}
		public static string iW()
		{
			return dig[928] ?? A(928, 34573, 6);
		}
		public static string iw()
		{
			return dig[929] ?? A(929, 34579, 5);
		}
		public static string iX()
		{
			return dig[930] ?? A(930, 34584, 6);
		}
		public static string ix()
		{
			return dig[931] ?? A(931, 34590, 15);
		}
		public static string iY()
		{
			return dig[932] ?? A(932, 34605, 7);
		}
		public static string iy()
		{
			return dig[933] ?? A(933, 34612, 6);
		}
		public static string iZ()
		{
			return dig[934] ?? A(934, 34618, 15);
		}
		public static string iz()
		{
			return dig[935] ?? A(935, 34633, 6);
		}
		public static string JA()
		{
			return dig[936] ?? A(936, 34639, 5);
		}
		public static string Ja()
		{
			return dig[937] ?? A(937, 34644, 6);
		}
		public static string JB()
		{
			return dig[938] ?? A(938, 34650, 9);
		}
		public static string Jb()
		{
			return dig[939] ?? A(939, 34659, 8);
		}
		public static string JC()
		{
			return dig[940] ?? A(940, 34667, 4);
		}
		public static string Jc()
		{
			return dig[941] ?? A(941, 34671, 6);
		}
		public static string JD()
		{
			return dig[942] ?? A(942, 34677, 9);
		}
		public static string Jd()
		{
			return dig[943] ?? A(943, 34686, 5);
		}
		public static string JE()
		{
			return dig[944] ?? A(944, 34691, 3);
		}
		public static string Je()
		{
			return dig[945] ?? A(945, 34694, 6);
		}
		public static string JF()
		{
			return dig[946] ?? A(946, 34700, 6);
		}
		public static string Jf()
		{
			return dig[947] ?? A(947, 34706, 6);
		}
		public static string JG()
		{
			return dig[948] ?? A(948, 34712, 7);
		}
		public static string Jg()
		{
			return dig[949] ?? A(949, 34719, 20);
		}
		public static string JH()
		{
			return dig[950] ?? A(950, 34739, 7);
		}
		public static string Jh()
		{
			return dig[951] ?? A(951, 34746, 37);
		}
		/// <summary>
		/// 34783 + 570 = 35353, which Ji takes next; wide pairs like this one are interleaved with
		/// much shorter ones.
		/// </summary>
		public static string JI()
		{
			return dig[952] ?? A(952, 34783, 570);
		}
		public static string Ji()
		{
			return dig[953] ?? A(953, 35353, 18);
		}
		public static string JJ()
		{
			return dig[954] ?? A(954, 35371, 240);
		}
		public static string Jj()
		{
			return dig[955] ?? A(955, 35611, 15);
		}
		public static string JK()
		{
			return dig[956] ?? A(956, 35626, 48);
		}
		public static string Jk()
		{
			return dig[957] ?? A(957, 35674, 18);
		}
		/// <summary>
		/// 35692 + 524 = 36216, the second argument of Jl.
		/// </summary>
		public static string JL()
		{
			return dig[958] ?? A(958, 35692, 524);
		}
		public static string Jl()
		{
			return dig[959] ?? A(959, 36216, 23);
		}
		public static string JM()
		{
			return dig[960] ?? A(960, 36239, 10);
		}
		public static string Jm()
		{
			return dig[961] ?? A(961, 36249, 2);
		}
		public static string JN()
		{
			return dig[962] ?? A(962, 36251, 15);
		}
		public static string Jn()
		{
			return dig[963] ?? A(963, 36266, 44);
		}
		public static string JO()
		{
			return dig[964] ?? A(964, 36310, 16);
		}
		public static string Jo()
		{
			return dig[965] ?? A(965, 36326, 22);
		}
		public static string JP()
		{
			return dig[966] ?? A(966, 36348, 55);
		}
		public static string Jp()
		{
			return dig[967] ?? A(967, 36403, 19);
		}
		public static string JQ()
		{
			return dig[968] ?? A(968, 36422, 5);
		}
		public static string Jq()
		{
			return dig[969] ?? A(969, 36427, 7);
		}
		public static string JR()
		{
			return dig[970] ?? A(970, 36434, 9);
		}
		public static string Jr()
		{
			return dig[971] ?? A(971, 36443, 4);
		}
		public static string JS()
		{
			return dig[972] ?? A(972, 36447, 11);
		}
		public static string Js()
		{
			return dig[973] ?? A(973, 36458, 56);
		}
		public static string JT()
		{
			return dig[974] ?? A(974, 36514, 3);
		}
		public static string Jt()
		{
			return dig[975] ?? A(975, 36517, 15);
		}
		public static string JU()
		{
			return dig[976] ?? A(976, 36532, 9);
		}
		public static string Ju()
		{
			return dig[977] ?? A(977, 36541, 10);
		}
		public static string JV()
		{
			return dig[978] ?? A(978, 36551, 8);
		}
		public static string Jv()
		{
			return dig[979] ?? A(979, 36559, 8);
		}
		public static string JW()
		{
			return dig[980] ?? A(980, 36567, 18);
		}
		public static string Jw()
		{
			return dig[981] ?? A(981, 36585, 80);
		}
		public static string JX()
		{
			return dig[982] ?? A(982, 36665, 16);
		}
		/// <summary>
		/// Around here the third arguments alternate between values near 17 and values near 73, and
		/// the sums still chain: 36681 + 73 = 36754 for JY, then 36754 + 18 = 36772 for Jy.
		/// </summary>
		public static string Jx()
		{
			return dig[983] ?? A(983, 36681, 73);
		}
		public static string JY()
		{
			return dig[984] ?? A(984, 36754, 18);
		}
		public static string Jy()
		{
			return dig[985] ?? A(985, 36772, 75);
		}
		public static string JZ()
		{
			return dig[986] ?? A(986, 36847, 17);
		}
		public static string Jz()
		{
			return dig[987] ?? A(987, 36864, 73);
		}
		public static string jA()
		{
			return dig[988] ?? A(988, 36937, 17);
		}
		public static string ja()
		{
			return dig[989] ?? A(989, 36954, 17);
		}
		public static string jB()
		{
			return dig[990] ?? A(990, 36971, 73);
		}
		public static string jb()
		{
			return dig[991] ?? A(991, 37044, 17);
		}
		public static string jC()
		{
			return dig[992] ?? A(992, 37061, 11);
		}
		public static string jc()
		{
			return dig[993] ?? A(993, 37072, 13);
		}
		public static string jD()
		{
			return dig[994] ?? A(994, 37085, 12);
		}
		public static string jd()
		{
			return dig[995] ?? A(995, 37097, 2);
		}
		public static string jE()
		{
			return dig[996] ?? A(996, 37099, 4);
		}
		public static string je()
		{
			return dig[997] ?? A(997, 37103, 4);
		}
		public static string jF()
		{
			return dig[998] ?? A(998, 37107, 82);
		}
		public static string jf()
		{
			return dig[999] ?? A(999, 37189, 6);
		}
		/// <summary>
		/// The index passes 1000 here, and dig's index and A's first argument stay equal.
		/// </summary>
		public static string jG()
		{
			return dig[1000] ?? A(1000, 37195, 28);
		}
		public static string jg()
		{
			return dig[1001] ?? A(1001, 37223, 74);
		}
		public static string jH()
		{
			return dig[1002] ?? A(1002, 37297, 10);
		}
		public static string jh()
		{
			return dig[1003] ?? A(1003, 37307, 7);
		}
		public static string jI()
		{
			return dig[1004] ?? A(1004, 37314, 76);
		}
		public static string ji()
		{
			return dig[1005] ?? A(1005, 37390, 12);
		}
		public static string jJ()
		{
			return dig[1006] ?? A(1006, 37402, 74);
		}
		public static string jj()
		{
			return dig[1007] ?? A(1007, 37476, 11);
		}
		public static string jK()
		{
			return dig[1008] ?? A(1008, 37487, 11);
		}
		public static string jk()
		{
			return dig[1009] ?? A(1009, 37498, 74);
		}
		public static string jL()
		{
			return dig[1010] ?? A(1010, 37572, 11);
		}
		public static string jl()
		{
			return dig[1011] ?? A(1011, 37583, 11);
		}
		public static string jM()
		{
			return dig[1012] ?? A(1012, 37594, 15);
		}
		public static string jm()
		{
			return dig[1013] ?? A(1013, 37609, 8);
		}
		public static string jN()
		{
			return dig[1014] ?? A(1014, 37617, 14);
		}
		public static string jn()
		{
			return dig[1015] ?? A(1015, 37631, 12);
		}
		public static string jO()
		{
			return dig[1016] ?? A(1016, 37643, 4);
		}
		public static string jo()
		{
			return dig[1017] ?? A(1017, 37647, 7);
		}
		public static string jP()
		{
			return dig[1018] ?? A(1018, 37654, 22);
		}
		public static string jp()
		{
			return dig[1019] ?? A(1019, 37676, 9);
		}
		public static string jQ()
		{
			return dig[1020] ?? A(1020, 37685, 35);
		}
		public static string jq()
		{
			return dig[1021] ?? A(1021, 37720, 36);
		}
		public static string jR()
		{
			return dig[1022] ?? A(1022, 37756, 16);
		}
		public static string jr()
		{
			return dig[1023] ?? A(1023, 37772, 3);
		}
		public static string jS()
		{
			return dig[1024] ?? A(1024, 37775, 6);
		}
		public static string js()
		{
			return dig[1025] ?? A(1025, 37781, 16);
		}
		public static string jT()
		{
			return dig[1026] ?? A(1026, 37797, 21);
		}
		public static string jt()
		{
			return dig[1027] ?? A(1027, 37818, 6);
		}
		public static string jU()
		{
			return dig[1028] ?? A(1028, 37824, 4);
		}
		/// <summary>
		/// Another third argument of 1: 37828 + 1 = 37829, the value jV starts from.
		/// </summary>
		public static string ju()
		{
			return dig[1029] ?? A(1029, 37828, 1);
		}
		public static string jV()
		{
			return dig[1030] ?? A(1030, 37829, 8);
		}
		public static string jv()
		{
			return dig[1031] ?? A(1031, 37837, 16);
		}
		public static string jW()
		{
			return dig[1032] ?? A(1032, 37853, 3);
		}
		public static string jw()
		{
			return dig[1033] ?? A(1033, 37856, 16);
		}
		public static string jX()
		{
			return dig[1034] ?? A(1034, 37872, 4);
		}
		public static string jx()
		{
			return dig[1035] ?? A(1035, 37876, 8);
		}
		public static string jY()
		{
			return dig[1036] ?? A(1036, 37884, 2);
		}
		public static string jy()
		{
			return dig[1037] ?? A(1037, 37886, 3);
		}
		public static string jZ()
		{
			return dig[1038] ?? A(1038, 37889, 3);
		}
		public static string jz()
		{
			return dig[1039] ?? A(1039, 37892, 10);
		}
		public static string KA()
		{
			return dig[1040] ?? A(1040, 37902, 7);
		}
		public static string Ka()
		{
			return dig[1041] ?? A(1041, 37909, 7);
		}
		public static string KB()
		{
			return dig[1042] ?? A(1042, 37916, 9);
		}
		public static string Kb()
		{
			return dig[1043] ?? A(1043, 37925, 5);
		}
		public static string KC()
		{
			return dig[1044] ?? A(1044, 37930, 10);
		}
		public static string Kc()
		{
			return dig[1045] ?? A(1045, 37940, 3);
		}
		public static string KD()
		{
			return dig[1046] ?? A(1046, 37943, 7);
		}
		public static string Kd()
		{
			return dig[1047] ?? A(1047, 37950, 7);
		}
		public static string KE()
		{
			return dig[1048] ?? A(1048, 37957, 3);
		}
		public static string Ke()
		{
			return dig[1049] ?? A(1049, 37960, 5);
		}
		public static string KF()
		{
			return dig[1050] ?? A(1050, 37965, 3);
		}
		public static string Kf()
		{
			return dig[1051] ?? A(1051, 37968, 6);
		}
		public static string KG()
		{
			return dig[1052] ?? A(1052, 37974, 11);
		}
		public static string Kg()
		{
			return dig[1053] ?? A(1053, 37985, 10);
		}
		public static string KH()
		{
			return dig[1054] ?? A(1054, 37995, 6);
		}
		public static string Kh()
		{
			return dig[1055] ?? A(1055, 38001, 5);
		}
		public static string KI()
		{
			return dig[1056] ?? A(1056, 38006, 7);
		}
		public static string Ki()
		{
			return dig[1057] ?? A(1057, 38013, 5);
		}
		/// <summary>
		/// 38018 + 2 = 38020, taken next by Kj; changing any single third argument would break the
		/// equality with the following method's second argument.
		/// </summary>
		public static string KJ()
		{
			return dig[1058] ?? A(1058, 38018, 2);
		}
		public static string Kj()
		{
			return dig[1059] ?? A(1059, 38020, 8);
		}
		public static string KK()
		{
			return dig[1060] ?? A(1060, 38028, 6);
		}
		public static string Kk()
		{
			return dig[1061] ?? A(1061, 38034, 4);
		}
		public static string KL()
		{
			return dig[1062] ?? A(1062, 38038, 10);
		}
		public static string Kl()
		{
			return dig[1063] ?? A(1063, 38048, 4);
		}
		public static string KM()
		{
			return dig[1064] ?? A(1064, 38052, 8);
		}
		public static string Km()
		{
			return dig[1065] ?? A(1065, 38060, 4);
		}
		public static string KN()
		{
			return dig[1066] ?? A(1066, 38064, 5);
		}
		public static string Kn()
		{
			return dig[1067] ?? A(1067, 38069, 9);
		}
		public static string KO()
		{
			return dig[1068] ?? A(1068, 38078, 7);
		}
		public static string Ko()
		{
			return dig[1069] ?? A(1069, 38085, 6);
		}
		public static string KP()
		{
			return dig[1070] ?? A(1070, 38091, 7);
		}
		public static string Kp()
		{
			return dig[1071] ?? A(1071, 38098, 9);
		}
		public static string KQ()
		{
			return dig[1072] ?? A(1072, 38107, 8);
		}
		public static string Kq()
		{
			return dig[1073] ?? A(1073, 38115, 9);
		}
		public static string KR()
		{
			return dig[1074] ?? A(1074, 38124, 9);
		}
		public static string Kr()
		{
			return dig[1075] ?? A(1075, 38133, 9);
		}
		public static string KS()
		{
			return dig[1076] ?? A(1076, 38142, 6);
		}
		public static string Ks()
		{
			return dig[1077] ?? A(1077, 38148, 17);
		}
		public static string KT()
		{
			return dig[1078] ?? A(1078, 38165, 12);
		}
		public static string Kt()
		{
			return dig[1079] ?? A(1079, 38177, 4);
		}
		public static string KU()
		{
			return dig[1080] ?? A(1080, 38181, 9);
		}
		public static string Ku()
		{
			return dig[1081] ?? A(1081, 38190, 6);
		}
		public static string KV()
		{
			return dig[1082] ?? A(1082, 38196, 12);
		}
		public static string Kv()
		{
			return dig[1083] ?? A(1083, 38208, 6);
		}
		public static string KW()
		{
			return dig[1084] ?? A(1084, 38214, 8);
		}
		public static string Kw()
		{
			return dig[1085] ?? A(1085, 38222, 10);
		}
		public static string KX()
		{
			return dig[1086] ?? A(1086, 38232, 8);
		}
		public static string Kx()
		{
			return dig[1087] ?? A(1087, 38240, 9);
		}
		public static string KY()
		{
			return dig[1088] ?? A(1088, 38249, 4);
		}
		public static string Ky()
		{
			return dig[1089] ?? A(1089, 38253, 5);
		}
		public static string KZ()
		{
			return dig[1090] ?? A(1090, 38258, 4);
		}
		public static string Kz()
		{
			return dig[1091] ?? A(1091, 38262, 5);
		}
		public static string kA()
		{
			return dig[1092] ?? A(1092, 38267, 4);
		}
		public static string ka()
		{
			return dig[1093] ?? A(1093, 38271, 5);
		}
		public static string kB()
		{
			return dig[1094] ?? A(1094, 38276, 9);
		}
		public static string kb()
		{
			return dig[1095] ?? A(1095, 38285, 9);
		}
		public static string kC()
		{
			return dig[1096] ?? A(1096, 38294, 5);
		}
		public static string kc()
		{
			return dig[1097] ?? A(1097, 38299, 11);
		}
		public static string kD()
		{
			return dig[1098] ?? A(1098, 38310, 12);
		}
		public static string kd()
		{
			return dig[1099] ?? A(1099, 38322, 6);
		}
		public static string kE()
		{
			return dig[1100] ?? A(1100, 38328, 12);
		}
		public static string ke()
		{
			return dig[1101] ?? A(1101, 38340, 2);
		}
		public static string kF()
		{
			return dig[1102] ?? A(1102, 38342, 2);
		}
		public static string kf()
		{
			return dig[1103] ?? A(1103, 38344, 12);
		}
		public static string kG()
		{
			return dig[1104] ?? A(1104, 38356, 3);
		}
		public static string kg()
		{
			return dig[1105] ?? A(1105, 38359, 13);
		}
		/// <summary>
		/// kH and kh each pass 2: 38372 + 2 = 38374 and 38374 + 2 = 38376, after which kI passes 18
		/// and reaches 38394.
		/// </summary>
		public static string kH()
		{
			return dig[1106] ?? A(1106, 38372, 2);
		}
		public static string kh()
		{
			return dig[1107] ?? A(1107, 38374, 2);
		}
		public static string kI()
		{
			return dig[1108] ?? A(1108, 38376, 18);
		}
		public static string ki()
		{
			return dig[1109] ?? A(1109, 38394, 2);
		}
		public static string kJ()
		{
			return dig[1110] ?? A(1110, 38396, 2);
		}
		public static string kj()
		{
			return dig[1111] ?? A(1111, 38398, 2);
		}
		public static string kK()
		{
			return dig[1112] ?? A(1112, 38400, 3);
		}
		public static string kk()
		{
			return dig[1113] ?? A(1113, 38403, 16);
		}
		public static string kL()
		{
			return dig[1114] ?? A(1114, 38419, 2);
		}
		public static string kl()
		{
			return dig[1115] ?? A(1115, 38421, 9);
		}
		public static string kM()
		{
			return dig[1116] ?? A(1116, 38430, 9);
		}
		public static string km()
		{
			return dig[1117] ?? A(1117, 38439, 10);
		}
		public static string kN()
		{
			return dig[1118] ?? A(1118, 38449, 7);
		}
		public static string kn()
		{
			return dig[1119] ?? A(1119, 38456, 4);
		}
		public static string kO()
		{
			return dig[1120] ?? A(1120, 38460, 2);
		}
		public static string ko()
		{
			return dig[1121] ?? A(1121, 38462, 4);
		}
		public static string kP()
		{
			return dig[1122] ?? A(1122, 38466, 3);
		}
		public static string kp()
		{
			return dig[1123] ?? A(1123, 38469, 3);
		}
		public static string kQ()
		{
			return dig[1124] ?? A(1124, 38472, 3);
		}
		public static string kq()
		{
			return dig[1125] ?? A(1125, 38475, 3);
		}
		/// <summary>
		/// kR passes 10 between runs of 3: 38478 + 10 = 38488, the second argument of kr.
		/// </summary>
		public static string kR()
		{
			return dig[1126] ?? A(1126, 38478, 10);
		}
		public static string kr()
		{
			return dig[1127] ?? A(1127, 38488, 7);
		}
		public static string kS()
		{
			return dig[1128] ?? A(1128, 38495, 4);
		}
		public static string ks()
		{
			return dig[1129] ?? A(1129, 38499, 4);
		}
		public static string kT()
		{
			return dig[1130] ?? A(1130, 38503, 3);
		}
		public static string kt()
		{
			return dig[1131] ?? A(1131, 38506, 6);
		}
		public static string kU()
		{
			return dig[1132] ?? A(1132, 38512, 3);
		}
		public static string ku()
		{
			return dig[1133] ?? A(1133, 38515, 3);
		}
		public static string kV()
		{
			return dig[1134] ?? A(1134, 38518, 4);
		}
		public static string kv()
		{
			return dig[1135] ?? A(1135, 38522, 8);
		}
		public static string kW()
		{
			return dig[1136] ?? A(1136, 38530, 5);
		}
		public static string kw()
		{
			return dig[1137] ?? A(1137, 38535, 7);
		}
		public static string kX()
		{
			return dig[1138] ?? A(1138, 38542, 9);
		}
		public static string kx()
		{
			return dig[1139] ?? A(1139, 38551, 5);
		}
		public static string kY()
		{
			return dig[1140] ?? A(1140, 38556, 8);
		}
		public static string ky()
		{
			return dig[1141] ?? A(1141, 38564, 6);
		}
		public static string kZ()
		{
			return dig[1142] ?? A(1142, 38570, 9);
		}
		public static string kz()
		{
			return dig[1143] ?? A(1143, 38579, 3);
		}
		public static string LA()
		{
			return dig[1144] ?? A(1144, 38582, 5);
		}
		public static string La()
		{
			return dig[1145] ?? A(1145, 38587, 4);
		}
		public static string LB()
		{
			return dig[1146] ?? A(1146, 38591, 13);
		}
		public static string Lb()
		{
			return dig[1147] ?? A(1147, 38604, 4);
		}
		public static string LC()
		{
			return dig[1148] ?? A(1148, 38608, 6);
		}
		/// <summary>
		/// The last accessor in this part: index 1149, second argument 38614, third argument 5, so
		/// the chain closes at 38614 + 5 = 38619. A method added after it would keep the pattern
		/// only by using index 1150 and second argument 38619.
		/// </summary>
		public static string Lc()
		{
			return dig[1149] ?? A(1149, 38614, 5);
		}
	}
}
