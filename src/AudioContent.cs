/*
 * Empty holder class: its constructor and static Initialize do nothing.
 */
namespace Chronoblast
{
    internal class AudioContent
    {
        public AudioContent()
        {
        }

        public static void Initialize()
        {
        }
    }
}
