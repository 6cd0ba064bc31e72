/*
 * Code-behind for a report page that shows one member's point-redemption transaction as a header
 * block plus an HTML table of detail lines. Page_Load reads the transaction, computer and shop
 * identifiers from the query string, defaulting each to "0", and opens the shared MySQL
 * connection. On the first request only, it calls GenerateReport. GenerateReport builds a
 * three-part UNION query through SqlCommand and fills the labels from the first row. It then
 * writes one table row per detail line plus a totals row, and Page_Unload closes the connection.
 */
using System; 
using System.Web.Profile;
using ASP;
using System.Data;
using System.Data.SqlClient;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using MySql.Data.MySqlClient;
using POSMySQL.POSControl;
using pRoMiSeUtil;

public class ReportPoints_MemberPointDetail : System.Web.UI.Page
{
    protected HtmlHead Head1;
    protected Label lbErrorMessage;
    protected HtmlGenericControl headerT;
    protected Label lbheader00;
    protected Label lbdata00;
    protected Label lbheader01;
    protected Label lbdata01;
    protected Label lbheader02;
    protected Label lbdata02;
    protected HtmlGenericControl resultHTML;
    protected HtmlGenericControl lbLastUpdate;
    protected HtmlForm form1;

    protected new DefaultProfile Profile
    { get { return (DefaultProfile)this.Context.Profile; }
    }

    protected new GlobalParam ApplicationInstance
    { get { return (GlobalParam)this.Context.ApplicationInstance; }
    }

    /// <summary>
    /// Created up front so that Page_Unload has an object to close even when EstablishConnection in
    /// Page_Load throws.
    /// </summary>
    MySqlConnection objCon = new MySqlConnection();
    CDBUtil objDB = new CDBUtil();

    /// <summary>
    /// Each two-element text array is indexed by language: element 0 is English and element 1 is
    /// Thai.
    /// </summary>
    string[] header_text = new string[2]{"Member Point Detail","รายละเอียดแต้มสะสมสมาชิก"};

    /// <summary>
    /// The seven headers are "No." followed by one header per entry of data_query, in the same
    /// order, so the two arrays must stay aligned.
    /// </summary>
    string[] header_table_en = {"No.", "Code", "Name", "Description", "Point per Unit", "Amount", "Total Point" };
    string[] header_table_th = {"ลำดับที่", "รหัส", "ชื่อ", "รายละเอียด", "ราคาแต้มต่อหน่วย", "จำนวน", "แต้มทั้งหมด" };
    /// <summary>
    /// Column names read from each result row; the rendering loop in GenerateReport matches on
    /// these exact strings to choose alignment, number format and which totals to accumulate.
    /// </summary>
    string[] data_query = { "ObjectCode", "ObjectName", "RedeemNote", "PointPerUnit", "Amount", "TotalPoint" };
    string[] header_lb_en = { "Receipt No.","Member Name", "Date" };
    string[] header_lb_th = { "เลขที่ใบเสร็จ", "ชื่อสมาชิก", "วันที่" };
    string[] data_notfound = { "Data not found.", "ไม่พบข้อมูล" };
    string[] data_total = {"Total","รวมทั้งหมด"};

    string transid;
    string compid;
    string shopid;

    protected void Page_Load(object sender, EventArgs e)
    {
        // LangID "1" selects English and "2" selects Thai further on; a missing session value
        // falls back to English.
        if (Session["LangID"] == null)
        {
            Session["LangID"] = "1";
        }

        try
        {
            // A missing parameter becomes "0"; any other value is kept as given and is only
            // reduced to an integer later by ToIdValue.
            if (Request.QueryString["TransactionID"] == null)
            {
                transid = "0";
            }
            else
            {
                transid = Request.QueryString["TransactionID"];
            }

            if (Request.QueryString["ComputerID"] == null)
            {
                compid = "0";
            }
            else
            {
                compid = Request.QueryString["ComputerID"];
            }

            if (Request.QueryString["ShopID"] == null)
            {
                shopid = "0";
            }
            else
            {
                shopid = Request.QueryString["ShopID"];
            }
        }
        catch (Exception Ex) 
        {
            transid = "0";
            compid = "0";
            shopid = "0";

            lbErrorMessage.Text += " - Query String Error : " + Server.HtmlEncode(Ex.Message) + "<br>";
        }

        try
        {
            objCon = objDB.EstablishConnection();
        }
        catch (Exception Ex)
        {
            lbErrorMessage.Text += " - Server Connection Error : " + Server.HtmlEncode(Ex.Message) + "<br>";
        }

        // The report is generated only on the first request; postbacks skip the query entirely.
        if (!IsPostBack)
        {
            GenerateReport(transid, compid, shopid);

            lbLastUpdate.InnerText = "Last Update : 2016/01/29 GMT+7";
        }
    }

    /// <summary>
    /// Normalises an identifier to the canonical text of an int, or "0" if it doesn't parse; e.g.
    /// "0042" becomes "42", while "12a" or "99999999999" (which overflows int) become "0".
    /// </summary>
    string ToIdValue(string value)
    {
        int id;
        return int.TryParse(value, out id) ? id.ToString() : "0";
    }

    /// <summary>
    /// Each UNION branch picks the detail lines of one IsCreateVoucherCoupon value and names its
    /// item from a different table. Value 0 uses products, 1 uses voucherdetail and 2 uses PayType.
    /// Plain UNION removes rows that are identical across all columns.
    /// </summary>
    string SqlCommand(string TransID, string ComID,string ShopID)
    {
        string SqlCommand = "SELECT * FROM ( ";
        SqlCommand += "SELECT ot.*, od.Amount, od.IsCreateVoucherCoupon, od.PointPerUnit, od.TotalPoint, p.ProductCode AS ObjectCode, p.ProductName AS ObjectName, dt.DocumentTypeHeader, m.MemberFirstName, m.MemberLastName ";
        SqlCommand += "FROM redeempointordertransaction AS ot ";
        SqlCommand += "LEFT JOIN redeempointorderdetail AS od ON ot.TransactionID=od.TransactionID AND ot.ComputerID=od.ComputerID ";
        SqlCommand += "LEFT JOIN products AS p ON od.ProductID=p.ProductID ";
        // The document type header is always taken from its LangID 2 row, whatever language the
        // page is shown in.
        SqlCommand += "LEFT JOIN documenttype AS dt ON ot.DocType=dt.DocumentTypeID AND ot.ShopID=dt.ShopID AND dt.LangID=2 ";
        SqlCommand += "LEFT JOIN members AS m ON ot.MemberID=m.MemberID ";
        // Filtering on od.IsCreateVoucherCoupon drops transactions that have no detail row,
        // because the left-joined NULL matches none of 0, 1 or 2.
        SqlCommand += "WHERE 1=1 AND od.IsCreateVoucherCoupon=0 ";
        // The computer and shop filters read the page fields compid and shopid rather than the
        // ComID and ShopID parameters.
        SqlCommand += "AND ot.TransactionID=" + ToIdValue(TransID) + " AND ot.ComputerID=" + ToIdValue(compid) + " AND ot.ShopID=" + ToIdValue(shopid) + " ";
        SqlCommand += "UNION ";
        SqlCommand += "SELECT ot.*, od.Amount, od.IsCreateVoucherCoupon, od.PointPerUnit, od.TotalPoint, od.CreateVoucherNo AS ObjectCode, vd.VoucherTypeName AS ObjectName, dt.DocumentTypeHeader, m.MemberFirstName, m.MemberLastName ";
        SqlCommand += "FROM redeempointordertransaction AS ot ";
        SqlCommand += "LEFT JOIN redeempointorderdetail AS od ON ot.TransactionID=od.TransactionID AND ot.ComputerID=od.ComputerID ";
        SqlCommand += "LEFT JOIN voucherdetail AS vd ON od.VoucherTypeID=vd.VoucherTypeID ";
        SqlCommand += "LEFT JOIN documenttype AS dt ON ot.DocType=dt.DocumentTypeID AND ot.ShopID=dt.ShopID AND dt.LangID=2 ";
        SqlCommand += "LEFT JOIN members AS m ON ot.MemberID=m.MemberID ";
        SqlCommand += "WHERE 1=1 AND od.IsCreateVoucherCoupon=1 ";
        SqlCommand += "AND ot.TransactionID=" + ToIdValue(TransID) + " AND ot.ComputerID=" + ToIdValue(compid) + " AND ot.ShopID=" + ToIdValue(shopid);
        SqlCommand += " UNION ";
        // UNION takes column names from the first branch, so here PaymentAmount divided by
        // PointPerPaymentAmount is read later as "Amount", and od.Amount is read as "TotalPoint".
        SqlCommand += "SELECT ot.*, od.PaymentAmount/ od.PointPerPaymentAmount, od.IsCreateVoucherCoupon, od.PointPerUnit, od.Amount, od.CreateVoucherNo AS ObjectCode, pt.DisplayName AS ObjectName, dt.DocumentTypeHeader, m.MemberFirstName, m.MemberLastName ";
        SqlCommand += "FROM redeempointordertransaction AS ot ";
        SqlCommand += "LEFT JOIN redeempointorderdetail AS od ON ot.TransactionID=od.TransactionID AND ot.ComputerID=od.ComputerID ";
        SqlCommand += "LEFT JOIN PayType pt ON od.VoucherTypeID=pt.TypeID  ";
        SqlCommand += "LEFT JOIN documenttype AS dt ON ot.DocType=dt.DocumentTypeID AND ot.ShopID=dt.ShopID AND dt.LangID=2 ";
        SqlCommand += "LEFT JOIN members AS m ON ot.MemberID=m.MemberID ";
        SqlCommand += "WHERE 1=1 AND od.IsCreateVoucherCoupon=2 ";
        SqlCommand += "AND ot.TransactionID=" + ToIdValue(TransID) + " AND ot.ComputerID=" + ToIdValue(compid) + " AND ot.ShopID=" + ToIdValue(shopid);
        // The outer ordering starts with RedeemDate DESC; all rows share one transaction, so that
        // key does not separate them.
        SqlCommand += " ) AS tmp ORDER BY tmp.RedeemDate DESC,tmp.TransactionID,tmp.ComputerID";

        return SqlCommand + ";";
    }

    void GenerateReport(string TransID, string ComID,string ShopID)
    {
        string sumtext="";

        StringBuilder builder = new StringBuilder();
        builder.Append("<table width=\"100%\" class=\"report\" border=\"1\" cellpadding=\"4\" cellspacing=\"0\" ><tr>");
        int langID = Convert.ToInt32(Session["LangID"]);

        // Only 1 and 2 are handled; any other value leaves the titles and header cells empty and
        // sumtext blank.
        switch (langID)
        {
            case 1:
                headerT.InnerText = header_text[0];
                
                lbheader00.Text = header_lb_en[0];
                lbheader01.Text = header_lb_en[1];
                lbheader02.Text = header_lb_en[2];

                sumtext = data_total[0];

                for (int i = 0; i < header_table_en.Length; i++)
                {
                    builder.Append("<th>" + header_table_en[i] + "</th>");
                }

                break;

            case 2:
                headerT.InnerText = header_text[1];

                lbheader00.Text = header_lb_th[0];
                lbheader01.Text = header_lb_th[1];
                lbheader02.Text = header_lb_th[2];

                sumtext = data_total[1];

                for (int i = 0; i < header_table_th.Length; i++)
                {
                    builder.Append("<th>" + header_table_th[i] + "</th>");
                }

                break;
        }
        builder.Append("</tr>");

        try
        {
            // An empty result leaves just the header row in the table, with no data rows or
            // totals.
            DataTable dt = objDB.List(SqlCommand(TransID,ComID,ShopID), objCon);

            if (dt.Rows.Count > 0)
            {
                // If LangID is neither "1" nor "2", langtext is never set and the date line below
                // throws, which sends control to the catch.
                if (Convert.ToString(Session["LangID"]) == "1")
                {
                    this.ViewState["langtext"] = "en-US";
                }
                else if (Convert.ToString(Session["LangID"]) == "2")
                {
                    this.ViewState["langtext"] = "th-TH";
                }

                // The receipt number, member name and date all come from row 0, since every row
                // carries the same transaction columns from ot.*.
                lbdata00.Text = Server.HtmlEncode(pRoMiSeUtil.pRoMiSeUtil.GetReceiptHeader(dt.Rows[0]["DocumentTypeHeader"].ToString(), int.Parse(dt.Rows[0]["ReceiptYear"].ToString()), int.Parse(dt.Rows[0]["ReceiptMonth"].ToString()), dt.Rows[0]["ReceiptID"].ToString()));
                lbdata01.Text = Server.HtmlEncode(dt.Rows[0]["MemberFirstName"].ToString() + "  " + dt.Rows[0]["MemberLastName"].ToString());
                // With th-TH the culture's default Thai Buddhist calendar is used, so the year is
                // shown as the Gregorian year plus 543, and the month name is in Thai.
                lbdata02.Text = Convert.ToDateTime(dt.Rows[0]["RedeemDate"]).ToString(@"dd MMMM yyyy", new System.Globalization.CultureInfo(this.ViewState["langtext"].ToString()));

                // lcount is the running line number and always equals i + 1.
                int lcount = 1;
                int totalamount = 0;
                double totalpoint = 0;

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    builder.Append("<tr><td align=\"center\">" + lcount.ToString(@"#,##0") + "</td>");

                        for (int j = 0; j < data_query.Length; j++)
                        {
                            if (data_query[j] == "Amount")
                            {
                                // Amount is shown and summed as an int, so a fractional value
                                // (possible from the division in the third UNION branch) is
                                // rounded by Convert.ToInt32.
                                builder.Append("<td align=\"center\">" + Convert.ToInt32(dt.Rows[i][data_query[j]]).ToString(@"#,##0") + "</td>");
                                totalamount += Convert.ToInt32(dt.Rows[i][data_query[j]]);
                            }
                            else if (data_query[j] == "PointPerUnit")
                            {
                                builder.Append("<td align=\"right\">" + Convert.ToDouble(dt.Rows[i][data_query[j]]).ToString(@"#,##0.00") + "</td>");
                            }
                            else if (data_query[j] == "TotalPoint")
                            {
                                builder.Append("<td align=\"right\">" + Convert.ToDouble(dt.Rows[i][data_query[j]]).ToString(@"#,##0.00") + "</td>");
                                // totalpoint is summed in double. For example, rows with
                                // TotalPoint 10.5 and 4.25 give a footer of "14.75".
                                totalpoint += Convert.ToDouble(dt.Rows[i][data_query[j]]);
                            }
                            else if (data_query[j] == "ObjectCode")
                            {
                                builder.Append("<td align=\"center\">" + Server.HtmlEncode(Convert.ToString(dt.Rows[i][data_query[j]])) + "</td>");
                            }
                            else
                            {
                                builder.Append("<td>" + Server.HtmlEncode(Convert.ToString(dt.Rows[i][data_query[j]])) + "</td>");
                            }                       
                        }
                        builder.Append("</tr>");
                    lcount++;
                }

                // colspan 5 covers the No., Code, Name, Description and Point per Unit columns,
                // which places the two sums under the Amount and Total Point headers.
                builder.Append("<tr><td colspan=\"5\" class=\"sum\" align=\"right\">" + sumtext + "</td><td class=\"sum\" align=\"center\">" + totalamount.ToString(@"#,##0") + "</td><td class=\"sum\" align=\"right\">" + totalpoint.ToString(@"#,##0.00") + "</td></tr>");
            }
        }
        catch (Exception Ex)
        {
            // A failure part-way through the loop leaves the rows already appended in the builder,
            // so the page shows them without the totals row.
            lbErrorMessage.Text += " - Bind Report Error : " + Server.HtmlEncode(Ex.Message) + "<br>";
        }

        // Reached whether or not the query succeeded, so the table is always closed and assigned
        // to resultHTML.
        builder.Append("</tr></table>");
        resultHTML.InnerHtml = builder.ToString();
    }

    protected void Page_Unload(object sender, EventArgs e)
    {
        // Runs at the end of every request, including postbacks that never ran a query.
        objCon.Close();
    }

}
