/*
 * Runs a loop body in parallel under a cancellation token and reports a cancelled run as one
 * OperationCanceledException tied to that token. A failure only turns into cancellation when the
 * token is set and every flattened inner exception is itself a cancellation. Any other failure
 * still surfaces as the AggregateException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Renvefen.Core;
internal static class CancellableParallel
{
public static void For(int fromInclusive, int toExclusive, CancellationToken token, Action<int> body)
{
try
{
    global::System.Threading.Tasks.Parallel.For(fromInclusive, toExclusive, new ParallelOptions { CancellationToken = token }, body);
}
catch (AggregateException ex) when (IsCancellation(ex, token))
{
    throw new OperationCanceledException(token);
}
}

public static void ForEach<T>(IEnumerable<T> source, CancellationToken token, Action<T> body)
{
try
{
    global::System.Threading.Tasks.Parallel.ForEach(source, new ParallelOptions { CancellationToken = token }, body);
}
catch (AggregateException ex) when (IsCancellation(ex, token))
{
    throw new OperationCanceledException(token);
}
}

private static bool IsCancellation(AggregateException ex, CancellationToken token)
{
if (token.IsCancellationRequested)
{
    // A mix of cancellations and real errors returns false, so the real errors are not hidden.
    return ex.Flatten().InnerExceptions.All(e => e is OperationCanceledException);
}
return false;
}
}
