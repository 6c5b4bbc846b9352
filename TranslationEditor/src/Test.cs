/*
 * Declares an empty generic class that has no members.
 */
namespace TranslationEditor
{
    public class Test<T>
    {
    }
}
