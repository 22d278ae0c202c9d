namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// POCO representing a dialing pattern containing prepend and prefix properties
    /// </summary>
    public class DialingPattern
    {
        /// <summary>
        /// Gets or sets the prepend group of digits
        /// </summary>
        public string PrePend { get; set; }
        
        /// <summary>
        /// Gets or sets the prefix group of digits
        /// </summary>
        public string Prefix { get; set; }

        /// <summary>
        /// Gets or sets the match pattern for the number
        /// </summary>
        public string MatchPattern { get; set; }

        /// <summary>
        /// Gets or sets the caller id for the match pattern
        /// </summary>
        public string CallerId { get; set; }
    }
}
