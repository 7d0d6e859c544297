/*
 * Fills the module with the HTML stored for its module id. When the row's isservercode is "1", the
 * stored text is treated as a C# expression: ExeCode makes it the return value of
 * CallerHelper.<text> in a generated class. The class is compiled in memory against System.dll and
 * bin/Portal.dll, cached by its full source text, and invoked, returning its string or the first
 * compiler error. Any exception is written to the response as its message.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Portal.BLL;
using Portal.Code;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using System.Reflection;

namespace Zalvatro.Web.Modules
{
    /// <summary>
    /// HTML模块
    /// </summary>
    public class HtmlModule : ModuleControl
    {
        protected HtmlGenericControl moduleblock;
        protected HtmlGenericControl moduleblocktitle;
        protected Zalvatro.Web.Portal.ModuleTitle portaltitle;
        protected Literal HtmlHolder;

        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (ModuleId != 0)
                {


                    DataView dv = HtmlHelper.GetHtmlByModuleId(ModuleId, -1).Tables[0].DefaultView;


                    if (dv.Count > 0)
                    {

                       
                        var dataRowView = dv[0];
                        string html = "";
                        var isservercode = dataRowView["isservercode"].ToString();
                        // Only the exact string "1" selects compiled code; any other value uses
                        // the stored text as plain HTML.
                        if (isservercode == "1")
                        {
                            html = ExeCode(dataRowView["html"].ToString());


                        }
                        else
                        {
                            html = (string)dataRowView["html"];
                        }

                        // Literal.Text is written out without encoding by default, so the stored
                        // markup renders as HTML.
                        HtmlHolder.Text = html;
                    }

                }

            }
            catch (Exception ee)
            {

                Response.Write(ee.Message);
            }
        }

        /// <summary>
        /// The cache is keyed by the generated source, so the same stored text compiles once per
        /// application domain. A failed compile is cached too and keeps returning its first error.
        /// </summary>
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, CompilerResults> compiledCodes = new System.Collections.Concurrent.ConcurrentDictionary<string, CompilerResults>();

        public string ExeCode(string code)
        {
            string source = code;
            
            // The stored text follows "CallerHelper.", so stored text Foo(3) makes the method
            // return CallerHelper.Foo(3).
            source = @"
            using System;
            namespace MyNamespace {
            public class MyClass {

            public string DynamicCode() {
            return  CallerHelper." + source + ";}   }    }";        
                    ICodeCompiler comp = new CSharpCodeProvider().CreateCompiler();
                    CompilerParameters p = new CompilerParameters();
          
            p.ReferencedAssemblies.Add("System.dll");
            p.ReferencedAssemblies.Add(Server.MapPath("~/bin/Portal.dll"));
            p.GenerateInMemory = true;
            CompilerResults cr = compiledCodes.GetOrAdd(source, s => comp.CompileAssemblyFromSource(p, s));
            if (cr.Errors.HasErrors)
            {

                // Only the first compiler error's text is returned, and it is shown in place of
                // the HTML.
                return cr.Errors[0].ErrorText;
            }
            else
            {
                var assembly = cr.CompiledAssembly;
                var obj = assembly.CreateInstance("MyNamespace.MyClass");
                // The generated method is invoked by name on a fresh instance, and ToString of its
                // result becomes the module's HTML.
                return obj.GetType().InvokeMember("DynamicCode", BindingFlags.InvokeMethod, null, obj, null).ToString();
            }


        }
    }
}
