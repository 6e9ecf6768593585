using System;
using System.Collections.Generic;

namespace Cost.Model
{
    /// <summary>
    /// A material of the cost project: the record that the material form edits and the material list shows.
    /// A material may belong to a parent material; one that has children can't be deleted.
    /// </summary>
    public class Material
    {
        public int id { get; set; }
        public string mat_num { get; set; }
        public string mat_name { get; set; }
        public string mat_unit { get; set; }
        public double mat_price { get; set; }
        public DateTime mat_date { get; set; }
        public Material mat_parent { get; set; }
        public IList<Material> mat_children { get; set; }
    }
}
