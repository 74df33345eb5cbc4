/*
 * Declares an empty container type in the DAL namespace with no members.
 */
namespace PELVELIN.DAL
{
    public class CloudApiDataContainer
    {
    }
}
