/*
 * Master page that calls CheckRight from its constructor each time it is created. It holds three
 * private integer ids that start at zero.
 */
using System.Web;
using System.Web.UI.WebControls;
using Portal.BLL;

public class BaseMaster : System.Web.UI.MasterPage
{
    private int tabid = 0;
    private int treeid = 0;
    private int smallid = 0;
     
    public BaseMaster()
    {
        CheckRight();
    }

    //检查权限
    public void CheckRight()
    {

    }
}
