/*
 * Declares a public class with no members except an empty parameterless constructor.
 */
namespace Branovo.Common
{
    using System.Data.OleDb;
    using System.Data.SqlClient;

    public class ComParameter
    {
        public ComParameter()
        {
        }
    }
}
