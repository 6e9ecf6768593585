/*
 * Tests the storage layer without the shipped data folder: each instance points
 * UtilityStore.DataDir at a new, empty temporary path, so the first test sees the schema created
 * from nothing. Bill and BillItem are plain classes stored directly by ActionTemplate, a parent
 * with a list of items and an item with a back reference, used to run save, load, update, child
 * delete and delete round trips.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Cost.BLL;
using Cost.DAL;
using Cost.Utility;
using Mono.Data.Sqlite;
using Xunit;

namespace Cost.Tests
{
    public class Bill
    {
        public int id { get; set; }
        public string name { get; set; }
        public decimal total { get; set; }
        /// <summary>
        /// Filled from the BillItem rows whose bill points back at this Bill, in the order they
        /// were saved.
        /// </summary>
        public List<BillItem> items { get; set; }
    }

    public class BillItem
    {
        public int id { get; set; }
        public Bill bill { get; set; }
        public string what { get; set; }
    }

    public class StorageTests
    {
        public StorageTests()
        {
            // A fresh empty folder per test instance; unlike ShippedDataTest nothing is copied
            // into it.
            UtilityStore.DataDir = Path.Combine(Path.GetTempPath(), "cost-" + Guid.NewGuid().ToString("N"));
        }

        [Fact]
        public void FirstStartCreatesSchemaAndVersions()
        {
            CheckDb check = new CheckDb();
            check.CheckUpdate();
            check.CheckTemplate();
            Assert.Equal("1.0", new CheckDb().GetVersion("systmpt"));
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + UtilityStore.DbFile(Cost.Enum.ConnEnum.cate)))
            {
                conn.Open();
                Assert.Equal(5L, new SqliteCommand("SELECT count(*) FROM pragma_table_info('AutoMatismBackUp')", conn).ExecuteScalar());
            }
        }

        [Fact]
        public void SaveGetUpdateDeleteThroughActionTemplate()
        {
            ActionTemplate act = new ActionTemplate();
            // The apostrophe checks that text survives quoting on its way into SQL and back.
            Bill bill = new Bill { name = "a'b", total = 1.5m };
            act.Save(bill);
            Assert.True(bill.id > 0);
            act.Save(new ArrayList { new BillItem { bill = bill, what = "x" }, new BillItem { bill = bill, what = "y" } });
            Bill got = (Bill)act.Get(typeof(Bill), bill.id);
            Assert.Equal("a'b", got.name);
            Assert.Equal(1.5m, got.total);
            Assert.Equal(new[] { "x", "y" }, got.items.ConvertAll(i => i.what).ToArray());
            // Load fills an item's bill reference with the stored parent.
            Assert.Equal("a'b", ((BillItem)act.Load(typeof(BillItem), got.items[0].id)).bill.name);
            got.name = "c";
            act.Update(got);
            act.SaveOrUpdate(new ArrayList { got.items[0], new BillItem { bill = got, what = "z" } });
            Assert.Equal("c", ((Bill)act.Get(typeof(Bill), bill.id)).name);
            Assert.Equal(3, act.LoadAll(typeof(BillItem)).Count);
            // Each entry is table name, column and value, here removing every BillItem whose bill
            // is this id.
            act.SonDelete(new ArrayList { new[] { "BillItem", "bill", bill.id.ToString() } });
            Assert.Empty(((Bill)act.Get(typeof(Bill), bill.id)).items);
            act.Delete(got);
            Assert.Null(act.Get(typeof(Bill), bill.id));
            // Get gives null for a missing id while Load throws ArgumentException.
            Assert.Throws<ArgumentException>(() => act.Load(typeof(Bill), bill.id));
            string bak = Path.Combine(UtilityStore.DataDir, "bak");
            Directory.CreateDirectory(bak);
            UtilityFileOpt.BackUp(bak);
            // BackUp copies exactly one .db file into the given folder.
            Assert.Single(Directory.GetFiles(bak, "*.db"));
        }
    }
}
