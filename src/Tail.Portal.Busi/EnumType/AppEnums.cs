//申报状态
public enum ApplyingStatus
{
    /// <summary>
    /// 正常申报
    /// </summary>
    Normal = 1,

    /// <summary>
    /// 会员撤销
    /// </summary>
    UserCancel = 2,

    /// <summary>
    /// 会员修改
    /// </summary>
    UserUpdate = 3,

    /// <summary>
    /// 项目管理员撤销
    /// </summary>
    AdminCancel = 4,

    /// <summary>
    /// 项目管理员修改
    /// </summary>
    AdminUpdate = 5,
}
//进度状态
public enum ProcessStatus
{
    /// <summary>
    /// 正常申报
    /// </summary>
    Normal = 1,

    /// <summary>
    /// 会员撤销
    /// </summary>
    UserCancel = 2,

    /// <summary>
    /// 会员修改
    /// </summary>
    UserUpdate = 3,

    /// <summary>
    /// 项目管理员撤销
    /// </summary>
    AdminCancel = 4,

    /// <summary>
    /// 项目管理员修改
    /// </summary>
    AdminUpdate = 5,
}
/// <summary>
/// 审核状态
/// </summary>
public enum AuditStatus
{
    /// <summary>
    /// 通过
    /// </summary>
    Pass = 1,
    /// <summary>
    /// 等待
    /// </summary>
    Wait = 0,
    /// <summary>
    /// 驳回
    /// </summary>
    Deny = -1

}
