/*
 * Holds one Ch record, made up of a lime type and two inputs, X and Y, from which Ch = 1 - X*Y is
 * kept up to date. The constructor gives X and Y default values through the setters, so a new
 * instance already has a Ch. Clone, CopyLast and FromDataRecord then overwrite the backing fields
 * and recompute once. CopyLast reads the newest filled cf_x and cf_y of the current inventory and
 * lime type from worksheet_2A2_t2, the same table CFlkdData reads.
 */
using System;
using System.Data;
using System.Data.Common;

namespace PRILANIX
{
    /// <summary>
    /// Ch 対象記録クラス
    /// </summary>
    public class ChData
    {
        /// <summary>
        /// 記録ID
        /// </summary>
        public int RecordId { get; set; }

        /// <summary>
        /// 石灰種別
        /// </summary>
        public LimeType LimeType { get; set; }

        private double? mX;
        /// <summary>
        /// X
        /// </summary>
        public double? X
        {
            get { return this.mX; }
            set
            {
                this.mX = value;
                this.computeCh();
            }
        }

        private double? mY;
        /// <summary>
        /// Y
        /// </summary>
        public double? Y
        {
            get { return this.mY; }
            set
            {
                this.mY = value;
                this.computeCh();
            }
        }

        private double? mCh;
        /// <summary>
        /// Ch
        /// </summary>
        public double? Ch { get { return this.mCh; } }

        /// <summary>
        /// データベース登録用Ch値（nullの場合はDBNull.Valueを返す）
        /// </summary>
        public object ChDbValue { get { return this.mCh == null ? DBNull.Value : (object)this.mCh; } }

        /// <summary>
        /// インスタンスを初期化し、既定値を設定する
        /// </summary>
        public ChData()
        {
            // 初期値を設定する
            this.X = 0.1;
            // Going through the setters computes Ch at once: 1 - 0.1*0.28 = 1 - 0.028 = 0.972.
            this.Y = 0.28;
        }

        /// <summary>
        /// Chを計算する
        /// </summary>
        private void computeCh()
        {
            // Null if either input is missing; with no divisor, no zero check is needed. Example:
            // X=0.2, Y=0.5 gives a product of 0.1 and a Ch of 0.9.
            this.mCh = (this.mX == null || this.mY == null) ? (double?)null : (double)this.mX * (double)this.mY;
            this.mCh = this.mCh == null ? (double?)null : 1 - (double)this.mCh;
        }

        /// <summary>
        /// プロパティの内容をコピーした同じ型の新規インスタンスを返す
        /// </summary>
        /// <returns>新規インスタンス</returns>
        public ChData Clone()
        {
            // The constructor's defaults are then overwritten by the source's fields, nulls
            // included, so the clone matches the source rather than the defaults.
            ChData clone = new ChData();
            clone.RecordId = this.RecordId;
            clone.LimeType = this.LimeType;
            clone.mX = this.mX;
            clone.mY = this.mY;
            clone.computeCh();
            return clone;
        }

        /// <summary>
        /// 最後の記録をコピーする
        /// </summary>
        public void CopyLast()
        {
            var cmd = DatabaseManager.Instance.CommandFactory.getDbCommand();
            try
            {
                string str;
                str = "SELECT TOP 1 cf_x, cf_y FROM worksheet_2A2_t2 ";
                str += "WHERE ";
                str += "inventory_id = " + SharedItems.Instance.CurrentInventory.InventoryId.ToString() + " AND ";
                // A null LimeType throws here, and the empty catch swallows it, leaving X, Y and
                // Ch unchanged; otherwise only X, Y and Ch are replaced, never RecordId or
                // LimeType.
                str += "lime_type_id = " + this.LimeType.Id.ToString() + " AND ";
                str += "cf_x IS NOT NULL AND cf_y IS NOT NULL ";
                str += "ORDER BY record_id DESC";
                cmd.CommandText = str;
                DatabaseManager.Instance.CommandExecutor.executeReader(cmd, (rd) => {
                    this.mX = Utilities.Convert2DoubleOrNull(rd["cf_x"]);
                    this.mY = Utilities.Convert2DoubleOrNull(rd["cf_y"]);
                    this.computeCh();
                });
            }
            catch (Exception) { }
        }

        /// <summary>
        /// DataRecord からインスタンスを生成する
        /// </summary>
        /// <param name="rd">DataRecord</param>
        /// <returns>インスタンス</returns>
        public static ChData FromDataRecord(IDataRecord rd)
        {
            ChData inst = new ChData();
            inst.RecordId = (int)rd["record_id"];
            inst.LimeType = Managers.MngLimeType.GetItem((int)rd["lime_type_id"]);
            // The converted record values replace the constructor defaults, so a loaded instance
            // never keeps the defaults.
            inst.mX = Utilities.Convert2DoubleOrNull(rd["cf_x"]);
            inst.mY = Utilities.Convert2DoubleOrNull(rd["cf_y"]);
            inst.computeCh();
            return inst;
        }
    }
}
