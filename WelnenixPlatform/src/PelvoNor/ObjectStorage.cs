using System;
using System.Collections.Generic;
using System.Linq;
using Welnenix.DataAccessLayer;

namespace PelvoNor {
	public static class ObjectStorage {

		public enum SaveMode { Insert, Update, Both }

		///<summary>
		///Load a value from the ObjectStorage table
		///</summary>
		///<param name="className">Class of object that saved this item in the ObjectStorage table</param>
		///<param name="valName">Key name of the item to be loaded, unique by class and owner</param>
		///<param name="owner">Login user that saved this item, or blank if not saved for a specific user</param>
		///<returns>string object loaded from table</returns>
		public static string Load(string className, string valName, string owner) {
			using (WelnenixCon con = new WelnenixCon())
			using (DbStmt s = con.NewStmt()) {
				s.AddPar("class", className);
				s.AddPar("valName", valName);
				s.AddPar("owner", owner);

				if (s.Open("select [Data] from [ObjectStorage] where [Class] = @class and [Name] = @valName and [Owner] = @owner"))
					return s.S("Data");

				return null;
			}
		}

		///<summary>
		///Enumerate all values defined by this class
		///</summary>
		///<param name="className">Class of the object that saved items in the table</param>
		///<param name="owner">Login user that saved item, or blank if saved for all users</param>
		///<returns>key,value pairs in the table</returns>
		public static IEnumerable<KeyValuePair<string, string>> Enumerate(string className, string owner) {
			using (WelnenixCon con = new WelnenixCon())
			using (DbStmt s = con.NewStmt()) {
				s.AddPar("className", className);
				s.AddPar("owner", owner);

				s.Open("select [Name],[Data] from [ObjectStorage] where [Class] = @className and [Owner] = @owner order by [Name]");
				while (s.Read()) {
					yield return new KeyValuePair<string, string>(s.S("Name"), s.S("Data"));
				}
			}
		}

		///<summary>
		///Save a value to ObjectStorage table
		///</summary>
		///<param name="className">Class of the object that is saving this item</param>
		///<param name="valName">Unique key of this item by class and owner</param>
		///<param name="owner">User that is saving this or blank if saving for everyone</param>
		///<param name="currentUser">Login user that is overwriting item in table, may be blank if saving for everyone</param>
		///<param name="data">Data value to be saved</param>
		///<param name="saveMode">Insert only, Update only, or Both if not exists - Both is default</param>
		///<returns>true for success, false if the item exists on Insert or is missing on Update</returns>
		public static bool Save(string className, string valName, string owner, string currentUser, string data, SaveMode saveMode = SaveMode.Both) {
			using (WelnenixCon con = new WelnenixCon())
			using (DbTran tr = new DbTran(con, System.Data.IsolationLevel.Serializable))
			using (DbStmt s = con.NewStmt()) {

				object[] values = { "*Class", className, "*Name", valName, "*Owner", owner, "LastUpdateUser", currentUser, "LastUpdated", DateTime.Now, "Data", data };

				switch (saveMode) {
					case SaveMode.Insert:
						s.AddPar("class", className);
						s.AddPar("name", valName);
						s.AddPar("owner", owner);
						//value exists, insert will error
						if (s.Open("select [Id] from [ObjectStorage] where [Class] = @class and [Name] = @name and [Owner] = @owner")) {
							return false;
						}
						s.Insert("ObjectStorage", values);
						break;

					case SaveMode.Update:
						//if value does not exist, update will error
						if (s.Update("ObjectStorage", values) == 0)
							return false;
						break;

					case SaveMode.Both:
					default:
						if (s.Update("ObjectStorage", values) == 0) {
							s.Insert("ObjectStorage", values);
						}
						break;
				}

				tr.End(true);
				return true;
			}
		}

		///<summary>
		///Delete an item by class, unique name, and user name
		///</summary>
		///<param name="className">Class that saved the item in ObjectStorage</param>
		///<param name="valName">Unique string to identify item</param>
		///<param name="owner">Login user or blank to delete item for all</param>
		///<returns>true if item was deleted or false if the item did not exist</returns>
		public static bool Delete(string className, string valName, string owner) {
			using (WelnenixCon con = new WelnenixCon())
			using (DbStmt s = con.NewStmt()) {
				s.AddPar("class", className);
				s.AddPar("name", valName);
				s.AddPar("owner", owner);
				return s.Exec("delete from [ObjectStorage] where [Class] = @class and [Name] = @name and [Owner] = @owner") != 0;
			}
		}

	}
}
