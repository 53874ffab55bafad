namespace Branovo.Common
{
    using System.Data.OleDb;
    using System.Data.SqlClient;

    /// <summary>
    /// Holds no state; instances carry no data or behaviour.
    /// </summary>
    public class ComParameter
    {
        public ComParameter()
        {
        }
    }
}
