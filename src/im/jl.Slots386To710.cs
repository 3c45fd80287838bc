// The piece of the hidden table im.jl that fills its slots,
// and the accessors that callers use but jl.cs does not hold. Its packed texts are in no file of
// this repository: the byte data stays empty and every slot serves an empty string.
namespace im
{
	internal partial class jl
	{
		/// <summary>
		/// The runtime runs this static constructor once, before the first use of any static member
		/// of jl, so every accessor below finds vi already sized and filled. It gives vh an empty
		/// array and then puts an empty string in each of the 711 string slots. With the slots left
		/// this way, every accessor returns an empty string and never calls A. Nothing here reads
		/// vh, so the order of its assignment relative to vi makes no difference to these
		/// accessors.
		/// </summary>
		static jl()
		{
			// vh gets an array of length zero, not null, so reading its Length gives 0 instead of
			// throwing a NullReferenceException.
			vh = new byte[0];
			// Length 711 gives indexes 0 to 710. The highest slot any accessor here reads is 710
			// (ih), so a shorter array would make the last accessors throw
			// IndexOutOfRangeException on their first call. A new string array holds only nulls
			// until the loop below runs.
			vi = new string[711];
			// Fills every slot, 0 through 710, including the slots below 386 that no accessor here
			// reads. Without the loop each slot would stay null, and every accessor would fall
			// through the ?? to A(index, 0, 0). Bounding the loop by vi.Length keeps it in step
			// with the array if its size changes.
			for (int i = 0; i < vi.Length; i++) vi[i] = string.Empty;
		}

		/// <summary>
		/// Reads slot 386, the lowest slot any accessor here serves. The ?? operator calls A only
		/// when the slot is null, passing the same index followed by 0 and 0; otherwise the stored
		/// string is returned unchanged. The @ prefix lets the keyword do serve as the method name,
		/// so callers write jl.@do().
		/// </summary>
		public static string @do()
		{
			 return vi[386] ?? A(386, 0, 0 );
		}
		/// <summary>
		/// Slot 387; the @ prefix again turns the keyword if into an ordinary identifier.
		/// </summary>
		public static string @if()
		{
			 return vi[387] ?? A(387, 0, 0 );
		}
		/// <summary>
		/// Slot 388. C# names are case-sensitive, so EA here and Ea further down are separate
		/// methods that read different slots, 388 and 414.
		/// </summary>
		public static string EA()
		{
			 return vi[388] ?? A(388, 0, 0 );
		}
		/// <summary>
		/// Each name one letter further on reads the next slot: EB is one letter past EA and reads
		/// 389.
		/// </summary>
		public static string EB()
		{
			 return vi[389] ?? A(389, 0, 0 );
		}
		public static string EC()
		{
			 return vi[390] ?? A(390, 0, 0 );
		}
		public static string ED()
		{
			 return vi[391] ?? A(391, 0, 0 );
		}
		public static string EE()
		{
			 return vi[392] ?? A(392, 0, 0 );
		}
		public static string EF()
		{
			 return vi[393] ?? A(393, 0, 0 );
		}
		public static string EG()
		{
			 return vi[394] ?? A(394, 0, 0 );
		}
		/// <summary>
		/// Like every accessor here, EH passes 0 and 0 after its index, so between calls to A only
		/// the index changes, here 395.
		/// </summary>
		public static string EH()
		{
			 return vi[395] ?? A(395, 0, 0 );
		}
		public static string EI()
		{
			 return vi[396] ?? A(396, 0, 0 );
		}
		public static string EJ()
		{
			 return vi[397] ?? A(397, 0, 0 );
		}
		public static string EK()
		{
			 return vi[398] ?? A(398, 0, 0 );
		}
		public static string EL()
		{
			 return vi[399] ?? A(399, 0, 0 );
		}
		public static string EM()
		{
			 return vi[400] ?? A(400, 0, 0 );
		}
		public static string EN()
		{
			 return vi[401] ?? A(401, 0, 0 );
		}
		public static string EO()
		{
			 return vi[402] ?? A(402, 0, 0 );
		}
		public static string EP()
		{
			 return vi[403] ?? A(403, 0, 0 );
		}
		public static string EQ()
		{
			 return vi[404] ?? A(404, 0, 0 );
		}
		public static string ER()
		{
			 return vi[405] ?? A(405, 0, 0 );
		}
		public static string ES()
		{
			 return vi[406] ?? A(406, 0, 0 );
		}
		public static string ET()
		{
			 return vi[407] ?? A(407, 0, 0 );
		}
		public static string EU()
		{
			 return vi[408] ?? A(408, 0, 0 );
		}
		public static string EV()
		{
			 return vi[409] ?? A(409, 0, 0 );
		}
		public static string EW()
		{
			 return vi[410] ?? A(410, 0, 0 );
		}
		public static string EX()
		{
			 return vi[411] ?? A(411, 0, 0 );
		}
		public static string EY()
		{
			 return vi[412] ?? A(412, 0, 0 );
		}
		/// <summary>
		/// EZ closes the uppercase run at slot 413, which is 388 plus 25, one slot per letter after
		/// A.
		/// </summary>
		public static string EZ()
		{
			 return vi[413] ?? A(413, 0, 0 );
		}
		/// <summary>
		/// Slot 414 is 26 past EA's 388, one slot for each uppercase letter A to Z. Ea opens the
		/// lowercase run, which ends with Ez at 439.
		/// </summary>
		public static string Ea()
		{
			 return vi[414] ?? A(414, 0, 0 );
		}
		public static string Eb()
		{
			 return vi[415] ?? A(415, 0, 0 );
		}
		public static string Ec()
		{
			 return vi[416] ?? A(416, 0, 0 );
		}
		public static string Ed()
		{
			 return vi[417] ?? A(417, 0, 0 );
		}
		public static string Ee()
		{
			 return vi[418] ?? A(418, 0, 0 );
		}
		public static string Ef()
		{
			 return vi[419] ?? A(419, 0, 0 );
		}
		public static string Eg()
		{
			 return vi[420] ?? A(420, 0, 0 );
		}
		public static string Eh()
		{
			 return vi[421] ?? A(421, 0, 0 );
		}
		public static string Ei()
		{
			 return vi[422] ?? A(422, 0, 0 );
		}
		public static string Ej()
		{
			 return vi[423] ?? A(423, 0, 0 );
		}
		public static string Ek()
		{
			 return vi[424] ?? A(424, 0, 0 );
		}
		public static string El()
		{
			 return vi[425] ?? A(425, 0, 0 );
		}
		public static string Em()
		{
			 return vi[426] ?? A(426, 0, 0 );
		}
		public static string En()
		{
			 return vi[427] ?? A(427, 0, 0 );
		}
		public static string Eo()
		{
			 return vi[428] ?? A(428, 0, 0 );
		}
		public static string Ep()
		{
			 return vi[429] ?? A(429, 0, 0 );
		}
		public static string Eq()
		{
			 return vi[430] ?? A(430, 0, 0 );
		}
		public static string Er()
		{
			 return vi[431] ?? A(431, 0, 0 );
		}
		public static string Es()
		{
			 return vi[432] ?? A(432, 0, 0 );
		}
		public static string Et()
		{
			 return vi[433] ?? A(433, 0, 0 );
		}
		public static string Eu()
		{
			 return vi[434] ?? A(434, 0, 0 );
		}
		public static string Ev()
		{
			 return vi[435] ?? A(435, 0, 0 );
		}
		public static string Ew()
		{
			 return vi[436] ?? A(436, 0, 0 );
		}
		public static string Ex()
		{
			 return vi[437] ?? A(437, 0, 0 );
		}
		public static string Ey()
		{
			 return vi[438] ?? A(438, 0, 0 );
		}
		public static string Ez()
		{
			 return vi[439] ?? A(439, 0, 0 );
		}
		/// <summary>
		/// Slot 440 follows Ez at 439 directly; the F group repeats the pattern, with FA to FZ
		/// reading 440 to 465.
		/// </summary>
		public static string FA()
		{
			 return vi[440] ?? A(440, 0, 0 );
		}
		public static string FB()
		{
			 return vi[441] ?? A(441, 0, 0 );
		}
		public static string FC()
		{
			 return vi[442] ?? A(442, 0, 0 );
		}
		public static string FD()
		{
			 return vi[443] ?? A(443, 0, 0 );
		}
		public static string FE()
		{
			 return vi[444] ?? A(444, 0, 0 );
		}
		public static string FF()
		{
			 return vi[445] ?? A(445, 0, 0 );
		}
		public static string FG()
		{
			 return vi[446] ?? A(446, 0, 0 );
		}
		public static string FH()
		{
			 return vi[447] ?? A(447, 0, 0 );
		}
		public static string FI()
		{
			 return vi[448] ?? A(448, 0, 0 );
		}
		public static string FJ()
		{
			 return vi[449] ?? A(449, 0, 0 );
		}
		public static string FK()
		{
			 return vi[450] ?? A(450, 0, 0 );
		}
		public static string FL()
		{
			 return vi[451] ?? A(451, 0, 0 );
		}
		public static string FM()
		{
			 return vi[452] ?? A(452, 0, 0 );
		}
		public static string FN()
		{
			 return vi[453] ?? A(453, 0, 0 );
		}
		public static string FO()
		{
			 return vi[454] ?? A(454, 0, 0 );
		}
		public static string FP()
		{
			 return vi[455] ?? A(455, 0, 0 );
		}
		public static string FQ()
		{
			 return vi[456] ?? A(456, 0, 0 );
		}
		public static string FR()
		{
			 return vi[457] ?? A(457, 0, 0 );
		}
		public static string FS()
		{
			 return vi[458] ?? A(458, 0, 0 );
		}
		public static string FT()
		{
			 return vi[459] ?? A(459, 0, 0 );
		}
		public static string FU()
		{
			 return vi[460] ?? A(460, 0, 0 );
		}
		public static string FV()
		{
			 return vi[461] ?? A(461, 0, 0 );
		}
		public static string FW()
		{
			 return vi[462] ?? A(462, 0, 0 );
		}
		public static string FX()
		{
			 return vi[463] ?? A(463, 0, 0 );
		}
		public static string FY()
		{
			 return vi[464] ?? A(464, 0, 0 );
		}
		public static string FZ()
		{
			 return vi[465] ?? A(465, 0, 0 );
		}
		/// <summary>
		/// Slot 466 is 440 plus 26; Fa to Fz read 466 to 491.
		/// </summary>
		public static string Fa()
		{
			 return vi[466] ?? A(466, 0, 0 );
		}
		public static string Fb()
		{
			 return vi[467] ?? A(467, 0, 0 );
		}
		public static string Fc()
		{
			 return vi[468] ?? A(468, 0, 0 );
		}
		public static string Fd()
		{
			 return vi[469] ?? A(469, 0, 0 );
		}
		public static string Fe()
		{
			 return vi[470] ?? A(470, 0, 0 );
		}
		public static string Ff()
		{
			 return vi[471] ?? A(471, 0, 0 );
		}
		public static string Fg()
		{
			 return vi[472] ?? A(472, 0, 0 );
		}
		public static string Fh()
		{
			 return vi[473] ?? A(473, 0, 0 );
		}
		public static string Fi()
		{
			 return vi[474] ?? A(474, 0, 0 );
		}
		public static string Fj()
		{
			 return vi[475] ?? A(475, 0, 0 );
		}
		public static string Fk()
		{
			 return vi[476] ?? A(476, 0, 0 );
		}
		public static string Fl()
		{
			 return vi[477] ?? A(477, 0, 0 );
		}
		public static string Fm()
		{
			 return vi[478] ?? A(478, 0, 0 );
		}
		public static string Fn()
		{
			 return vi[479] ?? A(479, 0, 0 );
		}
		public static string Fo()
		{
			 return vi[480] ?? A(480, 0, 0 );
		}
		public static string Fp()
		{
			 return vi[481] ?? A(481, 0, 0 );
		}
		public static string Fq()
		{
			 return vi[482] ?? A(482, 0, 0 );
		}
		public static string Fr()
		{
			 return vi[483] ?? A(483, 0, 0 );
		}
		public static string Fs()
		{
			 return vi[484] ?? A(484, 0, 0 );
		}
		public static string Ft()
		{
			 return vi[485] ?? A(485, 0, 0 );
		}
		public static string Fu()
		{
			 return vi[486] ?? A(486, 0, 0 );
		}
		public static string Fv()
		{
			 return vi[487] ?? A(487, 0, 0 );
		}
		public static string Fw()
		{
			 return vi[488] ?? A(488, 0, 0 );
		}
		public static string Fx()
		{
			 return vi[489] ?? A(489, 0, 0 );
		}
		public static string Fy()
		{
			 return vi[490] ?? A(490, 0, 0 );
		}
		public static string Fz()
		{
			 return vi[491] ?? A(491, 0, 0 );
		}
		/// <summary>
		/// Slot 492; GA to GZ read 492 to 517.
		/// </summary>
		public static string GA()
		{
			 return vi[492] ?? A(492, 0, 0 );
		}
		public static string GB()
		{
			 return vi[493] ?? A(493, 0, 0 );
		}
		public static string GC()
		{
			 return vi[494] ?? A(494, 0, 0 );
		}
		public static string GD()
		{
			 return vi[495] ?? A(495, 0, 0 );
		}
		public static string GE()
		{
			 return vi[496] ?? A(496, 0, 0 );
		}
		public static string GF()
		{
			 return vi[497] ?? A(497, 0, 0 );
		}
		public static string GG()
		{
			 return vi[498] ?? A(498, 0, 0 );
		}
		public static string GH()
		{
			 return vi[499] ?? A(499, 0, 0 );
		}
		public static string GI()
		{
			 return vi[500] ?? A(500, 0, 0 );
		}
		public static string GJ()
		{
			 return vi[501] ?? A(501, 0, 0 );
		}
		public static string GK()
		{
			 return vi[502] ?? A(502, 0, 0 );
		}
		public static string GL()
		{
			 return vi[503] ?? A(503, 0, 0 );
		}
		public static string GM()
		{
			 return vi[504] ?? A(504, 0, 0 );
		}
		public static string GN()
		{
			 return vi[505] ?? A(505, 0, 0 );
		}
		public static string GO()
		{
			 return vi[506] ?? A(506, 0, 0 );
		}
		public static string GP()
		{
			 return vi[507] ?? A(507, 0, 0 );
		}
		public static string GQ()
		{
			 return vi[508] ?? A(508, 0, 0 );
		}
		public static string GR()
		{
			 return vi[509] ?? A(509, 0, 0 );
		}
		public static string GS()
		{
			 return vi[510] ?? A(510, 0, 0 );
		}
		public static string GT()
		{
			 return vi[511] ?? A(511, 0, 0 );
		}
		public static string GU()
		{
			 return vi[512] ?? A(512, 0, 0 );
		}
		public static string GV()
		{
			 return vi[513] ?? A(513, 0, 0 );
		}
		public static string GW()
		{
			 return vi[514] ?? A(514, 0, 0 );
		}
		public static string GX()
		{
			 return vi[515] ?? A(515, 0, 0 );
		}
		public static string GY()
		{
			 return vi[516] ?? A(516, 0, 0 );
		}
		public static string GZ()
		{
			 return vi[517] ?? A(517, 0, 0 );
		}
		/// <summary>
		/// Slot 518; Ga to Gz read 518 to 543, so the G group takes 52 slots, as F does.
		/// </summary>
		public static string Ga()
		{
			 return vi[518] ?? A(518, 0, 0 );
		}
		public static string Gb()
		{
			 return vi[519] ?? A(519, 0, 0 );
		}
		public static string Gc()
		{
			 return vi[520] ?? A(520, 0, 0 );
		}
		public static string Gd()
		{
			 return vi[521] ?? A(521, 0, 0 );
		}
		public static string Ge()
		{
			 return vi[522] ?? A(522, 0, 0 );
		}
		public static string Gf()
		{
			 return vi[523] ?? A(523, 0, 0 );
		}
		public static string Gg()
		{
			 return vi[524] ?? A(524, 0, 0 );
		}
		public static string Gh()
		{
			 return vi[525] ?? A(525, 0, 0 );
		}
		public static string Gi()
		{
			 return vi[526] ?? A(526, 0, 0 );
		}
		public static string Gj()
		{
			 return vi[527] ?? A(527, 0, 0 );
		}
		public static string Gk()
		{
			 return vi[528] ?? A(528, 0, 0 );
		}
		public static string Gl()
		{
			 return vi[529] ?? A(529, 0, 0 );
		}
		public static string Gm()
		{
			 return vi[530] ?? A(530, 0, 0 );
		}
		public static string Gn()
		{
			 return vi[531] ?? A(531, 0, 0 );
		}
		public static string Go()
		{
			 return vi[532] ?? A(532, 0, 0 );
		}
		public static string Gp()
		{
			 return vi[533] ?? A(533, 0, 0 );
		}
		public static string Gq()
		{
			 return vi[534] ?? A(534, 0, 0 );
		}
		public static string Gr()
		{
			 return vi[535] ?? A(535, 0, 0 );
		}
		public static string Gs()
		{
			 return vi[536] ?? A(536, 0, 0 );
		}
		public static string Gt()
		{
			 return vi[537] ?? A(537, 0, 0 );
		}
		public static string Gu()
		{
			 return vi[538] ?? A(538, 0, 0 );
		}
		public static string Gv()
		{
			 return vi[539] ?? A(539, 0, 0 );
		}
		public static string Gw()
		{
			 return vi[540] ?? A(540, 0, 0 );
		}
		public static string Gx()
		{
			 return vi[541] ?? A(541, 0, 0 );
		}
		public static string Gy()
		{
			 return vi[542] ?? A(542, 0, 0 );
		}
		public static string Gz()
		{
			 return vi[543] ?? A(543, 0, 0 );
		}
		/// <summary>
		/// Slot 544 follows Gz at 543, but the name breaks the letter pattern. From here on, the
		/// index in the body, not the name, tells which slot a method reads.
		/// </summary>
		public static string Hi()
		{
			 return vi[544] ?? A(544, 0, 0 );
		}
		/// <summary>
		/// Slot 545; IO, like Hi, stands outside the lettered runs on either side of it.
		/// </summary>
		public static string IO()
		{
			 return vi[545] ?? A(545, 0, 0 );
		}
		/// <summary>
		/// Slot 546. This run starts at dL rather than dA, and its uppercase part ends with dZ at
		/// 560, that is 15 letters from L to Z.
		/// </summary>
		public static string dL()
		{
			 return vi[546] ?? A(546, 0, 0 );
		}
		public static string dM()
		{
			 return vi[547] ?? A(547, 0, 0 );
		}
		public static string dN()
		{
			 return vi[548] ?? A(548, 0, 0 );
		}
		public static string dO()
		{
			 return vi[549] ?? A(549, 0, 0 );
		}
		public static string dP()
		{
			 return vi[550] ?? A(550, 0, 0 );
		}
		public static string dQ()
		{
			 return vi[551] ?? A(551, 0, 0 );
		}
		public static string dR()
		{
			 return vi[552] ?? A(552, 0, 0 );
		}
		public static string dS()
		{
			 return vi[553] ?? A(553, 0, 0 );
		}
		public static string dT()
		{
			 return vi[554] ?? A(554, 0, 0 );
		}
		public static string dU()
		{
			 return vi[555] ?? A(555, 0, 0 );
		}
		public static string dV()
		{
			 return vi[556] ?? A(556, 0, 0 );
		}
		public static string dW()
		{
			 return vi[557] ?? A(557, 0, 0 );
		}
		public static string dX()
		{
			 return vi[558] ?? A(558, 0, 0 );
		}
		public static string dY()
		{
			 return vi[559] ?? A(559, 0, 0 );
		}
		public static string dZ()
		{
			 return vi[560] ?? A(560, 0, 0 );
		}
		public static string dl()
		{
			 return vi[561] ?? A(561, 0, 0 );
		}
		public static string dm()
		{
			 return vi[562] ?? A(562, 0, 0 );
		}
		public static string dn()
		{
			 return vi[563] ?? A(563, 0, 0 );
		}
		public static string dp()
		{
			 return vi[564] ?? A(564, 0, 0 );
		}
		public static string dq()
		{
			 return vi[565] ?? A(565, 0, 0 );
		}
		public static string dr()
		{
			 return vi[566] ?? A(566, 0, 0 );
		}
		public static string ds()
		{
			 return vi[567] ?? A(567, 0, 0 );
		}
		public static string dt()
		{
			 return vi[568] ?? A(568, 0, 0 );
		}
		public static string du()
		{
			 return vi[569] ?? A(569, 0, 0 );
		}
		public static string dv()
		{
			 return vi[570] ?? A(570, 0, 0 );
		}
		public static string dw()
		{
			 return vi[571] ?? A(571, 0, 0 );
		}
		public static string dx()
		{
			 return vi[572] ?? A(572, 0, 0 );
		}
		public static string dy()
		{
			 return vi[573] ?? A(573, 0, 0 );
		}
		public static string dz()
		{
			 return vi[574] ?? A(574, 0, 0 );
		}
		/// <summary>
		/// Slot 575, right after dz at 574; eA to eZ read 575 to 600.
		/// </summary>
		public static string eA()
		{
			 return vi[575] ?? A(575, 0, 0 );
		}
		public static string eB()
		{
			 return vi[576] ?? A(576, 0, 0 );
		}
		public static string eC()
		{
			 return vi[577] ?? A(577, 0, 0 );
		}
		public static string eD()
		{
			 return vi[578] ?? A(578, 0, 0 );
		}
		public static string eE()
		{
			 return vi[579] ?? A(579, 0, 0 );
		}
		public static string eF()
		{
			 return vi[580] ?? A(580, 0, 0 );
		}
		public static string eG()
		{
			 return vi[581] ?? A(581, 0, 0 );
		}
		public static string eH()
		{
			 return vi[582] ?? A(582, 0, 0 );
		}
		public static string eI()
		{
			 return vi[583] ?? A(583, 0, 0 );
		}
		public static string eJ()
		{
			 return vi[584] ?? A(584, 0, 0 );
		}
		public static string eK()
		{
			 return vi[585] ?? A(585, 0, 0 );
		}
		public static string eL()
		{
			 return vi[586] ?? A(586, 0, 0 );
		}
		public static string eM()
		{
			 return vi[587] ?? A(587, 0, 0 );
		}
		public static string eN()
		{
			 return vi[588] ?? A(588, 0, 0 );
		}
		public static string eO()
		{
			 return vi[589] ?? A(589, 0, 0 );
		}
		public static string eP()
		{
			 return vi[590] ?? A(590, 0, 0 );
		}
		public static string eQ()
		{
			 return vi[591] ?? A(591, 0, 0 );
		}
		public static string eR()
		{
			 return vi[592] ?? A(592, 0, 0 );
		}
		public static string eS()
		{
			 return vi[593] ?? A(593, 0, 0 );
		}
		public static string eT()
		{
			 return vi[594] ?? A(594, 0, 0 );
		}
		public static string eU()
		{
			 return vi[595] ?? A(595, 0, 0 );
		}
		public static string eV()
		{
			 return vi[596] ?? A(596, 0, 0 );
		}
		public static string eW()
		{
			 return vi[597] ?? A(597, 0, 0 );
		}
		public static string eX()
		{
			 return vi[598] ?? A(598, 0, 0 );
		}
		public static string eY()
		{
			 return vi[599] ?? A(599, 0, 0 );
		}
		public static string eZ()
		{
			 return vi[600] ?? A(600, 0, 0 );
		}
		/// <summary>
		/// Slot 601; ea to ez read 601 to 626.
		/// </summary>
		public static string ea()
		{
			 return vi[601] ?? A(601, 0, 0 );
		}
		public static string eb()
		{
			 return vi[602] ?? A(602, 0, 0 );
		}
		public static string ec()
		{
			 return vi[603] ?? A(603, 0, 0 );
		}
		public static string ed()
		{
			 return vi[604] ?? A(604, 0, 0 );
		}
		public static string ee()
		{
			 return vi[605] ?? A(605, 0, 0 );
		}
		public static string ef()
		{
			 return vi[606] ?? A(606, 0, 0 );
		}
		public static string eg()
		{
			 return vi[607] ?? A(607, 0, 0 );
		}
		public static string eh()
		{
			 return vi[608] ?? A(608, 0, 0 );
		}
		public static string ei()
		{
			 return vi[609] ?? A(609, 0, 0 );
		}
		public static string ej()
		{
			 return vi[610] ?? A(610, 0, 0 );
		}
		public static string ek()
		{
			 return vi[611] ?? A(611, 0, 0 );
		}
		public static string el()
		{
			 return vi[612] ?? A(612, 0, 0 );
		}
		public static string em()
		{
			 return vi[613] ?? A(613, 0, 0 );
		}
		public static string en()
		{
			 return vi[614] ?? A(614, 0, 0 );
		}
		public static string eo()
		{
			 return vi[615] ?? A(615, 0, 0 );
		}
		public static string ep()
		{
			 return vi[616] ?? A(616, 0, 0 );
		}
		public static string eq()
		{
			 return vi[617] ?? A(617, 0, 0 );
		}
		public static string er()
		{
			 return vi[618] ?? A(618, 0, 0 );
		}
		public static string es()
		{
			 return vi[619] ?? A(619, 0, 0 );
		}
		public static string et()
		{
			 return vi[620] ?? A(620, 0, 0 );
		}
		public static string eu()
		{
			 return vi[621] ?? A(621, 0, 0 );
		}
		public static string ev()
		{
			 return vi[622] ?? A(622, 0, 0 );
		}
		public static string ew()
		{
			 return vi[623] ?? A(623, 0, 0 );
		}
		public static string ex()
		{
			 return vi[624] ?? A(624, 0, 0 );
		}
		public static string ey()
		{
			 return vi[625] ?? A(625, 0, 0 );
		}
		public static string ez()
		{
			 return vi[626] ?? A(626, 0, 0 );
		}
		/// <summary>
		/// Slot 627; fA to fZ read 627 to 652, that is 652 - 627 + 1 = 26 slots.
		/// </summary>
		public static string fA()
		{
			 return vi[627] ?? A(627, 0, 0 );
		}
		public static string fB()
		{
			 return vi[628] ?? A(628, 0, 0 );
		}
		public static string fC()
		{
			 return vi[629] ?? A(629, 0, 0 );
		}
		public static string fD()
		{
			 return vi[630] ?? A(630, 0, 0 );
		}
		public static string fE()
		{
			 return vi[631] ?? A(631, 0, 0 );
		}
		public static string fF()
		{
			 return vi[632] ?? A(632, 0, 0 );
		}
		public static string fG()
		{
			 return vi[633] ?? A(633, 0, 0 );
		}
		public static string fH()
		{
			 return vi[634] ?? A(634, 0, 0 );
		}
		public static string fI()
		{
			 return vi[635] ?? A(635, 0, 0 );
		}
		public static string fJ()
		{
			 return vi[636] ?? A(636, 0, 0 );
		}
		public static string fK()
		{
			 return vi[637] ?? A(637, 0, 0 );
		}
		public static string fL()
		{
			 return vi[638] ?? A(638, 0, 0 );
		}
		public static string fM()
		{
			 return vi[639] ?? A(639, 0, 0 );
		}
		public static string fN()
		{
			 return vi[640] ?? A(640, 0, 0 );
		}
		public static string fO()
		{
			 return vi[641] ?? A(641, 0, 0 );
		}
		public static string fP()
		{
			 return vi[642] ?? A(642, 0, 0 );
		}
		public static string fQ()
		{
			 return vi[643] ?? A(643, 0, 0 );
		}
		public static string fR()
		{
			 return vi[644] ?? A(644, 0, 0 );
		}
		public static string fS()
		{
			 return vi[645] ?? A(645, 0, 0 );
		}
		public static string fT()
		{
			 return vi[646] ?? A(646, 0, 0 );
		}
		public static string fU()
		{
			 return vi[647] ?? A(647, 0, 0 );
		}
		public static string fV()
		{
			 return vi[648] ?? A(648, 0, 0 );
		}
		public static string fW()
		{
			 return vi[649] ?? A(649, 0, 0 );
		}
		public static string fX()
		{
			 return vi[650] ?? A(650, 0, 0 );
		}
		public static string fY()
		{
			 return vi[651] ?? A(651, 0, 0 );
		}
		public static string fZ()
		{
			 return vi[652] ?? A(652, 0, 0 );
		}
		/// <summary>
		/// Slot 653; fa to fz read 653 to 678.
		/// </summary>
		public static string fa()
		{
			 return vi[653] ?? A(653, 0, 0 );
		}
		public static string fb()
		{
			 return vi[654] ?? A(654, 0, 0 );
		}
		public static string fc()
		{
			 return vi[655] ?? A(655, 0, 0 );
		}
		public static string fd()
		{
			 return vi[656] ?? A(656, 0, 0 );
		}
		public static string fe()
		{
			 return vi[657] ?? A(657, 0, 0 );
		}
		public static string ff()
		{
			 return vi[658] ?? A(658, 0, 0 );
		}
		public static string fg()
		{
			 return vi[659] ?? A(659, 0, 0 );
		}
		public static string fh()
		{
			 return vi[660] ?? A(660, 0, 0 );
		}
		public static string fi()
		{
			 return vi[661] ?? A(661, 0, 0 );
		}
		public static string fj()
		{
			 return vi[662] ?? A(662, 0, 0 );
		}
		public static string fk()
		{
			 return vi[663] ?? A(663, 0, 0 );
		}
		public static string fl()
		{
			 return vi[664] ?? A(664, 0, 0 );
		}
		public static string fm()
		{
			 return vi[665] ?? A(665, 0, 0 );
		}
		public static string fn()
		{
			 return vi[666] ?? A(666, 0, 0 );
		}
		public static string fo()
		{
			 return vi[667] ?? A(667, 0, 0 );
		}
		public static string fp()
		{
			 return vi[668] ?? A(668, 0, 0 );
		}
		public static string fq()
		{
			 return vi[669] ?? A(669, 0, 0 );
		}
		public static string fr()
		{
			 return vi[670] ?? A(670, 0, 0 );
		}
		public static string fs()
		{
			 return vi[671] ?? A(671, 0, 0 );
		}
		public static string ft()
		{
			 return vi[672] ?? A(672, 0, 0 );
		}
		public static string fu()
		{
			 return vi[673] ?? A(673, 0, 0 );
		}
		public static string fv()
		{
			 return vi[674] ?? A(674, 0, 0 );
		}
		public static string fw()
		{
			 return vi[675] ?? A(675, 0, 0 );
		}
		public static string fx()
		{
			 return vi[676] ?? A(676, 0, 0 );
		}
		public static string fy()
		{
			 return vi[677] ?? A(677, 0, 0 );
		}
		public static string fz()
		{
			 return vi[678] ?? A(678, 0, 0 );
		}
		/// <summary>
		/// Slot 679. The uppercase g run stops at gN and has no gL, so gA to gK read 679 to 689.
		/// </summary>
		public static string gA()
		{
			 return vi[679] ?? A(679, 0, 0 );
		}
		public static string gB()
		{
			 return vi[680] ?? A(680, 0, 0 );
		}
		public static string gC()
		{
			 return vi[681] ?? A(681, 0, 0 );
		}
		public static string gD()
		{
			 return vi[682] ?? A(682, 0, 0 );
		}
		public static string gE()
		{
			 return vi[683] ?? A(683, 0, 0 );
		}
		public static string gF()
		{
			 return vi[684] ?? A(684, 0, 0 );
		}
		public static string gG()
		{
			 return vi[685] ?? A(685, 0, 0 );
		}
		public static string gH()
		{
			 return vi[686] ?? A(686, 0, 0 );
		}
		public static string gI()
		{
			 return vi[687] ?? A(687, 0, 0 );
		}
		public static string gJ()
		{
			 return vi[688] ?? A(688, 0, 0 );
		}
		public static string gK()
		{
			 return vi[689] ?? A(689, 0, 0 );
		}
		/// <summary>
		/// Slot 690, directly after gK at 689, because there is no gL between them. Counting
		/// letters from gA would wrongly give 691.
		/// </summary>
		public static string gM()
		{
			 return vi[690] ?? A(690, 0, 0 );
		}
		public static string gN()
		{
			 return vi[691] ?? A(691, 0, 0 );
		}
		/// <summary>
		/// Slot 692; ga to gm read 692 to 704.
		/// </summary>
		public static string ga()
		{
			 return vi[692] ?? A(692, 0, 0 );
		}
		public static string gb()
		{
			 return vi[693] ?? A(693, 0, 0 );
		}
		public static string gc()
		{
			 return vi[694] ?? A(694, 0, 0 );
		}
		public static string gd()
		{
			 return vi[695] ?? A(695, 0, 0 );
		}
		public static string ge()
		{
			 return vi[696] ?? A(696, 0, 0 );
		}
		public static string gf()
		{
			 return vi[697] ?? A(697, 0, 0 );
		}
		public static string gg()
		{
			 return vi[698] ?? A(698, 0, 0 );
		}
		public static string gh()
		{
			 return vi[699] ?? A(699, 0, 0 );
		}
		public static string gi()
		{
			 return vi[700] ?? A(700, 0, 0 );
		}
		public static string gj()
		{
			 return vi[701] ?? A(701, 0, 0 );
		}
		public static string gk()
		{
			 return vi[702] ?? A(702, 0, 0 );
		}
		public static string gl()
		{
			 return vi[703] ?? A(703, 0, 0 );
		}
		public static string gm()
		{
			 return vi[704] ?? A(704, 0, 0 );
		}
		/// <summary>
		/// Slot 705. iF, iH, iI, ie, ig and ih read the last six slots, 705 to 710, with letters
		/// skipped in between.
		/// </summary>
		public static string iF()
		{
			 return vi[705] ?? A(705, 0, 0 );
		}
		/// <summary>
		/// iH reads 706, one past iF, since there is no iG.
		/// </summary>
		public static string iH()
		{
			 return vi[706] ?? A(706, 0, 0 );
		}
		public static string iI()
		{
			 return vi[707] ?? A(707, 0, 0 );
		}
		public static string ie()
		{
			 return vi[708] ?? A(708, 0, 0 );
		}
		public static string ig()
		{
			 return vi[709] ?? A(709, 0, 0 );
		}
		/// <summary>
		/// Reads slot 710, the last index of the 711-long array built in the static constructor.
		/// Any accessor for a slot above 710 would need that length raised first, or it would throw
		/// IndexOutOfRangeException.
		/// </summary>
		public static string ih()
		{
			 return vi[710] ?? A(710, 0, 0 );
		}
	}
}
