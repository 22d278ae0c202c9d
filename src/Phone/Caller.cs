namespace PELDEBEX.ServerCluster.Phone
{
    /// <summary>
    /// The name and number of a caller.
    /// </summary>
    public class Caller
    {
        public string Name { get; set; }

        public string Number { get; set; }
    }
}
