using System;

namespace PELDEBEX.Client.Global
{
    public static class Global
    {
        /// <summary>
        /// The logged-in user's id, set by the caller after its login
        /// </summary>
        public static Guid LoginUserId { get; set; }
    }
}
