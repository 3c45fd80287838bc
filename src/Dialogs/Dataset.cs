/*
 * Holds statistics, arrays and settings that are set once in an object initializer through init
 * accessors and cannot be reassigned afterwards because every backing field is readonly.
 */
using Resources = GarbeRia.Resources;
using System;
using System.Collections.Generic;

namespace Dialogs
{
    internal sealed class Dataset
    {
        private readonly Statistics primary;
        private readonly Statistics secondary;
        /// <summary>
        /// Items starts as a new empty list; the reference is fixed after initialization, but the
        /// list's contents can still change.
        /// </summary>
        private readonly List<Statistics> items = new();
        private readonly bool isEnabled;
        private readonly bool isReady;
        private readonly long timestamp;
        private readonly double ratio;
        /// <summary>
        /// Arrays default to empty rather than null, so callers can iterate without a null check
        /// unless an initializer supplies null; init stores the caller's array reference, not a
        /// copy.
        /// </summary>
        private readonly double[] weights = Array.Empty<double>();
        private readonly double[] samples = Array.Empty<double>();
        private readonly bool[] flags = Array.Empty<bool>();
        private readonly string[] labels = Array.Empty<string>();
        /// <summary>
        /// NaN makes every comparison against Threshold false until one is supplied.
        /// </summary>
        private readonly double threshold = double.NaN;
        /// <summary>
        /// Resources.Messages.ai() runs for each new instance, even when an initializer then
        /// replaces Title.
        /// </summary>
        private readonly string title = Resources.Messages.ai();

        public Statistics Primary { get => primary; init => primary = value; }

        public Statistics Secondary { get => secondary; init => secondary = value; }

        public List<Statistics> Items { get => items; init => items = value; }

        public double[] Weights { get => weights; init => weights = value; }

        public double[] Samples { get => samples; init => samples = value; }

        public bool[] Flags { get => flags; init => flags = value; }

        public string[] Labels { get => labels; init => labels = value; }

        public bool IsEnabled { get => isEnabled; init => isEnabled = value; }

        public bool IsReady { get => isReady; init => isReady = value; }

        public double Threshold { get => threshold; init => threshold = value; }

        public long Timestamp { get => timestamp; init => timestamp = value; }

        public double Ratio { get => ratio; init => ratio = value; }

        public string Title { get => title; init => title = value; }
    }
}
