/// <summary>
/// Parameterless check that returns true or false.
/// </summary>
public delegate bool Predicate();
