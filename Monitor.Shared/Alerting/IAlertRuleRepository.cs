namespace Monitor.Shared.Alerting;

/// <summary>
/// Storage and retrieval of <see cref="AlertRule"/> instances.
/// </summary>
public interface IAlertRuleRepository
{
    /// <summary>
    /// Gets all alert rules.
    /// </summary>
    /// <returns>The alert rules.</returns>
    Task<List<AlertRule>> GetAsync();

    /// <summary>
    /// Gets an alert rule.
    /// </summary>
    /// <param name="id">The unique identifier of the rule.</param>
    /// <returns>The requested rule, or null if it was not found.</returns>
    Task<AlertRule> GetAsync(string id);

    /// <summary>
    /// Adds an alert rule.
    /// </summary>
    /// <param name="rule">The rule to add.</param>
    /// <returns>The added rule.</returns>
    Task<AlertRule> AddAsync(AlertRule rule);

    /// <summary>
    /// Updates an alert rule.
    /// </summary>
    /// <param name="rule">The rule to update.</param>
    /// <returns>The updated rule.</returns>
    Task<AlertRule> UpdateAsync(AlertRule rule);

    /// <summary>
    /// Deletes an alert rule.
    /// </summary>
    /// <param name="id">The unique identifier of the rule to delete.</param>
    Task DeleteAsync(string id);
}
