/*
 * Layout editor for one tab, chosen by the tabid query value. The ListBoxes LeftPanel,
 * ContentPanel and RightPanel sit inside pnl and list the modules of each pane. Every ImageButton
 * names its pane through CommandArgument or the sourcepane/targetpane attributes, and that name is
 * looked up with pnl.FindControl, so ListBox IDs must equal panelname values. Handlers add,
 * reorder, move, edit or delete a module, and all but adding rebind through BindData. The reorder,
 * move and delete handlers also remove the "v_modules" cache entry.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Portal.BLL;

namespace Portal.Admin
{
    public partial class Tablayout : AdminDesignPage
    {

        int tabId = 0;
        public void Page_Load(object sender, System.EventArgs e)
        {
            // int.Parse throws when tabid is missing or not numeric.
            tabId = int.Parse(Request.QueryString["tabid"]);
            if (!Page.IsPostBack)
            {

                InitPage();
                BindData();
              

            }

        }



        public void AddModuleToPane_Click(object sender, System.EventArgs e)
        {

            string moduleTypeVal = moduleType.SelectedItem.Value;

            string moduleTitleVal = moduleTitle.Text;
            string modulePanenameVal = modulePanename.SelectedItem.Value;
            string icon = "";
            // The new module takes the highest order returned plus one, so it sorts after the
            // existing ones.
            int maxModuleOrder = TabHelper.GetMaxModuleOrder();
            TabHelper.InsertModule(moduleTitleVal, icon, int.Parse(moduleTypeVal), modulePanenameVal, 10, maxModuleOrder + 1, tabId, 0, 0, "", 0);
            BindData();

        }



        public void UpDown_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {




            // CommandName "up" or "down" is compared case-insensitively; CommandArgument holds the
            // pane name.
            string cmd = ((ImageButton)sender).CommandName;
            string paneid = ((ImageButton)sender).CommandArgument;

            // FindControl works only because the ListBox ID equals the pane name.
            ListBox targetlb = (ListBox)pnl.FindControl(paneid);

            if (targetlb.SelectedIndex != -1)
            {

                string moduleid = targetlb.SelectedItem.Value;
                int currentOrder = 0;

                object o = DBHelper.Instance.ExeScalar(" select moduleorder from portal_modules WHERE moduleid=" + moduleid + " and tabid=" + tabId.ToString() + " and panelname='" + paneid + "'");
                // A missing order leaves currentOrder at 0.
                if (o == null || o == DBNull.Value)
                {

                }
                else
                {

                    currentOrder = int.Parse(o.ToString());
                }
                if (cmd.ToLower() == "up")
                {

                    int newOrder = 0;
                    // The nearest lower order in the same tab and pane; with orders 2, 5 and 8 and
                    // the selection at 8, newOrder becomes 5.
                    o = DBHelper.Instance.ExeScalar(" select max(moduleorder) from portal_modules WHERE   tabid=" + tabId.ToString() + " and panelname='" + paneid + "'  and moduleorder <" + currentOrder);

                    if (o == null || o == DBNull.Value)
                    {

                    }
                    else
                    {

                        newOrder = int.Parse(o.ToString());
                    }
                    if (newOrder >= 0)
                    {

                        // The neighbour at newOrder first takes currentOrder, then the selected
                        // module takes newOrder. Reversing the two statements would make the first
                        // one also match the selected module. With 8 and 5: the neighbour goes 5→8
                        // and the selected module 8→5.
                        DBHelper.Instance.ExeNonquery("UPDATE portal_modules SET  moduleorder = " + currentOrder + "  WHERE moduleorder = " + newOrder + "  and tabid=" + tabId + " and panelname='" + paneid + "' ; UPDATE portal_modules SET  moduleorder = " + newOrder + "  WHERE moduleid =" + moduleid);

                    }


                }
                if (cmd.ToLower() == "down")
                {

                    int newOrder = 0;
                    // The nearest higher order; with 2, 5 and 8 and the selection at 5, newOrder
                    // becomes 8.
                    o = DBHelper.Instance.ExeScalar(" select min(moduleorder) from portal_modules WHERE   tabid=" + tabId.ToString() + " and panelname='" + paneid + "'  and moduleorder >" + currentOrder);

                    if (o == null || o == DBNull.Value)
                    {

                    }
                    else
                    {

                        newOrder = int.Parse(o.ToString());
                    }
                    // When no higher order exists, newOrder stays 0 and no swap happens, so the
                    // last module stays last.
                    if (newOrder > 0)
                    {

                        DBHelper.Instance.ExeNonquery("UPDATE portal_modules SET  moduleorder = " + currentOrder + "  WHERE moduleorder = " + newOrder + "  and tabid=" + tabId + " and panelname='" + paneid + "' ; UPDATE portal_modules SET  moduleorder = " + newOrder + "  WHERE moduleid =" + moduleid);

                    }


                }
            }

            // Runs whether or not a module was selected.
            Cache.Remove("v_modules");

            BindData();

        }



        public void RightLeft_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {

            // Attributes set in markup: sourcepane names the list to read from, and targetpane
            // names the pane to move into.
            string sourcepanename = ((ImageButton)sender).Attributes["sourcepane"];
            string targetpanename = ((ImageButton)sender).Attributes["targetpane"];


            // targetlb holds the sourcepane list, the one the selection is read from.
            ListBox targetlb = (ListBox)pnl.FindControl(sourcepanename);
            ListBox sourcelb = (ListBox)pnl.FindControl(targetpanename);


            if (targetlb.SelectedIndex == -1)
                return;
            string moduleid = targetlb.SelectedItem.Value;


            // Only panelname changes; the module keeps its moduleorder in the new pane.
            DBHelper.Instance.ExeNonquery("update portal_modules set panelname='" + targetpanename + "' where moduleid=" + moduleid);
            Cache.Remove("v_modules");

            BindData();







        }



        public void EditBtn_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {

            string paneid = ((ImageButton)sender).CommandArgument;
            ListBox targetlb = (ListBox)pnl.FindControl(paneid);

            // Without a selection there is nothing to edit.
            if (targetlb.SelectedIndex == -1)
                return;

            int moduleid = int.Parse(targetlb.SelectedItem.Value);

            // Settings are edited on a separate page; the tabid lets that page come back.
            Response.Redirect("ModuleSettings.aspx?mid=" + moduleid + "&tabid=" + tabId);




        }



        public void DeleteBtn_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {

            string paneid = ((ImageButton)sender).CommandArgument;
            ListBox targetlb = (ListBox)pnl.FindControl(paneid);

            // The cache is cleared and the lists rebound even when no module is selected.
            if (targetlb.SelectedIndex != -1)
            {

                string moduleid = targetlb.SelectedItem.Value;

                TabHelper.DeleteModule(moduleid);
            }

            Cache.Remove("v_modules");

            BindData();





        }



        public void InitPage()
        {



        }



        public void BindData()
        {

            // Item values are moduledefid, which AddModuleToPane parses as an int.
            moduleType.DataSource = TabHelper.GetModuleDefinition();
            moduleType.DataTextField = "friendlyname";
            moduleType.DataValueField = "moduledefid";
            moduleType.DataBind();



            // Each pane name passed here matches its ListBox ID and the panelname values in the
            // table.
            RightPanel.DataSource = TabHelper.GetModules("RightPanel", tabId);
            RightPanel.DataBind();




            ContentPanel.DataSource = TabHelper.GetModules("ContentPanel", tabId);
            ContentPanel.DataBind();


            LeftPanel.DataSource = TabHelper.GetModules("LeftPanel", tabId);
            LeftPanel.DataBind();

        }

    }
}
