/// <summary>
/// Function shape for an easing curve: takes a float t and returns a float.
/// </summary>
public delegate float Easer(float t);
