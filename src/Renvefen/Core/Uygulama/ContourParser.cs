/*
 * Derives elevations for an ordered chain of contour slots from a few manually entered values.
 * Solve collects one manual value per key and marks every slot with a known key as an anchor. It
 * then either extrapolates from a single anchor using the interval, or fills each span between
 * consecutive anchors with FillSpan and extrapolates past the outermost anchors with the
 * directions those spans report. FillSpan, EndOrientation and both extrapolation walks share one
 * stepping rule: a repeated key keeps the value and flips the sign, while a new key moves the
 * value one unit in the current sign. All helpers write into the shared elevations array, and
 * BuildResult collapses it into a per-key map, dropping keys whose slots disagree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using QuadeLin.Cizim;

namespace Renvefen.Core.Uygulama;

// ContourSlot and ContourElevationResult are declared in AppOptions.cs (the form that ContourTools calls).

/// <summary>
/// Resolves contour elevations for center-line survey points from the order of the
/// contours they lie on.
///
/// Rule: when two consecutive slots lie on the <b>same</b> contour (same key), both carry
/// the same value and the slope direction flips; when they lie on <b>different</b>
/// contours, the value steps by the current direction times the contour interval.
/// With a known interval a single user elevation is enough to fill the whole chain.
/// </summary>
public static class ContourElevationSolver
{
	private const double Tolerance = 1e-6;

	/// <summary>
	/// Solves elevations for a section's chain of slots (in section order).
	/// Manual elevations are authoritative; conflicting duplicate keys are flagged and
	/// the first value is kept. Unresolvable spans are left null with a warning.
	/// </summary>
	public static ContourElevationResult Solve(IReadOnlyList<ContourSlot> slots, double interval)
	{
		List<string> warnings = new List<string>();
		// A null list is treated like an empty one; the array holds one nullable elevation per
		// slot, where null means unresolved.
		int count = ((slots != null) ? slots.Count : 0);
		double?[] elevations = new double?[count];
		if (count == 0)
		{
			// With no slots there is nothing to solve, but BuildResult still runs and accepts a
			// null list.
			warnings.Add(baa.bdm.aBC());
			return BuildResult(slots, elevations, warnings);
		}
		// An interval at or below 1e-6 counts as unknown, so spacing must then be measured from
		// anchor pairs, and a single anchor cannot be used.
		bool hasInterval = interval > 1E-06;
		Dictionary<string, double> manual = new Dictionary<string, double>();
		foreach (ContourSlot slot in slots)
		{
			double? manualElevation = slot.ManualElevation;
			if (manualElevation.HasValue)
			{
				double value = manualElevation.GetValueOrDefault();
				// A key entered twice keeps its first value; a second value differing by more than
				// 1e-6 only adds a warning showing both values.
				if (manual.TryGetValue(slot.Key, out var existing))
				{
					if (Math.Abs(existing - value) > 1E-06)
					{
						DefaultInterpolatedStringHandler handler = new DefaultInterpolatedStringHandler(74, 2);
						handler.AppendLiteral(baa.bdm.aBc());
						handler.AppendFormatted(existing, baa.bdm.cU());
						handler.AppendLiteral(baa.bdm.aBD());
						handler.AppendFormatted(value, baa.bdm.cU());
						handler.AppendLiteral(baa.bdm.aBd());
						warnings.Add(handler.ToStringAndClear());
					}
				}
				else
				{
					manual[slot.Key] = value;
				}
			}
		}
		// Anchors are every slot whose key has a manual value, including slots that carry no value
		// themselves but share the key, so one entry can pin several crossings of the same
		// contour.
		List<int> anchors = new List<int>();
		for (int i = 0; i < count; i++)
		{
			if (manual.TryGetValue(slots[i].Key, out var known))
			{
				elevations[i] = known;
				anchors.Add(i);
			}
		}
		if (anchors.Count == 0)
		{
			warnings.Add(baa.bdm.aBE());
			return BuildResult(slots, elevations, warnings);
		}
		// A lone anchor gives no slope, so it needs the interval and assumes a rising direction
		// (+1) on both sides; a notice mentioning the interval is still added so the assumption is
		// visible.
		if (anchors.Count == 1)
		{
			if (!hasInterval)
			{
				warnings.Add(baa.bdm.aBe());
				return BuildResult(slots, elevations, warnings);
			}
			string text = baa.bdm.aBF();
			DefaultInterpolatedStringHandler handler = new DefaultInterpolatedStringHandler(31, 1);
			handler.AppendLiteral(baa.bdm.DD());
			handler.AppendFormatted(interval, baa.bdm.cU());
			handler.AppendLiteral(baa.bdm.aBf());
			warnings.Add(text + handler.ToStringAndClear());
			int anchor = anchors[0];
			double direction = 1.0;
			ExtrapolateForward(slots, elevations, anchor, direction, interval);
			ExtrapolateBackward(slots, elevations, anchor, direction, interval);
			return BuildResult(slots, elevations, warnings);
		}
		// These hold the direction and unit entering the first span and leaving the last span, and
		// they seed extrapolation past the outermost anchors; if that span fails to fill, the
		// matching flag stays false.
		double startDirection = 0.0;
		double startUnit = 0.0;
		bool hasStart = false;
		double endDirection = 0.0;
		double endUnit = 0.0;
		bool hasEnd = false;
		for (int j = 0; j + 1 < anchors.Count; j++)
		{
			int from = anchors[j];
			int to = anchors[j + 1];
			// Each span is filled independently, and a false result leaves that span's interior
			// null.
			bool filled = FillSpan(slots, elevations, from, to, interval, hasInterval, anchors, j, warnings, out var spanDirection, out var spanExitDirection, out var spanUnit);
			if (j == 0 && filled)
			{
				startDirection = spanDirection;
				startUnit = spanUnit;
				hasStart = true;
			}
			if (j == anchors.Count - 2 && filled)
			{
				endDirection = spanExitDirection;
				endUnit = spanUnit;
				hasEnd = true;
			}
		}
		// Slots before the first anchor are filled only if the first span filled; the interval is
		// preferred, otherwise the spacing that span measured is reused.
		if (anchors[0] > 0)
		{
			if (hasStart && (hasInterval || startUnit > 1E-06))
			{
				ExtrapolateBackward(slots, elevations, anchors[0], startDirection, hasInterval ? interval : startUnit);
			}
			else
			{
				warnings.Add(baa.bdm.aBG());
			}
		}
		// The same applies after the last anchor, using the direction the last span exits with.
		if (anchors[anchors.Count - 1] < count - 1)
		{
			if (hasEnd && (hasInterval || endUnit > 1E-06))
			{
				ExtrapolateForward(slots, elevations, anchors[anchors.Count - 1], endDirection, hasInterval ? interval : endUnit);
			}
			else
			{
				warnings.Add(baa.bdm.aBg());
			}
		}
		return BuildResult(slots, elevations, warnings);
	}

	/// <summary>
	/// Fills the span between two anchored slots <paramref name="anchorA" /> → <paramref name="anchorB" />.
	/// Consecutive slots alternate between "same contour" (value unchanged, orientation flips)
	/// and "next contour" (value changes by the current orientation sign × interval).
	/// </summary>
	private static bool FillSpan(IReadOnlyList<ContourSlot> slots, double?[] elevations, int anchorA, int anchorB, double interval, bool hasInterval, List<int> anchors, int anchorIndex, List<string> warnings, out double direction, out double exitDirection, out double unit)
	{
		direction = 0.0;
		exitDirection = 0.0;
		unit = 0.0;
		double startValue = elevations[anchorA].Value;
		double endValue = elevations[anchorB].Value;
		double rise = endValue - startValue;
		// Anchors are ascending slot indexes, so steps is normally positive; the guard covers a
		// zero or reversed pair.
		int steps = anchorB - anchorA;
		if (steps <= 0)
		{
			return false;
		}
		// offsets[k] counts contour steps from anchorA to slot anchorA+k in the orientation of the
		// first step. Example with keys A,B,B,C: A→B adds 1, B→B repeats 1 and flips, and B→C
		// subtracts back to 0, giving 0,1,1,0.
		double[] offsets = new double[steps + 1];
		double orientation = 1.0;
		offsets[0] = 0.0;
		for (int step = 0; step < steps; step++)
		{
			if (string.Equals(slots[anchorA + step].Key, slots[anchorA + step + 1].Key, StringComparison.Ordinal))
			{
				offsets[step + 1] = offsets[step];
				orientation = 0.0 - orientation;
			}
			else
			{
				offsets[step + 1] = offsets[step] + orientation;
			}
		}
		double netOffset = offsets[steps];
		double bumpDirection;
		// Equal anchor values with a nonzero net offset cannot be a one-way run, so the span is
		// read as a hill or hollow that returns to the start value; this needs the interval and a
		// direction from neighbouring anchors.
		if (Math.Abs(rise) <= 1E-06 && steps > 1 && Math.Abs(netOffset) > 1E-06)
		{
			if (!hasInterval)
			{
				DefaultInterpolatedStringHandler handler = new DefaultInterpolatedStringHandler(48, 1);
				handler.AppendFormatted(startValue, baa.bdm.cU());
				handler.AppendLiteral(baa.bdm.aBH());
				warnings.Add(handler.ToStringAndClear() + baa.bdm.aBh());
				return false;
			}
			bumpDirection = InferDirection(elevations, anchors, anchorIndex);
			if (Math.Abs(bumpDirection) < 1E-06)
			{
				DefaultInterpolatedStringHandler handler = new DefaultInterpolatedStringHandler(49, 1);
				handler.AppendFormatted(startValue, baa.bdm.cU());
				handler.AppendLiteral(baa.bdm.aBI());
				warnings.Add(handler.ToStringAndClear() + baa.bdm.aBi());
				return false;
			}
			for (int step = 1; step < steps; step++)
			{
				// Interior values form a symmetric tent: with steps 4, start 100, interval 2 and
				// bump +1, the slots get 102, 104, 102.
				double distanceToEnd = Math.Min(step, steps - step);
				elevations[anchorA + step] = startValue + bumpDirection * distanceToEnd * interval;
			}
			direction = bumpDirection;
			// Leaving the bump, the slope runs opposite to how it entered, and the caller uses
			// this for forward extrapolation.
			exitDirection = 0.0 - bumpDirection;
			unit = interval;
			string item;
			if (!(bumpDirection > 0.0))
			{
				DefaultInterpolatedStringHandler handler = new DefaultInterpolatedStringHandler(48, 1);
				handler.AppendFormatted(startValue, baa.bdm.cU());
				handler.AppendLiteral(baa.bdm.aBJ());
				item = handler.ToStringAndClear();
			}
			else
			{
				DefaultInterpolatedStringHandler handler = new DefaultInterpolatedStringHandler(47, 1);
				handler.AppendFormatted(startValue, baa.bdm.cU());
				handler.AppendLiteral(baa.bdm.aBj());
				item = handler.ToStringAndClear();
			}
			warnings.Add(item);
			return true;
		}
		// A zero net offset with a rise means the keys contradict the anchor values; a zero offset
		// with no rise (as in A,B,B,C at equal values) leaves the interior unresolved.
		if (Math.Abs(netOffset) <= 1E-06)
		{
			if (Math.Abs(rise) > 1E-06)
			{
				DefaultInterpolatedStringHandler handler = new DefaultInterpolatedStringHandler(40, 2);
				handler.AppendLiteral(baa.bdm.aBK());
				handler.AppendFormatted(startValue, baa.bdm.cU());
				handler.AppendLiteral(baa.bdm.aBD());
				handler.AppendFormatted(endValue, baa.bdm.cU());
				handler.AppendLiteral(baa.bdm.aBk());
				warnings.Add(handler.ToStringAndClear() + baa.bdm.aBL());
				return false;
			}
			warnings.Add(baa.bdm.aBl());
			return false;
		}
		// Longer spans with equal values were handled above, so only a single step between
		// different keys with equal values reaches here; it is reported and not filled.
		if (Math.Abs(rise) <= 1E-06)
		{
			direction = 0.0;
			exitDirection = 0.0;
			unit = (hasInterval ? interval : 0.0);
			if (steps == 1)
			{
				DefaultInterpolatedStringHandler handler = new DefaultInterpolatedStringHandler(42, 1);
				handler.AppendLiteral(baa.bdm.aBM());
				handler.AppendFormatted(startValue, baa.bdm.cU());
				handler.AppendLiteral(baa.bdm.aBm());
				warnings.Add(handler.ToStringAndClear() + baa.bdm.aBN());
			}
			return false;
		}
		// sign turns offsets into elevation changes, and spacing is the measured height per
		// contour step. Example: anchors 100 and 104 over keys A,B,C give net offset 2, spacing 2
		// and sign +1, so B becomes 102.
		double sign = Math.Sign(rise) * Math.Sign(netOffset);
		double spacing = Math.Abs(rise) / Math.Abs(netOffset);
		// A known interval must match the measured spacing within 1e-6; otherwise the span is
		// rejected with a warning showing both values, not forced to fit.
		if (hasInterval && Math.Abs(spacing - interval) > 1E-06)
		{
			DefaultInterpolatedStringHandler handler = new DefaultInterpolatedStringHandler(125, 5);
			handler.AppendLiteral(baa.bdm.aBn());
			handler.AppendFormatted(startValue, baa.bdm.cU());
			handler.AppendLiteral(baa.bdm.aBD());
			handler.AppendFormatted(endValue, baa.bdm.cU());
			handler.AppendLiteral(baa.bdm.aBO());
			handler.AppendFormatted(Math.Abs(netOffset), baa.bdm.cU());
			handler.AppendLiteral(baa.bdm.aBo());
			handler.AppendFormatted(spacing, baa.bdm.P());
			handler.AppendLiteral(baa.bdm.aBP());
			handler.AppendLiteral(baa.bdm.aBp());
			handler.AppendFormatted(interval, baa.bdm.cU());
			handler.AppendLiteral(baa.bdm.aBQ());
			warnings.Add(handler.ToStringAndClear() + baa.bdm.aBq());
			return false;
		}
		unit = (hasInterval ? interval : spacing);
		for (int step = 1; step < steps; step++)
		{
			elevations[anchorA + step] = startValue + sign * offsets[step] * unit;
		}
		direction = sign;
		// The exit direction combines the span sign with the orientation after the last step, so
		// repeated keys inside the span carry into forward extrapolation.
		exitDirection = sign * EndOrientation(slots, anchorA, steps);
		return true;
	}

	/// <summary>
	/// Orientation sign (+1 or −1) after walking <paramref name="steps" /> slots from
	/// <paramref name="start" />: it flips each time two consecutive slots share a contour.
	/// </summary>
	private static double EndOrientation(IReadOnlyList<ContourSlot> slots, int start, int steps)
	{
		// Repeats the orientation walk of FillSpan without offsets: an even number of repeated-key
		// pairs returns +1 and an odd number returns −1.
		double orientation = 1.0;
		for (int i = 0; i < steps; i++)
		{
			if (string.Equals(slots[start + i].Key, slots[start + i + 1].Key, StringComparison.Ordinal))
			{
				orientation = 0.0 - orientation;
			}
		}
		return orientation;
	}

	/// <summary>
	/// Direction for a span whose two anchors have equal elevations, taken from the
	/// neighbouring anchors: first the previous anchor, then the next pair.
	/// Returns 0 when neither neighbour shows a difference.
	/// </summary>
	private static double InferDirection(double?[] elevations, List<int> anchors, int anchorIndex)
	{
		double current = elevations[anchors[anchorIndex]].Value;
		// A previous anchor lower than this one means the terrain was rising into the span, so the
		// bump points up (+1); a higher one gives −1.
		if (anchorIndex - 1 >= 0)
		{
			double previous = elevations[anchors[anchorIndex - 1]].Value;
			if (Math.Abs(previous - current) > 1E-06)
			{
				if (!(previous < current))
				{
					return -1.0;
				}
				return 1.0;
			}
		}
		// Otherwise the next pair is checked: terrain falling after the span gives +1, and rising
		// gives −1.
		if (anchorIndex + 2 < anchors.Count)
		{
			double next = elevations[anchors[anchorIndex + 1]].Value;
			double afterNext = elevations[anchors[anchorIndex + 2]].Value;
			if (Math.Abs(afterNext - next) > 1E-06)
			{
				if (!(afterNext < next))
				{
					return -1.0;
				}
				return 1.0;
			}
		}
		return 0.0;
	}

	/// <summary>
	/// Walks right from the anchor: a repeated key copies the value and flips the sign, and a new
	/// key adds sign times interval. Already known slots reset the running value but leave the sign
	/// unchanged. Example: anchor 100, direction +1, interval 1 and keys A,B,B,C give 100, 101,
	/// 101, 100.
	/// </summary>
	private static void ExtrapolateForward(IReadOnlyList<ContourSlot> slots, double?[] elevations, int anchor, double direction, double interval)
	{
		double current = elevations[anchor].Value;
		double sign = direction;
		for (int i = anchor + 1; i < slots.Count; i++)
		{
			if (elevations[i].HasValue)
			{
				current = elevations[i].Value;
				continue;
			}
			if (string.Equals(slots[i].Key, slots[i - 1].Key, StringComparison.Ordinal))
			{
				sign = 0.0 - sign;
				elevations[i] = current;
				continue;
			}
			current += sign * interval;
			elevations[i] = current;
		}
	}

	/// <summary>
	/// Mirrors ExtrapolateForward walking left, subtracting sign times interval so the direction
	/// still describes the slope read left to right; with anchor 100, direction +1 and a new key to
	/// its left, that slot gets 100 minus interval.
	/// </summary>
	private static void ExtrapolateBackward(IReadOnlyList<ContourSlot> slots, double?[] elevations, int anchor, double direction, double interval)
	{
		double current = elevations[anchor].Value;
		double sign = direction;
		for (int i = anchor - 1; i >= 0; i--)
		{
			if (elevations[i].HasValue)
			{
				current = elevations[i].Value;
			}
			else if (string.Equals(slots[i].Key, slots[i + 1].Key, StringComparison.Ordinal))
			{
				sign = 0.0 - sign;
				elevations[i] = current;
			}
			else
			{
				current -= sign * interval;
				elevations[i] = current;
			}
		}
	}

	/// <summary>
	/// Collapses per-slot results into one value per key and counts the keys that were derived
	/// rather than entered.
	/// </summary>
	private static ContourElevationResult BuildResult(IReadOnlyList<ContourSlot> slots, double?[] elevations, List<string> warnings)
	{
		Dictionary<string, double> byKey = new Dictionary<string, double>();
		HashSet<string> conflicts = new HashSet<string>();
		HashSet<string> manualKeys = new HashSet<string>();
		if (slots != null)
		{
			for (int i = 0; i < slots.Count; i++)
			{
				double? manualElevation = slots[i].ManualElevation;
				// A manual value is stored for its key, and that slot's derived value is not
				// compared.
				if (manualElevation.HasValue)
				{
					double manualValue = manualElevation.GetValueOrDefault();
					manualKeys.Add(slots[i].Key);
					byKey[slots[i].Key] = manualValue;
					continue;
				}
				manualElevation = elevations[i];
				if (manualElevation.HasValue)
				{
					double derivedValue = manualElevation.GetValueOrDefault();
					// The first derived value for a key is kept; a later slot of the same key that
					// differs by more than 1e-6 from the stored value marks the key as
					// conflicting.
					if (byKey.TryGetValue(slots[i].Key, out var existing))
					{
						if (Math.Abs(existing - derivedValue) > 1E-06)
						{
							conflicts.Add(slots[i].Key);
						}
					}
					else
					{
						byKey[slots[i].Key] = derivedValue;
					}
				}
			}
		}
		// Conflicting keys are removed from the map entirely, with one warning per key, while
		// their per-slot elevations stay in the array.
		foreach (string item in conflicts)
		{
			byKey.Remove(item);
			warnings.Add(baa.bdm.aBR());
		}
		// DerivedCount counts the surviving keys that have no manual entry on any slot.
		int derivedCount = byKey.Keys.Count((string key) => !manualKeys.Contains(key));
		return new ContourElevationResult
		{
			Elevations = elevations,
			ByKey = byKey,
			Warnings = warnings,
			DerivedCount = derivedCount
		};
	}
}
