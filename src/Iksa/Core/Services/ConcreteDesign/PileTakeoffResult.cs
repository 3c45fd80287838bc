/*
 * Holds the results of a pile and waler takeoff: the input, the two structural analyses, the
 * summed quantities, the cost totals, the suggested item codes, and the line items and warnings.
 * Nothing here computes those values except DonatiliKazikAdedi.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

public sealed class PileTakeoffResult
{
    /// <summary>
    /// These three references start as new empty objects, so readers can use them before they are
    /// assigned.
    /// </summary>
    public PileTakeoffInput Input { get; set; } = new();
    public AnalysisResult PileAnalysis { get; set; } = new();
    public WalerBeamResult WalerAnalysis { get; set; } = new();

    public int PileCount { get; set; }
    /// <summary>
    /// When SekantSasirtmali is set, half the piles are counted, using integer division with a
    /// floor of 1. For example, 15 piles give 7, and a count of 0 or 1 gives 1. Otherwise the
    /// result is PileCount itself.
    /// </summary>
    public int DonatiliKazikAdedi => Input.SekantSasirtmali ? Math.Max(1, PileCount / 2) : PileCount;
    public double TotalPileLengthM { get; set; }
    public double TotalWalerLengthM { get; set; }
    public double PileConcreteNetM3 { get; set; }
    public int AnoAdedi { get; set; }
    public double WalerConcreteNetM3 { get; set; }
    public double CappingConcreteNetM3 { get; set; }
    public double ConcreteNetTotalM3 { get; set; }
    public double ConcreteOrderTotalM3 { get; set; }
    public double SteelTheoreticalKg { get; set; }
    public double SteelOrderKg { get; set; }
    public double SteelOrderTon { get; set; }
    public double SteelCostTl { get; set; }
    public double ConcreteCostTl { get; set; }
    public double DrillingCostTl { get; set; }
    public double MobilizationAndSiteSetupCostTl { get; set; }
    public double SurveyingSettingOutServiceCostTl { get; set; }
    public double DirectFixedCostTl { get; set; }
    public double TotalCostTl { get; set; }
    public string SuggestedForePilePoz { get; set; } = string.Empty;
    public string SuggestedConcretePoz { get; set; } = string.Empty;

    /// <summary>
    /// These lists are read-only references. Callers fill them in place instead of replacing them.
    /// </summary>
    public List<TakeoffLineItem> Items { get; } = new();
    public List<TenderPozItem> TenderPozItems { get; } = new();
    public List<string> Warnings { get; } = new();
}
