namespace Monitor.Shared.Security
{
    /// <summary>
    /// A long-lived automation credential the server has issued. The client's secret
    /// itself is not stored: only <see cref="SecretHash"/> and its <see cref="Salt"/>.
    /// </summary>
    public class IssuedKey
    {
        public string KeyId { get; set; } = string.Empty;
        public string SecretHash { get; set; } = string.Empty;
        public string Salt { get; set; } = string.Empty;
        public string Label { get; set; } = string.Empty;
        /// <summary>
        /// Set to the UTC time when the object is constructed. Assigning a value replaces it.
        /// </summary>
        public DateTime CreatedAt { get; set; } = DateTime.UtcNow;
        /// <summary>
        /// Null until the key is revoked.
        /// </summary>
        public DateTime? RevokedAt { get; set; }
    }
}
