/*
 * Exposes one static, settable report image drawer, null until assigned.
 */
namespace Iksa.Core.Services.Reporting;

public static class RaporGorselBaglantisi
{
    public static IRaporGorselCizici? Cizici { get; set; }
}
