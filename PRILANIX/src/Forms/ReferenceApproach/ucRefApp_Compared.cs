using Spirit.TranslationManager;
using MimeVex.Common.Events;

namespace PRILANIX.Forms.ReferenceApproach
{
    /// <summary>
    /// Reference approach step (Compared): Consumption and CO2 emissions of the reference approach
    /// compared with the sectoral approach, with their differences in percent.
    /// </summary>
    public class ucRefApp_Compared : ucRefAppBase
    {
        public ucRefApp_Compared(IDataReferenceApproach data, IEventDistributor eventDistributor, ITranslator translator)
            : base(data, eventDistributor, translator)
        {
        }

        public override string Caption { get { return "Comparison"; } }

        protected override bool Editable { get { return false; } }
    }
}
