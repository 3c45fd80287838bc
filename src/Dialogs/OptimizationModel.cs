/*
 * A mutable data holder with no behaviour of its own, carrying coefficients, a label, three lists
 * and scalar results such as objective, bounds, gap and counters, all settable by any caller.
 */
using Resources = GarbeRia.Resources;
using System;
using System.Collections.Generic;

namespace Dialogs
{
    internal sealed class OptimizationModel
    {
        /// <summary>
        /// Starts as an empty array, and the lists below start empty rather than null, so they can
        /// be enumerated without null checks unless a caller assigns null.
        /// </summary>
        public double[] Coefficients { get; set; } = Array.Empty<double>();
        /// <summary>
        /// The default label comes from a resource message call made once per new instance.
        /// </summary>
        public string Label { get; set; } = Resources.Messages.ai();
        public List<double> Costs { get; set; } = new List<double>();
        public List<double> History { get; set; } = new List<double>();
        public List<double> Bounds { get; set; } = new List<double>();
        public int VariableCount { get; set; }
        public bool Converged { get; set; }
        public double Objective { get; set; }
        public double LowerBound { get; set; }
        public double UpperBound { get; set; }
        public double Gap { get; set; }
        public double Penalty { get; set; }
        public double Slack { get; set; }
        public double Budget { get; set; }
        public double Target { get; set; }
        public int Iterations { get; set; }
        public int Restarts { get; set; }
    }
}
