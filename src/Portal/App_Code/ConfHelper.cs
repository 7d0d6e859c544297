/*
 * Answers three on/off feature questions (file management, data management and password reset) by
 * reading one key each from the XML config at ~/app_data/tool.xml through Helper, treating the
 * value "0" as off and anything else as on.
 */
using System.Data;

/// <summary>
/// 配置信息
/// </summary>
public class ConfHelper
{
    /// <summary>
    /// 是否允许使用文件管理
    /// </summary>
    /// <returns>bool</returns>
    public static bool EnableWebMgrFile()
    {
        // These methods keep no copy of the table, so each call asks Helper.ReadConfigXml for it
        // again.
        DataTable dtxml = Helper.ReadConfigXml("~/app_data/tool.xml");
        string istrue = Helper.ReadConfigValue(dtxml, "enableWebMgrFile").ToString();
        // Only the exact string "0" turns the feature off, so "false", an empty string or " 0" all
        // return true.
        if (istrue == "0")
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// 是否允许使用数据管理
    /// </summary>
    /// <returns>bool</returns>
    public static bool EnableWebMgrDatabase()
    {
        DataTable dtxml = Helper.ReadConfigXml("~/app_data/tool.xml");
        string istrue = Helper.ReadConfigValue(dtxml, "enableWebMgrDatabase").ToString();
        if (istrue == "0")
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// 是否允许使用密码重置
    /// </summary>
    /// <returns>bool</returns>
    public static bool EnableResetPassword()
    {
        DataTable dtxml = Helper.ReadConfigXml("~/app_data/tool.xml");
        string istrue = Helper.ReadConfigValue(dtxml, "enableResetPassword").ToString();
        if (istrue == "0")
        {
            return false;
        }
        else
        {
            return true;
        }

    }
}
