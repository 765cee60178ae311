/*
 * Keeps a library of preset files in one SQLite table, with four 16-bit CRC values, a Schme mode
 * string and a Stop flag per row. Check opens the database file and stores the helper in the
 * static sql field, which every other method uses, so Check has to succeed before any of them is
 * called. GetPresetFileNames lists the names of rows whose Stop is 0 that match the search words,
 * and GetPresetData reads one full row into a PresetRecord. The update and insert methods write
 * PresetRecord values back, with each CRC stored as four uppercase hex digits so that
 * GetPresetData and GetPresetSchme can read it back.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;

namespace WindowsFormsDSP
{
	/// <summary>
	/// 数据表字段定义
	/// </summary>
	public class Field
	{
		// 字段名称
		public string Name;
		// 字段类型
		public string Type;
		// 字段定义
		public Field(string name, string type) 
		{
			Name = name;
			Type = type;
		}
	}
	
	/// <summary>
	/// 数据表记录
	/// </summary>
	public class PresetRecord
	{
		// 记录编号
		public int		ID;
		// CRC
		public ushort	CRCA;
		/// <summary>
		/// Like CRCA, these hold 16-bit values that the table stores as four-digit hex text;
		/// GetPresetData leaves a value at 0 when its column can't be read or parsed.
		/// </summary>
		public ushort	CRCB;
		public ushort	CRCC;
		public ushort	CRCD;
		/// <summary>
		/// GetPresetFileNames only lists rows whose Stop column equals 0.
		/// </summary>
		public bool		Stop;
		//文件名称
		public string       FileName;
		//保存的EQ
		public string       SchmeMode;
		//保存文件
		public byte[]	    FileContent;
	}

	/// <summary>	
	/// 数据表记录操作
	/// </summary>
	public class PresetFiles 
	{
		// 数据库对象
		public static SqLiteHelper sql;
		// 参数定义
		static object locker = new Object();
		
		// 数据表名称
		public const string TableName = "PresetFiles";
		//预设值序号
		public const string ColIDNo = "ID";
		//序号文件名
		public const string ColName = "FileName";
		//序号文件内容
		public const string ColCent = "FileContent";
		//生成的表的时间
		public const string ColTime = "CreateTime";
		//srsT60的预设
		public const string ColCRCA = "CRCA";
		//TDE的预设
		public const string ColCRCB = "CRCB";
		//DDP的预设
		public const string ColCRCC = "CRCC";
		//Audessey的预设
		public const string ColCRCD = "CRCD";
		//SchmeMode栏(保存eq的类型)
		public const string ColSche = "Schme";
		//Preset栏(保存状态)
		public const string ColStop = "Stop";

        /// <summary>
        /// These seven strings are the values written to the Schme column, and the SchmeMode array
        /// below lists them in this order.
        /// </summary>
        public const string Schme_1xBTL = "1xBTL";
        public const string Schme_1PBTL = "1xPBTL";
        public const string Schme_2xBTL = "2xBTL";
        public const string Schme_2xPTL = "2xPTL";
        public const string Schme_2xSEN = "2xSE";
        public const string Schme_2SEBT = "2xSE+1xBTL";
        public const string Schme_4xSEN = "4xSE";

		/// <summary>
		/// 表字段定义
		/// </summary>
		public static readonly Field[] Column = 
		{
			new Field(ColIDNo,		 "INTEGER primary key autoincrement"),
			new Field(ColName,		 "VARCHAR not null"),
			new Field(ColCent,		 "BLOB not null"),
			new Field(ColTime,		 "timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP"),
			new Field(ColCRCA,       "CHARACTER(6)"),
			new Field(ColCRCB,       "CHARACTER(6)"),
			new Field(ColCRCC,       "CHARACTER(6)"),
			new Field(ColCRCD,       "CHARACTER(6)"),
			new Field(ColSche,       "VARCHAR(15)"),
			new Field(ColStop,       "BOOLEAN"),
        };

        /// <summary>
		/// EQ模式定义
		/// </summary>
        public static readonly string[] SchmeMode = {
			Schme_1xBTL,
			Schme_1PBTL, 
			Schme_2xBTL, 
			Schme_2xPTL,
			Schme_2xSEN,
			Schme_2SEBT,
			Schme_4xSEN,
		};

		/// <summary>
		/// 数据库检查
		/// </summary>
		public static string Check( string path,string name)
		{
			// Returns a message string on failure and null on success, so callers test the result
			// for null rather than for an empty string.
			string		file = Path.Combine(path, name);
			if(!File.Exists(file))
			    return "缺少文件AudioManage.db";

		    
			// Replaces the shared helper on every call, so a later Check points all other methods
			// at the new database.
			sql = new SqLiteHelper("Data Source = " + file + "");
		    SQLiteConnection con = sql.Connection;
			
			// 检查是否存在关键表
			string         tn = TableName;
			// Only the PresetFiles table is checked; its columns are not compared with the Column
			// definitions.
			if(!sql.IsTable(tn)) 
				return "数据库缺少关键内容";
			    
			return null;
		}
		/// <summary>
		/// 获取预设值列表
		/// </summary>
		public static string[] GetPresetFileNames(string[] keytxt)
		{
			SQLiteCommand cmd = PresetFiles.sql.GetCommand();
			if(cmd==null) return new string[0];
			
			// 查询所有条件
			string          tn = TableName;
			// Builds a query of the form SELECT FileName FROM PresetFiles WHERE ... AND Stop = 0,
			// with every search word bound as a parameter and joined by AND, so a name must
			// contain all the words.
			string		   sql = "SELECT FileName FROM "+tn;
			bool		    and=false;
            if(keytxt != null && keytxt.Length>0) 
            {
            	sql+=" WHERE ";
            	for(int i=0;i<keytxt.Length;i++)
            	{
            		// Empty or null words are skipped, but the index i still numbers the
            		// parameters, so {"a", "", "b"} binds only :Key0 and :Key2.
            		if(!string.IsNullOrEmpty(keytxt[i]))
            		{
            		    //为了避免note的时候出现have problem                	
                    	if(keytxt[i].Contains("_"))
                    	{
                    		// An underscore is a one-character wildcard in LIKE; turning "a_b"
                    		// into "a|_b" and adding escape '|' makes it match a literal
                    		// underscore.
                    		string temp=keytxt[i].Replace("_","|_");
                    		if(and) 
		                        sql+=" AND ";
                    		sql += " FileName Like '%'||:Key"+i+"||'%' escape '|'";
                    		cmd.Parameters.AddWithValue(":Key"+i, temp);
                    		and = true;
                    	}
                    	else
                    	{
                    	
	                        if(and) 
		                        sql+=" AND ";
	                        sql += " FileName Like '%'||:Key"+i+"||'%'";
	                        cmd.Parameters.AddWithValue(":Key"+i, keytxt[i]);
	                        and = true;
                    	}
                    }
                }
            }
            //用来处理改名的文件不会再另一台pc显示
            if(and)
                sql+= " AND ";
            else if(keytxt == null || keytxt.Length == 0)
                sql+= " WHERE ";
            // When only empty words were given, WHERE was already added and and is still false, so
            // the result is WHERE Stop = 0 and every active row is returned.
            sql+= " Stop = 0";
            
			cmd.CommandText = sql;
			cmd.CommandType = System.Data.CommandType.Text;
			SQLiteDataReader		sr = cmd.ExecuteReader();
			List<string>            fs = new List<string>();
			while(sr.Read()) 
			{
			    var filename = sr.GetString(sr.GetOrdinal(ColName));
			    // Removes every ".preset" occurrence in the name, not only a trailing one, so
			    // callers get names without the extension.
			    fs.Add(filename.Replace(".preset", ""));				
			}
			return fs.ToArray();
		}
		/// <summary>
		/// 获取预设值记录
		/// </summary>
		public static PresetRecord GetPresetData(string key,string value)
		{
			// The lock covers only this method; the other methods here don't take locker.
			lock(locker)
			{
				// 查询该条记录
				PresetRecord		rec = null;
				SQLiteCommand cmd = PresetFiles.sql.GetCommand();
				if(cmd==null) return rec;
				
				string          tn = TableName;
				// key is placed into the SQL text as a column name while value is bound; a null
				// value is searched for as an empty string.
				string		   sql = "SELECT * FROM "+tn+" WHERE "+key+" = :Value";
				cmd.Parameters.AddWithValue(":Value", value ?? "");
				cmd.CommandText = sql;
				cmd.CommandType = System.Data.CommandType.Text;
				SQLiteDataReader	sr = cmd.ExecuteReader();
				// Only the first matching row is read; when no row matches, the method returns
				// null.
				if(sr.Read()) 
				{
                    rec = new PresetRecord();                    

                    rec.ID = sr.GetInt32(sr.GetOrdinal(ColIDNo));
                    try{
                    	// Each CRC is parsed from hex text, so '1A2B' gives 0x1A2B; a NULL or
                    	// non-hex column throws here and is swallowed, leaving the field at 0.
                    	rec.CRCA = UInt16.Parse(sr.GetString(sr.GetOrdinal(ColCRCA)),System.Globalization.NumberStyles.HexNumber);
                    }catch{}
                    try{
                    	rec.CRCB = UInt16.Parse(sr.GetString(sr.GetOrdinal(ColCRCB)),System.Globalization.NumberStyles.HexNumber);
                    }catch{}
                    try{
                    	rec.CRCC = UInt16.Parse(sr.GetString(sr.GetOrdinal(ColCRCC)),System.Globalization.NumberStyles.HexNumber);
                    }catch{}
                    try{
                    	rec.CRCD = UInt16.Parse(sr.GetString(sr.GetOrdinal(ColCRCD)),System.Globalization.NumberStyles.HexNumber);
                    }catch{}
                    try{
                    	rec.Stop = sr.GetBoolean(sr.GetOrdinal(ColStop));
                    }catch{}
					
					// FileName, Schme and FileContent are read without a try block, so errors in
					// these columns reach the caller.
					rec.FileName = sr.GetString(sr.GetOrdinal(ColName));
					rec.SchmeMode = sr.GetString(sr.GetOrdinal(ColSche));
					rec.FileContent = (byte[])sr[ColCent];
				}
				return rec;
			}
		}
	    /// <summary>
		/// 唯一参数，不需要锁
		/// </summary>
		public static string GetPresetSchme(UInt16 crcProg)
		{
			// 查询该条记录
			string          tn = TableName;
			// Formats the CRC the way the writers do, so 0x00FF matches the stored '00FF'; when
			// several rows share CRCB, only the first row's Schme is returned, and null means no
			// row matched.
			string		   sql = "SELECT "+ColSche+" FROM "+tn+" WHERE CRCB  = '"+ crcProg.ToString("X04") + "'";
			SQLiteDataReader	sr = PresetFiles.sql.ExecuteQuery(sql);
		
			if(sr.Read()) return sr.GetString(sr.GetOrdinal(ColSche));
			
			return null;
			
		}
	   /// <summary>
		/// 设置Schme
		/// </summary>
		public static bool SetPresetSchme(PresetRecord record)
		{		  
			SQLiteCommand cmd = PresetFiles.sql.GetCommand();
			if(cmd==null) return false;
			// A null SchmeMode is stored as an empty string, which also applies to the update and
			// insert methods below.
			cmd.Parameters.AddWithValue(":Schme", record.SchmeMode ?? "");
			
			string			sql = "";

			// 更新Schme列
			sql += string.Format( "UPDATE {0} SET  ",			TableName);
			sql += string.Format( "       {0}={1}",ColSche,	":Schme");
			sql += string.Format(" WHERE {0}='{1}'",ColIDNo,	record.ID);		
			cmd.CommandText = sql;
			cmd.CommandType = System.Data.CommandType.Text;
			// True means at least one row had record.ID; a missing ID gives false.
			return cmd.ExecuteNonQuery() > 0;
		}
		/// <summary>
		/// 设置SrsT60值
		/// </summary>
		public static bool SetPresetCRCA(PresetRecord record)
		{		  
			string			sql = "";

			// 更新CRCA列
			sql += string.Format( "UPDATE {0} SET  ",			TableName);
			// Writes only CRCA through the helper's ExecuteQuery and reports success from
			// RecordsAffected of the reader it returns; a null reader gives false.
			sql += string.Format( "       {0}='{1:X04}'",	ColCRCA,	record.CRCA);
			sql += string.Format(" WHERE {0}='{1}'",ColIDNo,	record.ID);	
			SQLiteDataReader	sr = PresetFiles.sql.ExecuteQuery(sql);
		
			if(sr==null) return false;
			return sr.RecordsAffected > 0;

		}
		/// <summary>
		/// 数据表更新
		/// </summary>
		public static bool PresetUpdate(PresetRecord record)
		{
			// Overwrites every column except ID and CreateTime with the values in record, whether
			// or not they changed.
			SQLiteCommand cmd = PresetFiles.sql.GetCommand();
			if(cmd==null) return false;
			
			SQLiteParameter param1 = cmd.CreateParameter();
			param1.DbType			= System.Data.DbType.String;
			param1.ParameterName	= ColName;
			param1.Direction		= System.Data.ParameterDirection.Input;
			param1.Value			= record.FileName;
			cmd.Parameters.Add(param1);
			//文件
			SQLiteParameter param2 = cmd.CreateParameter();
			param2.DbType			= System.Data.DbType.Binary;
			param2.ParameterName	= ColCent;
			param2.Direction		= System.Data.ParameterDirection.Input;
			param2.Value			= record.FileContent;
			cmd.Parameters.Add(param2);
			cmd.Parameters.AddWithValue(":Schme", record.SchmeMode ?? "");
			
			// 执行更新
			string			sql = "";
			sql += string.Format( "UPDATE {0} SET ",           TableName);
			sql += string.Format( "  {0}={1}",    ColName,     ":FileName");
			sql += string.Format( ", {0}={1}",    ColCent,     ":FileContent");
			sql += string.Format( ", {0}='{1:X04}'", ColCRCA,record.CRCA);
			sql += string.Format( ", {0}='{1:X04}'", ColCRCB,record.CRCB);
			sql += string.Format( ", {0}='{1:X04}'", ColCRCC,record.CRCC);
			sql += string.Format( ", {0}='{1:X04}'", ColCRCD,record.CRCD);
			sql += string.Format( ", {0}={1}",  ColSche,   ":Schme");
			// bool has no hex format, so {1:X04} writes the text True or False unquoted into the
			// SQL.
			sql += string.Format( ", {0}={1:X04}",ColStop,   record.Stop);
			sql += string.Format(" WHERE {0}='{1}'",ColIDNo, record.ID);
			
			cmd.CommandText = sql;
			cmd.CommandType = System.Data.CommandType.Text;
			if(cmd.ExecuteNonQuery() <= 0) return false;
			
			return true;			
		}
		/// <summary>
		/// 数据表更新
		/// </summary>
		public static bool PresetUpdate(PresetRecord record, PresetRecord recold)
		{
			// Writes only the columns whose values differ between record and recold; both records
			// need the same ID, because only record.ID picks the row.
			SQLiteCommand cmd = PresetFiles.sql.GetCommand();
			if(cmd==null) return false;
			
			List<string> varList = new List<string>();
			if (!string.Equals(record.FileName, recold.FileName))
			{
				SQLiteParameter param1 = cmd.CreateParameter();
				param1.DbType			= System.Data.DbType.String;
				param1.ParameterName	= ColName;
				param1.Direction		= System.Data.ParameterDirection.Input;
				param1.Value			= record.FileName;
				cmd.Parameters.Add(param1);
				varList.Add(string.Format("{0}={1}", ColName, ":FileName"));
	
			}
			//文件
			if (!object.Equals(record.FileContent, recold.FileContent))
			{
				SQLiteParameter param2 = cmd.CreateParameter();
				param2.DbType			= System.Data.DbType.Binary;
				param2.ParameterName	= ColCent;
				param2.Direction		= System.Data.ParameterDirection.Input;
				param2.Value			= record.FileContent;
				cmd.Parameters.Add(param2);
				varList.Add(string.Format("{0}={1}", ColCent, ":FileContent"));
			}
			if (record.CRCA != recold.CRCA)
			{
				// For example, CRCA going from 0x0010 to 0x1A2B adds CRCA='1A2B'; when it is the
				// only change, the statement becomes UPDATE PresetFiles SET CRCA='1A2B' WHERE
				// ID='5' for ID 5.
				varList.Add(string.Format("{0}='{1:X04}'", ColCRCA, record.CRCA));
			}
			if (record.CRCB != recold.CRCB)
			{
				varList.Add(string.Format("{0}='{1:X04}'", ColCRCB, record.CRCB));
			}
			if (record.CRCC != recold.CRCC)
			{
				varList.Add(string.Format("{0}='{1:X04}'", ColCRCC, record.CRCC));
			}
			if (record.CRCD != recold.CRCD)
			{
				varList.Add(string.Format("{0}='{1:X04}'", ColCRCD, record.CRCD));
			}
			if (!string.Equals(record.SchmeMode, recold.SchmeMode))
			{
				cmd.Parameters.AddWithValue(":Schme", record.SchmeMode ?? "");
				varList.Add(string.Format("{0}={1}", ColSche, ":Schme"));
			}
			if (record.Stop != recold.Stop)
			{
				varList.Add(string.Format("{0}={1:X04}", ColStop, record.Stop));
			}
			
			if (varList.Count == 0)
			{
				// With no changes, ID=ID keeps the SET clause valid, so the method still returns
				// true when a row with that ID exists.
				varList.Add(string.Format("{0}={0}", ColIDNo));
			}
			
			// 执行更新
			string sql = string.Format("UPDATE {0} SET {1} WHERE {2}='{3}'", 
			                           TableName, string.Join(", ", varList), ColIDNo, record.ID);
			
			cmd.CommandText = sql;
			cmd.CommandType = System.Data.CommandType.Text;
			if(cmd.ExecuteNonQuery() <= 0) return false;
			
			return true;			
		}
		/// <summary>
		/// 数据表插入数据
		/// </summary>
		public static bool PresetInsert(PresetRecord record)
		{
			SQLiteCommand cmd = PresetFiles.sql.GetCommand();
			if(cmd==null) return false;
			
			SQLiteParameter param1 = cmd.CreateParameter();
			param1.DbType			= System.Data.DbType.String;
			param1.ParameterName	= ColName;
			param1.Direction		= System.Data.ParameterDirection.Input;
			param1.Value			= record.FileName;
			cmd.Parameters.Add(param1);
			
			
			//文件
			SQLiteParameter param2 = cmd.CreateParameter();
			param2.DbType			= System.Data.DbType.Binary;
			param2.ParameterName	= ColCent;
			param2.Direction		= System.Data.ParameterDirection.Input;
			param2.Value			= record.FileContent;
			cmd.Parameters.Add(param2);
			cmd.Parameters.AddWithValue(":Schme", record.SchmeMode ?? "");
			
			// 执行插入
			string			sql = "";
			// ID and CreateTime are left out, so SQLite fills them from autoincrement and
			// CURRENT_TIMESTAMP; record.ID is not used, and the new ID is not returned.
			sql += string.Format( "INSERT    INTO {0} (",           TableName);
			sql += string.Format(" {0}, {1}, {2}, {3},",  ColName,     ColCent,  ColCRCA, ColCRCB);
			sql += string.Format(" {0}, {1}, {2}, {3})",  ColCRCC,     ColCRCD,  ColSche, ColStop);
			sql += string.Format(" VALUES (:FileName, :FileContent,");
			sql += string.Format(" '{0:X04}', '{1:X04}', '{2:X04}', '{3:X04}',", 
			                     record.CRCA, record.CRCB, record.CRCC, record.CRCD);
			// Stop goes into the VALUES list as the unquoted text True or False, just as the
			// updates write it.
			sql += string.Format(" {0}, {1})", ":Schme", record.Stop);
			
			cmd.CommandText = sql;
			cmd.CommandType = System.Data.CommandType.Text;
			if(cmd.ExecuteNonQuery() <= 0) return false;
			
			return true;
		}
        
	}
}
