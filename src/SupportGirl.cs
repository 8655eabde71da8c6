/*
 * Empty public class whose only member is a parameterless constructor.
 */
namespace Chronoblast
{
    public class SupportGirl
    {
        public SupportGirl()        
        {
        }
    }
}
