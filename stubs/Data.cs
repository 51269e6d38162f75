// 替身(stand-in)：代替 mySHOP 的数据部分(SeltaVo.mySHOP.Data)；数据库是 PostgreSQL，连接串取自设置 MYSHOP_DB。
using System;
using System.Data;
using Npgsql;

namespace SeltaVo.mySHOP.Data
{
    // Shop共用数据
    public class PublicDefine
    {
        public string CurrentShopID { get; set; }
    }

    // 数据连接
    public class DataAccess
    {
        private string connectionString = Environment.GetEnvironmentVariable("MYSHOP_DB")
            ?? "Host=localhost;Database=myshop;Username=postgres;Password=postgres";

        // 第一行第一列，没有行时为 null
        public object GetSQLValue(string sql)
        {
            DataTable t = ExecDataSet(sql).Tables[0];
            return t.Rows.Count == 0 ? null : t.Rows[0][0];
        }

        public DataSet ExecDataSet(string sql)
        {
            DataSet ds = new DataSet();
            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(sql, connectionString))
                adapter.Fill(ds);
            return ds;
        }
    }

    public class ConfirmEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class NewRecordEventArgs : EventArgs { }

    public class RowChangedEventArgs : EventArgs
    {
        public DataRow Row { get; set; }
    }

    public class SetTextEventArgs : EventArgs
    {
        public DataRow Row { get; set; }
        public object ProposedValue { get; set; }
    }
}
