/*
 * Holds one CFlkd record, made up of a lime type and four nullable inputs from which CFlkd is
 * derived. Each input setter stores the value and calls computeCFlkd. Clone, CopyLast and
 * FromDataRecord set the backing fields directly and recompute once at the end. CopyLast pulls the
 * newest complete inputs for the current inventory and this lime type from worksheet_2A2_t2, and
 * CFlkdDbValue returns the result in a form fit for a database parameter.
 */
using System;
using System.Data;
using System.Data.Common;

namespace PRILANIX
{
    /// <summary>
    /// CFlkd 対象記録クラス
    /// </summary>
    public class CFlkdData
    {
        /// <summary>
        /// 記録ID
        /// </summary>
        public int RecordId { get; set; }

        /// <summary>
        /// 石灰種別
        /// </summary>
        public LimeType LimeType { get; set; }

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
                // Any one missing input keeps CFlkd null until all four are set.
                this.computeCFlkd();
            }
        }

        private double? mMl;
        /// <summary>
        /// Ml
        /// </summary>
        public double? Ml
        {
            get { return this.mMl; }
            set
            {
                this.mMl = value;
                this.computeCFlkd();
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
                this.computeCFlkd();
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
                this.computeCFlkd();
            }
        }

        private double? mCFlkd;
        /// <summary>
        /// CFlkd
        /// </summary>
        public double? CFlkd { get { return this.mCFlkd; } }

        /// <summary>
        /// データベース登録用CFlkd値（nullの場合はDBNull.Valueを返す）
        /// </summary>
        public object CFlkdDbValue { get { return this.mCFlkd == null ? DBNull.Value : (object)this.mCFlkd; } }

        /// <summary>
        /// CFlkdを計算する
        /// </summary>
        private void computeCFlkd()
        {
            // 分母がゼロの場合はnull
            if (this.Md == null || this.Ml == null || this.Cd == null || this.Fd == null || this.Ml == 0)
            {
                // Null when any input is missing or when Ml, the only divisor, is zero; the guard
                // reads the properties, whose getters return the same backing fields.
                this.mCFlkd = null;
                return;
            }

            // Example: Md=3, Ml=6, Cd=0.5, Fd=1 gives 3/6*0.5*1 = 0.25, and the next step makes
            // CFlkd 1.25.
            this.mCFlkd = this.mMd / this.mMl * this.mCd * this.mFd;
            this.mCFlkd = this.mCFlkd == null ? (double?)null : 1 + (double)this.mCFlkd;
        }

        /// <summary>
        /// プロパティの内容をコピーした同じ型の新規インスタンスを返す
        /// </summary>
        /// <returns>新規インスタンス</returns>
        public CFlkdData Clone()
        {
            // Fields are copied past the setters so CFlkd is computed once, after all four inputs
            // are in place.
            CFlkdData clone = new CFlkdData();
            clone.RecordId = this.RecordId;
            clone.LimeType = this.LimeType;
            clone.mMd = this.mMd;
            clone.mMl = this.mMl;
            clone.mCd = this.mCd;
            clone.mFd = this.mFd;
            clone.computeCFlkd();
            return clone;
        }

        /// <summary>
        /// 最後の記録をコピーする
        /// </summary>
        public void CopyLast()
        {
            // getDbCommand sits outside the try, so its failures reach the caller, while failures
            // inside the try are swallowed.
            var cmd = DatabaseManager.Instance.CommandFactory.getDbCommand();
            try
            {
                string str;
                // Selects the highest record_id among rows of the current inventory and this lime
                // type whose four cf_ columns are all filled; both ids are written into the SQL
                // text as numbers.
                str = "SELECT TOP 1 cf_md, cf_ml, cf_cd, cf_fd FROM worksheet_2A2_t2 ";
                str += "WHERE ";
                str += "inventory_id = " + SharedItems.Instance.CurrentInventory.InventoryId.ToString() + " AND ";
                // A null LimeType makes this Id access throw inside the try, and the empty catch
                // swallows it, so the call then changes nothing.
                str += "lime_type_id = " + this.LimeType.Id.ToString() + " AND ";
                str += "cf_md IS NOT NULL AND cf_ml IS NOT NULL AND cf_cd IS NOT NULL AND cf_fd IS NOT NULL ";
                str += "ORDER BY record_id DESC";
                cmd.CommandText = str;
                DatabaseManager.Instance.CommandExecutor.executeReader(cmd, (rd) => {
                    // Only the four inputs and CFlkd are replaced; RecordId and LimeType keep
                    // their values.
                    this.mMd = Utilities.Convert2DoubleOrNull(rd["cf_md"]);
                    this.mMl = Utilities.Convert2DoubleOrNull(rd["cf_ml"]);
                    this.mCd = Utilities.Convert2DoubleOrNull(rd["cf_cd"]);
                    this.mFd = Utilities.Convert2DoubleOrNull(rd["cf_fd"]);
                    this.computeCFlkd();
                });
            }
            catch (Exception) { }
        }

        /// <summary>
        /// DataRecord からインスタンスを生成する
        /// </summary>
        /// <param name="rd">DataRecord</param>
        /// <returns>インスタンス</returns>
        public static CFlkdData FromDataRecord(IDataRecord rd)
        {
            CFlkdData inst = new CFlkdData();
            inst.RecordId = (int)rd["record_id"];
            // lime_type_id must be a boxed Int32 like record_id, and the matching LimeType object
            // is looked up through Managers.MngLimeType.GetItem.
            inst.LimeType = Managers.MngLimeType.GetItem((int)rd["lime_type_id"]);
            inst.mMd = Utilities.Convert2DoubleOrNull(rd["cf_md"]);
            inst.mMl = Utilities.Convert2DoubleOrNull(rd["cf_ml"]);
            inst.mCd = Utilities.Convert2DoubleOrNull(rd["cf_cd"]);
            inst.mFd = Utilities.Convert2DoubleOrNull(rd["cf_fd"]);
            inst.computeCFlkd();
            return inst;
        }
    }
}
