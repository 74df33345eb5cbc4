namespace PELVELIN.BLL.Metric
{
    /// <summary>
    /// Which conversion count a LeadSourceMetricContainer row carries in TotalCount (its Type).
    /// </summary>
    public enum EnumLeadSourceConversionMetrics
    {
        All = 0,
        TotalCount = 1,
        DisqualifiedCount = 2,
        ScheduledCount = 3,
        ConsultedCount = 4,
        ProceduredCount = 5,
        RevenueTotal = 6
    }
}
