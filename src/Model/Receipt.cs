using System;
using System.Collections.Generic;

namespace Cost.Model
{
    /// <summary>
    /// A stock receipt (入库单): the header of the header-and-detail form, its lines the detail rows.
    /// A receipt that still has lines can't be deleted.
    /// </summary>
    public class Receipt
    {
        public int id { get; set; }
        public string rcpt_num { get; set; }
        public DateTime rcpt_date { get; set; }
        public IList<ReceiptLine> rcpt_lines { get; set; }
    }

    /// <summary>A line of a stock receipt: material name, quantity and price.</summary>
    public class ReceiptLine
    {
        public int line_id { get; set; }
        public Receipt line_receipt { get; set; }
        public string line_name { get; set; }
        public double line_qty { get; set; }
        public double line_price { get; set; }
    }
}
