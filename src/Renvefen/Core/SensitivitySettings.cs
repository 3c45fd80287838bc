/*
 * Yields symmetric offsets from −n·step to n·step. For example, step 2 and maximum 5 give n =
 * round(2.5) = 2, so the offsets are −4, −2, 0, 2 and 4.
 */
using System;
using System.Collections.Generic;

namespace Renvefen.Core;

public sealed partial class SensitivitySettings {
    public IEnumerable<double> FounStepCandidates() {
        var step = Math.Max(StepPercent, 0.5);
        var max = Math.Max(MaximumPercent, step);
        var n = (int)Math.Round(max/step);
        for (var k = -n;k <= n;k++) yield return k*step;
    }
}
