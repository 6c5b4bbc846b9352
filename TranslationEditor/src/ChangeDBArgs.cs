/*
 * Event arguments that hand an ICommonDAL instance to event handlers.
 */
using System;

namespace TranslationEditor
{
    public class ChangeDBArgs : EventArgs
    {
        public Spirit.TranslationManager.ICommonDAL DAL;
    }
}
