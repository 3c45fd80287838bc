/*
 * Gives 384 static string accessors. Each reads one slot of the shared array aae at a fixed index
 * from 387 to 770, and calls A with that index, 7732 and 0 only when the slot is null. The static
 * constructor runs before any accessor can be used: it sets aad to an empty byte array and fills
 * all 771 slots of aae with empty strings. Under those values each accessor returns "" and A is
 * not reached unless aae or one of its slots is later replaced by null. The accessors keep no
 * state of their own, so they may be called in any order.
 */
namespace qa
{
    /// <summary>
    /// The rest of the accessors that the tools call and qg.cs lacks, in the same shape (next slot after dL(), offset
    /// 7732, no bytes), and the piece that fills the slots: no packed data ships with this code, so every slot holds
    /// an empty string and the byte block stays empty.
    /// </summary>
    internal partial class qg
    {
        /// <summary>
        /// Runs once, before the first use of any static member of qg, and the runtime makes other
        /// threads wait until it finishes, so every accessor sees the filled array. A class may
        /// have only one static constructor across all its partial parts. Its body runs after any
        /// static field initializers, so the values set here are the ones the accessors read first.
        /// </summary>
        static qg()
        {
            // Array.Empty<byte>() gives a shared zero-length array, so aad has Length 0 and any
            // indexed read or write on it throws IndexOutOfRangeException.
            aad = global::System.Array.Empty<byte>();
            // 771 slots give indices 0 through 770, which covers the highest index read below, 770
            // in Mz. A new string array starts with every element null, so without the loop that
            // follows, every accessor would go on to call A.
            aae = new string[771];
            // Replacing each null with "" makes the left side of every ?? below non-null. For
            // example, dr() reads aae[387], finds "", and returns it without calling A. Slots 0
            // through 386 are filled as well, though no accessor in this part reads them.
            for (int i = 0; i < aae.Length; i++) aae[i] = "";
        }

        /// <summary>
        /// Each accessor uses one number both as the aae index and as A's first argument, here 387.
        /// The number, not the method name, picks the slot: renaming a method keeps its value,
        /// while changing the number changes it. The right side of ?? runs only when the slot holds
        /// null.
        /// </summary>
        public static string dr() => qg.aae[387] ?? qg.A(387, 7732, 0);

        public static string dS() => qg.aae[388] ?? qg.A(388, 7732, 0);

        /// <summary>
        /// dT and dt are separate methods because C# names are case-sensitive: dT reads slot 389
        /// and dt reads slot 390. ma.ox also has a dT, which returns string.Empty directly and
        /// never touches aae.
        /// </summary>
        public static string dT() => qg.aae[389] ?? qg.A(389, 7732, 0);

        public static string dt() => qg.aae[390] ?? qg.A(390, 7732, 0);

        public static string du() => qg.aae[391] ?? qg.A(391, 7732, 0);

        public static string dV() => qg.aae[392] ?? qg.A(392, 7732, 0);

        public static string dW() => qg.aae[393] ?? qg.A(393, 7732, 0);

        /// <summary>
        /// The accessors form one unbroken run in which the index rises by one per method, whatever
        /// the name. For example, dw reads 394 and the next one, eA, reads 395.
        /// </summary>
        public static string dw() => qg.aae[394] ?? qg.A(394, 7732, 0);

        public static string eA() => qg.aae[395] ?? qg.A(395, 7732, 0);

        public static string ea() => qg.aae[396] ?? qg.A(396, 7732, 0);

        public static string eB() => qg.aae[397] ?? qg.A(397, 7732, 0);

        public static string eb() => qg.aae[398] ?? qg.A(398, 7732, 0);

        /// <summary>
        /// Every accessor here passes 7732 and 0 as A's second and third arguments. Only the first
        /// argument varies, always in step with the array index.
        /// </summary>
        public static string eC() => qg.aae[399] ?? qg.A(399, 7732, 0);

        public static string ec() => qg.aae[400] ?? qg.A(400, 7732, 0);

        public static string eD() => qg.aae[401] ?? qg.A(401, 7732, 0);

        public static string ed() => qg.aae[402] ?? qg.A(402, 7732, 0);

        public static string eE() => qg.aae[403] ?? qg.A(403, 7732, 0);

        public static string ee() => qg.aae[404] ?? qg.A(404, 7732, 0);

        public static string eF() => qg.aae[405] ?? qg.A(405, 7732, 0);

        public static string ef() => qg.aae[406] ?? qg.A(406, 7732, 0);

        public static string eG() => qg.aae[407] ?? qg.A(407, 7732, 0);

        public static string eg() => qg.aae[408] ?? qg.A(408, 7732, 0);

        public static string eH() => qg.aae[409] ?? qg.A(409, 7732, 0);

        public static string eh() => qg.aae[410] ?? qg.A(410, 7732, 0);

        public static string eI() => qg.aae[411] ?? qg.A(411, 7732, 0);

        public static string ei() => qg.aae[412] ?? qg.A(412, 7732, 0);

        /// <summary>
        /// Nothing here caches a result. Each call reads the slot again, so a caller that reads
        /// after a slot has been replaced gets the new reference, while a value it saved earlier
        /// keeps the old one.
        /// </summary>
        public static string eJ() => qg.aae[413] ?? qg.A(413, 7732, 0);

        public static string ej() => qg.aae[414] ?? qg.A(414, 7732, 0);

        public static string eK() => qg.aae[415] ?? qg.A(415, 7732, 0);

        public static string ek() => qg.aae[416] ?? qg.A(416, 7732, 0);

        public static string eL() => qg.aae[417] ?? qg.A(417, 7732, 0);

        public static string el() => qg.aae[418] ?? qg.A(418, 7732, 0);

        public static string eM() => qg.aae[419] ?? qg.A(419, 7732, 0);

        public static string em() => qg.aae[420] ?? qg.A(420, 7732, 0);

        public static string eN() => qg.aae[421] ?? qg.A(421, 7732, 0);

        public static string en() => qg.aae[422] ?? qg.A(422, 7732, 0);

        public static string eO() => qg.aae[423] ?? qg.A(423, 7732, 0);

        public static string eo() => qg.aae[424] ?? qg.A(424, 7732, 0);

        public static string eP() => qg.aae[425] ?? qg.A(425, 7732, 0);

        public static string ep() => qg.aae[426] ?? qg.A(426, 7732, 0);

        public static string eQ() => qg.aae[427] ?? qg.A(427, 7732, 0);

        public static string eq() => qg.aae[428] ?? qg.A(428, 7732, 0);

        /// <summary>
        /// Er, eR and er read 429, 430 and 431. From ES on, names come in groups of four case
        /// variants: ES 432, Es 433, eS 434, es 435.
        /// </summary>
        public static string Er() => qg.aae[429] ?? qg.A(429, 7732, 0);

        public static string eR() => qg.aae[430] ?? qg.A(430, 7732, 0);

        public static string er() => qg.aae[431] ?? qg.A(431, 7732, 0);

        public static string ES() => qg.aae[432] ?? qg.A(432, 7732, 0);

        public static string Es() => qg.aae[433] ?? qg.A(433, 7732, 0);

        public static string eS() => qg.aae[434] ?? qg.A(434, 7732, 0);

        public static string es() => qg.aae[435] ?? qg.A(435, 7732, 0);

        public static string ET() => qg.aae[436] ?? qg.A(436, 7732, 0);

        public static string Et() => qg.aae[437] ?? qg.A(437, 7732, 0);

        public static string eT() => qg.aae[438] ?? qg.A(438, 7732, 0);

        public static string et() => qg.aae[439] ?? qg.A(439, 7732, 0);

        public static string EU() => qg.aae[440] ?? qg.A(440, 7732, 0);

        public static string Eu() => qg.aae[441] ?? qg.A(441, 7732, 0);

        public static string eU() => qg.aae[442] ?? qg.A(442, 7732, 0);

        public static string eu() => qg.aae[443] ?? qg.A(443, 7732, 0);

        public static string EV() => qg.aae[444] ?? qg.A(444, 7732, 0);

        public static string Ev() => qg.aae[445] ?? qg.A(445, 7732, 0);

        public static string eV() => qg.aae[446] ?? qg.A(446, 7732, 0);

        public static string ev() => qg.aae[447] ?? qg.A(447, 7732, 0);

        public static string EW() => qg.aae[448] ?? qg.A(448, 7732, 0);

        public static string Ew() => qg.aae[449] ?? qg.A(449, 7732, 0);

        public static string eW() => qg.aae[450] ?? qg.A(450, 7732, 0);

        public static string ew() => qg.aae[451] ?? qg.A(451, 7732, 0);

        public static string EX() => qg.aae[452] ?? qg.A(452, 7732, 0);

        public static string Ex() => qg.aae[453] ?? qg.A(453, 7732, 0);

        public static string eX() => qg.aae[454] ?? qg.A(454, 7732, 0);

        public static string ex() => qg.aae[455] ?? qg.A(455, 7732, 0);

        public static string EY() => qg.aae[456] ?? qg.A(456, 7732, 0);

        public static string Ey() => qg.aae[457] ?? qg.A(457, 7732, 0);

        public static string eY() => qg.aae[458] ?? qg.A(458, 7732, 0);

        public static string ey() => qg.aae[459] ?? qg.A(459, 7732, 0);

        public static string EZ() => qg.aae[460] ?? qg.A(460, 7732, 0);

        public static string Ez() => qg.aae[461] ?? qg.A(461, 7732, 0);

        public static string eZ() => qg.aae[462] ?? qg.A(462, 7732, 0);

        public static string ez() => qg.aae[463] ?? qg.A(463, 7732, 0);

        /// <summary>
        /// FA through fz keep the groups of four. FA reads 464 and fz reads 567, which is 104
        /// slots, four for each of 26 letters.
        /// </summary>
        public static string FA() => qg.aae[464] ?? qg.A(464, 7732, 0);

        public static string Fa() => qg.aae[465] ?? qg.A(465, 7732, 0);

        public static string fA() => qg.aae[466] ?? qg.A(466, 7732, 0);

        public static string fa() => qg.aae[467] ?? qg.A(467, 7732, 0);

        public static string FB() => qg.aae[468] ?? qg.A(468, 7732, 0);

        public static string Fb() => qg.aae[469] ?? qg.A(469, 7732, 0);

        public static string fB() => qg.aae[470] ?? qg.A(470, 7732, 0);

        public static string fb() => qg.aae[471] ?? qg.A(471, 7732, 0);

        public static string FC() => qg.aae[472] ?? qg.A(472, 7732, 0);

        public static string Fc() => qg.aae[473] ?? qg.A(473, 7732, 0);

        public static string fC() => qg.aae[474] ?? qg.A(474, 7732, 0);

        public static string fc() => qg.aae[475] ?? qg.A(475, 7732, 0);

        public static string FD() => qg.aae[476] ?? qg.A(476, 7732, 0);

        public static string Fd() => qg.aae[477] ?? qg.A(477, 7732, 0);

        public static string fD() => qg.aae[478] ?? qg.A(478, 7732, 0);

        public static string fd() => qg.aae[479] ?? qg.A(479, 7732, 0);

        public static string FE() => qg.aae[480] ?? qg.A(480, 7732, 0);

        public static string Fe() => qg.aae[481] ?? qg.A(481, 7732, 0);

        public static string fE() => qg.aae[482] ?? qg.A(482, 7732, 0);

        public static string fe() => qg.aae[483] ?? qg.A(483, 7732, 0);

        public static string FF() => qg.aae[484] ?? qg.A(484, 7732, 0);

        public static string Ff() => qg.aae[485] ?? qg.A(485, 7732, 0);

        public static string fF() => qg.aae[486] ?? qg.A(486, 7732, 0);

        public static string ff() => qg.aae[487] ?? qg.A(487, 7732, 0);

        public static string FG() => qg.aae[488] ?? qg.A(488, 7732, 0);

        public static string Fg() => qg.aae[489] ?? qg.A(489, 7732, 0);

        public static string fG() => qg.aae[490] ?? qg.A(490, 7732, 0);

        public static string fg() => qg.aae[491] ?? qg.A(491, 7732, 0);

        public static string FH() => qg.aae[492] ?? qg.A(492, 7732, 0);

        public static string Fh() => qg.aae[493] ?? qg.A(493, 7732, 0);

        public static string fH() => qg.aae[494] ?? qg.A(494, 7732, 0);

        public static string fh() => qg.aae[495] ?? qg.A(495, 7732, 0);

        public static string FI() => qg.aae[496] ?? qg.A(496, 7732, 0);

        public static string Fi() => qg.aae[497] ?? qg.A(497, 7732, 0);

        public static string fI() => qg.aae[498] ?? qg.A(498, 7732, 0);

        public static string fi() => qg.aae[499] ?? qg.A(499, 7732, 0);

        public static string FJ() => qg.aae[500] ?? qg.A(500, 7732, 0);

        public static string Fj() => qg.aae[501] ?? qg.A(501, 7732, 0);

        public static string fJ() => qg.aae[502] ?? qg.A(502, 7732, 0);

        public static string fj() => qg.aae[503] ?? qg.A(503, 7732, 0);

        public static string FK() => qg.aae[504] ?? qg.A(504, 7732, 0);

        public static string Fk() => qg.aae[505] ?? qg.A(505, 7732, 0);

        public static string fK() => qg.aae[506] ?? qg.A(506, 7732, 0);

        public static string fk() => qg.aae[507] ?? qg.A(507, 7732, 0);

        public static string FL() => qg.aae[508] ?? qg.A(508, 7732, 0);

        public static string Fl() => qg.aae[509] ?? qg.A(509, 7732, 0);

        public static string fL() => qg.aae[510] ?? qg.A(510, 7732, 0);

        public static string fl() => qg.aae[511] ?? qg.A(511, 7732, 0);

        public static string FM() => qg.aae[512] ?? qg.A(512, 7732, 0);

        public static string Fm() => qg.aae[513] ?? qg.A(513, 7732, 0);

        public static string fM() => qg.aae[514] ?? qg.A(514, 7732, 0);

        public static string fm() => qg.aae[515] ?? qg.A(515, 7732, 0);

        /// <summary>
        /// Worked check: N is the 14th letter, so its group starts at 464 + 13 × 4 = 516. That
        /// matches FN here, followed by Fn 517, fN 518 and fn 519.
        /// </summary>
        public static string FN() => qg.aae[516] ?? qg.A(516, 7732, 0);

        public static string Fn() => qg.aae[517] ?? qg.A(517, 7732, 0);

        public static string fN() => qg.aae[518] ?? qg.A(518, 7732, 0);

        public static string fn() => qg.aae[519] ?? qg.A(519, 7732, 0);

        public static string FO() => qg.aae[520] ?? qg.A(520, 7732, 0);

        public static string Fo() => qg.aae[521] ?? qg.A(521, 7732, 0);

        public static string fO() => qg.aae[522] ?? qg.A(522, 7732, 0);

        public static string fo() => qg.aae[523] ?? qg.A(523, 7732, 0);

        public static string FP() => qg.aae[524] ?? qg.A(524, 7732, 0);

        public static string Fp() => qg.aae[525] ?? qg.A(525, 7732, 0);

        public static string fP() => qg.aae[526] ?? qg.A(526, 7732, 0);

        public static string fp() => qg.aae[527] ?? qg.A(527, 7732, 0);

        public static string FQ() => qg.aae[528] ?? qg.A(528, 7732, 0);

        public static string Fq() => qg.aae[529] ?? qg.A(529, 7732, 0);

        public static string fQ() => qg.aae[530] ?? qg.A(530, 7732, 0);

        public static string fq() => qg.aae[531] ?? qg.A(531, 7732, 0);

        public static string FR() => qg.aae[532] ?? qg.A(532, 7732, 0);

        public static string Fr() => qg.aae[533] ?? qg.A(533, 7732, 0);

        public static string fR() => qg.aae[534] ?? qg.A(534, 7732, 0);

        public static string fr() => qg.aae[535] ?? qg.A(535, 7732, 0);

        public static string FS() => qg.aae[536] ?? qg.A(536, 7732, 0);

        public static string Fs() => qg.aae[537] ?? qg.A(537, 7732, 0);

        public static string fS() => qg.aae[538] ?? qg.A(538, 7732, 0);

        public static string fs() => qg.aae[539] ?? qg.A(539, 7732, 0);

        public static string FT() => qg.aae[540] ?? qg.A(540, 7732, 0);

        public static string Ft() => qg.aae[541] ?? qg.A(541, 7732, 0);

        public static string fT() => qg.aae[542] ?? qg.A(542, 7732, 0);

        public static string ft() => qg.aae[543] ?? qg.A(543, 7732, 0);

        public static string FU() => qg.aae[544] ?? qg.A(544, 7732, 0);

        public static string Fu() => qg.aae[545] ?? qg.A(545, 7732, 0);

        public static string fU() => qg.aae[546] ?? qg.A(546, 7732, 0);

        public static string fu() => qg.aae[547] ?? qg.A(547, 7732, 0);

        public static string FV() => qg.aae[548] ?? qg.A(548, 7732, 0);

        public static string Fv() => qg.aae[549] ?? qg.A(549, 7732, 0);

        public static string fV() => qg.aae[550] ?? qg.A(550, 7732, 0);

        /// <summary>
        /// Under the constructor's values, string.IsNullOrEmpty is true for the result of any
        /// accessor here. Callers that test for empty text therefore take their empty branch for
        /// every one of them.
        /// </summary>
        public static string fv() => qg.aae[551] ?? qg.A(551, 7732, 0);

        public static string FW() => qg.aae[552] ?? qg.A(552, 7732, 0);

        public static string Fw() => qg.aae[553] ?? qg.A(553, 7732, 0);

        public static string fW() => qg.aae[554] ?? qg.A(554, 7732, 0);

        public static string fw() => qg.aae[555] ?? qg.A(555, 7732, 0);

        public static string FX() => qg.aae[556] ?? qg.A(556, 7732, 0);

        public static string Fx() => qg.aae[557] ?? qg.A(557, 7732, 0);

        public static string fX() => qg.aae[558] ?? qg.A(558, 7732, 0);

        public static string fx() => qg.aae[559] ?? qg.A(559, 7732, 0);

        public static string FY() => qg.aae[560] ?? qg.A(560, 7732, 0);

        public static string Fy() => qg.aae[561] ?? qg.A(561, 7732, 0);

        public static string fY() => qg.aae[562] ?? qg.A(562, 7732, 0);

        public static string fy() => qg.aae[563] ?? qg.A(563, 7732, 0);

        public static string FZ() => qg.aae[564] ?? qg.A(564, 7732, 0);

        public static string Fz() => qg.aae[565] ?? qg.A(565, 7732, 0);

        public static string fZ() => qg.aae[566] ?? qg.A(566, 7732, 0);

        public static string fz() => qg.aae[567] ?? qg.A(567, 7732, 0);

        /// <summary>
        /// From GA the groups shrink to pairs of two case variants, GA 568 and Ga 569, through GD
        /// 574 and Gd 575.
        /// </summary>
        public static string GA() => qg.aae[568] ?? qg.A(568, 7732, 0);

        public static string Ga() => qg.aae[569] ?? qg.A(569, 7732, 0);

        public static string GB() => qg.aae[570] ?? qg.A(570, 7732, 0);

        public static string Gb() => qg.aae[571] ?? qg.A(571, 7732, 0);

        public static string GC() => qg.aae[572] ?? qg.A(572, 7732, 0);

        public static string Gc() => qg.aae[573] ?? qg.A(573, 7732, 0);

        public static string GD() => qg.aae[574] ?? qg.A(574, 7732, 0);

        public static string Gd() => qg.aae[575] ?? qg.A(575, 7732, 0);

        /// <summary>
        /// GH through iF follow no letter pattern, yet the index still rises by one per method: GH
        /// 576, Gr 577, GS 578, gt 579, gV 580, Gw 581, iB 582.
        /// </summary>
        public static string GH() => qg.aae[576] ?? qg.A(576, 7732, 0);

        public static string Gr() => qg.aae[577] ?? qg.A(577, 7732, 0);

        public static string GS() => qg.aae[578] ?? qg.A(578, 7732, 0);

        public static string gt() => qg.aae[579] ?? qg.A(579, 7732, 0);

        public static string gV() => qg.aae[580] ?? qg.A(580, 7732, 0);

        public static string Gw() => qg.aae[581] ?? qg.A(581, 7732, 0);

        public static string iB() => qg.aae[582] ?? qg.A(582, 7732, 0);

        public static string @if() => qg.aae[583] ?? qg.A(583, 7732, 0);

        public static string iF() => qg.aae[584] ?? qg.A(584, 7732, 0);

        /// <summary>
        /// jL through jz return to pairs. jL reads 585 and jz reads 614, which is 30 slots, two for
        /// each of the 15 letters L to Z.
        /// </summary>
        public static string jL() => qg.aae[585] ?? qg.A(585, 7732, 0);

        public static string jl() => qg.aae[586] ?? qg.A(586, 7732, 0);

        public static string jM() => qg.aae[587] ?? qg.A(587, 7732, 0);

        public static string jm() => qg.aae[588] ?? qg.A(588, 7732, 0);

        public static string jN() => qg.aae[589] ?? qg.A(589, 7732, 0);

        public static string jn() => qg.aae[590] ?? qg.A(590, 7732, 0);

        public static string jO() => qg.aae[591] ?? qg.A(591, 7732, 0);

        public static string jo() => qg.aae[592] ?? qg.A(592, 7732, 0);

        public static string jP() => qg.aae[593] ?? qg.A(593, 7732, 0);

        public static string jp() => qg.aae[594] ?? qg.A(594, 7732, 0);

        public static string jQ() => qg.aae[595] ?? qg.A(595, 7732, 0);

        public static string jq() => qg.aae[596] ?? qg.A(596, 7732, 0);

        public static string jR() => qg.aae[597] ?? qg.A(597, 7732, 0);

        public static string jr() => qg.aae[598] ?? qg.A(598, 7732, 0);

        public static string jS() => qg.aae[599] ?? qg.A(599, 7732, 0);

        public static string js() => qg.aae[600] ?? qg.A(600, 7732, 0);

        public static string jT() => qg.aae[601] ?? qg.A(601, 7732, 0);

        public static string jt() => qg.aae[602] ?? qg.A(602, 7732, 0);

        public static string jU() => qg.aae[603] ?? qg.A(603, 7732, 0);

        public static string ju() => qg.aae[604] ?? qg.A(604, 7732, 0);

        public static string jV() => qg.aae[605] ?? qg.A(605, 7732, 0);

        public static string jv() => qg.aae[606] ?? qg.A(606, 7732, 0);

        public static string jW() => qg.aae[607] ?? qg.A(607, 7732, 0);

        public static string jw() => qg.aae[608] ?? qg.A(608, 7732, 0);

        public static string jX() => qg.aae[609] ?? qg.A(609, 7732, 0);

        public static string jx() => qg.aae[610] ?? qg.A(610, 7732, 0);

        public static string jY() => qg.aae[611] ?? qg.A(611, 7732, 0);

        public static string jy() => qg.aae[612] ?? qg.A(612, 7732, 0);

        public static string jZ() => qg.aae[613] ?? qg.A(613, 7732, 0);

        public static string jz() => qg.aae[614] ?? qg.A(614, 7732, 0);

        /// <summary>
        /// KA through Kq keep the pair pattern from 615 to 648: 17 letters, A to Q, times 2 gives
        /// 34 slots.
        /// </summary>
        public static string KA() => qg.aae[615] ?? qg.A(615, 7732, 0);

        public static string Ka() => qg.aae[616] ?? qg.A(616, 7732, 0);

        public static string KB() => qg.aae[617] ?? qg.A(617, 7732, 0);

        public static string Kb() => qg.aae[618] ?? qg.A(618, 7732, 0);

        public static string KC() => qg.aae[619] ?? qg.A(619, 7732, 0);

        public static string Kc() => qg.aae[620] ?? qg.A(620, 7732, 0);

        public static string KD() => qg.aae[621] ?? qg.A(621, 7732, 0);

        public static string Kd() => qg.aae[622] ?? qg.A(622, 7732, 0);

        public static string KE() => qg.aae[623] ?? qg.A(623, 7732, 0);

        public static string Ke() => qg.aae[624] ?? qg.A(624, 7732, 0);

        public static string KF() => qg.aae[625] ?? qg.A(625, 7732, 0);

        public static string Kf() => qg.aae[626] ?? qg.A(626, 7732, 0);

        public static string KG() => qg.aae[627] ?? qg.A(627, 7732, 0);

        public static string Kg() => qg.aae[628] ?? qg.A(628, 7732, 0);

        public static string KH() => qg.aae[629] ?? qg.A(629, 7732, 0);

        public static string Kh() => qg.aae[630] ?? qg.A(630, 7732, 0);

        public static string KI() => qg.aae[631] ?? qg.A(631, 7732, 0);

        public static string Ki() => qg.aae[632] ?? qg.A(632, 7732, 0);

        public static string KJ() => qg.aae[633] ?? qg.A(633, 7732, 0);

        public static string Kj() => qg.aae[634] ?? qg.A(634, 7732, 0);

        public static string KK() => qg.aae[635] ?? qg.A(635, 7732, 0);

        public static string Kk() => qg.aae[636] ?? qg.A(636, 7732, 0);

        public static string KL() => qg.aae[637] ?? qg.A(637, 7732, 0);

        public static string Kl() => qg.aae[638] ?? qg.A(638, 7732, 0);

        public static string KM() => qg.aae[639] ?? qg.A(639, 7732, 0);

        public static string Km() => qg.aae[640] ?? qg.A(640, 7732, 0);

        /// <summary>
        /// This KN reads slot 641. ma.ox.KN is a different method that returns string.Empty without
        /// reading aae.
        /// </summary>
        public static string KN() => qg.aae[641] ?? qg.A(641, 7732, 0);

        public static string Kn() => qg.aae[642] ?? qg.A(642, 7732, 0);

        public static string KO() => qg.aae[643] ?? qg.A(643, 7732, 0);

        public static string Ko() => qg.aae[644] ?? qg.A(644, 7732, 0);

        public static string KP() => qg.aae[645] ?? qg.A(645, 7732, 0);

        public static string Kp() => qg.aae[646] ?? qg.A(646, 7732, 0);

        public static string KQ() => qg.aae[647] ?? qg.A(647, 7732, 0);

        public static string Kq() => qg.aae[648] ?? qg.A(648, 7732, 0);

        /// <summary>
        /// lm reads 649. After it, pairs run from lN 650 and ln 651 to lZ 674 and lz 675.
        /// </summary>
        public static string lm() => qg.aae[649] ?? qg.A(649, 7732, 0);

        public static string lN() => qg.aae[650] ?? qg.A(650, 7732, 0);

        public static string ln() => qg.aae[651] ?? qg.A(651, 7732, 0);

        public static string lO() => qg.aae[652] ?? qg.A(652, 7732, 0);

        public static string lo() => qg.aae[653] ?? qg.A(653, 7732, 0);

        public static string lP() => qg.aae[654] ?? qg.A(654, 7732, 0);

        public static string lp() => qg.aae[655] ?? qg.A(655, 7732, 0);

        public static string lQ() => qg.aae[656] ?? qg.A(656, 7732, 0);

        public static string lq() => qg.aae[657] ?? qg.A(657, 7732, 0);

        public static string lR() => qg.aae[658] ?? qg.A(658, 7732, 0);

        public static string lr() => qg.aae[659] ?? qg.A(659, 7732, 0);

        public static string lS() => qg.aae[660] ?? qg.A(660, 7732, 0);

        public static string ls() => qg.aae[661] ?? qg.A(661, 7732, 0);

        public static string lT() => qg.aae[662] ?? qg.A(662, 7732, 0);

        public static string lt() => qg.aae[663] ?? qg.A(663, 7732, 0);

        public static string lU() => qg.aae[664] ?? qg.A(664, 7732, 0);

        public static string lu() => qg.aae[665] ?? qg.A(665, 7732, 0);

        public static string lV() => qg.aae[666] ?? qg.A(666, 7732, 0);

        public static string lv() => qg.aae[667] ?? qg.A(667, 7732, 0);

        public static string lW() => qg.aae[668] ?? qg.A(668, 7732, 0);

        public static string lw() => qg.aae[669] ?? qg.A(669, 7732, 0);

        public static string lX() => qg.aae[670] ?? qg.A(670, 7732, 0);

        public static string lx() => qg.aae[671] ?? qg.A(671, 7732, 0);

        public static string lY() => qg.aae[672] ?? qg.A(672, 7732, 0);

        public static string ly() => qg.aae[673] ?? qg.A(673, 7732, 0);

        public static string lZ() => qg.aae[674] ?? qg.A(674, 7732, 0);

        public static string lz() => qg.aae[675] ?? qg.A(675, 7732, 0);

        /// <summary>
        /// MA through mV go back to groups of four starting at 676. Each letter's group begins at
        /// 676 + 4 × (its position in the alphabet − 1).
        /// </summary>
        public static string MA() => qg.aae[676] ?? qg.A(676, 7732, 0);

        public static string Ma() => qg.aae[677] ?? qg.A(677, 7732, 0);

        public static string mA() => qg.aae[678] ?? qg.A(678, 7732, 0);

        public static string ma() => qg.aae[679] ?? qg.A(679, 7732, 0);

        public static string MB() => qg.aae[680] ?? qg.A(680, 7732, 0);

        public static string Mb() => qg.aae[681] ?? qg.A(681, 7732, 0);

        public static string mB() => qg.aae[682] ?? qg.A(682, 7732, 0);

        public static string mb() => qg.aae[683] ?? qg.A(683, 7732, 0);

        public static string MC() => qg.aae[684] ?? qg.A(684, 7732, 0);

        public static string Mc() => qg.aae[685] ?? qg.A(685, 7732, 0);

        public static string mC() => qg.aae[686] ?? qg.A(686, 7732, 0);

        public static string mc() => qg.aae[687] ?? qg.A(687, 7732, 0);

        public static string MD() => qg.aae[688] ?? qg.A(688, 7732, 0);

        public static string Md() => qg.aae[689] ?? qg.A(689, 7732, 0);

        public static string mD() => qg.aae[690] ?? qg.A(690, 7732, 0);

        public static string md() => qg.aae[691] ?? qg.A(691, 7732, 0);

        public static string ME() => qg.aae[692] ?? qg.A(692, 7732, 0);

        public static string Me() => qg.aae[693] ?? qg.A(693, 7732, 0);

        public static string mE() => qg.aae[694] ?? qg.A(694, 7732, 0);

        public static string me() => qg.aae[695] ?? qg.A(695, 7732, 0);

        public static string MF() => qg.aae[696] ?? qg.A(696, 7732, 0);

        public static string Mf() => qg.aae[697] ?? qg.A(697, 7732, 0);

        public static string mF() => qg.aae[698] ?? qg.A(698, 7732, 0);

        public static string mf() => qg.aae[699] ?? qg.A(699, 7732, 0);

        public static string MG() => qg.aae[700] ?? qg.A(700, 7732, 0);

        /// <summary>
        /// Reading aae is a plain array load with no lock. Once the static constructor has run,
        /// concurrent callers each get the slot's current reference, and none of them blocks
        /// another.
        /// </summary>
        public static string Mg() => qg.aae[701] ?? qg.A(701, 7732, 0);

        public static string mG() => qg.aae[702] ?? qg.A(702, 7732, 0);

        public static string mg() => qg.aae[703] ?? qg.A(703, 7732, 0);

        public static string MH() => qg.aae[704] ?? qg.A(704, 7732, 0);

        public static string Mh() => qg.aae[705] ?? qg.A(705, 7732, 0);

        public static string mH() => qg.aae[706] ?? qg.A(706, 7732, 0);

        public static string mh() => qg.aae[707] ?? qg.A(707, 7732, 0);

        public static string MI() => qg.aae[708] ?? qg.A(708, 7732, 0);

        public static string Mi() => qg.aae[709] ?? qg.A(709, 7732, 0);

        public static string mI() => qg.aae[710] ?? qg.A(710, 7732, 0);

        public static string mi() => qg.aae[711] ?? qg.A(711, 7732, 0);

        /// <summary>
        /// Worked check: J is the 10th letter, so MJ reads 676 + 9 × 4 = 712, the first slot of the
        /// J group. ma.ox.MJ is a separate method that returns string.Empty.
        /// </summary>
        public static string MJ() => qg.aae[712] ?? qg.A(712, 7732, 0);

        public static string Mj() => qg.aae[713] ?? qg.A(713, 7732, 0);

        public static string mJ() => qg.aae[714] ?? qg.A(714, 7732, 0);

        public static string mj() => qg.aae[715] ?? qg.A(715, 7732, 0);

        public static string MK() => qg.aae[716] ?? qg.A(716, 7732, 0);

        public static string Mk() => qg.aae[717] ?? qg.A(717, 7732, 0);

        public static string mK() => qg.aae[718] ?? qg.A(718, 7732, 0);

        public static string mk() => qg.aae[719] ?? qg.A(719, 7732, 0);

        public static string ML() => qg.aae[720] ?? qg.A(720, 7732, 0);

        public static string Ml() => qg.aae[721] ?? qg.A(721, 7732, 0);

        public static string mL() => qg.aae[722] ?? qg.A(722, 7732, 0);

        public static string ml() => qg.aae[723] ?? qg.A(723, 7732, 0);

        public static string MM() => qg.aae[724] ?? qg.A(724, 7732, 0);

        public static string Mm() => qg.aae[725] ?? qg.A(725, 7732, 0);

        public static string mM() => qg.aae[726] ?? qg.A(726, 7732, 0);

        public static string mm() => qg.aae[727] ?? qg.A(727, 7732, 0);

        public static string MN() => qg.aae[728] ?? qg.A(728, 7732, 0);

        public static string Mn() => qg.aae[729] ?? qg.A(729, 7732, 0);

        public static string mN() => qg.aae[730] ?? qg.A(730, 7732, 0);

        /// <summary>
        /// The groups of four go on unchanged through the N letters: MN 728, Mn 729, mN 730, mn
        /// 731, matching 676 + 13 × 4 = 728.
        /// </summary>
        public static string mn() => qg.aae[731] ?? qg.A(731, 7732, 0);

        public static string MO() => qg.aae[732] ?? qg.A(732, 7732, 0);

        public static string Mo() => qg.aae[733] ?? qg.A(733, 7732, 0);

        public static string mO() => qg.aae[734] ?? qg.A(734, 7732, 0);

        public static string mo() => qg.aae[735] ?? qg.A(735, 7732, 0);

        public static string MP() => qg.aae[736] ?? qg.A(736, 7732, 0);

        public static string Mp() => qg.aae[737] ?? qg.A(737, 7732, 0);

        public static string mP() => qg.aae[738] ?? qg.A(738, 7732, 0);

        public static string mp() => qg.aae[739] ?? qg.A(739, 7732, 0);

        public static string MQ() => qg.aae[740] ?? qg.A(740, 7732, 0);

        public static string Mq() => qg.aae[741] ?? qg.A(741, 7732, 0);

        public static string mQ() => qg.aae[742] ?? qg.A(742, 7732, 0);

        public static string mq() => qg.aae[743] ?? qg.A(743, 7732, 0);

        public static string MR() => qg.aae[744] ?? qg.A(744, 7732, 0);

        public static string Mr() => qg.aae[745] ?? qg.A(745, 7732, 0);

        public static string mR() => qg.aae[746] ?? qg.A(746, 7732, 0);

        public static string mr() => qg.aae[747] ?? qg.A(747, 7732, 0);

        public static string MS() => qg.aae[748] ?? qg.A(748, 7732, 0);

        public static string Ms() => qg.aae[749] ?? qg.A(749, 7732, 0);

        public static string mS() => qg.aae[750] ?? qg.A(750, 7732, 0);

        public static string ms() => qg.aae[751] ?? qg.A(751, 7732, 0);

        public static string MT() => qg.aae[752] ?? qg.A(752, 7732, 0);

        public static string Mt() => qg.aae[753] ?? qg.A(753, 7732, 0);

        public static string mT() => qg.aae[754] ?? qg.A(754, 7732, 0);

        public static string mt() => qg.aae[755] ?? qg.A(755, 7732, 0);

        public static string MU() => qg.aae[756] ?? qg.A(756, 7732, 0);

        public static string Mu() => qg.aae[757] ?? qg.A(757, 7732, 0);

        public static string mU() => qg.aae[758] ?? qg.A(758, 7732, 0);

        public static string mu() => qg.aae[759] ?? qg.A(759, 7732, 0);

        public static string MV() => qg.aae[760] ?? qg.A(760, 7732, 0);

        public static string Mv() => qg.aae[761] ?? qg.A(761, 7732, 0);

        public static string mV() => qg.aae[762] ?? qg.A(762, 7732, 0);

        /// <summary>
        /// After mV at 762, the names drop back to pairs: MW 763 and Mw 764, through MZ 769 and Mz
        /// 770.
        /// </summary>
        public static string MW() => qg.aae[763] ?? qg.A(763, 7732, 0);

        public static string Mw() => qg.aae[764] ?? qg.A(764, 7732, 0);

        public static string MX() => qg.aae[765] ?? qg.A(765, 7732, 0);

        public static string Mx() => qg.aae[766] ?? qg.A(766, 7732, 0);

        public static string MY() => qg.aae[767] ?? qg.A(767, 7732, 0);

        public static string My() => qg.aae[768] ?? qg.A(768, 7732, 0);

        public static string MZ() => qg.aae[769] ?? qg.A(769, 7732, 0);

        /// <summary>
        /// Mz reads 770, the last index of the 771-slot array. An accessor with index 771 or higher
        /// would throw IndexOutOfRangeException when called, unless the static constructor first
        /// made aae larger.
        /// </summary>
        public static string Mz() => qg.aae[770] ?? qg.A(770, 7732, 0);
    }
}
