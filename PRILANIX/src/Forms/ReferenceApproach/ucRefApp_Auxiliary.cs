using Spirit.TranslationManager;
using MimeVex.Common.Events;

namespace PRILANIX.Forms.ReferenceApproach
{
    /// <summary>
    /// Reference approach step (Auxiliary): Quantities of fuels used as feedstock or for non-energy
    /// purposes, whose carbon is excluded from the reference approach.
    /// </summary>
    public class ucRefApp_Auxiliary : ucRefAppBase
    {
        public ucRefApp_Auxiliary(IDataReferenceApproach data, IEventDistributor eventDistributor, ITranslator translator)
            : base(data, eventDistributor, translator)
        {
        }

        public override string Caption { get { return "Auxiliary"; } }

    }
}
