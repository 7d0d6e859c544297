/*
 * Turns audit and process status codes stored as strings into coloured HTML spans for display, and
 * fills a list control with the three audit choices. Each formatter carries an English label set
 * and a Chinese label set, chosen by a local isen flag.
 */
using System.Web;
using System.Web.UI.WebControls;

public class AppformStatus
{


    /// <summary>
    /// Maps "1" to green, "-1" to red and "0" to orange. Any other value, including null, yields "
    /// -- ".
    /// </summary>
    public static string GetAudit(string status)
    {
        // isen is set to false here, so the second branch of each pair is the one returned.
        bool isen = false;
        if (status == "1")
        {
            if (isen)
            {
                return " <span class=fs style='color:green'>Approve</span>";
            }
            else
            {
                return " <span style='color:green'>同意</span>";
            }

        }
        else if (status == "-1")
        {
            if (isen)
            {
                return " <span  class=fs style='color:red'>Deny</span>";
            }
            else
            {
                return " <span style='color:red'>拒绝</span>";
            }

        }
        else if (status == "0")
        {
            if (isen)
            {
                return " <span class=fs style='color:Orange'>Processing</span>";
            }
            else
            {
                return " <span style='color:Orange'>进行中</span>";
            }

        }
        else
        {
            return " -- ";

        }


    }
    /// <summary>
    /// Codes "1" through "5" each map to a span: "1" is green, "2" is gray, and "3", "4" and "5"
    /// are red. Any other value, including null, returns an empty string rather than a placeholder.
    /// </summary>
    public static string GetProcess(string process)
    {
        bool isen = false;
        string str = "";
        if (isen)
        {
            switch (process)
            {
                case "1":
                    str = "<span class=fs style='color:green'>Normal</span>";
                    break;
                case "2":
                    str = "<span class=fs style='color:gray'>Cancel</span>";
                    break;
                case "3":
                    str = "<span class=fs style='color:red'>Updated</span>";
                    break;
                case "4":
                    str = "<span style='color:red'>Cancel</span>";
                    break;
    
                case "5":
                    str = "<span class=fs style='color:red'>Updated</span>";
                    break;
            }
        }
        else
        {
            switch (process)
            {
                case "1":
                    str = "<span style='color:green'>正常</span>";
                    break;
                case "2":
                    str = "<span style='color:gray'>已取消</span>";
                    break;
                case "3":
                    str = "<span style='color:red'>已更新</span>";
                    break;
                case "4":
                    str = "<span style='color:red'>已取消</span>";
                    break;

                case "5":
                    str = "<span style='color:red'>已更新</span>";
                    break;
            }
        }


        return str;
    }
     
    /// <summary>
    /// Adds the three audit choices in the order pass, deny, wait. Their values "1", "-1" and "0"
    /// match the codes GetAudit formats. Existing items are kept, so calling this twice adds
    /// duplicates.
    /// </summary>
    public static void FillAuditStatus(ListControl status)
    {
        ListItem li = new ListItem("Pass", "1");
        li.Attributes.Add("style", "color:green");
        ListItem li2 = new ListItem("Deny", "-1");
        li2.Attributes.Add("style", "color:red");
        ListItem li3 = new ListItem("Wait", "0");
        li3.Attributes.Add("style", "color:orange");

        status.Items.Add(li);
        status.Items.Add(li2);
        status.Items.Add(li3);
    }

}
