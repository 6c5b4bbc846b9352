using System;
using Infragistics.Win.UltraWinGrid;
using System.Windows.Forms;
using Spirit.TranslationManager;
using System.Drawing.Drawing2D;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win;
using Infragistics.Win.Printing;
using System.Drawing.Printing;
using Infragistics.Excel;
using Infragistics.Win.UltraWinChart;
using Infragistics.Win.UltraWinDock;

namespace PRILANIX
{
    // Generic delegates
    public delegate void Action();
    /// <summary>
    /// Local generic delegates in this namespace shadow the System ones of the same name, so code
    /// inside PRILANIX binds to these types.
    /// </summary>
    public delegate void Action<T1, T2>(T1 arg1, T2 arg2);
    public delegate void Action<T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3);
    public delegate TResult Func<TResult>();
    /// <summary>
    /// The result type comes first here, unlike System.Func, so Func&lt;TResult, T1&gt; takes a T1
    /// and returns a TResult.
    /// </summary>
    public delegate TResult Func<TResult, T1>(T1 arg1);
    public delegate TResult Func<TResult, T1, T2>(T1 arg1, T2 arg2);
    public delegate TResult Func<TResult, T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3);

    public delegate void DlgDeleteInventory(int inventoryID, Action<string> logger);

    /// <summary>
    /// The order of members fixes their underlying values, so reordering changes any stored or
    /// compared numeric value.
    /// </summary>
    public enum CarbonStockType { BiomassIncrease, BiomassDecrease, DOM, SoilsMineral, SoilsOrganic }
}

/// <summary>
/// Enumerates the possible methods to compute the overall uncertainty.
/// </summary>
public enum UncertaintyComputeMethod
{
    ASYMMETRIC,
    SYMMETRIC
}

/// <summary>
/// Tells whether an uncertainty limit is read as a percentage or as an absolute value.
/// </summary>
public enum UncertaintyLimitType { PERCENT, VALUE }
