// Stand-in for Infragistics.Win.UltraWinCalcManager, written from this project's callers only.
// A grid computes its column formulas only while it has a calc manager (see UltraWinGrid.Formula.cs).
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinCalcManager
{
    public class UltraCalcManager : Component, ISupportInitialize
    {
        public UltraCalcManager()
        {
        }

        public UltraCalcManager(IContainer container)
        {
            if (container != null)
                container.Add(this);
        }

        public ContainerControl ContainingControl { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
