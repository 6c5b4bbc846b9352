/*
 * Base for database upgrade steps. Execute resets the progress counter and notifies the listener,
 * runs the subclass's execute, then reports completion. Subclasses send each SQL statement through
 * DbExecuteNonQuery, which puts it on the shared command, runs it through DatabaseManager's
 * executor, then raises mProgress and notifies the listener, so CurrentOperation counts finished
 * statements. Each listener callback is skipped when the listener is null.
 */
using System.Data.Common;

namespace PRILANIX {
    public abstract class ADbUpgradeScript : IDbUpgradeScript
    {
        #region Atributos

        /// <summary>
        /// One command object is reused for every statement. Only CommandText is replaced, so its
        /// connection and other settings come from the caller.
        /// </summary>
        protected DbCommand                 mCommand;
        protected IDbUpgradeListener        mListener;
        protected int                       mOperationCount;
        protected int                       mProgress;

        #endregion  //Atributos

        #region MÈtodos Abstractos

        protected abstract void execute();

        public abstract string Description
        {
            get;
        }

        public abstract int OperationCount
        {
            get;
        }

        #endregion  //MÈtodos Abstractos

        #region Construtores

        public ADbUpgradeScript(DbCommand command, IDbUpgradeListener listener)
        {
            mCommand                    = command;
            mListener                   = listener;
            mOperationCount             = 0;
            mProgress                   = 0;
        }

        #endregion //Construtores

        #region MÈtodos Protegidos

        /// <summary>
        /// Progress is counted only after the executor returns, so a statement that throws leaves
        /// mProgress unchanged.
        /// </summary>
        protected virtual int DbExecuteNonQuery(string query)
        {
            mCommand.CommandText        = query;
            int result                  = DatabaseManager.Instance.CommandExecutor.executeNonQuery(mCommand);

            OnUpgradeProgress();

            return result;
        }

        protected virtual void OnUpgradeBegin()
        {
            mProgress                   = 0;

            if(mListener != null)
            {
                mListener.OnUpgradeBegin(this);
            }
        }

        protected virtual void OnUpgradeProgress()
        {
            mProgress++;

            if(mListener != null)
            {
                mListener.OnUpgradeProgress(this);
            }
        }

        protected virtual void OnUpgradeFinished()
        {
            if (mListener != null)
            {
                mListener.OnUpgradeFinished(this);
            }
        }

        #endregion //MÈtodos Protegidos

        #region Propriedades

        public int CurrentOperation
        {
            get{ return mProgress; }
        }

        #endregion //Propriedades

        #region MÈtodos PÈublicos

        /// <summary>
        /// There is no try/finally, so an exception from execute skips OnUpgradeFinished. Calling
        /// Execute again starts counting from zero.
        /// </summary>
        public virtual void Execute()
        {
            OnUpgradeBegin();
            execute();
            OnUpgradeFinished();
        }

        #endregion //MÈtodos PÈublicos

    }
}
