/// <summary>
/// Signature for click handlers: they take an action and an integer value and return a bool.
/// </summary>
public delegate bool ClickDelegate( IF_ACTION action, int value );
