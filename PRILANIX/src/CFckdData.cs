/*
 * Holds the six inputs of one CFckd record and keeps the derived CFckd value in step with them.
 * Each input setter stores its value and calls computeCFckd. Clone, CopyLast and FromDataRecord
 * instead write the backing fields directly and then call computeCFckd once. Inputs come from a
 * data record or from the newest complete row of worksheet_2A1_t2 for the current inventory, and
 * CFckdDbValue hands the result back for storage. GetEfDataTable separately serves a lazily
 * loaded, shared table of carbonate EF values.
 */
using System;
using System.Data;
using System.Data.Common;

namespace PRILANIX
{
    /// <summary>
    /// CFckd 対象記録クラス
    /// </summary>
    public class CFckdData
    {
        /// <summary>
        /// 記録ID
        /// </summary>
        public int RecordId { get; set; }

        private double? mMd;
        /// <summary>
        /// Md
        /// </summary>
        public double? Md
        {
            get { return this.mMd; }
            set
            {
                this.mMd = value;
                // Because every set recomputes, setting the inputs one by one leaves CFckd null
                // until the last missing input is filled.
                this.computeCFckd();
            }
        }

        private double? mMcl;
        /// <summary>
        /// Mcl
        /// </summary>
        public double? Mcl
        {
            get { return this.mMcl; }
            set
            {
                this.mMcl = value;
                this.computeCFckd();
            }
        }

        private double? mCd;
        /// <summary>
        /// Cd
        /// </summary>
        public double? Cd
        {
            get { return this.mCd; }
            set
            {
                this.mCd = value;
                this.computeCFckd();
            }
        }

        private double? mFd;
        /// <summary>
        /// Fd
        /// </summary>
        public double? Fd
        {
            get { return this.mFd; }
            set
            {
                this.mFd = value;
                this.computeCFckd();
            }
        }

        private double? mEFc;
        /// <summary>
        /// EFc
        /// </summary>
        public double? EFc
        {
            get { return this.mEFc; }
            set
            {
                this.mEFc = value;
                this.computeCFckd();
            }
        }

        private double? mEFcl;
        /// <summary>
        /// EFcl
        /// </summary>
        public double? EFcl
        {
            get { return this.mEFcl; }
            set
            {
                this.mEFcl = value;
                this.computeCFckd();
            }
        }

        /// <summary>
        /// Written only by computeCFckd; with no setter, the value changes only through the inputs.
        /// </summary>
        private double? mCFckd;
        /// <summary>
        /// CFckd
        /// </summary>
        public double? CFckd { get { return this.mCFckd; } }

        /// <summary>
        /// データベース登録用CFckd値（nullの場合はDBNull.Valueを返す）
        /// </summary>
        public object CFckdDbValue { get { return this.mCFckd == null ? DBNull.Value : (object)this.mCFckd; } }

        /// <summary>
        /// 炭酸塩EF値
        /// </summary>
        private static DataTable sDtEf;

        /// <summary>
        /// 炭酸塩EF値テーブルを取得する
        /// </summary>
        /// <returns>DataTable</returns>
        public static DataTable GetEfDataTable()
        {
            // The table is built on the first call and cached in the static field, so every later
            // call returns the same instance and a change made by one caller is seen by all.
            if (sDtEf == null)
            {
                sDtEf = new DataTable();
                sDtEf.Columns.Add("carbonate", typeof(string));
                sDtEf.Columns.Add("mineral_name", typeof(string));
                sDtEf.Columns.Add("formula_weight", typeof(double));
                sDtEf.Columns.Add("ef_value", typeof(double));
                sDtEf.Columns.Add("remark", typeof(string));
                // The callback copies the five columns of a reader row into a new DataRow and
                // appends it, with rows requested in ef_id order.
                var cmd = DatabaseManager.Instance.CommandFactory.getDbCommand();
                cmd.CommandText = "SELECT carbonate, mineral_name, formula_weight, ef_value, remark FROM default_ef_2A1 ORDER BY ef_id";
                DatabaseManager.Instance.CommandExecutor.executeReader(cmd, (rd) => {
                    var row = sDtEf.NewRow();
                    row["carbonate"] = rd["carbonate"];
                    row["mineral_name"] = rd["mineral_name"];
                    row["formula_weight"] = rd["formula_weight"];
                    row["ef_value"] = rd["ef_value"];
                    row["remark"] = rd["remark"];
                    sDtEf.Rows.Add(row);
                });
            }
            return sDtEf;
        }

        /// <summary>
        /// CFckdを計算する
        /// </summary>
        private void computeCFckd()
        {
            // 分母がゼロの場合はnull
            if (this.mMd == null || this.mMcl == null || this.mCd == null || this.mFd == null
                || this.mEFc == null || this.mEFcl == null || this.mMcl == 0 || this.mEFcl == 0)
            {
                // Covers any missing input and a zero Mcl or EFcl, the two divisors, so the
                // division below never sees a zero divisor.
                this.mCFckd = null;
                return;
            }

            // Worked example: Md=2, Mcl=4, Cd=1, Fd=1, EFc=0.44, EFcl=0.22 gives
            // 2/4*1*1*(0.44/0.22) = 0.5*2 = 1.0, and the next step makes CFckd 2.0.
            this.mCFckd = this.mMd / this.mMcl * this.mCd * this.mFd * (this.mEFc / this.mEFcl);
            // The result is one plus the product, so inputs that give a zero product, such as
            // Md=0, yield exactly 1.
            this.mCFckd = this.mCFckd == null ? (double?)null : 1 + (double)this.mCFckd;
        }

        /// <summary>
        /// プロパティの内容をコピーした同じ型の新規インスタンスを返す
        /// </summary>
        /// <returns>新規インスタンス</returns>
        public CFckdData Clone()
        {
            // Fields are copied past the setters so the clone computes CFckd once, after all six
            // inputs are in place, instead of after each assignment.
            CFckdData clone = new CFckdData();
            clone.RecordId = this.RecordId;
            clone.mMd = this.mMd;
            clone.mMcl = this.mMcl;
            clone.mCd = this.mCd;
            clone.mFd = this.mFd;
            clone.mEFc = this.mEFc;
            clone.mEFcl = this.mEFcl;
            clone.computeCFckd();
            return clone;
        }

        /// <summary>
        /// 最後の記録をコピーする
        /// </summary>
        public void CopyLast()
        {
            // getDbCommand runs before the try, so a failure there reaches the caller, while
            // anything failing inside the try is swallowed by the empty catch.
            var cmd = DatabaseManager.Instance.CommandFactory.getDbCommand();
            try
            {
                string str;
                // TOP 1 with ORDER BY record_id DESC picks the highest record_id in the current
                // inventory whose six factor columns are all filled; the inventory id is written
                // into the SQL text as a number.
                str = "SELECT TOP 1 cf_md, cf_mcl, cf_cd, cf_fd, cf_efc, cf_efcl FROM worksheet_2A1_t2 ";
                str += "WHERE ";
                str += "inventory_id = " + SharedItems.Instance.CurrentInventory.InventoryId.ToString() + " AND ";
                str += "cf_md IS NOT NULL AND cf_mcl IS NOT NULL AND cf_cd IS NOT NULL AND cf_fd IS NOT NULL ";
                str += "AND cf_efc IS NOT NULL AND cf_efcl IS NOT NULL ";
                str += "ORDER BY record_id DESC";
                cmd.CommandText = str;
                DatabaseManager.Instance.CommandExecutor.executeReader(cmd, (rd) => {
                    // Only the six inputs and CFckd are replaced; RecordId keeps its value.
                    this.mMd = Utilities.Convert2DoubleOrNull(rd["cf_md"]);
                    this.mMcl = Utilities.Convert2DoubleOrNull(rd["cf_mcl"]);
                    this.mCd = Utilities.Convert2DoubleOrNull(rd["cf_cd"]);
                    this.mFd = Utilities.Convert2DoubleOrNull(rd["cf_fd"]);
                    this.mEFc = Utilities.Convert2DoubleOrNull(rd["cf_efc"]);
                    this.mEFcl = Utilities.Convert2DoubleOrNull(rd["cf_efcl"]);
                    this.computeCFckd();
                });
            }
            catch (Exception) { }
        }

        /// <summary>
        /// DataRecord からインスタンスを生成する
        /// </summary>
        /// <param name="rd">DataRecord</param>
        /// <returns>インスタンス</returns>
        public static CFckdData FromDataRecord(IDataRecord rd)
        {
            // record_id must arrive as a boxed Int32, because the unboxing cast throws on any
            // other type, DBNull included.
            CFckdData inst = new CFckdData();
            inst.RecordId = (int)rd["record_id"];
            inst.mMd = Utilities.Convert2DoubleOrNull(rd["cf_md"]);
            inst.mMcl = Utilities.Convert2DoubleOrNull(rd["cf_mcl"]);
            inst.mCd = Utilities.Convert2DoubleOrNull(rd["cf_cd"]);
            inst.mFd = Utilities.Convert2DoubleOrNull(rd["cf_fd"]);
            inst.mEFc = Utilities.Convert2DoubleOrNull(rd["cf_efc"]);
            inst.mEFcl = Utilities.Convert2DoubleOrNull(rd["cf_efcl"]);
            inst.computeCFckd();
            return inst;
        }
    }
}
