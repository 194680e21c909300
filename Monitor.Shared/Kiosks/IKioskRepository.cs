namespace Monitor.Shared.Kiosks;

/// <summary>
/// Provides storage for <see cref="Kiosk"/> instances.
/// </summary>
public interface IKioskRepository
{
    /// <summary>
    /// Gets all kiosks.
    /// </summary>
    /// <returns>The kiosks.</returns>
    Task<List<Kiosk>> GetAsync();

    /// <summary>
    /// Gets a kiosk.
    /// </summary>
    /// <param name="id">The Id of the kiosk to get.</param>
    /// <returns>The matching kiosk, or null if not found.</returns>
    Task<Kiosk> GetAsync(string id);

    /// <summary>
    /// Gets a kiosk by its setup token.
    /// </summary>
    /// <param name="setupToken">The setup token.</param>
    /// <returns>The matching kiosk, or null if not found.</returns>
    Task<Kiosk> GetBySetupTokenAsync(string setupToken);

    /// <summary>
    /// Adds a kiosk.
    /// </summary>
    /// <param name="kiosk">The kiosk to add.</param>
    Task AddAsync(Kiosk kiosk);

    /// <summary>
    /// Updates a kiosk.
    /// </summary>
    /// <param name="kiosk">The kiosk to update.</param>
    Task UpdateAsync(Kiosk kiosk);

    /// <summary>
    /// Deletes a kiosk by its Id.
    /// </summary>
    /// <param name="id">The kiosk Id.</param>
    Task DeleteAsync(string id);
}
