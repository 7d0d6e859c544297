/*
 * Works out the current user's read, write and design flags for one tab, all at construction. It
 * combines role membership from UserHelper with the role and user lists that TabHelper.Right loads
 * for each object type. Administrators and power users get every flag through Has. IsBoard is set
 * when the login name appears in any GetAllTabSecurity row whose sectype is board.
 */
using System;
using System.Data;
using Portal.BLL;

/// <summary>
/// 当前用户对某页的权限：portal_tabsecurity 的 roletype 0/1/2 为读/写/设计，sectype 为对象类型
/// </summary>
public class PageSecurity
{
    public bool IsAdministrator;
    public bool IsPowerUsers;
    public bool IsBoard;
    public bool MayReadTree;
    public bool MayWriteTab;
    public bool MayWriteTree;
    public bool MayWriteForum;
    public bool MayWriteAnnounce;
    public bool MayWriteDoc;
    public bool MayWriteNews;
    public bool MayDesignTab;
    public bool MayDesignTree;
    public bool MayDesignForum;
    public bool MayDesignAnnounce;
    public bool MayDesignDoc;
    public bool MayDesignNews;

    private int tabid;
    private string loginName;

    public PageSecurity(int tabid)
    {
        this.tabid = tabid;
        loginName = UserHelper.GetLoginName.ToLower();
        IsAdministrator = UserHelper.IsInAnyRoles(PortalConst.Administrators);
        IsPowerUsers = UserHelper.IsInAnyRoles(PortalConst.PowerUsers);

        DataView boards = new DataView(TabHelper.GetAllTabSecurity().Tables[0]);
        boards.RowFilter = "sectype='board'";
        foreach (DataRowView drv in boards)
        {
            // Names are compared in lower case, and an empty login name, as for a request with no
            // user row, never matches.
            IsBoard = IsBoard || (loginName != "" && drv["name"].ToString().ToLower() == loginName);
        }

        MayReadTree = Has("tree", 0);
        MayWriteTab = Has("tab", 1);
        MayWriteTree = Has("tree", 1);
        MayWriteForum = Has("forum", 1);
        MayWriteAnnounce = Has("announce", 1);
        MayWriteDoc = Has("doc", 1);
        MayWriteNews = Has("news", 1);
        MayDesignTab = Has("tab", 2);
        MayDesignTree = Has("tree", 2);
        MayDesignForum = Has("forum", 2);
        MayDesignAnnounce = Has("announce", 2);
        MayDesignDoc = Has("doc", 2);
        MayDesignNews = Has("news", 2);
    }

    /// <summary>
    /// 是否有某类对象的某级权限；高一级权限包含低一级，未设读权限的对象人人可读
    /// </summary>
    private bool Has(string sectype, int level)
    {
        if (IsAdministrator || IsPowerUsers)
        {
            return true;
        }
        TabHelper th = new TabHelper();
        th.Right(tabid, sectype);
        // Only the read level has this open default; write and design with empty lists fall
        // through to the loop and end in false.
        if (level == 0 && th._readRoles.Length == 0 && th._readUsers.Length == 0)
        {
            return true;
        }
        string[][] roles = { th._readRoles, th._writeRoles, th._designRoles };
        string[][] users = { th._readUsers, th._writeUsers, th._designUsers };
        // Checking from the requested level upward lets a higher grant satisfy a lower check; for
        // example level 1 (write) passes if the user is in the write or the design lists.
        for (int i = level; i < 3; i++)
        {
            if (Array.IndexOf(roles[i], "everyone") >= 0 || UserHelper.IsInAnyRoles(string.Join(";", roles[i]))
                || (loginName != "" && Array.IndexOf(users[i], loginName) >= 0))
            {
                return true;
            }
        }
        return false;
    }
}
