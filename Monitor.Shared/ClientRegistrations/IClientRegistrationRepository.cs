namespace Monitor.Shared.ClientRegistrations;

/// <summary>
/// Provides storage for <see cref="ClientRegistration"/> instances.
/// </summary>
public interface IClientRegistrationRepository
{
    /// <summary>
    /// Gets all client registrations.
    /// </summary>
    /// <returns>The client registrations.</returns>
    Task<List<ClientRegistration>> GetAsync();

    /// <summary>
    /// Gets a client registration.
    /// </summary>
    /// <param name="id">The Id of the registration to get.</param>
    /// <returns>The matching registration, or null if not found.</returns>
    Task<ClientRegistration> GetAsync(string id);

    /// <summary>
    /// Gets a client registration by its API key identifier.
    /// </summary>
    /// <param name="keyId">The API key identifier.</param>
    /// <returns>The matching registration, or null if not found.</returns>
    Task<ClientRegistration> GetByKeyIdAsync(string keyId);

    /// <summary>
    /// Gets a client registration by its application name.
    /// </summary>
    /// <param name="applicationName">The application name.</param>
    /// <returns>The matching registration, or null if not found.</returns>
    Task<ClientRegistration> GetByApplicationNameAsync(string applicationName);

    /// <summary>
    /// Adds a client registration.
    /// </summary>
    /// <param name="registration">The registration to add.</param>
    Task AddAsync(ClientRegistration registration);

    /// <summary>
    /// Updates a client registration.
    /// </summary>
    /// <param name="registration">The registration to update.</param>
    Task UpdateAsync(ClientRegistration registration);

    /// <summary>
    /// Deletes a client registration by its Id.
    /// </summary>
    /// <param name="id">The registration Id.</param>
    Task DeleteAsync(string id);
}
