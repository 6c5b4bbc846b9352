/*
 * Declares an empty class with only a parameterless constructor and no state.
 */
namespace Spirit.TranslationManager
{
    public class UsrCtrl
    {
        public UsrCtrl()
        {
        }
    }
}
