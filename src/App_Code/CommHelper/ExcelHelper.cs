/*
 * Converts between a DataTable and the legacy binary .xls workbook format through NPOI's HSSF
 * classes, with file names resolved against the web application's root by Server.MapPath.
 * TableToExcel writes a header row of column captions and then one text cell per value.
 * ExcelToTable reads the first sheet back, taking row 0 as column names and each later row as
 * data, and GetCellValue turns every cell into a string. Both need a live HttpContext because of
 * the path mapping.
 */
using System.Data;
using NPOI;
using NPOI.HSSF;
using NPOI.HSSF.Util;
using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using System.IO;
using NPOI.SS.UserModel;
using System.Web;


    public class ExcelHelper
    {
        /// <summary>
        /// 生成EXCEL
        /// </summary>
        /// <param name="table">要生成为Excel的数据表</param>
        /// <param name="filename">Excel文件路径</param>
        public static void TableToExcel(DataTable table, string filename)
        {
            // The whole workbook is built in this buffer first and copied to disk only after the
            // DataTable block ends.
            MemoryStream ms = new MemoryStream();
            // The using block disposes the caller's table once the workbook has been written.
            using (DataTable dt = table)
            {
                HSSFWorkbook hssfBook = new HSSFWorkbook();

                IFont ifont = hssfBook.CreateFont();
                ifont.FontName = "微软雅黑";
                ifont.FontHeightInPoints = 9;

                // One shared style carries the 9-point font; it is applied to data cells only, so
                // the header row keeps the workbook default.
                ICellStyle iStyle = hssfBook.CreateCellStyle();
                iStyle.SetFont(ifont);

                ISheet sheet = hssfBook.CreateSheet();
                IRow headrow = sheet.CreateRow(0);
                foreach (DataColumn column in table.Columns)
                {
                    // Ordinal keeps header cells in DataTable column order; Caption falls back to
                    // ColumnName when no caption was set.
                    headrow.CreateCell(column.Ordinal).SetCellValue(column.Caption);
                }

                // 写入数据
                int n = 1;
                // Data starts at sheet row 1 because row 0 holds the header, so a table with 3
                // rows fills sheet rows 1 to 3.
                foreach (DataRow row in table.Rows)
                {
                    IRow hssfRow = sheet.CreateRow(n);
                    hssfRow.HeightInPoints = 20;
                    foreach (DataColumn column in table.Columns)
                    {
                        ICell cell = hssfRow.CreateCell(column.Ordinal);
                        // Every value is written as text through ToString, so numbers and dates
                        // lose their type and DBNull becomes an empty string.
                        cell.SetCellValue(row[column].ToString());
                        cell.CellStyle = iStyle;
                    }

                    n++;
                }

                hssfBook.Write(ms);
                ms.Flush();
                ms.Position = 0;
            }

            // FileMode.Create replaces any existing file at the mapped path.
            FileStream fs = new FileStream(HttpContext.Current.Server.MapPath(filename), FileMode.Create, FileAccess.ReadWrite);

            ms.WriteTo(fs);
            fs.Close();
        }


        /// <summary>
        /// 读取Excel文件，保存到数据表DataTable中
        /// </summary>
        /// <param name="filename">Excel文件路径</param>
        public static DataTable ExcelToTable(string filename)
        {
            FileStream fs = new FileStream(HttpContext.Current.Server.MapPath(filename), FileMode.Open);
            DataTable dt = new DataTable();

            HSSFWorkbook fileBook;
            try
            {
                fileBook = new HSSFWorkbook(fs);
            }
            finally
            {
                // Closing in finally releases the file even when parsing throws.
                fs.Close();
            }
            ISheet sheet = fileBook.GetSheetAt(0);
            IRow firstRow = sheet.GetRow(0);
            // LastCellNum is one past the last cell index, which is why the loop uses <; a header
            // with cells 0 to 4 gives 5 columns.
            short cellCount = firstRow.LastCellNum;//列数
            // LastRowNum is the zero-based index of the last row, so the data loop uses <=.
            int rowCount = sheet.LastRowNum;//数据行数
            for (int j = firstRow.FirstCellNum; j < cellCount; j++)
            {
                // column type string
                DataColumn column = new DataColumn(GetCellValue(firstRow.GetCell(j)));
                // Header text becomes the column name; an empty name gets an automatic one, while
                // a repeated name makes Add throw.
                dt.Columns.Add(column);
            }

            for (int i = (sheet.FirstRowNum + 1); i <= rowCount; i++)
            {
                IRow row = sheet.GetRow(i);
                DataRow datarow = dt.NewRow();
                // A missing sheet row still produces an empty DataRow, so data rows keep the same
                // positions as sheet rows.
                if (row != null)
                {
                    for (int j = row.FirstCellNum; j < cellCount; j++)
                    {
                        // Cell index j is used directly as the DataTable column index, and an
                        // absent cell leaves its field DBNull.
                        if (row.GetCell(j) != null)
                            datarow[j] = GetCellValue(row.GetCell(j));
                    }
                }
                dt.Rows.Add(datarow);

            }

            return dt;
        }


        /// <summary>
        /// 获取cell值(excel中的单元格)
        /// </summary>
        /// <param name="cell">单元格</param>
        /// <returns>string</returns>
        private static string GetCellValue(ICell cell)
        {
            if (cell == null)
                return string.Empty;
            switch (cell.CellType)
            {
                case CellType.Blank:
                    return string.Empty;
                case CellType.String:
                    return cell.StringCellValue;
                case CellType.Formula:
                    try
                    {
                        // EvaluateInCell replaces the formula in the loaded workbook with its
                        // computed result, after which ToString renders that value.
                        HSSFFormulaEvaluator e = new HSSFFormulaEvaluator(cell.Sheet.Workbook);
                        e.EvaluateInCell(cell);
                        return cell.ToString();
                    }
                    catch
                    {
                        // If evaluation throws, the cached numeric result is returned instead.
                        return cell.NumericCellValue.ToString();
                    }
                case CellType.Boolean:
                    return cell.BooleanCellValue.ToString();
                case CellType.Error:
                    // ErrorCellValue is a byte code, so an error cell comes back as that number
                    // rather than as its display text.
                    return cell.ErrorCellValue.ToString();
                case CellType.Numeric:
                case CellType.Unknown:
                default:
                    // Numeric and any other type use NPOI's own text form of the cell.
                    return cell.ToString();
            }
        }

    }
