/*
 * Inserts, deletes and reads rows of the [Remittance List] table through the dbUser object from
 * the DB data-access layer. The insert and the delete by confirmation id send their values as
 * named parameters, while the delete and read by numeric ID format the integer straight into the
 * SQL text. Both public read overloads feed one private builder, which selects thirteen columns
 * and flattens the rows into a single string: fields joined by ';' and rows by '|'. Write methods
 * return only the IsValidValue flag of the call's result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using static Welnenix.DataAccessLayer.DataType;
using static Welnenix.DataAccessLayer.DB;

namespace ValleRia.BusinessLogic
{
    public static class RemittanceList
    {
        /// <summary>
        /// Parameters go as alternating name/value pairs, each name matching an @-placeholder
        /// without its '@'. Every value, including amount and date, is passed as a string.
        /// </summary>
        public static bool InsertNewItemIntoRemittanceList(
            string amount, string date, 
            string accountno, string internalmemo,
            string customermessage, string confirmationid,
            string epaymethod, string cctype,
            string TransactionType, string MakedActNum,
            string AccountNumber, string CheckNumber)
        {
            string SQLCmd = @"INSERT INTO [Remittance List] ([Amount],[Date],[AccountNo],[InternalMemo],[CustomerMessage],[ConfirmationId],[ePayMethod],[ccType],[TransactionType],[MakedActNum],[AccountNumber],[CheckNumber]) values (@amount, @date, @accountno, @internalmemo,@customermessage, @confirmationid,@epaymethod, @cctype, @TransactionType, @MakedActNum,@AccountNumber, @CheckNumber)";
            return dbUser.RunSQLCommandTextExecuteNonQuery(SQLCmd,
                new object[] { "amount", amount, "date", date, "accountno", accountno, "internalmemo", internalmemo,"customermessage",  customermessage, "confirmationid", confirmationid, "epaymethod", epaymethod, "cctype", cctype, 
                    "TransactionType", TransactionType, "MakedActNum", MakedActNum, "AccountNumber", AccountNumber, "CheckNumber", CheckNumber}).IsValidValue;
        }

        public static bool RemoveFromRemittanceList(int id)
        {
            // The int id is formatted into the command text rather than sent as a parameter.
            string SQLCmd = String.Format(@"DELETE FROM [Remittance List] WHERE ID = {0}", id);
            return dbUser.RunSQLCommandTextExecuteNonQuery(SQLCmd).IsValidValue;
        }

        public static bool RemoveFromRemittanceList(string confirmationid)
        {
            string SQLCmd = "DELETE FROM [Remittance List] WHERE [ConfirmationId] = @confId";
            return dbUser.RunSQLCommandTextExecuteNonQuery(SQLCmd, new object[] { "confId", confirmationid }).IsValidValue ;
        }

        public static string RetrieveRemittanceList()
        {
            // An empty clause leaves the SELECT without a WHERE, so every row is returned.
            return RetrieveRemittanceList(String.Empty);
        }

        public static string RetrieveRemittanceList(int id)
        {
            // Narrows the shared builder to one row, for example "WHERE [ID]=42" when id is 42.
            return RetrieveRemittanceList(String.Format("WHERE [ID]={0}", id));
        }

        /// <summary>
        /// The clause is appended to the SQL text as given. Both callers pass either an empty
        /// string or a WHERE built from an int.
        /// </summary>
        private static string RetrieveRemittanceList(string WhereClause)
        {
            string SQLCmd = String.Format(@"SELECT [ID],[Amount],[Date],[AccountNo],[InternalMemo],[CustomerMessage],[ConfirmationId],[ePayMethod],[ccType],[TransactionType],[MakedActNum],[AccountNumber],[CheckNumber] FROM [Remittance List] {0}", WhereClause);
            DSRetVal dsRetVal = dbUser.RunSQLTextFillDataSet(SQLCmd);
            
            // A failed query yields String.Empty, which is the same string that zero rows produce.
            if (dsRetVal.IsValidValue)
            {
                
                List<string> ReturnList = new List<string>();
                foreach (DataRow DR in dsRetVal.GetRows)
                {
                    // Indexes 0–12 follow the SELECT column order, starting with ID. Values are
                    // written with their default string form.
                    String Value = String.Format("{0};{1};{2};{3};{4};{5};{6};{7};{8};{9};{10};{11};{12}", DR[0],DR[1],DR[2],DR[3],DR[4],DR[5],DR[6],DR[7],DR[8],DR[9],DR[10],DR[11],DR[12]);
                    ReturnList.Add(Value);
                }

                StringBuilder build = new StringBuilder();
                foreach (String str in ReturnList)
                {
                    build.Append(str);
                    build.Append("|");
                }
                // Drops the '|' left after the last row, so two rows give "row1|row2". The guard
                // matters because with no rows the builder is empty and Remove(-1, 1) would throw.
                if (build.Length > 0)
                    build = build.Remove(build.Length - 1, 1);
                return build.ToString();
            }
            else
                return String.Empty;
        }


    }
}
