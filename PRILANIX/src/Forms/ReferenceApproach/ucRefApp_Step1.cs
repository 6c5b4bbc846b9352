using Spirit.TranslationManager;
using MimeVex.Common.Events;

namespace PRILANIX.Forms.ReferenceApproach
{
    /// <summary>
    /// Reference approach step (Step1): Apparent consumption of the fuels (production + imports -
    /// exports - bunkers - stock change), with the conversion and carbon content factors, per fuel;
    /// the emissions follow in the compared step.
    /// </summary>
    public class ucRefApp_Step1 : ucRefAppBase
    {
        public ucRefApp_Step1(IDataReferenceApproach data, IEventDistributor eventDistributor, ITranslator translator)
            : base(data, eventDistributor, translator)
        {
        }

        public override string Caption { get { return "Reference Approach"; } }

    }
}
