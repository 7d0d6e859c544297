/*
 * Renders two multi-select list boxes with > and < buttons that move the selected options between
 * them in the browser, and carries both lists across postbacks in hidden fields. The lists come
 * from data binding, where any IEnumerable gives one item per element with non-empty text. When
 * the control was not bound in the current request, they are rebuilt from the posted hidden
 * fields. RightItems gives the server the right-hand list after a postback. The inline script
 * rewrites both hidden fields after every move, so the server parses what the user last saw.
 */
using System;
using System.Collections;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Zalvatro.Controls
{
    /// <summary>
    /// 左右两个列表框，在浏览器中移动项目；回发时右侧项目由提交的数据重建
    /// </summary>
    public class xMover : WebControl
    {
        /// <summary>
        /// Both lists stay null until they are bound or parsed. EnsureLists fills only the null
        /// ones, so binding earlier in the request takes precedence over posted data.
        /// </summary>
        private ListItemCollection left;
        private ListItemCollection right;

        public object LeftListDataSource { get; set; }

        public object RightListDataSource { get; set; }

        public ListItemCollection RightItems
        {
            get
            {
                EnsureLists();
                return right;
            }
        }

        protected override void OnDataBinding(EventArgs e)
        {
            base.OnDataBinding(e);
            // Each element's ToString() becomes both the text and the value of its item.
            left = ToItems(LeftListDataSource);
            right = ToItems(RightListDataSource);
        }

        private static ListItemCollection ToItems(object source)
        {
            ListItemCollection items = new ListItemCollection();
            if (source is IEnumerable)
            {
                foreach (object o in (IEnumerable)source)
                {
                    if (o != null && o.ToString() != "")
                    {
                        items.Add(new ListItem(o.ToString(), o.ToString()));
                    }
                }
            }
            return items;
        }

        /// <summary>
        /// 未绑定时取回发的隐藏字段：每行 “文本\t值”
        /// </summary>
        private void EnsureLists()
        {
            if (left == null)
            {
                // These names match the name attributes of the hidden inputs that Render writes.
                left = Parse(Page.Request.Form[UniqueID + "$left"]);
            }
            if (right == null)
            {
                right = Parse(Page.Request.Form[UniqueID + "$right"]);
            }
        }

        private static ListItemCollection Parse(string posted)
        {
            ListItemCollection items = new ListItemCollection();
            // Lines are split on CR or LF and blank lines are dropped. The text before the first
            // tab becomes the item text and the part after it the value, so "Sales\t12" gives text
            // Sales and value 12; a line with no tab uses the whole line for both.
            foreach (string line in (posted ?? "").Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = line.Split('\t');
                items.Add(new ListItem(parts[0], parts.Length > 1 ? parts[1] : parts[0]));
            }
            return items;
        }

        private static string Encode(ListItemCollection items)
        {
            StringBuilder sb = new StringBuilder();
            foreach (ListItem li in items)
            {
                // Writes the same tab-and-newline format that Parse reads, so text and value must
                // contain no tab or newline to round-trip unchanged.
                sb.Append(li.Text + "\t" + li.Value + "\n");
            }
            return sb.ToString();
        }

        private static string Options(ListItemCollection items)
        {
            StringBuilder sb = new StringBuilder();
            foreach (ListItem li in items)
            {
                sb.Append("<option value=\"" + HttpUtility.HtmlAttributeEncode(li.Value) + "\">" + HttpUtility.HtmlEncode(li.Text) + "</option>");
            }
            return sb.ToString();
        }

        protected override void Render(HtmlTextWriter writer)
        {
            EnsureLists();
            string id = ClientID;
            // The placeholders are the button label, the source list id, the target list id and
            // the control id that xMoverSync uses to find the hidden fields.
            string move = "<input type=\"button\" value=\"{0}\" onclick=\"xMoverMove('{1}','{2}','{3}')\" /><br />";
            writer.Write("<table id=\"" + id + "\"><tr><td><select multiple=\"multiple\" size=\"10\" style=\"width:150px\" id=\"" + id + "_leftlstbox\">"
                + Options(left) + "</select></td><td>"
                + string.Format(move, "&gt;", id + "_leftlstbox", id + "_rightlstbox", id)
                + string.Format(move, "&lt;", id + "_rightlstbox", id + "_leftlstbox", id)
                + "</td><td><select multiple=\"multiple\" size=\"10\" style=\"width:150px\" id=\"" + id + "_rightlstbox\">"
                + Options(right) + "</select></td></tr></table>");
            // The hidden fields start out matching the rendered options, so a postback without any
            // moves keeps both lists as they were.
            writer.Write("<input type=\"hidden\" name=\"" + UniqueID + "$left\" id=\"" + id + "_left\" value=\"" + HttpUtility.HtmlAttributeEncode(Encode(left)) + "\" />");
            writer.Write("<input type=\"hidden\" name=\"" + UniqueID + "$right\" id=\"" + id + "_right\" value=\"" + HttpUtility.HtmlAttributeEncode(Encode(right)) + "\" />");
            // Every instance writes this script, and later copies redefine xMoverSync and
            // xMoverMove with the same bodies. AddListItem is defined only once; it ignores empty
            // text, removes the value from the opposite list, and adds the item unless the value
            // is already present.
            writer.Write(@"<script type=""text/javascript"">
function xMoverSync(id){var n=['left','right'];for(var k=0;k<2;k++){var s=document.getElementById(id+'_'+n[k]+'lstbox'),v='';for(var i=0;i<s.options.length;i++){v+=s.options[i].text+'\t'+s.options[i].value+'\n';}document.getElementById(id+'_'+n[k]).value=v;}}
function xMoverMove(from,to,id){var f=document.getElementById(from),t=document.getElementById(to);for(var i=f.options.length-1;i>=0;i--){if(f.options[i].selected){t.appendChild(f.options[i]);}}xMoverSync(id);}
window.AddListItem=window.AddListItem||function(sel,text,value){var id=sel.id.replace(/_(left|right)lstbox$/,''),o=sel.id==id+'_rightlstbox'?document.getElementById(id+'_leftlstbox'):document.getElementById(id+'_rightlstbox');if(text==''){return;}for(var i=o.options.length-1;i>=0;i--){if(o.options[i].value==value){o.remove(i);}}for(var j=0;j<sel.options.length;j++){if(sel.options[j].value==value){xMoverSync(id);return;}}sel.options.add(new Option(text,value));xMoverSync(id);};
</script>");
        }
    }
}
