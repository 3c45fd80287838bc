/*
 * Returns 385 strings on demand, one per static method, each tied to its own slot of the ats array
 * from 386 through 770 in declaration order. Each method first reads its slot and returns any
 * non-null entry as is; only a null slot leads to a call to A with three integers: the slot
 * number, a start value and a length. The start and length pairs chain end to end, because each
 * start equals the previous start plus the previous length, so together they cover 12019 up to
 * 22653 with no gap and no overlap. The methods share no state beyond ats and never call one
 * another, so they can be called in any order.
 */
namespace la;

internal partial class mz
{
	/// <summary>
	/// Opens the chain at slot 386 and start 12019; 12019 plus its length 28 gives 12047, the start
	/// passed by the next method, and every later start is derived the same way.
	/// </summary>
	public static string dL()
	{
		// With the null-coalescing operator, A runs only when ats[386] is null, and whatever A
		// returns, null included, is passed back unchanged; the check is repeated on every call,
		// so a slot that stays null sends every call to A again.
		return ats[386] ?? A(386, 12019, 28);
	}

	public static string dl()
	{
		// Slot 387 starts at 12047, which is 12019 + 28, and spans 11, so it covers 12047 to 12057
		// and stops right where dM begins at 12058.
		return ats[387] ?? A(387, 12047, 11);
	}

	public static string dM()
	{
		return ats[388] ?? A(388, 12058, 33);
	}

	public static string dm()
	{
		return ats[389] ?? A(389, 12091, 12);
	}

	public static string dN()
	{
		// Length 47 here moves the next start from 12103 to 12150; changing any length without
		// shifting every later start would break the chain that the rest of the file keeps.
		return ats[390] ?? A(390, 12103, 47);
	}

	public static string dn()
	{
		return ats[391] ?? A(391, 12150, 16);
	}

	public static string dO()
	{
		return ats[392] ?? A(392, 12166, 9);
	}

	public static string @do()
	{
		return ats[393] ?? A(393, 12175, 8);
	}

	public static string dP()
	{
		return ats[394] ?? A(394, 12183, 26);
	}

	public static string dp()
	{
		// Slot 395 takes the range 12209 to 12215; 12209 + 7 = 12216, the start used by slot 396.
		return ats[395] ?? A(395, 12209, 7);
	}

	public static string dQ()
	{
		return ats[396] ?? A(396, 12216, 32);
	}

	public static string dq()
	{
		return ats[397] ?? A(397, 12248, 11);
	}

	public static string dR()
	{
		return ats[398] ?? A(398, 12259, 12);
	}

	public static string dr()
	{
		return ats[399] ?? A(399, 12271, 22);
	}

	public static string dS()
	{
		return ats[400] ?? A(400, 12293, 16);
	}

	public static string ds()
	{
		return ats[401] ?? A(401, 12309, 14);
	}

	public static string dT()
	{
		return ats[402] ?? A(402, 12323, 13);
	}

	public static string dt()
	{
		return ats[403] ?? A(403, 12336, 12);
	}

	public static string dU()
	{
		return ats[404] ?? A(404, 12348, 12);
	}

	public static string du()
	{
		return ats[405] ?? A(405, 12360, 8);
	}

	public static string dV()
	{
		return ats[406] ?? A(406, 12368, 7);
	}

	public static string dv()
	{
		return ats[407] ?? A(407, 12375, 10);
	}

	public static string dW()
	{
		return ats[408] ?? A(408, 12385, 8);
	}

	public static string dw()
	{
		// The pair 12393 and 45 gives 12438, and the next three lengths, 53, 59 and 65, grow by
		// six each time: 12438 + 53 = 12491, 12491 + 59 = 12550, 12550 + 65 = 12615.
		return ats[409] ?? A(409, 12393, 45);
	}

	public static string dX()
	{
		return ats[410] ?? A(410, 12438, 53);
	}

	public static string dx()
	{
		return ats[411] ?? A(411, 12491, 59);
	}

	public static string dY()
	{
		return ats[412] ?? A(412, 12550, 65);
	}

	public static string dy()
	{
		// Length 1 is the smallest passed anywhere in the file; here 12615 + 1 = 12616, so this
		// range holds a single position before dZ takes over at 12616.
		return ats[413] ?? A(413, 12615, 1);
	}

	public static string dZ()
	{
		return ats[414] ?? A(414, 12616, 3);
	}

	public static string dz()
	{
		return ats[415] ?? A(415, 12619, 7);
	}

	public static string EA()
	{
		return ats[416] ?? A(416, 12626, 13);
	}

	public static string Ea()
	{
		return ats[417] ?? A(417, 12639, 6);
	}

	public static string EB()
	{
		return ats[418] ?? A(418, 12645, 5);
	}

	public static string Eb()
	{
		return ats[419] ?? A(419, 12650, 12);
	}

	public static string EC()
	{
		return ats[420] ?? A(420, 12662, 23);
	}

	public static string Ec()
	{
		return ats[421] ?? A(421, 12685, 55);
	}

	public static string ED()
	{
		return ats[422] ?? A(422, 12740, 52);
	}

	public static string Ed()
	{
		// Slot 423 has length 124, so its range runs from 12792 to 12915 and EE starts at 12916.
		return ats[423] ?? A(423, 12792, 124);
	}

	public static string EE()
	{
		return ats[424] ?? A(424, 12916, 19);
	}

	public static string Ee()
	{
		return ats[425] ?? A(425, 12935, 30);
	}

	public static string EF()
	{
		return ats[426] ?? A(426, 12965, 20);
	}

	public static string Ef()
	{
		// Another length-1 range, covering only 12985; the next start, 12986, is one higher.
		return ats[427] ?? A(427, 12985, 1);
	}

	public static string EG()
	{
		return ats[428] ?? A(428, 12986, 57);
	}

	public static string Eg()
	{
		return ats[429] ?? A(429, 13043, 63);
	}

	public static string EH()
	{
		return ats[430] ?? A(430, 13106, 24);
	}

	public static string Eh()
	{
		return ats[431] ?? A(431, 13130, 17);
	}

	public static string EI()
	{
		return ats[432] ?? A(432, 13147, 15);
	}

	public static string Ei()
	{
		return ats[433] ?? A(433, 13162, 15);
	}

	public static string EJ()
	{
		// Slots 434 and 435 both use length 3, at 13177 and 13180, so together they cover 13177 to
		// 13182 before EK starts at 13183.
		return ats[434] ?? A(434, 13177, 3);
	}

	public static string Ej()
	{
		return ats[435] ?? A(435, 13180, 3);
	}

	public static string EK()
	{
		return ats[436] ?? A(436, 13183, 23);
	}

	public static string Ek()
	{
		return ats[437] ?? A(437, 13206, 13);
	}

	public static string EL()
	{
		return ats[438] ?? A(438, 13219, 1);
	}

	public static string El()
	{
		return ats[439] ?? A(439, 13220, 5);
	}

	public static string EM()
	{
		return ats[440] ?? A(440, 13225, 45);
	}

	public static string Em()
	{
		return ats[441] ?? A(441, 13270, 49);
	}

	public static string EN()
	{
		return ats[442] ?? A(442, 13319, 4);
	}

	public static string En()
	{
		return ats[443] ?? A(443, 13323, 4);
	}

	public static string EO()
	{
		return ats[444] ?? A(444, 13327, 68);
	}

	public static string Eo()
	{
		return ats[445] ?? A(445, 13395, 11);
	}

	public static string EP()
	{
		// Slot 446 spans 293 positions, from 13406 to 13698, so Ep starts at 13406 + 293 = 13699.
		return ats[446] ?? A(446, 13406, 293);
	}

	public static string Ep()
	{
		return ats[447] ?? A(447, 13699, 8);
	}

	public static string EQ()
	{
		return ats[448] ?? A(448, 13707, 8);
	}

	public static string Eq()
	{
		return ats[449] ?? A(449, 13715, 5);
	}

	public static string ER()
	{
		return ats[450] ?? A(450, 13720, 8);
	}

	public static string Er()
	{
		return ats[451] ?? A(451, 13728, 8);
	}

	/// <summary>
	/// This is the third of three length-8 ranges in a row: ER at 13720, Er at 13728 and ES at
	/// 13736 are each 8 apart, and Es then starts at 13744.
	/// </summary>
	public static string ES()
	{
		return ats[452] ?? A(452, 13736, 8);
	}

	public static string Es()
	{
		return ats[453] ?? A(453, 13744, 11);
	}

	public static string ET()
	{
		return ats[454] ?? A(454, 13755, 9);
	}

	public static string Et()
	{
		return ats[455] ?? A(455, 13764, 35);
	}

	public static string EU()
	{
		return ats[456] ?? A(456, 13799, 9);
	}

	public static string Eu()
	{
		return ats[457] ?? A(457, 13808, 21);
	}

	public static string EV()
	{
		return ats[458] ?? A(458, 13829, 11);
	}

	public static string Ev()
	{
		return ats[459] ?? A(459, 13840, 12);
	}

	public static string EW()
	{
		return ats[460] ?? A(460, 13852, 9);
	}

	public static string Ew()
	{
		return ats[461] ?? A(461, 13861, 11);
	}

	public static string EX()
	{
		return ats[462] ?? A(462, 13872, 6);
	}

	public static string Ex()
	{
		return ats[463] ?? A(463, 13878, 26);
	}

	public static string EY()
	{
		return ats[464] ?? A(464, 13904, 23);
	}

	public static string Ey()
	{
		return ats[465] ?? A(465, 13927, 21);
	}

	public static string EZ()
	{
		return ats[466] ?? A(466, 13948, 8);
	}

	public static string Ez()
	{
		return ats[467] ?? A(467, 13956, 21);
	}

	public static string eA()
	{
		return ats[468] ?? A(468, 13977, 14);
	}

	public static string ea()
	{
		return ats[469] ?? A(469, 13991, 18);
	}

	public static string eB()
	{
		// Length 1 again: slot 470 covers only 14009, and eb continues at 14010.
		return ats[470] ?? A(470, 14009, 1);
	}

	public static string eb()
	{
		return ats[471] ?? A(471, 14010, 6);
	}

	public static string eC()
	{
		return ats[472] ?? A(472, 14016, 9);
	}

	public static string ec()
	{
		return ats[473] ?? A(473, 14025, 39);
	}

	public static string eD()
	{
		return ats[474] ?? A(474, 14064, 71);
	}

	public static string ed()
	{
		return ats[475] ?? A(475, 14135, 49);
	}

	public static string eE()
	{
		// Slot 476 runs 78 positions from 14184, so the next start is 14262.
		return ats[476] ?? A(476, 14184, 78);
	}

	public static string ee()
	{
		return ats[477] ?? A(477, 14262, 5);
	}

	public static string eF()
	{
		return ats[478] ?? A(478, 14267, 8);
	}

	public static string ef()
	{
		return ats[479] ?? A(479, 14275, 9);
	}

	public static string eG()
	{
		return ats[480] ?? A(480, 14284, 7);
	}

	public static string eg()
	{
		return ats[481] ?? A(481, 14291, 7);
	}

	public static string eH()
	{
		return ats[482] ?? A(482, 14298, 7);
	}

	public static string eh()
	{
		return ats[483] ?? A(483, 14305, 8);
	}

	public static string eI()
	{
		return ats[484] ?? A(484, 14313, 8);
	}

	public static string ei()
	{
		return ats[485] ?? A(485, 14321, 9);
	}

	public static string eJ()
	{
		return ats[486] ?? A(486, 14330, 10);
	}

	public static string ej()
	{
		return ats[487] ?? A(487, 14340, 69);
	}

	public static string eK()
	{
		return ats[488] ?? A(488, 14409, 12);
	}

	public static string ek()
	{
		return ats[489] ?? A(489, 14421, 28);
	}

	public static string eL()
	{
		return ats[490] ?? A(490, 14449, 8);
	}

	public static string el()
	{
		return ats[491] ?? A(491, 14457, 9);
	}

	public static string eM()
	{
		return ats[492] ?? A(492, 14466, 9);
	}

	public static string em()
	{
		return ats[493] ?? A(493, 14475, 5);
	}

	public static string eN()
	{
		return ats[494] ?? A(494, 14480, 18);
	}

	public static string en()
	{
		// Length 2 keeps this range to 14498 and 14499; eO begins at 14500.
		return ats[495] ?? A(495, 14498, 2);
	}

	public static string eO()
	{
		return ats[496] ?? A(496, 14500, 45);
	}

	public static string eo()
	{
		return ats[497] ?? A(497, 14545, 33);
	}

	public static string eP()
	{
		return ats[498] ?? A(498, 14578, 4);
	}

	public static string ep()
	{
		return ats[499] ?? A(499, 14582, 54);
	}

	public static string eQ()
	{
		// Slot 500 spans 305 positions, from 14636 to 14940; 14636 + 305 = 14941 is the start for
		// slot 501.
		return ats[500] ?? A(500, 14636, 305);
	}

	public static string eq()
	{
		return ats[501] ?? A(501, 14941, 11);
	}

	public static string eR()
	{
		return ats[502] ?? A(502, 14952, 52);
	}

	public static string er()
	{
		return ats[503] ?? A(503, 15004, 9);
	}

	public static string eS()
	{
		return ats[504] ?? A(504, 15013, 17);
	}

	public static string es()
	{
		return ats[505] ?? A(505, 15030, 9);
	}

	public static string eT()
	{
		return ats[506] ?? A(506, 15039, 7);
	}

	public static string et()
	{
		return ats[507] ?? A(507, 15046, 7);
	}

	public static string eU()
	{
		return ats[508] ?? A(508, 15053, 9);
	}

	public static string eu()
	{
		return ats[509] ?? A(509, 15062, 16);
	}

	public static string eV()
	{
		return ats[510] ?? A(510, 15078, 9);
	}

	public static string ev()
	{
		return ats[511] ?? A(511, 15087, 14);
	}

	public static string eW()
	{
		return ats[512] ?? A(512, 15101, 20);
	}

	public static string ew()
	{
		return ats[513] ?? A(513, 15121, 21);
	}

	public static string eX()
	{
		// Slot 514 covers only 15142, so ex starts at 15143 with length 68 and ends at 15210.
		return ats[514] ?? A(514, 15142, 1);
	}

	public static string ex()
	{
		return ats[515] ?? A(515, 15143, 68);
	}

	public static string eY()
	{
		return ats[516] ?? A(516, 15211, 18);
	}

	public static string ey()
	{
		return ats[517] ?? A(517, 15229, 27);
	}

	public static string eZ()
	{
		return ats[518] ?? A(518, 15256, 24);
	}

	public static string ez()
	{
		// Slots 519 and 523 each cover a single position, 15280 and 15326; the ranges between
		// them, 15281 + 5 = 15286 and 15286 + 29 = 15315, keep the chain unbroken.
		return ats[519] ?? A(519, 15280, 1);
	}

	public static string FA()
	{
		return ats[520] ?? A(520, 15281, 5);
	}

	public static string Fa()
	{
		return ats[521] ?? A(521, 15286, 29);
	}

	public static string FB()
	{
		return ats[522] ?? A(522, 15315, 11);
	}

	public static string Fb()
	{
		return ats[523] ?? A(523, 15326, 1);
	}

	public static string FC()
	{
		return ats[524] ?? A(524, 15327, 5);
	}

	public static string Fc()
	{
		return ats[525] ?? A(525, 15332, 9);
	}

	public static string FD()
	{
		return ats[526] ?? A(526, 15341, 40);
	}

	public static string Fd()
	{
		// Slots 527, 528 and 529 are three long ranges in a row: 15381 + 106 = 15487, 15487 + 156
		// = 15643 and 15643 + 150 = 15793.
		return ats[527] ?? A(527, 15381, 106);
	}

	public static string FE()
	{
		return ats[528] ?? A(528, 15487, 156);
	}

	public static string Fe()
	{
		return ats[529] ?? A(529, 15643, 150);
	}

	public static string FF()
	{
		return ats[530] ?? A(530, 15793, 55);
	}

	public static string Ff()
	{
		return ats[531] ?? A(531, 15848, 6);
	}

	public static string FG()
	{
		return ats[532] ?? A(532, 15854, 8);
	}

	public static string Fg()
	{
		return ats[533] ?? A(533, 15862, 68);
	}

	public static string FH()
	{
		// A length of 101 from 15930 puts the next start at 16031.
		return ats[534] ?? A(534, 15930, 101);
	}

	public static string Fh()
	{
		return ats[535] ?? A(535, 16031, 5);
	}

	public static string FI()
	{
		return ats[536] ?? A(536, 16036, 28);
	}

	public static string Fi()
	{
		return ats[537] ?? A(537, 16064, 24);
	}

	public static string FJ()
	{
		return ats[538] ?? A(538, 16088, 11);
	}

	public static string Fj()
	{
		// Slot 539 runs 180 positions, from 16099 to 16278; FK follows at 16279 with length 2.
		return ats[539] ?? A(539, 16099, 180);
	}

	public static string FK()
	{
		return ats[540] ?? A(540, 16279, 2);
	}

	public static string Fk()
	{
		return ats[541] ?? A(541, 16281, 19);
	}

	public static string FL()
	{
		return ats[542] ?? A(542, 16300, 20);
	}

	public static string Fl()
	{
		return ats[543] ?? A(543, 16320, 6);
	}

	public static string FM()
	{
		return ats[544] ?? A(544, 16326, 29);
	}

	public static string Fm()
	{
		return ats[545] ?? A(545, 16355, 8);
	}

	public static string FN()
	{
		return ats[546] ?? A(546, 16363, 24);
	}

	public static string Fn()
	{
		return ats[547] ?? A(547, 16387, 13);
	}

	public static string FO()
	{
		return ats[548] ?? A(548, 16400, 32);
	}

	public static string Fo()
	{
		return ats[549] ?? A(549, 16432, 8);
	}

	public static string FP()
	{
		return ats[550] ?? A(550, 16440, 7);
	}

	public static string Fp()
	{
		return ats[551] ?? A(551, 16447, 6);
	}

	public static string FQ()
	{
		// Length 52 from 16453 ends at 16504, so Fq's start of 16505 is exactly one past it.
		return ats[552] ?? A(552, 16453, 52);
	}

	public static string Fq()
	{
		return ats[553] ?? A(553, 16505, 11);
	}

	public static string FR()
	{
		return ats[554] ?? A(554, 16516, 11);
	}

	public static string Fr()
	{
		return ats[555] ?? A(555, 16527, 21);
	}

	public static string FS()
	{
		return ats[556] ?? A(556, 16548, 9);
	}

	public static string Fs()
	{
		return ats[557] ?? A(557, 16557, 11);
	}

	public static string FT()
	{
		return ats[558] ?? A(558, 16568, 6);
	}

	public static string Ft()
	{
		return ats[559] ?? A(559, 16574, 8);
	}

	public static string FU()
	{
		return ats[560] ?? A(560, 16582, 31);
	}

	public static string Fu()
	{
		return ats[561] ?? A(561, 16613, 9);
	}

	public static string FV()
	{
		return ats[562] ?? A(562, 16622, 18);
	}

	public static string Fv()
	{
		return ats[563] ?? A(563, 16640, 7);
	}

	public static string FW()
	{
		return ats[564] ?? A(564, 16647, 16);
	}

	public static string Fw()
	{
		return ats[565] ?? A(565, 16663, 9);
	}

	public static string FX()
	{
		return ats[566] ?? A(566, 16672, 7);
	}

	public static string Fx()
	{
		return ats[567] ?? A(567, 16679, 25);
	}

	public static string FY()
	{
		return ats[568] ?? A(568, 16704, 8);
	}

	public static string Fy()
	{
		return ats[569] ?? A(569, 16712, 16);
	}

	public static string FZ()
	{
		return ats[570] ?? A(570, 16728, 6);
	}

	public static string Fz()
	{
		return ats[571] ?? A(571, 16734, 24);
	}

	public static string fA()
	{
		return ats[572] ?? A(572, 16758, 7);
	}

	public static string fa()
	{
		return ats[573] ?? A(573, 16765, 13);
	}

	public static string fB()
	{
		return ats[574] ?? A(574, 16778, 76);
	}

	public static string fb()
	{
		// Slots 575 to 577 carry 202, 135 and 193 positions: 16854 + 202 = 17056, 17056 + 135 =
		// 17191 and 17191 + 193 = 17384.
		return ats[575] ?? A(575, 16854, 202);
	}

	public static string fC()
	{
		return ats[576] ?? A(576, 17056, 135);
	}

	public static string fc()
	{
		return ats[577] ?? A(577, 17191, 193);
	}

	public static string fD()
	{
		return ats[578] ?? A(578, 17384, 10);
	}

	public static string fd()
	{
		return ats[579] ?? A(579, 17394, 97);
	}

	public static string fE()
	{
		return ats[580] ?? A(580, 17491, 12);
	}

	public static string fe()
	{
		return ats[581] ?? A(581, 17503, 18);
	}

	public static string fF()
	{
		return ats[582] ?? A(582, 17521, 9);
	}

	public static string ff()
	{
		return ats[583] ?? A(583, 17530, 28);
	}

	public static string fG()
	{
		return ats[584] ?? A(584, 17558, 8);
	}

	public static string fg()
	{
		// Length 3 from 17566 leads to 17569, where fH's 23-position range begins.
		return ats[585] ?? A(585, 17566, 3);
	}

	public static string fH()
	{
		return ats[586] ?? A(586, 17569, 23);
	}

	public static string fh()
	{
		return ats[587] ?? A(587, 17592, 8);
	}

	public static string fI()
	{
		// Slot 588 spans 185 positions, so 17600 + 185 = 17785 is the start passed by slot 589.
		return ats[588] ?? A(588, 17600, 185);
	}

	public static string fi()
	{
		return ats[589] ?? A(589, 17785, 79);
	}

	public static string fJ()
	{
		return ats[590] ?? A(590, 17864, 17);
	}

	public static string fj()
	{
		return ats[591] ?? A(591, 17881, 25);
	}

	public static string fK()
	{
		return ats[592] ?? A(592, 17906, 18);
	}

	public static string fk()
	{
		return ats[593] ?? A(593, 17924, 18);
	}

	public static string fL()
	{
		// Slot 594 holds 17942 to 17944; fl starts at 17945.
		return ats[594] ?? A(594, 17942, 3);
	}

	public static string fl()
	{
		return ats[595] ?? A(595, 17945, 6);
	}

	public static string fM()
	{
		return ats[596] ?? A(596, 17951, 9);
	}

	public static string fm()
	{
		return ats[597] ?? A(597, 17960, 6);
	}

	public static string fN()
	{
		return ats[598] ?? A(598, 17966, 8);
	}

	public static string fn()
	{
		return ats[599] ?? A(599, 17974, 9);
	}

	public static string fO()
	{
		return ats[600] ?? A(600, 17983, 9);
	}

	public static string fo()
	{
		return ats[601] ?? A(601, 17992, 6);
	}

	public static string fP()
	{
		return ats[602] ?? A(602, 17998, 8);
	}

	public static string fp()
	{
		return ats[603] ?? A(603, 18006, 10);
	}

	public static string fQ()
	{
		return ats[604] ?? A(604, 18016, 7);
	}

	public static string fq()
	{
		return ats[605] ?? A(605, 18023, 9);
	}

	public static string fR()
	{
		return ats[606] ?? A(606, 18032, 6);
	}

	public static string fr()
	{
		return ats[607] ?? A(607, 18038, 8);
	}

	public static string fS()
	{
		return ats[608] ?? A(608, 18046, 9);
	}

	public static string fs()
	{
		// Slot 609 reaches 109 positions past 18055, so slot 610 starts at 18164.
		return ats[609] ?? A(609, 18055, 109);
	}

	public static string fT()
	{
		return ats[610] ?? A(610, 18164, 8);
	}

	public static string ft()
	{
		return ats[611] ?? A(611, 18172, 8);
	}

	public static string fU()
	{
		// 18180 + 83 = 18263, the start for slot 613.
		return ats[612] ?? A(612, 18180, 83);
	}

	public static string fu()
	{
		return ats[613] ?? A(613, 18263, 8);
	}

	public static string fV()
	{
		return ats[614] ?? A(614, 18271, 6);
	}

	public static string fv()
	{
		return ats[615] ?? A(615, 18277, 20);
	}

	public static string fW()
	{
		return ats[616] ?? A(616, 18297, 22);
	}

	public static string fw()
	{
		return ats[617] ?? A(617, 18319, 13);
	}

	public static string fX()
	{
		return ats[618] ?? A(618, 18332, 12);
	}

	public static string fx()
	{
		return ats[619] ?? A(619, 18344, 11);
	}

	public static string fY()
	{
		return ats[620] ?? A(620, 18355, 11);
	}

	public static string fy()
	{
		return ats[621] ?? A(621, 18366, 23);
	}

	public static string fZ()
	{
		return ats[622] ?? A(622, 18389, 10);
	}

	public static string fz()
	{
		return ats[623] ?? A(623, 18399, 54);
	}

	public static string GA()
	{
		return ats[624] ?? A(624, 18453, 10);
	}

	public static string Ga()
	{
		return ats[625] ?? A(625, 18463, 10);
	}

	public static string GB()
	{
		// Length 89 from 18473 ends at 18561, and Gb picks up at 18562.
		return ats[626] ?? A(626, 18473, 89);
	}

	public static string Gb()
	{
		return ats[627] ?? A(627, 18562, 8);
	}

	public static string GC()
	{
		// A 3-position range from 18570; Gc starts at 18573.
		return ats[628] ?? A(628, 18570, 3);
	}

	public static string Gc()
	{
		return ats[629] ?? A(629, 18573, 8);
	}

	public static string GD()
	{
		return ats[630] ?? A(630, 18581, 9);
	}

	public static string Gd()
	{
		return ats[631] ?? A(631, 18590, 11);
	}

	public static string GE()
	{
		return ats[632] ?? A(632, 18601, 19);
	}

	public static string Ge()
	{
		return ats[633] ?? A(633, 18620, 14);
	}

	public static string GF()
	{
		return ats[634] ?? A(634, 18634, 44);
	}

	public static string Gf()
	{
		return ats[635] ?? A(635, 18678, 16);
	}

	public static string GG()
	{
		return ats[636] ?? A(636, 18694, 9);
	}

	public static string Gg()
	{
		return ats[637] ?? A(637, 18703, 13);
	}

	public static string GH()
	{
		return ats[638] ?? A(638, 18716, 7);
	}

	public static string Gh()
	{
		return ats[639] ?? A(639, 18723, 12);
	}

	public static string GI()
	{
		return ats[640] ?? A(640, 18735, 8);
	}

	public static string Gi()
	{
		return ats[641] ?? A(641, 18743, 5);
	}

	public static string GJ()
	{
		return ats[642] ?? A(642, 18748, 8);
	}

	public static string Gj()
	{
		return ats[643] ?? A(643, 18756, 6);
	}

	/// <summary>
	/// GK and Gk both use length 6, at 18762 and 18768, and GL then starts at 18774.
	/// </summary>
	public static string GK()
	{
		return ats[644] ?? A(644, 18762, 6);
	}

	public static string Gk()
	{
		return ats[645] ?? A(645, 18768, 6);
	}

	public static string GL()
	{
		return ats[646] ?? A(646, 18774, 36);
	}

	public static string Gl()
	{
		return ats[647] ?? A(647, 18810, 11);
	}

	public static string GM()
	{
		// Slots 648 and 649 are consecutive long ranges: 18821 + 225 = 19046 and 19046 + 220 =
		// 19266.
		return ats[648] ?? A(648, 18821, 225);
	}

	public static string Gm()
	{
		return ats[649] ?? A(649, 19046, 220);
	}

	public static string GN()
	{
		return ats[650] ?? A(650, 19266, 12);
	}

	public static string Gn()
	{
		return ats[651] ?? A(651, 19278, 14);
	}

	public static string GO()
	{
		return ats[652] ?? A(652, 19292, 11);
	}

	public static string Go()
	{
		return ats[653] ?? A(653, 19303, 45);
	}

	public static string GP()
	{
		return ats[654] ?? A(654, 19348, 54);
	}

	public static string Gp()
	{
		return ats[655] ?? A(655, 19402, 23);
	}

	public static string GQ()
	{
		return ats[656] ?? A(656, 19425, 23);
	}

	public static string Gq()
	{
		return ats[657] ?? A(657, 19448, 24);
	}

	public static string GR()
	{
		return ats[658] ?? A(658, 19472, 24);
	}

	public static string Gr()
	{
		return ats[659] ?? A(659, 19496, 42);
	}

	public static string GS()
	{
		// Slot 660 spans 108 positions, so 19538 + 108 = 19646.
		return ats[660] ?? A(660, 19538, 108);
	}

	public static string Gs()
	{
		return ats[661] ?? A(661, 19646, 18);
	}

	public static string GT()
	{
		return ats[662] ?? A(662, 19664, 42);
	}

	public static string Gt()
	{
		return ats[663] ?? A(663, 19706, 9);
	}

	public static string GU()
	{
		return ats[664] ?? A(664, 19715, 7);
	}

	public static string Gu()
	{
		return ats[665] ?? A(665, 19722, 5);
	}

	public static string GV()
	{
		return ats[666] ?? A(666, 19727, 54);
	}

	public static string Gv()
	{
		return ats[667] ?? A(667, 19781, 12);
	}

	public static string GW()
	{
		return ats[668] ?? A(668, 19793, 34);
	}

	public static string Gw()
	{
		return ats[669] ?? A(669, 19827, 53);
	}

	public static string GX()
	{
		return ats[670] ?? A(670, 19880, 6);
	}

	public static string Gx()
	{
		return ats[671] ?? A(671, 19886, 14);
	}

	public static string GY()
	{
		return ats[672] ?? A(672, 19900, 51);
	}

	public static string Gy()
	{
		return ats[673] ?? A(673, 19951, 8);
	}

	public static string GZ()
	{
		return ats[674] ?? A(674, 19959, 10);
	}

	public static string Gz()
	{
		// Length 98 from 19969 ends at 20066, and slot 676 starts at 20067.
		return ats[675] ?? A(675, 19969, 98);
	}

	public static string gA()
	{
		return ats[676] ?? A(676, 20067, 9);
	}

	public static string ga()
	{
		return ats[677] ?? A(677, 20076, 11);
	}

	public static string gB()
	{
		return ats[678] ?? A(678, 20087, 11);
	}

	public static string gb()
	{
		return ats[679] ?? A(679, 20098, 14);
	}

	public static string gC()
	{
		return ats[680] ?? A(680, 20112, 11);
	}

	public static string gc()
	{
		return ats[681] ?? A(681, 20123, 8);
	}

	public static string gD()
	{
		// 20131 + 105 = 20236, the start for gd.
		return ats[682] ?? A(682, 20131, 105);
	}

	public static string gd()
	{
		return ats[683] ?? A(683, 20236, 12);
	}

	public static string gE()
	{
		return ats[684] ?? A(684, 20248, 8);
	}

	public static string ge()
	{
		return ats[685] ?? A(685, 20256, 74);
	}

	public static string gF()
	{
		return ats[686] ?? A(686, 20330, 14);
	}

	public static string gf()
	{
		return ats[687] ?? A(687, 20344, 11);
	}

	public static string gG()
	{
		return ats[688] ?? A(688, 20355, 17);
	}

	public static string gg()
	{
		return ats[689] ?? A(689, 20372, 11);
	}

	public static string gH()
	{
		return ats[690] ?? A(690, 20383, 65);
	}

	public static string gh()
	{
		return ats[691] ?? A(691, 20448, 16);
	}

	public static string gI()
	{
		return ats[692] ?? A(692, 20464, 46);
	}

	public static string gi()
	{
		return ats[693] ?? A(693, 20510, 7);
	}

	public static string gJ()
	{
		return ats[694] ?? A(694, 20517, 5);
	}

	public static string gj()
	{
		return ats[695] ?? A(695, 20522, 7);
	}

	public static string gK()
	{
		return ats[696] ?? A(696, 20529, 9);
	}

	public static string gk()
	{
		return ats[697] ?? A(697, 20538, 11);
	}

	public static string gL()
	{
		return ats[698] ?? A(698, 20549, 60);
	}

	public static string gl()
	{
		return ats[699] ?? A(699, 20609, 21);
	}

	public static string gM()
	{
		return ats[700] ?? A(700, 20630, 20);
	}

	public static string gm()
	{
		// Slot 701 covers 88 positions from 20650, and slot 702 follows at 20738 with 68 more,
		// reaching 20806.
		return ats[701] ?? A(701, 20650, 88);
	}

	public static string gN()
	{
		return ats[702] ?? A(702, 20738, 68);
	}

	public static string gn()
	{
		return ats[703] ?? A(703, 20806, 10);
	}

	public static string gO()
	{
		return ats[704] ?? A(704, 20816, 89);
	}

	public static string go()
	{
		return ats[705] ?? A(705, 20905, 11);
	}

	public static string gP()
	{
		return ats[706] ?? A(706, 20916, 60);
	}

	public static string gp()
	{
		return ats[707] ?? A(707, 20976, 11);
	}

	public static string gQ()
	{
		return ats[708] ?? A(708, 20987, 38);
	}

	public static string gq()
	{
		return ats[709] ?? A(709, 21025, 25);
	}

	public static string gR()
	{
		return ats[710] ?? A(710, 21050, 24);
	}

	public static string gr()
	{
		return ats[711] ?? A(711, 21074, 14);
	}

	public static string gS()
	{
		// Length 92 from 21088 puts the next start at 21180.
		return ats[712] ?? A(712, 21088, 92);
	}

	public static string gs()
	{
		return ats[713] ?? A(713, 21180, 6);
	}

	public static string gT()
	{
		return ats[714] ?? A(714, 21186, 12);
	}

	public static string gt()
	{
		return ats[715] ?? A(715, 21198, 63);
	}

	public static string gU()
	{
		return ats[716] ?? A(716, 21261, 8);
	}

	public static string gu()
	{
		return ats[717] ?? A(717, 21269, 5);
	}

	public static string gV()
	{
		return ats[718] ?? A(718, 21274, 9);
	}

	public static string gv()
	{
		return ats[719] ?? A(719, 21283, 7);
	}

	public static string gW()
	{
		return ats[720] ?? A(720, 21290, 11);
	}

	public static string gw()
	{
		return ats[721] ?? A(721, 21301, 13);
	}

	public static string gX()
	{
		return ats[722] ?? A(722, 21314, 10);
	}

	public static string gx()
	{
		return ats[723] ?? A(723, 21324, 21);
	}

	public static string gY()
	{
		return ats[724] ?? A(724, 21345, 22);
	}

	public static string gy()
	{
		return ats[725] ?? A(725, 21367, 21);
	}

	public static string gZ()
	{
		return ats[726] ?? A(726, 21388, 18);
	}

	public static string gz()
	{
		return ats[727] ?? A(727, 21406, 11);
	}

	public static string HA()
	{
		return ats[728] ?? A(728, 21417, 11);
	}

	public static string Ha()
	{
		return ats[729] ?? A(729, 21428, 12);
	}

	public static string HB()
	{
		// Slot 730 runs 84 positions, from 21440 to 21523.
		return ats[730] ?? A(730, 21440, 84);
	}

	public static string Hb()
	{
		return ats[731] ?? A(731, 21524, 8);
	}

	public static string HC()
	{
		return ats[732] ?? A(732, 21532, 39);
	}

	public static string Hc()
	{
		return ats[733] ?? A(733, 21571, 8);
	}

	public static string HD()
	{
		return ats[734] ?? A(734, 21579, 51);
	}

	public static string Hd()
	{
		return ats[735] ?? A(735, 21630, 8);
	}

	public static string HE()
	{
		return ats[736] ?? A(736, 21638, 13);
	}

	public static string He()
	{
		return ats[737] ?? A(737, 21651, 35);
	}

	public static string HF()
	{
		return ats[738] ?? A(738, 21686, 11);
	}

	public static string Hf()
	{
		return ats[739] ?? A(739, 21697, 64);
	}

	public static string HG()
	{
		return ats[740] ?? A(740, 21761, 14);
	}

	public static string Hg()
	{
		return ats[741] ?? A(741, 21775, 15);
	}

	public static string HH()
	{
		return ats[742] ?? A(742, 21790, 14);
	}

	public static string Hh()
	{
		return ats[743] ?? A(743, 21804, 14);
	}

	public static string HI()
	{
		return ats[744] ?? A(744, 21818, 24);
	}

	public static string Hi()
	{
		return ats[745] ?? A(745, 21842, 14);
	}

	public static string HJ()
	{
		return ats[746] ?? A(746, 21856, 19);
	}

	public static string Hj()
	{
		return ats[747] ?? A(747, 21875, 7);
	}

	public static string HK()
	{
		return ats[748] ?? A(748, 21882, 9);
	}

	public static string Hk()
	{
		return ats[749] ?? A(749, 21891, 10);
	}

	public static string HL()
	{
		return ats[750] ?? A(750, 21901, 9);
	}

	public static string Hl()
	{
		return ats[751] ?? A(751, 21910, 7);
	}

	public static string HM()
	{
		return ats[752] ?? A(752, 21917, 48);
	}

	public static string Hm()
	{
		return ats[753] ?? A(753, 21965, 5);
	}

	public static string HN()
	{
		return ats[754] ?? A(754, 21970, 21);
	}

	public static string Hn()
	{
		return ats[755] ?? A(755, 21991, 7);
	}

	public static string HO()
	{
		return ats[756] ?? A(756, 21998, 26);
	}

	public static string Ho()
	{
		return ats[757] ?? A(757, 22024, 7);
	}

	public static string HP()
	{
		return ats[758] ?? A(758, 22031, 53);
	}

	public static string Hp()
	{
		return ats[759] ?? A(759, 22084, 5);
	}

	public static string HQ()
	{
		return ats[760] ?? A(760, 22089, 12);
	}

	public static string Hq()
	{
		return ats[761] ?? A(761, 22101, 7);
	}

	public static string HR()
	{
		// Length 2 covers 22108 and 22109; Hr starts at 22110 and spans 94, so HS begins at 22204.
		return ats[762] ?? A(762, 22108, 2);
	}

	public static string Hr()
	{
		return ats[763] ?? A(763, 22110, 94);
	}

	public static string HS()
	{
		return ats[764] ?? A(764, 22204, 5);
	}

	public static string Hs()
	{
		return ats[765] ?? A(765, 22209, 20);
	}

	public static string HT()
	{
		return ats[766] ?? A(766, 22229, 5);
	}

	public static string Ht()
	{
		// Slot 767 spans 67 positions, from 22234 to 22300; HU starts at 22301.
		return ats[767] ?? A(767, 22234, 67);
	}

	public static string HU()
	{
		return ats[768] ?? A(768, 22301, 14);
	}

	public static string Hu()
	{
		// Slot 769 has the largest length in the file, 313: 22315 + 313 = 22628, the start of the
		// final range.
		return ats[769] ?? A(769, 22315, 313);
	}

	/// <summary>
	/// Last accessor in this part; slot 770 with start 22628 and length 25 ends the chain at 22652,
	/// so the covered span is 22653 - 12019 = 10634 positions in total.
	/// </summary>
	public static string HV()
	{
		// Indexing slot 770 requires ats to have at least 771 elements; with fewer, this read
		// throws IndexOutOfRangeException before A is ever reached.
		return ats[770] ?? A(770, 22628, 25);
	}
}
