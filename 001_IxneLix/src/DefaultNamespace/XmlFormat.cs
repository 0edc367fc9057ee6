/*
 * Declares an empty class with no members, state or behavior.
 */
namespace DefaultNamespace
{
    public class XmlFormat
    {
    }
}
