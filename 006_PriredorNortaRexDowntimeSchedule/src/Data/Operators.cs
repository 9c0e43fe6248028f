namespace Priredor.NortaRex.DowntimeScheduler.Client.Data
{
    /// <summary>
    /// @Operation codes of the schedule, group and park unit procedures. WMS_SP_BM_SelectConfiguration
    /// also takes 2 (turbines) and 3 (groups).
    /// </summary>
    public enum DowntimeSchedulerOperator
    {
        GetCompleteConfiguration = 1,
        InsertSchedule = 4,
        UpdateSchedule = 5,
        DeleteSchedule = 6,
        InsertGroup = 7,
        UpdateGroup = 8,
        DeleteGroup = 9,
        UpdateParkUnit = 10
    }

    /// <summary>
    /// @Operation codes of WMS_SP_BM_OperateGlobalParam.
    /// </summary>
    public enum GlobalParamOperator
    {
        SelectGlobalParams = 1,
        UpdateGlobalParams = 2
    }
}
