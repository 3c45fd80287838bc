/*
 * Returns text entries for slots 3326 through 3683. Each accessor gives back the value already
 * held at dig[slot] when it is non-null, and otherwise returns whatever A(slot, second, third)
 * produces. The second and third arguments chain through the whole run: each accessor's second
 * argument equals the previous accessor's second plus third. The calls therefore cover one
 * unbroken span from 82960 up to, but not including, 90062, with no gap or overlap. No accessor
 * reads or calls another, so they can be used in any order, and nullable annotations are switched
 * off so the null test on dig raises no warnings.
 */
#nullable disable
#pragma warning disable 1591

namespace VeriRaporu.Core
{
    internal partial class StringTable
    {
        /// <summary>
        /// The slot number appears three times in each accessor: in the method name, in the dig
        /// index and as A's first argument. All three must match, or a call would test one slot's
        /// entry and pass another slot's numbers to A. Here each is 3326. The chain starts at 82960
        /// with a third argument of 19, so the next accessor begins at 82960 + 19 = 82979.
        /// </summary>
        public static string String3326() { return StringTable.dig[3326] ?? A(3326, 82960, 19); }
        /// <summary>
        /// The ?? operator evaluates its right side only when dig[3327] is null, so a non-null
        /// entry comes back without any call to A. Because dig is indexed directly by slot number,
        /// it needs at least 3684 elements for the last accessor in this run. With fewer, the index
        /// throws IndexOutOfRangeException before ?? is reached.
        /// </summary>
        public static string String3327() { return StringTable.dig[3327] ?? A(3327, 82979, 11); }
        public static string String3328() { return StringTable.dig[3328] ?? A(3328, 82990, 10); }
        /// <summary>
        /// Third arguments are not sorted by size. They rise and fall from slot to slot, as 3328
        /// passes 10 and this accessor passes 26. Only the running sum links neighbours: 83000 + 26
        /// = 83026, which is exactly the second argument of 3330. Each call passes literal numbers
        /// rather than reading a neighbour, so changing one accessor leaves every other call as it
        /// is.
        /// </summary>
        public static string String3329() { return StringTable.dig[3329] ?? A(3329, 83000, 26); }
        public static string String3330() { return StringTable.dig[3330] ?? A(3330, 83026, 20); }
        public static string String3331() { return StringTable.dig[3331] ?? A(3331, 83046, 27); }
        public static string String3332() { return StringTable.dig[3332] ?? A(3332, 83073, 19); }
        /// <summary>
        /// Nothing here locks or rechecks after the null test. Two callers that both find dig[3333]
        /// null at the same moment will each call A(3333, 83092, 41) and each receive that call's
        /// result. The accessor itself keeps no state between calls apart from what dig holds.
        /// </summary>
        public static string String3333() { return StringTable.dig[3333] ?? A(3333, 83092, 41); }
        public static string String3334() { return StringTable.dig[3334] ?? A(3334, 83133, 35); }
        public static string String3335() { return StringTable.dig[3335] ?? A(3335, 83168, 42); }
        public static string String3336() { return StringTable.dig[3336] ?? A(3336, 83210, 34); }
        /// <summary>
        /// Short entries follow long ones with nothing between them. Slot 3336 ends where 83210 +
        /// 34 reaches 83244, and this accessor starts exactly there with a third argument of 5. Its
        /// span is 83244 to 83248, and 3338 picks up at 83249 with 4, ending its own span at 83252.
        /// </summary>
        public static string String3337() { return StringTable.dig[3337] ?? A(3337, 83244, 5); }
        public static string String3338() { return StringTable.dig[3338] ?? A(3338, 83249, 4); }
        public static string String3339() { return StringTable.dig[3339] ?? A(3339, 83253, 21); }
        public static string String3340() { return StringTable.dig[3340] ?? A(3340, 83274, 16); }
        public static string String3341() { return StringTable.dig[3341] ?? A(3341, 83290, 24); }
        public static string String3342() { return StringTable.dig[3342] ?? A(3342, 83314, 18); }
        public static string String3343() { return StringTable.dig[3343] ?? A(3343, 83332, 10); }
        public static string String3344() { return StringTable.dig[3344] ?? A(3344, 83342, 10); }
        public static string String3345() { return StringTable.dig[3345] ?? A(3345, 83352, 9); }
        public static string String3346() { return StringTable.dig[3346] ?? A(3346, 83361, 11); }
        public static string String3347() { return StringTable.dig[3347] ?? A(3347, 83372, 16); }
        public static string String3348() { return StringTable.dig[3348] ?? A(3348, 83388, 17); }
        public static string String3349() { return StringTable.dig[3349] ?? A(3349, 83405, 28); }
        public static string String3350() { return StringTable.dig[3350] ?? A(3350, 83433, 22); }
        public static string String3351() { return StringTable.dig[3351] ?? A(3351, 83455, 27); }
        public static string String3352() { return StringTable.dig[3352] ?? A(3352, 83482, 23); }
        public static string String3353() { return StringTable.dig[3353] ?? A(3353, 83505, 31); }
        public static string String3354() { return StringTable.dig[3354] ?? A(3354, 83536, 24); }
        public static string String3355() { return StringTable.dig[3355] ?? A(3355, 83560, 30); }
        public static string String3356() { return StringTable.dig[3356] ?? A(3356, 83590, 25); }
        public static string String3357() { return StringTable.dig[3357] ?? A(3357, 83615, 24); }
        public static string String3358() { return StringTable.dig[3358] ?? A(3358, 83639, 18); }
        public static string String3359() { return StringTable.dig[3359] ?? A(3359, 83657, 27); }
        public static string String3360() { return StringTable.dig[3360] ?? A(3360, 83684, 20); }
        public static string String3361() { return StringTable.dig[3361] ?? A(3361, 83704, 13); }
        public static string String3362() { return StringTable.dig[3362] ?? A(3362, 83717, 12); }
        public static string String3363() { return StringTable.dig[3363] ?? A(3363, 83729, 12); }
        public static string String3364() { return StringTable.dig[3364] ?? A(3364, 83741, 13); }
        public static string String3365() { return StringTable.dig[3365] ?? A(3365, 83754, 19); }
        public static string String3366() { return StringTable.dig[3366] ?? A(3366, 83773, 19); }
        public static string String3367() { return StringTable.dig[3367] ?? A(3367, 83792, 31); }
        public static string String3368() { return StringTable.dig[3368] ?? A(3368, 83823, 24); }
        public static string String3369() { return StringTable.dig[3369] ?? A(3369, 83847, 30); }
        public static string String3370() { return StringTable.dig[3370] ?? A(3370, 83877, 25); }
        public static string String3371() { return StringTable.dig[3371] ?? A(3371, 83902, 34); }
        public static string String3372() { return StringTable.dig[3372] ?? A(3372, 83936, 26); }
        public static string String3373() { return StringTable.dig[3373] ?? A(3373, 83962, 33); }
        public static string String3374() { return StringTable.dig[3374] ?? A(3374, 83995, 27); }
        /// <summary>
        /// A third argument of 1 is the smallest that appears in this run; no accessor passes zero
        /// or a negative value. The single-step span holds only 84022, so 3376 begins at 84023.
        /// Slots 3389, 3538 to 3541, 3548, 3555, 3589 and 3590 also pass 1.
        /// </summary>
        public static string String3375() { return StringTable.dig[3375] ?? A(3375, 84022, 1); }
        public static string String3376() { return StringTable.dig[3376] ?? A(3376, 84023, 16); }
        public static string String3377() { return StringTable.dig[3377] ?? A(3377, 84039, 9); }
        public static string String3378() { return StringTable.dig[3378] ?? A(3378, 84048, 11); }
        /// <summary>
        /// From this slot the third arguments jump to 85, 164, 143, 263 and 103 in turn, well above
        /// the short values around them. The chain still holds: 84059 + 85 = 84144, the second
        /// argument that 3380 receives.
        /// </summary>
        public static string String3379() { return StringTable.dig[3379] ?? A(3379, 84059, 85); }
        /// <summary>
        /// Traced one step further, 84144 + 164 = 84308, which is where 3381 starts. Then 84308 +
        /// 143 = 84451, where 3382 starts. No accessor in this stretch skips or reuses a position.
        /// </summary>
        public static string String3380() { return StringTable.dig[3380] ?? A(3380, 84144, 164); }
        public static string String3381() { return StringTable.dig[3381] ?? A(3381, 84308, 143); }
        /// <summary>
        /// At 263, this is the largest third argument in this run. The span runs from 84451 through
        /// 84713, and 84451 + 263 = 84714 is the second argument passed by 3383. Any change to this
        /// value would have to shift every later second argument by the same amount to keep the
        /// chain unbroken.
        /// </summary>
        public static string String3382() { return StringTable.dig[3382] ?? A(3382, 84451, 263); }
        public static string String3383() { return StringTable.dig[3383] ?? A(3383, 84714, 103); }
        public static string String3384() { return StringTable.dig[3384] ?? A(3384, 84817, 33); }
        public static string String3385() { return StringTable.dig[3385] ?? A(3385, 84850, 10); }
        /// <summary>
        /// Slots 3386, 3387 and 3388 each pass 4, with second arguments 84860, 84864 and 84868.
        /// Equal third arguments therefore still give three separate, touching spans rather than
        /// one shared one.
        /// </summary>
        public static string String3386() { return StringTable.dig[3386] ?? A(3386, 84860, 4); }
        public static string String3387() { return StringTable.dig[3387] ?? A(3387, 84864, 4); }
        public static string String3388() { return StringTable.dig[3388] ?? A(3388, 84868, 4); }
        /// <summary>
        /// A one-step span sits between a 4 and a 42. 84868 + 4 = 84872 starts this slot, and 84872
        /// + 1 = 84873 starts 3390. Slot 3390 in turn ends at 84873 + 42 = 84915, the start of
        /// 3391.
        /// </summary>
        public static string String3389() { return StringTable.dig[3389] ?? A(3389, 84872, 1); }
        public static string String3390() { return StringTable.dig[3390] ?? A(3390, 84873, 42); }
        public static string String3391() { return StringTable.dig[3391] ?? A(3391, 84915, 45); }
        public static string String3392() { return StringTable.dig[3392] ?? A(3392, 84960, 7); }
        public static string String3393() { return StringTable.dig[3393] ?? A(3393, 84967, 7); }
        public static string String3394() { return StringTable.dig[3394] ?? A(3394, 84974, 5); }
        public static string String3395() { return StringTable.dig[3395] ?? A(3395, 84979, 9); }
        public static string String3396() { return StringTable.dig[3396] ?? A(3396, 84988, 59); }
        public static string String3397() { return StringTable.dig[3397] ?? A(3397, 85047, 85); }
        public static string String3398() { return StringTable.dig[3398] ?? A(3398, 85132, 30); }
        public static string String3399() { return StringTable.dig[3399] ?? A(3399, 85162, 73); }
        public static string String3400() { return StringTable.dig[3400] ?? A(3400, 85235, 71); }
        public static string String3401() { return StringTable.dig[3401] ?? A(3401, 85306, 62); }
        public static string String3402() { return StringTable.dig[3402] ?? A(3402, 85368, 72); }
        public static string String3403() { return StringTable.dig[3403] ?? A(3403, 85440, 81); }
        /// <summary>
        /// With 154, this is the third-largest value here. 85521 + 154 = 85675, which 3405 passes
        /// as its second argument, and 3405's 79 then leads to 85754 for 3406.
        /// </summary>
        public static string String3404() { return StringTable.dig[3404] ?? A(3404, 85521, 154); }
        public static string String3405() { return StringTable.dig[3405] ?? A(3405, 85675, 79); }
        public static string String3406() { return StringTable.dig[3406] ?? A(3406, 85754, 24); }
        /// <summary>
        /// After 3406 covers 85754 + 24 = 85778, this slot passes only 2, so 3408 begins at 85780.
        /// Slot 3408 passes 4, bringing 3409 to 85784.
        /// </summary>
        public static string String3407() { return StringTable.dig[3407] ?? A(3407, 85778, 2); }
        public static string String3408() { return StringTable.dig[3408] ?? A(3408, 85780, 4); }
        public static string String3409() { return StringTable.dig[3409] ?? A(3409, 85784, 7); }
        public static string String3410() { return StringTable.dig[3410] ?? A(3410, 85791, 9); }
        public static string String3411() { return StringTable.dig[3411] ?? A(3411, 85800, 8); }
        public static string String3412() { return StringTable.dig[3412] ?? A(3412, 85808, 9); }
        /// <summary>
        /// Slots 3412 to 3414 each pass 9, and their second arguments step from 85808 to 85817,
        /// 85826 and 85835. Repeated third arguments in adjacent slots thus move the start forward
        /// by exactly that repeated amount each time.
        /// </summary>
        public static string String3413() { return StringTable.dig[3413] ?? A(3413, 85817, 9); }
        public static string String3414() { return StringTable.dig[3414] ?? A(3414, 85826, 9); }
        public static string String3415() { return StringTable.dig[3415] ?? A(3415, 85835, 4); }
        public static string String3416() { return StringTable.dig[3416] ?? A(3416, 85839, 9); }
        public static string String3417() { return StringTable.dig[3417] ?? A(3417, 85848, 9); }
        public static string String3418() { return StringTable.dig[3418] ?? A(3418, 85857, 10); }
        public static string String3419() { return StringTable.dig[3419] ?? A(3419, 85867, 2); }
        public static string String3420() { return StringTable.dig[3420] ?? A(3420, 85869, 9); }
        public static string String3421() { return StringTable.dig[3421] ?? A(3421, 85878, 9); }
        public static string String3422() { return StringTable.dig[3422] ?? A(3422, 85887, 9); }
        public static string String3423() { return StringTable.dig[3423] ?? A(3423, 85896, 8); }
        public static string String3424() { return StringTable.dig[3424] ?? A(3424, 85904, 9); }
        public static string String3425() { return StringTable.dig[3425] ?? A(3425, 85913, 9); }
        public static string String3426() { return StringTable.dig[3426] ?? A(3426, 85922, 9); }
        public static string String3427() { return StringTable.dig[3427] ?? A(3427, 85931, 8); }
        public static string String3428() { return StringTable.dig[3428] ?? A(3428, 85939, 5); }
        public static string String3429() { return StringTable.dig[3429] ?? A(3429, 85944, 15); }
        public static string String3430() { return StringTable.dig[3430] ?? A(3430, 85959, 3); }
        /// <summary>
        /// A 55 stands between a 3 and a 4. Slot 3430 ends at 85959 + 3 = 85962, this slot covers
        /// 85962 up to 86017, and 3432 starts at 86017.
        /// </summary>
        public static string String3431() { return StringTable.dig[3431] ?? A(3431, 85962, 55); }
        public static string String3432() { return StringTable.dig[3432] ?? A(3432, 86017, 4); }
        public static string String3433() { return StringTable.dig[3433] ?? A(3433, 86021, 7); }
        public static string String3434() { return StringTable.dig[3434] ?? A(3434, 86028, 9); }
        public static string String3435() { return StringTable.dig[3435] ?? A(3435, 86037, 2); }
        public static string String3436() { return StringTable.dig[3436] ?? A(3436, 86039, 9); }
        public static string String3437() { return StringTable.dig[3437] ?? A(3437, 86048, 9); }
        public static string String3438() { return StringTable.dig[3438] ?? A(3438, 86057, 3); }
        public static string String3439() { return StringTable.dig[3439] ?? A(3439, 86060, 9); }
        public static string String3440() { return StringTable.dig[3440] ?? A(3440, 86069, 9); }
        public static string String3441() { return StringTable.dig[3441] ?? A(3441, 86078, 7); }
        public static string String3442() { return StringTable.dig[3442] ?? A(3442, 86085, 8); }
        public static string String3443() { return StringTable.dig[3443] ?? A(3443, 86093, 9); }
        public static string String3444() { return StringTable.dig[3444] ?? A(3444, 86102, 9); }
        public static string String3445() { return StringTable.dig[3445] ?? A(3445, 86111, 9); }
        public static string String3446() { return StringTable.dig[3446] ?? A(3446, 86120, 8); }
        public static string String3447() { return StringTable.dig[3447] ?? A(3447, 86128, 8); }
        public static string String3448() { return StringTable.dig[3448] ?? A(3448, 86136, 4); }
        /// <summary>
        /// 86136 + 4 = 86140 starts this slot, and its 31 carries the chain to 86171 for 3450. The
        /// short values that follow (5, 10, 2, 5, 2, 2) bring 3456 to 86197.
        /// </summary>
        public static string String3449() { return StringTable.dig[3449] ?? A(3449, 86140, 31); }
        public static string String3450() { return StringTable.dig[3450] ?? A(3450, 86171, 5); }
        public static string String3451() { return StringTable.dig[3451] ?? A(3451, 86176, 10); }
        public static string String3452() { return StringTable.dig[3452] ?? A(3452, 86186, 2); }
        public static string String3453() { return StringTable.dig[3453] ?? A(3453, 86188, 5); }
        public static string String3454() { return StringTable.dig[3454] ?? A(3454, 86193, 2); }
        public static string String3455() { return StringTable.dig[3455] ?? A(3455, 86195, 2); }
        public static string String3456() { return StringTable.dig[3456] ?? A(3456, 86197, 16); }
        public static string String3457() { return StringTable.dig[3457] ?? A(3457, 86213, 12); }
        public static string String3458() { return StringTable.dig[3458] ?? A(3458, 86225, 16); }
        public static string String3459() { return StringTable.dig[3459] ?? A(3459, 86241, 4); }
        public static string String3460() { return StringTable.dig[3460] ?? A(3460, 86245, 8); }
        public static string String3461() { return StringTable.dig[3461] ?? A(3461, 86253, 9); }
        public static string String3462() { return StringTable.dig[3462] ?? A(3462, 86262, 9); }
        public static string String3463() { return StringTable.dig[3463] ?? A(3463, 86271, 8); }
        public static string String3464() { return StringTable.dig[3464] ?? A(3464, 86279, 9); }
        public static string String3465() { return StringTable.dig[3465] ?? A(3465, 86288, 9); }
        public static string String3466() { return StringTable.dig[3466] ?? A(3466, 86297, 9); }
        public static string String3467() { return StringTable.dig[3467] ?? A(3467, 86306, 4); }
        public static string String3468() { return StringTable.dig[3468] ?? A(3468, 86310, 8); }
        public static string String3469() { return StringTable.dig[3469] ?? A(3469, 86318, 9); }
        public static string String3470() { return StringTable.dig[3470] ?? A(3470, 86327, 3); }
        public static string String3471() { return StringTable.dig[3471] ?? A(3471, 86330, 9); }
        public static string String3472() { return StringTable.dig[3472] ?? A(3472, 86339, 9); }
        public static string String3473() { return StringTable.dig[3473] ?? A(3473, 86348, 9); }
        public static string String3474() { return StringTable.dig[3474] ?? A(3474, 86357, 8); }
        public static string String3475() { return StringTable.dig[3475] ?? A(3475, 86365, 9); }
        public static string String3476() { return StringTable.dig[3476] ?? A(3476, 86374, 4); }
        public static string String3477() { return StringTable.dig[3477] ?? A(3477, 86378, 3); }
        /// <summary>
        /// A 38 breaks a long run of 3s, 4s, 8s and 9s. 86381 + 38 = 86419, which is where 3479
        /// starts.
        /// </summary>
        public static string String3478() { return StringTable.dig[3478] ?? A(3478, 86381, 38); }
        public static string String3479() { return StringTable.dig[3479] ?? A(3479, 86419, 4); }
        public static string String3480() { return StringTable.dig[3480] ?? A(3480, 86423, 8); }
        public static string String3481() { return StringTable.dig[3481] ?? A(3481, 86431, 8); }
        public static string String3482() { return StringTable.dig[3482] ?? A(3482, 86439, 9); }
        public static string String3483() { return StringTable.dig[3483] ?? A(3483, 86448, 7); }
        public static string String3484() { return StringTable.dig[3484] ?? A(3484, 86455, 9); }
        public static string String3485() { return StringTable.dig[3485] ?? A(3485, 86464, 8); }
        public static string String3486() { return StringTable.dig[3486] ?? A(3486, 86472, 4); }
        public static string String3487() { return StringTable.dig[3487] ?? A(3487, 86476, 8); }
        public static string String3488() { return StringTable.dig[3488] ?? A(3488, 86484, 9); }
        public static string String3489() { return StringTable.dig[3489] ?? A(3489, 86493, 9); }
        public static string String3490() { return StringTable.dig[3490] ?? A(3490, 86502, 9); }
        public static string String3491() { return StringTable.dig[3491] ?? A(3491, 86511, 8); }
        public static string String3492() { return StringTable.dig[3492] ?? A(3492, 86519, 8); }
        public static string String3493() { return StringTable.dig[3493] ?? A(3493, 86527, 4); }
        public static string String3494() { return StringTable.dig[3494] ?? A(3494, 86531, 9); }
        public static string String3495() { return StringTable.dig[3495] ?? A(3495, 86540, 9); }
        public static string String3496() { return StringTable.dig[3496] ?? A(3496, 86549, 8); }
        public static string String3497() { return StringTable.dig[3497] ?? A(3497, 86557, 4); }
        public static string String3498() { return StringTable.dig[3498] ?? A(3498, 86561, 4); }
        public static string String3499() { return StringTable.dig[3499] ?? A(3499, 86565, 4); }
        public static string String3500() { return StringTable.dig[3500] ?? A(3500, 86569, 8); }
        public static string String3501() { return StringTable.dig[3501] ?? A(3501, 86577, 9); }
        public static string String3502() { return StringTable.dig[3502] ?? A(3502, 86586, 7); }
        public static string String3503() { return StringTable.dig[3503] ?? A(3503, 86593, 7); }
        public static string String3504() { return StringTable.dig[3504] ?? A(3504, 86600, 7); }
        public static string String3505() { return StringTable.dig[3505] ?? A(3505, 86607, 7); }
        public static string String3506() { return StringTable.dig[3506] ?? A(3506, 86614, 8); }
        public static string String3507() { return StringTable.dig[3507] ?? A(3507, 86622, 9); }
        public static string String3508() { return StringTable.dig[3508] ?? A(3508, 86631, 9); }
        public static string String3509() { return StringTable.dig[3509] ?? A(3509, 86640, 16); }
        /// <summary>
        /// Slot 3509 ends at 86640 + 16 = 86656, where this slot starts. Its 70 reaches 86726, the
        /// start of 3511.
        /// </summary>
        public static string String3510() { return StringTable.dig[3510] ?? A(3510, 86656, 70); }
        public static string String3511() { return StringTable.dig[3511] ?? A(3511, 86726, 4); }
        public static string String3512() { return StringTable.dig[3512] ?? A(3512, 86730, 9); }
        public static string String3513() { return StringTable.dig[3513] ?? A(3513, 86739, 9); }
        public static string String3514() { return StringTable.dig[3514] ?? A(3514, 86748, 9); }
        public static string String3515() { return StringTable.dig[3515] ?? A(3515, 86757, 4); }
        public static string String3516() { return StringTable.dig[3516] ?? A(3516, 86761, 9); }
        public static string String3517() { return StringTable.dig[3517] ?? A(3517, 86770, 9); }
        public static string String3518() { return StringTable.dig[3518] ?? A(3518, 86779, 16); }
        public static string String3519() { return StringTable.dig[3519] ?? A(3519, 86795, 5); }
        public static string String3520() { return StringTable.dig[3520] ?? A(3520, 86800, 10); }
        public static string String3521() { return StringTable.dig[3521] ?? A(3521, 86810, 7); }
        public static string String3522() { return StringTable.dig[3522] ?? A(3522, 86817, 14); }
        public static string String3523() { return StringTable.dig[3523] ?? A(3523, 86831, 28); }
        public static string String3524() { return StringTable.dig[3524] ?? A(3524, 86859, 4); }
        public static string String3525() { return StringTable.dig[3525] ?? A(3525, 86863, 9); }
        public static string String3526() { return StringTable.dig[3526] ?? A(3526, 86872, 9); }
        public static string String3527() { return StringTable.dig[3527] ?? A(3527, 86881, 17); }
        public static string String3528() { return StringTable.dig[3528] ?? A(3528, 86898, 25); }
        public static string String3529() { return StringTable.dig[3529] ?? A(3529, 86923, 4); }
        public static string String3530() { return StringTable.dig[3530] ?? A(3530, 86927, 33); }
        public static string String3531() { return StringTable.dig[3531] ?? A(3531, 86960, 23); }
        public static string String3532() { return StringTable.dig[3532] ?? A(3532, 86983, 23); }
        public static string String3533() { return StringTable.dig[3533] ?? A(3533, 87006, 5); }
        public static string String3534() { return StringTable.dig[3534] ?? A(3534, 87011, 7); }
        public static string String3535() { return StringTable.dig[3535] ?? A(3535, 87018, 4); }
        public static string String3536() { return StringTable.dig[3536] ?? A(3536, 87022, 46); }
        public static string String3537() { return StringTable.dig[3537] ?? A(3537, 87068, 59); }
        /// <summary>
        /// Slots 3538 to 3541 each pass 1, with second arguments 87127, 87128, 87129 and 87130.
        /// Slot 3542 then starts at 87131 and passes 2, so 3543 begins at 87133.
        /// </summary>
        public static string String3538() { return StringTable.dig[3538] ?? A(3538, 87127, 1); }
        public static string String3539() { return StringTable.dig[3539] ?? A(3539, 87128, 1); }
        public static string String3540() { return StringTable.dig[3540] ?? A(3540, 87129, 1); }
        public static string String3541() { return StringTable.dig[3541] ?? A(3541, 87130, 1); }
        public static string String3542() { return StringTable.dig[3542] ?? A(3542, 87131, 2); }
        public static string String3543() { return StringTable.dig[3543] ?? A(3543, 87133, 3); }
        public static string String3544() { return StringTable.dig[3544] ?? A(3544, 87136, 3); }
        public static string String3545() { return StringTable.dig[3545] ?? A(3545, 87139, 3); }
        public static string String3546() { return StringTable.dig[3546] ?? A(3546, 87142, 9); }
        /// <summary>
        /// 87142 + 9 = 87151 starts this slot. Its 41 ends the span at 87192, which is the
        /// single-step slot 3548, and 3549 follows at 87193.
        /// </summary>
        public static string String3547() { return StringTable.dig[3547] ?? A(3547, 87151, 41); }
        public static string String3548() { return StringTable.dig[3548] ?? A(3548, 87192, 1); }
        public static string String3549() { return StringTable.dig[3549] ?? A(3549, 87193, 3); }
        public static string String3550() { return StringTable.dig[3550] ?? A(3550, 87196, 31); }
        public static string String3551() { return StringTable.dig[3551] ?? A(3551, 87227, 32); }
        public static string String3552() { return StringTable.dig[3552] ?? A(3552, 87259, 12); }
        public static string String3553() { return StringTable.dig[3553] ?? A(3553, 87271, 21); }
        public static string String3554() { return StringTable.dig[3554] ?? A(3554, 87292, 12); }
        public static string String3555() { return StringTable.dig[3555] ?? A(3555, 87304, 1); }
        public static string String3556() { return StringTable.dig[3556] ?? A(3556, 87305, 12); }
        public static string String3557() { return StringTable.dig[3557] ?? A(3557, 87317, 9); }
        public static string String3558() { return StringTable.dig[3558] ?? A(3558, 87326, 12); }
        public static string String3559() { return StringTable.dig[3559] ?? A(3559, 87338, 6); }
        public static string String3560() { return StringTable.dig[3560] ?? A(3560, 87344, 13); }
        public static string String3561() { return StringTable.dig[3561] ?? A(3561, 87357, 15); }
        public static string String3562() { return StringTable.dig[3562] ?? A(3562, 87372, 3); }
        public static string String3563() { return StringTable.dig[3563] ?? A(3563, 87375, 11); }
        public static string String3564() { return StringTable.dig[3564] ?? A(3564, 87386, 10); }
        public static string String3565() { return StringTable.dig[3565] ?? A(3565, 87396, 5); }
        public static string String3566() { return StringTable.dig[3566] ?? A(3566, 87401, 5); }
        public static string String3567() { return StringTable.dig[3567] ?? A(3567, 87406, 5); }
        public static string String3568() { return StringTable.dig[3568] ?? A(3568, 87411, 5); }
        public static string String3569() { return StringTable.dig[3569] ?? A(3569, 87416, 19); }
        public static string String3570() { return StringTable.dig[3570] ?? A(3570, 87435, 10); }
        public static string String3571() { return StringTable.dig[3571] ?? A(3571, 87445, 15); }
        public static string String3572() { return StringTable.dig[3572] ?? A(3572, 87460, 6); }
        public static string String3573() { return StringTable.dig[3573] ?? A(3573, 87466, 5); }
        public static string String3574() { return StringTable.dig[3574] ?? A(3574, 87471, 6); }
        public static string String3575() { return StringTable.dig[3575] ?? A(3575, 87477, 14); }
        public static string String3576() { return StringTable.dig[3576] ?? A(3576, 87491, 7); }
        public static string String3577() { return StringTable.dig[3577] ?? A(3577, 87498, 7); }
        public static string String3578() { return StringTable.dig[3578] ?? A(3578, 87505, 4); }
        public static string String3579() { return StringTable.dig[3579] ?? A(3579, 87509, 8); }
        public static string String3580() { return StringTable.dig[3580] ?? A(3580, 87517, 13); }
        public static string String3581() { return StringTable.dig[3581] ?? A(3581, 87530, 12); }
        public static string String3582() { return StringTable.dig[3582] ?? A(3582, 87542, 9); }
        public static string String3583() { return StringTable.dig[3583] ?? A(3583, 87551, 5); }
        public static string String3584() { return StringTable.dig[3584] ?? A(3584, 87556, 9); }
        /// <summary>
        /// Slot 3584 ends at 87556 + 9 = 87565. This slot's 68 reaches 87633, where 3586 passes
        /// 100, giving 87733 for 3587. Slot 3587's 39 then leads to 87772.
        /// </summary>
        public static string String3585() { return StringTable.dig[3585] ?? A(3585, 87565, 68); }
        public static string String3586() { return StringTable.dig[3586] ?? A(3586, 87633, 100); }
        public static string String3587() { return StringTable.dig[3587] ?? A(3587, 87733, 39); }
        public static string String3588() { return StringTable.dig[3588] ?? A(3588, 87772, 16); }
        /// <summary>
        /// Slots 3589 and 3590 each pass 1, at 87788 and 87789. Slot 3591 therefore starts at
        /// 87790, and its 41 carries the chain to 87831.
        /// </summary>
        public static string String3589() { return StringTable.dig[3589] ?? A(3589, 87788, 1); }
        public static string String3590() { return StringTable.dig[3590] ?? A(3590, 87789, 1); }
        public static string String3591() { return StringTable.dig[3591] ?? A(3591, 87790, 41); }
        public static string String3592() { return StringTable.dig[3592] ?? A(3592, 87831, 25); }
        public static string String3593() { return StringTable.dig[3593] ?? A(3593, 87856, 18); }
        public static string String3594() { return StringTable.dig[3594] ?? A(3594, 87874, 2); }
        public static string String3595() { return StringTable.dig[3595] ?? A(3595, 87876, 2); }
        public static string String3596() { return StringTable.dig[3596] ?? A(3596, 87878, 4); }
        public static string String3597() { return StringTable.dig[3597] ?? A(3597, 87882, 37); }
        /// <summary>
        /// 87882 + 37 = 87919 opens this slot. Its 95 brings 3599 to 88014, and 3599's 6 brings
        /// 3600 to 88020.
        /// </summary>
        public static string String3598() { return StringTable.dig[3598] ?? A(3598, 87919, 95); }
        public static string String3599() { return StringTable.dig[3599] ?? A(3599, 88014, 6); }
        public static string String3600() { return StringTable.dig[3600] ?? A(3600, 88020, 8); }
        /// <summary>
        /// Slots 3601 and 3602 pass 181 and 180. The chain goes 88028, then 88028 + 181 = 88209,
        /// then 88209 + 180 = 88389, the start of 3603.
        /// </summary>
        public static string String3601() { return StringTable.dig[3601] ?? A(3601, 88028, 181); }
        public static string String3602() { return StringTable.dig[3602] ?? A(3602, 88209, 180); }
        /// <summary>
        /// Slots 3603 and 3604 pass 92 and 91. They carry the chain from 88389 to 88481 and then to
        /// 88572.
        /// </summary>
        public static string String3603() { return StringTable.dig[3603] ?? A(3603, 88389, 92); }
        public static string String3604() { return StringTable.dig[3604] ?? A(3604, 88481, 91); }
        /// <summary>
        /// Slots 3605 and 3606 both pass 136, from 88572 and 88708. Their spans are 88572 to 88707
        /// and 88708 to 88843, so 3607 starts at 88844.
        /// </summary>
        public static string String3605() { return StringTable.dig[3605] ?? A(3605, 88572, 136); }
        public static string String3606() { return StringTable.dig[3606] ?? A(3606, 88708, 136); }
        public static string String3607() { return StringTable.dig[3607] ?? A(3607, 88844, 9); }
        public static string String3608() { return StringTable.dig[3608] ?? A(3608, 88853, 23); }
        public static string String3609() { return StringTable.dig[3609] ?? A(3609, 88876, 10); }
        public static string String3610() { return StringTable.dig[3610] ?? A(3610, 88886, 18); }
        public static string String3611() { return StringTable.dig[3611] ?? A(3611, 88904, 19); }
        public static string String3612() { return StringTable.dig[3612] ?? A(3612, 88923, 14); }
        public static string String3613() { return StringTable.dig[3613] ?? A(3613, 88937, 13); }
        public static string String3614() { return StringTable.dig[3614] ?? A(3614, 88950, 6); }
        public static string String3615() { return StringTable.dig[3615] ?? A(3615, 88956, 14); }
        public static string String3616() { return StringTable.dig[3616] ?? A(3616, 88970, 17); }
        public static string String3617() { return StringTable.dig[3617] ?? A(3617, 88987, 18); }
        public static string String3618() { return StringTable.dig[3618] ?? A(3618, 89005, 26); }
        public static string String3619() { return StringTable.dig[3619] ?? A(3619, 89031, 12); }
        public static string String3620() { return StringTable.dig[3620] ?? A(3620, 89043, 9); }
        public static string String3621() { return StringTable.dig[3621] ?? A(3621, 89052, 15); }
        public static string String3622() { return StringTable.dig[3622] ?? A(3622, 89067, 16); }
        public static string String3623() { return StringTable.dig[3623] ?? A(3623, 89083, 20); }
        public static string String3624() { return StringTable.dig[3624] ?? A(3624, 89103, 22); }
        /// <summary>
        /// Slots 3625 and 3627 both pass 51, with 3626's 27 between them. The starts are 89125,
        /// 89176, 89203 and, for 3628, 89254. Matching third arguments do not imply matching
        /// positions.
        /// </summary>
        public static string String3625() { return StringTable.dig[3625] ?? A(3625, 89125, 51); }
        public static string String3626() { return StringTable.dig[3626] ?? A(3626, 89176, 27); }
        public static string String3627() { return StringTable.dig[3627] ?? A(3627, 89203, 51); }
        public static string String3628() { return StringTable.dig[3628] ?? A(3628, 89254, 55); }
        public static string String3629() { return StringTable.dig[3629] ?? A(3629, 89309, 13); }
        public static string String3630() { return StringTable.dig[3630] ?? A(3630, 89322, 10); }
        public static string String3631() { return StringTable.dig[3631] ?? A(3631, 89332, 19); }
        /// <summary>
        /// Slots 3632 through 3638 each pass 2. Their second arguments go 89351, 89353 and so on up
        /// to 89363, and 3639 starts at 89363 + 2 = 89365.
        /// </summary>
        public static string String3632() { return StringTable.dig[3632] ?? A(3632, 89351, 2); }
        public static string String3633() { return StringTable.dig[3633] ?? A(3633, 89353, 2); }
        public static string String3634() { return StringTable.dig[3634] ?? A(3634, 89355, 2); }
        public static string String3635() { return StringTable.dig[3635] ?? A(3635, 89357, 2); }
        public static string String3636() { return StringTable.dig[3636] ?? A(3636, 89359, 2); }
        public static string String3637() { return StringTable.dig[3637] ?? A(3637, 89361, 2); }
        public static string String3638() { return StringTable.dig[3638] ?? A(3638, 89363, 2); }
        public static string String3639() { return StringTable.dig[3639] ?? A(3639, 89365, 6); }
        public static string String3640() { return StringTable.dig[3640] ?? A(3640, 89371, 9); }
        public static string String3641() { return StringTable.dig[3641] ?? A(3641, 89380, 7); }
        public static string String3642() { return StringTable.dig[3642] ?? A(3642, 89387, 12); }
        public static string String3643() { return StringTable.dig[3643] ?? A(3643, 89399, 13); }
        public static string String3644() { return StringTable.dig[3644] ?? A(3644, 89412, 32); }
        public static string String3645() { return StringTable.dig[3645] ?? A(3645, 89444, 9); }
        public static string String3646() { return StringTable.dig[3646] ?? A(3646, 89453, 8); }
        public static string String3647() { return StringTable.dig[3647] ?? A(3647, 89461, 11); }
        public static string String3648() { return StringTable.dig[3648] ?? A(3648, 89472, 13); }
        /// <summary>
        /// 89472 + 13 = 89485 starts this slot. Its 90 brings 3650 to 89575.
        /// </summary>
        public static string String3649() { return StringTable.dig[3649] ?? A(3649, 89485, 90); }
        public static string String3650() { return StringTable.dig[3650] ?? A(3650, 89575, 7); }
        public static string String3651() { return StringTable.dig[3651] ?? A(3651, 89582, 19); }
        public static string String3652() { return StringTable.dig[3652] ?? A(3652, 89601, 21); }
        public static string String3653() { return StringTable.dig[3653] ?? A(3653, 89622, 57); }
        public static string String3654() { return StringTable.dig[3654] ?? A(3654, 89679, 47); }
        public static string String3655() { return StringTable.dig[3655] ?? A(3655, 89726, 4); }
        public static string String3656() { return StringTable.dig[3656] ?? A(3656, 89730, 9); }
        public static string String3657() { return StringTable.dig[3657] ?? A(3657, 89739, 19); }
        public static string String3658() { return StringTable.dig[3658] ?? A(3658, 89758, 10); }
        public static string String3659() { return StringTable.dig[3659] ?? A(3659, 89768, 9); }
        public static string String3660() { return StringTable.dig[3660] ?? A(3660, 89777, 14); }
        public static string String3661() { return StringTable.dig[3661] ?? A(3661, 89791, 39); }
        public static string String3662() { return StringTable.dig[3662] ?? A(3662, 89830, 15); }
        /// <summary>
        /// Slot 3662 ends at 89830 + 15 = 89845, where this slot starts. Its 70 leads to 89915 for
        /// 3664.
        /// </summary>
        public static string String3663() { return StringTable.dig[3663] ?? A(3663, 89845, 70); }
        public static string String3664() { return StringTable.dig[3664] ?? A(3664, 89915, 13); }
        public static string String3665() { return StringTable.dig[3665] ?? A(3665, 89928, 9); }
        public static string String3666() { return StringTable.dig[3666] ?? A(3666, 89937, 19); }
        public static string String3667() { return StringTable.dig[3667] ?? A(3667, 89956, 4); }
        public static string String3668() { return StringTable.dig[3668] ?? A(3668, 89960, 11); }
        public static string String3669() { return StringTable.dig[3669] ?? A(3669, 89971, 4); }
        /// <summary>
        /// Slots 3669, 3670 and 3671 each pass 4, at 89971, 89975 and 89979. Slot 3672 starts at
        /// 89983 and passes 11, bringing 3673 to 89994.
        /// </summary>
        public static string String3670() { return StringTable.dig[3670] ?? A(3670, 89975, 4); }
        public static string String3671() { return StringTable.dig[3671] ?? A(3671, 89979, 4); }
        public static string String3672() { return StringTable.dig[3672] ?? A(3672, 89983, 11); }
        public static string String3673() { return StringTable.dig[3673] ?? A(3673, 89994, 9); }
        public static string String3674() { return StringTable.dig[3674] ?? A(3674, 90003, 9); }
        public static string String3675() { return StringTable.dig[3675] ?? A(3675, 90012, 3); }
        public static string String3676() { return StringTable.dig[3676] ?? A(3676, 90015, 3); }
        public static string String3677() { return StringTable.dig[3677] ?? A(3677, 90018, 6); }
        public static string String3678() { return StringTable.dig[3678] ?? A(3678, 90024, 3); }
        public static string String3679() { return StringTable.dig[3679] ?? A(3679, 90027, 4); }
        public static string String3680() { return StringTable.dig[3680] ?? A(3680, 90031, 4); }
        public static string String3681() { return StringTable.dig[3681] ?? A(3681, 90035, 6); }
        public static string String3682() { return StringTable.dig[3682] ?? A(3682, 90041, 10); }
        /// <summary>
        /// This last accessor in the run starts at 90041 + 10 = 90051 and passes 11, so the span
        /// ends at 90062. Whatever A returns, null included, goes back to the caller unchanged,
        /// since the accessor applies no further check after ??.
        /// </summary>
        public static string String3683() { return StringTable.dig[3683] ?? A(3683, 90051, 11); }
    }
}
