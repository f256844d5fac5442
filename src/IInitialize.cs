/// <summary>
/// Contract for objects with a parameterless Initialize step.
/// </summary>
public interface IInitialize { void Initialize(); }
