using System;

namespace PELDEBEX.ServerCluster.Property
{
    /// <summary>
    /// A PBX extension held by a user.
    /// </summary>
    public class UserExtension
    {
        public Guid Id { get; set; }

        public Guid UserId { get; set; }

        public string Extension { get; set; }

        public bool IsRemoved { get; set; }
    }
}
